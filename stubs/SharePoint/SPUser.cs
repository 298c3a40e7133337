// Stand-in for SharePoint's SPUser: a forms-authenticated user of the site.
using System;
using System.Configuration;
using System.Linq;
using System.Web.Security;

namespace Microsoft.SharePoint
{
    public class SPUser
    {
        internal SPUser(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The claims login name SharePoint gives a forms user: i:0#.f|provider|name.</summary>
        public string LoginName
        {
            get { return "i:0#.f|" + Membership.Provider.Name + "|" + Name; }
        }

        /// <summary>True when the user is named in the site collection administrators setting.</summary>
        public bool IsSiteAdmin
        {
            get
            {
                string admins = ConfigurationManager.AppSettings["SiteCollectionAdministrators"] ?? "";
                return admins.Split(',').Any(a => string.Equals(a.Trim(), Name, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}

// Stand-in for SharePoint's SPWeb: the web of a site, with the user signed in to it.
using System;
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPWeb : IDisposable
    {
        internal SPWeb(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        /// <summary>The signed-in user of the current request, or null for a visitor.</summary>
        public SPUser CurrentUser
        {
            get
            {
                var user = HttpContext.Current == null ? null : HttpContext.Current.User;
                if (user == null || !user.Identity.IsAuthenticated) return null;
                return new SPUser(user.Identity.Name);
            }
        }

        public void Dispose()
        {
        }
    }
}

// Stand-in for SharePoint's LayoutsPageBase: an application page under /_layouts/
// that sends a visitor who has not signed in to the sign-in page unless it allows anonymous access.
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;

namespace Microsoft.SharePoint.WebControls
{
    public class LayoutsPageBase : Page
    {
        protected virtual bool AllowAnonymousAccess
        {
            get { return false; }
        }

        protected override void OnPreInit(EventArgs e)
        {
            if (!AllowAnonymousAccess && !Request.IsAuthenticated)
            {
                Response.Redirect(FormsAuthentication.LoginUrl + "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl));
                return;
            }
            base.OnPreInit(e);
        }
    }
}

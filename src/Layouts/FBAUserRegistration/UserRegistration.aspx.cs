/*
 * Application page that hosts the registration control and returns true from AllowAnonymousAccess,
 * so visitors who are not signed in can open it.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using Microsoft.SharePoint.WebControls;
using System.Web.UI.WebControls.WebParts;
using System;

namespace Login.Layouts.FBAUserRegistration
{
    public partial class User_Registration : LayoutsPageBase
    {
        protected UserControl ucUserRegistration;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        override protected bool AllowAnonymousAccess
        {
            get
            {
                return true;
            }
        }
    }
}

/*
 * An application page that only hosts the ucAddUsers control declared in its designer part. Its
 * Page_Load is empty, so the control does all the work.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Principal;
using System.Web.Security;
using System.Web.Profile;
 
namespace Login.Layouts.AddUsers
{
    public partial class Add_Users : Microsoft.SharePoint.WebControls.LayoutsPageBase
    {
 
        protected void Page_Load(object sender, EventArgs e)
        {
 
        }
    }
}

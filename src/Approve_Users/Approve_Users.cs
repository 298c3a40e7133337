using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;

namespace Login.Approve_Users
{
    [ToolboxItemAttribute(false)]
    public class Approve_Users : WebPart
    {
        // Visual Studio might automatically update this path when you change the Visual Web Part project item.
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/Login/Approve Users/Approve UsersUserControl.ascx";

        protected override void CreateChildControls()
        {
            // The web part has no behaviour of its own; it only loads the approval user control
            // from this path, so the control must stay deployed there.
            Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}

namespace Login.Add_Users
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.ComponentModel;
    using Microsoft.SharePoint;
    using Microsoft.SharePoint.WebControls;

    [ToolboxItemAttribute(false)]
    public class Add_Users : WebPart
    {
        // Visual Studio might automatically update this path when you change the Visual Web Part project item.
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/Login/Add Users/Add UsersUserControl.ascx";

        protected override void CreateChildControls()
        {
            // The user control at _ascxPath holds all markup and logic. This web part only loads
            // it and adds it as its single child.
            Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}

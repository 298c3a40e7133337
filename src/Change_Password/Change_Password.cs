namespace Login.Change_Password
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.ComponentModel;
    using Microsoft.SharePoint;
    using Microsoft.SharePoint.WebControls;
    using System.Web.Security;
    using Login;

    [ToolboxItemAttribute(false)]
    public class Change_Password : WebPart
    {
        // Visual Studio might automatically update this path when you change the Visual Web Part project item.
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/Login/Change Password/Change PasswordUserControl.ascx";
        /// <summary>
        /// The user control at _ascxPath holds all markup and logic. This web part only loads it
        /// and adds it as its single child.
        /// </summary>
        protected override void CreateChildControls()
        {
            Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}

using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Security;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;


namespace Login.Reset_Password
{
    [ToolboxItemAttribute(false)]
    public class Reset_Password : WebPart
{
    // Visual Studio might automatically update this path when you change the Visual Web Part project item.
    private const string _ascxPath = @"~/_CONTROLTEMPLATES/Login/Reset Password/Reset PasswordUserControl.ascx";

    /// <summary>
    /// The web part has no logic of its own; it loads the reset-password user control from this
    /// path, which must stay deployed.
    /// </summary>
    protected override void CreateChildControls()
    {
        Control control = Page.LoadControl(_ascxPath);
        Controls.Add(control);
    }
}
}

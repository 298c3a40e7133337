using System;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;

namespace Login.Layouts.ResetPasswordZALBELIA
{
    /// <summary>
    /// Defines the ResetPassword application page.
    /// </summary>
    public partial class Reset_Password : LayoutsPageBase
    {
        /// <summary>
        /// Bind data to controls.
        /// </summary>
        /// <param name="sender">The object that raises the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets a value indicating whether anonymous access should be allowed. This member overrides <see cref="P:Microsoft.SharePoint.WebControls.LayoutsPageBase.AllowAnonymousAccess"/>.
        /// </summary>
        protected override bool AllowAnonymousAccess
        {
            // Returning true lets anonymous users open this page. The reset link is opened by
            // someone who cannot sign in, and the control checks the link parameters itself.
            get { return true; }
        }
    }
}

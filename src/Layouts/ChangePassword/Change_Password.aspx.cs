using System;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;

namespace Login.Layouts.ChangePassword
{
    /// <summary>
    /// Defines the ChangePassword application page.
    /// </summary>
    public partial class Change_Password : LayoutsPageBase
    {
        /// <summary>
        /// Bind data to controls.
        /// </summary>
        /// <param name="sender">The object that raises the notification.</param>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }


    }
}

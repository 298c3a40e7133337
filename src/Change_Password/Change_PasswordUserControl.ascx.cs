/*
 * Lets a signed-in forms member change their own password. Page_Load works out the membership user
 * name from the SharePoint login name and stores it in a hidden field. The click handler looks
 * that user up, checks that the new and confirmed passwords match, and calls ChangePassword with
 * the old password. Every result or error is shown in lblMessage.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.SharePoint;
using System.Web.Security;

namespace Login.Change_Password
{
    public partial class Change_PasswordUserControl : UserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string LoginName = string.Empty;
                SPWeb objWeb = SPContext.Current.Web;
               LoginName = objWeb.CurrentUser.LoginName.ToString();
               // The login name is tested for the forms member prefix that
               // LoginUtility.CreateUserProfile also uses when it builds account names.
               if (LoginName.Contains("f|sqlmember|") == true )
               {
                   hdnFldUserID.Value = LoginName.Substring(LoginName.LastIndexOf("|")).Trim('|').Trim();

                   
               }
               else
               {
                   // Other logins use the display name instead, and the lookup on click succeeds
                   // only if that name matches a membership user name.
                   hdnFldUserID.Value = objWeb.CurrentUser.Name.ToString();
               }
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.Message;
                lblMessage.ForeColor = System.Drawing.Color.Red;
            }
        }

        protected void imbCancel_Click(object sender, ImageClickEventArgs e)
        {
            txtPassword.Text = "";
            txtChangePassword.Text = "";
            txtConfirmPassword.Text = "";
            lblMessage.Visible = false;
        }

        protected void imbChangePassword_Click(object sender, ImageClickEventArgs e)
        {
            MembershipUser user = null;
            lblMessage.Visible = true;
            try
            {
                // Every user is loaded and then indexed by name; a name that is not found gives
                // null rather than throwing.
                user = Membership.GetAllUsers()[hdnFldUserID.Value];
              
                if (user==null)
                {
                    lblMessage.Text = "Unable to find user " + HttpUtility.HtmlEncode(hdnFldUserID.Value);
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                    return;
                }
               
                // Both entries are trimmed before they are compared, and the trimmed values are
                // what ChangePassword receives, so leading and trailing spaces never become part
                // of a password.
                if (txtConfirmPassword.Text.Trim() != txtChangePassword.Text.Trim())
                {
                    lblMessage.Text = "New password and Confirm password does not match";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                    return;
                }

                // A false return is reported as a wrong old password. Exceptions raised by the
                // provider, such as from its password rules, fall through to the catch below.
                if (user.ChangePassword(txtPassword.Text.Trim(), txtChangePassword.Text.Trim()) == true)
                {
                    lblMessage.ForeColor = System.Drawing.Color.Green;
                    lblMessage.Text = "Your password has been changed successfully.";
                }
                else
                {
                    lblMessage.Text = "The old password is incorrect, please try again.";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception exc)
            {
                lblMessage.Text = "Error changing password: " + exc.Message;
                lblMessage.ForeColor = System.Drawing.Color.Red;
            }
        }
    }
}

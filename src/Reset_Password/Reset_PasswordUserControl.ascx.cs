/*
 * Completes a forgot-password link. Page_Load sends the four query-string values ID, RICID, PageID
 * and Name to a procedure that reports whether the link is still active and returns the user's
 * security question, and it disables submission unless the link is active. On submit, the typed
 * answer resets the password to a generated one, which is then changed to the new password. A
 * second procedure then marks the link as used. The click handler reuses the connection created in
 * Page_Load.
 */
using System;
using System.Drawing;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

namespace Login.Reset_Password
{
    public partial class Reset_PasswordUserControl : UserControl
    {
        #region Private fileds
        /// <summary>
        /// Page_Load sets this field and imbChangePassword_Click reuses it. This works because
        /// Page_Load runs before the postback event handlers in every request.
        /// </summary>
        SqlConnection connection;
        SqlCommand command;
        /// <summary>
        /// Holds the output flag as text: "True", "False", or "" when the procedure leaves it NULL.
        /// </summary>
        string urlStatus = string.Empty;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
 
                    connection = new SqlConnection(
                        ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString);
                    command = new SqlCommand("aspnet_Users_GetForgotIDStatus", connection);
                    // If any of the four query-string keys is missing, ToString throws, and the
                    // catch below disables the button.
                    command.Parameters.AddWithValue("@GuidNumber", Request.QueryString["ID"].ToString());
                    command.Parameters.AddWithValue("@UserId", Request.QueryString["RICID"].ToString());
                    command.Parameters.AddWithValue("@ForgotID", Request.QueryString["PageID"].ToString());
                    command.Parameters.AddWithValue("@UserName", Request.QueryString["Name"].ToString());

                    SqlParameter Status = new SqlParameter("@IsActive", SqlDbType.Bit);
                    Status.Direction = ParameterDirection.Output;
                    command.Parameters.Add(Status);

                    // The question output is capped at 256 characters, and the procedure's text is
                    // truncated to fit.
                    SqlParameter Question = new SqlParameter("@Question", SqlDbType.NVarChar, 256);
                    Question.Direction = ParameterDirection.Output;
                    command.Parameters.Add(Question);

                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        // The finally block closes the connection even when execution throws; the
                        // outputs are read only afterwards.
                        connection.Close();
                    }

                    // A bit output reads back as a bool, whose ToString gives "True" or "False". A
                    // NULL output gives DBNull, whose ToString is "", so it falls into the last
                    // branch.
                    urlStatus = Status.Value.ToString();
                    lblQuestion.Text = Question.Value.ToString();

                    // Only "True" shows the active image. The other two branches and the catch
                    // disable the button. Page_Load runs again on every postback, so this check
                    // repeats before each click is handled.
                    if (urlStatus == "True")
                    {
                        imbChangePassword.ImageUrl = "~/_layouts/ResetPasswordZALBELIA/submit.gif";
                    }
                    else if (urlStatus == "False")
                    {
                        lblMessage.Text = "Already use this URL.";
                        lblMessage.ForeColor = Color.Red;
                        imbChangePassword.ImageUrl = "~/_layouts/ResetPasswordZALBELIA/disablesubmit.gif";
                        imbChangePassword.Enabled = false;
                    }
                    else
                    {
                        lblMessage.Text = "Url not right format.";
                        lblMessage.ForeColor = Color.Red;
                        imbChangePassword.ImageUrl = "~/_layouts/ResetPasswordZALBELIA/disablesubmit.gif";
                        imbChangePassword.Enabled = false;
                    }
            }
            catch (Exception ex)
            {
                lblMessage.Text = "Error: " + ex.Message;
                lblMessage.ForeColor = Color.Red;
                imbChangePassword.ImageUrl = "~/_layouts/ResetPasswordZALBELIA/disablesubmit.gif";
                imbChangePassword.Enabled = false;
            }
        }

        protected void imbChangePassword_Click(object sender, ImageClickEventArgs e)
        {            
            try
            {
                MembershipUser user = null;
                string pwd = string.Empty;
                // The user is found by the Name query-string value; an unknown name gives null.
                user = Membership.GetAllUsers()[Request.QueryString["Name"].ToString()];
                if (user == null)
                {
                    lblMessage.Text = "Unable to find user " + Request.QueryString["Name"].ToString();
                    lblMessage.ForeColor = Color.Red;
                    return; 
                }
                // ResetPassword checks the typed answer against the stored one and returns a newly
                // generated password. A wrong answer throws, and the catch below reports it.
                pwd = user.ResetPassword(txtAnswer.Text.Trim());

                if (txtConfirmPassword.Text.Trim() != txtChangePassword.Text.Trim())
                {
                    lblMessage.Text = "New password and Confirm password does not match";
                    lblMessage.ForeColor = Color.Red;
                    return;
                }

                // The generated password serves as the old password, so the user never needs to
                // see it.
                if (user.ChangePassword(pwd, txtChangePassword.Text.Trim()))
                {

                    // The connection opened and closed in Page_Load is reopened here with a new
                    // command.
                    command = new SqlCommand("aspnet_Users_GetForgotIDStatusUpdate", connection);
                    command.Parameters.AddWithValue("@ForgotID", Request.QueryString["PageID"].ToString());
                    command.Parameters.AddWithValue("@GuidNumber", Request.QueryString["ID"].ToString());
                    command.Parameters.AddWithValue("@UserId", Request.QueryString["RICID"].ToString());
                    command.Parameters.AddWithValue("@UserName", Request.QueryString["Name"].ToString());
                    command.CommandType = CommandType.StoredProcedure;
                    connection.Open();
                    int status;
                    try
                    {
                        status = command.ExecuteNonQuery();
                    }
                    finally
                    {
                        connection.Close();
                    }

                    // Exactly one affected row is taken to mean that the link has been marked as
                    // used.
                    if (status == 1)
                    {

                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.Append("<script language='javascript'>");
                        strBuilder.Append("alert('The password has been changed successfully.');");
                        strBuilder.Append("window.location.replace('/_forms/default.aspx');");
                        strBuilder.Append("</script>");
                        // The block is registered under the key "MyScript", so it is emitted only
                        // once. It shows the alert and then uses location.replace, so the Back
                        // button does not return to this form.
                        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "MyScript", strBuilder.ToString());
                    }
                    else
                    {
                        lblMessage.Text = "Unable to change password, please try again later.";
                        lblMessage.ForeColor = Color.Red;
                    }
                }
                
                else
                {

                    lblMessage.Text = "Unable to change password, please try again later.";
                    lblMessage.ForeColor = Color.Red;
                    return;                    
                    
                }
            }
        
            catch (Exception ex)
            {
                // Exceptions here include a wrong security answer, a missing query-string key and
                // database errors.
                lblMessage.Text = "Error changing password: " + ex.Message;
                lblMessage.ForeColor = Color.Red;
            }
        }
    }
}

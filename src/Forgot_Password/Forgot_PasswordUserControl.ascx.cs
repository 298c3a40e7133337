/*
 * Handles a forgot-password request for the entered email address. A new GUID and the address go
 * to the aspnet_Users_GetUserID stored procedure, which returns the user's id and a request number
 * through output parameters. If the user is found, an HTML template is filled with the address and
 * a reset link carrying those values, mailed through EmailClass, and the browser is alerted and
 * sent to the forms sign-in page. Any failure shows a red retry message.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.IO;
using Microsoft.SharePoint;


namespace Login.Forgot_Password
{
    public partial class Forgot_PasswordUserControl : UserControl
    {
        /// <summary>
        /// Connection and command are fields but are created and used only inside imbSubmit_Click.
        /// </summary>
        private SqlConnection connection;
        private SqlCommand command;
        private string[] arryMail = null;
        private string body = string.Empty;
       
        string guid = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void imbSubmit_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                string strUserGUID = string.Empty;
                string strForgotID = string.Empty;

                lblMessage.Visible = true;

                guid = System.Guid.NewGuid().ToString();

                connection = new SqlConnection(ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString);
                command = new SqlCommand("aspnet_Users_GetUserID", connection);
                command.Parameters.AddWithValue("@UserName", txtEmail.Text.Trim());
                command.Parameters.AddWithValue("@GuidNumber", guid);

                SqlParameter sqlOutputParameter = new SqlParameter("@UserId", SqlDbType.UniqueIdentifier);
                sqlOutputParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(sqlOutputParameter);

                System.Data.SqlClient.SqlParameter sqlOutputNumberParameter = new SqlParameter("@ForgotID", SqlDbType.Int);
                sqlOutputNumberParameter.Precision = 18;
                sqlOutputNumberParameter.Scale = 0;
                sqlOutputNumberParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(sqlOutputNumberParameter);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                connection.Open();
                // The finally closes the connection even when the procedure throws; the exception
                // then reaches the outer catch.
                try
                {
                    command.ExecuteNonQuery();
                }
                finally
                {
                    connection.Close();
                }
                // A DBNull id gives an empty string, which is treated as user not found, as is a
                // negative request number such as -1.
                strUserGUID = sqlOutputParameter.Value.ToString();
                strForgotID = sqlOutputNumberParameter.Value.ToString();
                if (strUserGUID == null || strUserGUID == "" || Convert.ToInt32(strForgotID) < 0)
                {
                    lblMessage.Text = "Unable to find user " + HttpUtility.HtmlEncode(txtEmail.Text);
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                    return;
                }
                body = string.Empty;
                arryMail = new string[] { txtEmail.Text };
                EmailClass emailClass = new EmailClass();
                // Without the template file the body stays empty, and SendMail is still called
                // with it.
                string strFilePath = Server.MapPath("~/_layouts/ForGotPasswordZalbelia/forgot.htm");
                if (System.IO.File.Exists(strFilePath))
                {
                    System.IO.StreamReader reader = new System.IO.StreamReader(strFilePath);
                    body = reader.ReadToEnd();
                    reader.Dispose();
                    body = body.Replace("@@mail@@", HttpUtility.HtmlEncode(txtEmail.Text));
                    SPSite objSite = SPContext.Current.Site;
                    // Query values: ID is the new GUID, PageID the request number, RICID the user
                    // id, and Name the trimmed address, URL-encoded.
                    body = body.Replace("@@linkurlric@@", objSite.Url.ToString() + "/_layouts/ResetPasswordZALBELIA/Reset Password.aspx?ID=" + guid + "&PageID=" + strForgotID + "&RICID=" + strUserGUID + "&Name=" + HttpUtility.UrlEncode(txtEmail.Text.Trim()));
                }
                // On success the box is cleared and a script block registered under the key
                // "MyScript" shows the message and replaces the location with
                // /_forms/default.aspx.
                if (emailClass.SendMail(arryMail, string.Empty, string.Empty, "ZALBELIA Password Reset", body) == true)
                {
                    txtEmail.Text = "";
                    lblMessage.Text = "To reset your password, follow the instructions sent to your registered email address.";
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("<script language='javascript'>");
                    sb.Append("alert('" + lblMessage.Text + "');");
                    sb.Append("window.location.replace('/_forms/default.aspx');");
                    sb.Append("</script>");
                    this.Page.ClientScript.RegisterClientScriptBlock(GetType(), "MyScript", sb.ToString());
                }
                else
                {
                    lblMessage.Text = "Your request could not be submitted, Please try again.";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception)
            {
                lblMessage.Text = "Your request could not be submitted, Please try again.";
                lblMessage.ForeColor = System.Drawing.Color.Red;
            }
        }
    }
}

/*
 * A self-service sign-up form for forms-based members. On first load it fills the
 * security-question and country lists. On submit it checks that the address is unused, that the
 * typed sum matches the session value and that the terms box is ticked. It then creates the
 * membership user unapproved, saves the ASP.NET profile and emails the registration details to the
 * configured account manager. If saving or mailing fails, the new user is deleted. This form
 * neither approves the account nor creates a SharePoint user profile.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Security.Principal;
using System.Web.Profile;
using System.Web.Configuration;
using System.Net.Mail;
using System.Text;
using System.IO;


namespace Login.User_Registration
{
    public partial class User_RegistrationUserControl : UserControl
    {


        /// <summary>
        /// Each request gets a new control instance, so every handler that needs this field creates
        /// a fresh LoginUtility first.
        /// </summary>
        LoginUtility objLoginUtility;

        protected void Page_Load(object sender, EventArgs e)
        {
            

            try
            {
                
                // The lists are filled only on the first request, because filling them again on a
                // postback would append duplicate items.
                if (!IsPostBack)
                {
                    PopulateQuestions();
                    PopulateCountries();
                }
                else
                {
                    // A password-mode text box does not render its Text, so the value attribute is
                    // what keeps the typed passwords through postbacks.
                    txtPassword.Attributes.Add("value", txtPassword.Text);
                    txtConfirmPassword.Attributes.Add("value", txtConfirmPassword.Text);
                }
            }
            catch
            {
            }
        }

        protected void PopulateCountries()
        {

            // The blank entry is index 0, which ResetValues selects again.
            ddlCountry.Items.Add(new ListItem("",""));

            objLoginUtility = new LoginUtility();
            DataSet ds = objLoginUtility.GetCountries();

            if (ds.Tables.Count > 0)
            {
                // The loop covers every row from 0 to Count - 1, so an empty table adds nothing
                // after the blank entry.
                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {
                    string strCountryName, strCountryShortName;
                    strCountryName = ds.Tables[0].Rows[i]["CountryName"].ToString();
                    strCountryShortName = ds.Tables[0].Rows[i]["CountryShortName"].ToString();
                    ddlCountry.Items.Add(new ListItem(strCountryName, strCountryShortName));
                }
            }
        }


        // Populate secret questions
        protected void PopulateQuestions()
        {
            // Only "Select One" has a separate value; every other item's value is its own text,
            // and that text becomes the stored question.
            ddlQuestion.Items.Add(new ListItem("Select One", "0"));
            ddlQuestion.Items.Insert(1, "What is the name of your favourite pet?");
            ddlQuestion.Items.Insert(2, "In what city were you born?");
            ddlQuestion.Items.Insert(3, "What high school did you attend?");
            ddlQuestion.Items.Insert(4, "What is your favourite movie?");
            ddlQuestion.Items.Insert(5, "What is your mother's maiden name?");
            ddlQuestion.Items.Insert(6, "What street did you grow up on?");
            ddlQuestion.Items.Insert(7, "What was the make of your first car?");
            ddlQuestion.Items.Insert(8, "When is your anniversary?");
            ddlQuestion.Items.Insert(9, "What is your favourite colour?");
        }



        // Check email availability
        protected void imbCheckAvailability_Click(object sender, ImageClickEventArgs e)
        {
            lblChkAvailabilityMessage.Text = string.Empty;

            // Only the two email validators run here, so the address can be checked before the
            // rest of the form is filled in.
            rfvEmailAddress.Validate();
            revEmailAddress.Validate();
            if (rfvEmailAddress.IsValid && revEmailAddress.IsValid)
            {
                objLoginUtility = new LoginUtility();
                bool value = objLoginUtility.CheckAvailability(txtEmailAddress.Text);
                if (value)
                {
                    lblChkAvailabilityMessage.Text = "The email address " + txtEmailAddress.Text + " is available.";
                    lblChkAvailabilityMessage.CssClass = "ms-vb";
                }
                else
                {
                    lblChkAvailabilityMessage.Text = "The email address " + txtEmailAddress.Text + " is already registered. Please register using a different email address.";
                    lblChkAvailabilityMessage.CssClass = "ms-formvalidation";
                }
            }
        }


        // Submit button click
        protected void imbSubmit_Click(object sender, ImageClickEventArgs e)
        {

            lblErrorMessage.Text = string.Empty;
            lblMessage.Text = string.Empty;
            lblChkAvailabilityMessage.Text = string.Empty;

            // Page.IsValid then reflects the validators in the "Register" group.
            this.Page.Validate("Register");

            if (Page.IsValid)
            {
                bool value = true;
                objLoginUtility = new LoginUtility();
                // An address that is taken does not return early; value stays false and blocks
                // creation, but the sum check still runs and can overwrite lblErrorMessage.
                value = objLoginUtility.CheckAvailability(txtEmailAddress.Text);
                if (!value)
                {
                    lblChkAvailabilityMessage.Text = "The email address " + txtEmailAddress.Text + " is already registered. Please register using a different email address.";
                    lblErrorMessage.Text = "The email address " + txtEmailAddress.Text + " is already registered. Please register using a different email address.";
                }

                try
                {
                    // The trimmed input is compared with the session string under "answer". A
                    // missing session entry casts to null, so no input matches.
                    if (txtCaptchaText.Text.Trim() != (string)Page.Session["answer"])
                    {
                        txtCaptchaText.Text = "";
                        lblErrorMessage.Text = "The total is incorrect.";
                        txtCaptchaText.Focus();
                        value = false;
                    }
                }
                catch (Exception ex)
                {
                    // An exception in the sum check is only displayed, and value keeps the result
                    // of the availability check.
                    lblMessage.Text = ex.Message;
                }

                if (value)
                {

                    // The terms box is looked at only after the availability and sum checks have
                    // both passed.
                    if (chkAccept.Checked == true)
                    {


                        MembershipCreateStatus memStatus;
                        // The user is created unapproved, and nothing in this control approves it.
                        MembershipUser memUser = Membership.CreateUser(
                            txtEmailAddress.Text,
                            txtPassword.Text,
                            txtEmailAddress.Text,
                            ddlQuestion.SelectedValue,
                            txtAnswer.Text,
                            false,
                            out memStatus);

                        if (memStatus == MembershipCreateStatus.Success)
                        {
                            try
                            {
                                ProfileBase objProfile;
                                objProfile = ProfileBase.Create(memUser.UserName);
                                objProfile.SetPropertyValue("FirstName", txtFirstName.Text);
                                objProfile.SetPropertyValue("LastName", txtLastName.Text);
                                // The profile stores the country's display text rather than the
                                // short code.
                                objProfile.SetPropertyValue("Country", ddlCountry.SelectedItem.Text);
                                objProfile.SetPropertyValue("AlternateEmailID", txtAltEmailAddress.Text);
                                objProfile.Save();

                                // A false return from SendMail is turned into an exception so that
                                // the catch below deletes the user; a failed mail therefore leaves
                                // no account behind.
                                value = SendMail();
                                if (!value)
                                {
                                    throw new Exception();
                                }
                                lblMessage.Text = "You have been registered successfully and will receive your login details shortly by email.";


                                ResetValues();

                                StringBuilder strBuilder = new StringBuilder();
                                strBuilder.Append("<script language='javascript'>");
                                strBuilder.Append("alert('You have been registered successfully and will receive your login details shortly by email.');");
                                strBuilder.Append("window.location.replace('/_forms/default.aspx');");
                                strBuilder.Append("</script>");
                                // The script shows the alert and then uses location.replace, so
                                // the Back button does not return to the filled-in form.
                                Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "MyScript", strBuilder.ToString());

                                

                                
                            }
                            catch
                            {
                                // Passing true deletes the user together with their related data,
                                // such as the profile just saved.
                                Membership.DeleteUser(txtEmailAddress.Text, true);
                                lblErrorMessage.Text = "Your registration could not be completed successfully, please try again later!";
                                lblMessage.Text = "";
                            }
                        }
                        else
                        {
                            lblErrorMessage.Text = "Your registration could not be completed successfully, please try again later!";
                        }
                    }
                    else
                    {
                        lblErrorMessage.Text = "Please select 'I Accept' checkbox.";
                        chkAccept.Focus();
                    }
                }
            }
        }


        protected void txtEmailAddress_TextChanged(object sender, EventArgs e)
        {
            lblChkAvailabilityMessage.Text = "";
        }

        protected bool SendMail()
        {
            EmailClass objEmail = new EmailClass();


            // The template is read from the server's file system through the path mapped from its
            // virtual location.
            string mailTemplate = Server.MapPath("~/_layouts/FBAUserRegistration/RegistrationMail.htm");


            string body = string.Empty;

            string QuestionNoIndex = ddlQuestion.SelectedIndex.ToString();
            string QuestionText = ddlQuestion.SelectedItem.Text;
            // Index 0 is the "Select One" placeholder, so the mail shows an empty question instead
            // of the placeholder text.
            if (QuestionNoIndex == "0")
            {
                QuestionText = "";
            }

            // If the template file is missing, body stays empty and the mail is still sent.
            if (File.Exists(mailTemplate))
            {
                StreamReader sReader = new StreamReader(mailTemplate);
                body = sReader.ReadToEnd();
                sReader.Dispose();
                body = body.Replace("@@Country@@", ddlCountry.SelectedItem.Text);
                body = body.Replace("@@EmailAddress@@", txtEmailAddress.Text);
                body = body.Replace("@@AltEmailAddress@@", txtAltEmailAddress.Text);
                body = body.Replace("@@FirstName@@", txtFirstName.Text);
                body = body.Replace("@@LastName@@", txtLastName.Text);
                // The password and the security answer are masked in the mail, while the other
                // fields appear as typed.
                body = body.Replace("@@Password@@", "********");
                body = body.Replace("@@Question@@", QuestionText);
                body = body.Replace("@@Answer@@", "********");
            }


            // If the BLAccountManager setting is missing, ToString throws. Because SendMail is
            // called inside the submit handler's try, that error also causes the new user to be
            // deleted.
            string strAccountManager = ConfigurationManager.AppSettings["BLAccountManager"].ToString();
            string[] arrAccountManager = { strAccountManager };
            // The message goes to a single recipient with empty second and third arguments, and
            // EmailClass's boolean result is returned unchanged to the submit handler.
            return objEmail.SendMail(arrAccountManager, string.Empty, string.Empty, "User Registration", body);
        }

        // Cancel button click
        protected void imbCancel_Click(object sender, ImageClickEventArgs e)
        {
            ResetValues();
            lblMessage.Text = "";
            lblChkAvailabilityMessage.Text = "";
            // After clearing the form, Cancel leaves this page for the site root.
            Response.Redirect("/");
        }

        public void ResetValues()
        {
            // ddlQuestion and chkAccept are not reset here, and any exception while clearing is
            // ignored.
            try
            {
                lblErrorMessage.Text = "";
                txtAltEmailAddress.Text = "";
                txtAnswer.Text = "";
                txtCaptchaText.Text = "";
                txtEmailAddress.Text = "";
                txtFirstName.Text = "";
                txtLastName.Text = "";
                txtPassword.Text = "";
                txtConfirmPassword.Text = "";
                txtPassword.Attributes.Add("value", string.Empty);
                txtConfirmPassword.Attributes.Add("value", string.Empty);
                ddlCountry.SelectedIndex = 0;
            }
            catch
            {
 
            }
        }
    }
}

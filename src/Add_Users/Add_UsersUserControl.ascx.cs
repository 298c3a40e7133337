/*
 * Registers a new forms-based member, and only a site collection administrator can do it. On first
 * load it fills the security-question and country lists. On submit it checks that the address is
 * unused and that the typed sum matches the session value. It then creates the membership user
 * unapproved, writes the ASP.NET profile, copies the details into the SharePoint user profile
 * store through LoginUtility, and approves the account. If any of the profile or approval steps
 * throws, the new membership user is deleted again. The administrator check runs both on load and
 * on submit.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Profile;
using System.Web.Security;
using System.IO;

namespace Login.Add_Users
{
    public partial class Add_UsersUserControl : UserControl
    {
        /// <summary>
        /// The field keeps nothing between requests, because each request builds a new control
        /// instance, so every handler that needs it creates a fresh LoginUtility first.
        /// </summary>
        LoginUtility objLoginUtility;

        protected void Page_Load(object sender, EventArgs e)
        {
            objLoginUtility = new LoginUtility();

            try
            {
                // IsSiteAdministrator returns false on any error of its own, so a failure to reach
                // SharePoint shows the privilege message instead of throwing here.
                if (objLoginUtility.IsSiteAdministrator())
                {
                    if (!IsPostBack)
                    {
                        // The lists are filled only on the first request, because Items.Add
                        // appends, and filling them again on a postback would duplicate every
                        // entry.
                        PopulateQuestions();

                        PopulateCountries();
                    }
                    else
                    {
                        // A text box in password mode does not render its Text back to the
                        // browser. Copying the text into the value attribute keeps the typed
                        // passwords through postbacks such as the availability check.
                        txtPassword.Attributes.Add("value", txtPassword.Text);
                        txtConfirmPassword.Attributes.Add("value", txtConfirmPassword.Text);
                    }
                }
                else
                {
                    lblMessage.Text = "You do not have sufficient privileges. Please contact System Administrator.";
                    lblMessage.CssClass = "message";
                }
            }
            catch
            {
            }
        }

        protected void PopulateCountries()
        {
            // A blank first entry means no country starts out selected, and ResetValues returns
            // the list to index 0, which is this entry.
            ddlCountry.Items.Add(new ListItem("", ""));

            objLoginUtility = new LoginUtility();
            string strCountryName, strCountrySNo;
            DataSet ds = objLoginUtility.GetCountries();

            // If the procedure returns no result set, only the blank entry remains. Each row shows
            // CountryName and posts CountryShortName as its value.
            if (ds.Tables.Count > 0)
            {
                for (int row = 0; row < ds.Tables[0].Rows.Count; row++)
                {
                    strCountryName = ds.Tables[0].Rows[row]["CountryName"].ToString();
                    strCountrySNo = ds.Tables[0].Rows[row]["CountryShortName"].ToString();

                    ddlCountry.Items.Add(new ListItem(strCountryName, strCountrySNo));
                }
            }
        }

        protected void PopulateQuestions()
        {
            // Only this item has a separate value, "0". The items inserted by text alone get a
            // value equal to their text, so SelectedValue, which is passed to CreateUser as the
            // question, is the question's wording. For example, index 2 gives "In what city were
            // you born?".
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

        protected void imbCheckAvailability_Click(Object sender, EventArgs e)
        {
            lblChkAvailabilityMessage.Text = string.Empty;
            // Only the two email validators run here, not the whole "Register" group, so the
            // availability check works while the other fields are still empty.
            rfvEmailAddress.Validate();
            revEmailAddress.Validate();

            if (rfvEmailAddress.IsValid && revEmailAddress.IsValid)
            {
                objLoginUtility = new LoginUtility();
                // True means the stored procedure reported the address as unused.
                bool status = objLoginUtility.CheckAvailability(txtEmailAddress.Text);

                if (status)
                {
                    lblChkAvailabilityMessage.Text = "The Email Address " + txtEmailAddress.Text + " is available";
                    lblChkAvailabilityMessage.CssClass = "ms-vb";
                }
                else
                {
                    lblChkAvailabilityMessage.Text = "The Email Address " + txtEmailAddress.Text + " is not available. Please try a different address.";
                    lblChkAvailabilityMessage.CssClass = "ms-formvalidation";
                }
            }
        }

        protected void imbSubmit_Click(object sender, EventArgs e)
        {
            objLoginUtility = new LoginUtility();

            // The check is repeated here because Page_Load only shows a message to
            // non-administrators and does not stop this postback handler from running.
            if (objLoginUtility.IsSiteAdministrator())
            {
                lblErrorMessage.Text = string.Empty;
                lblMessage.Text = string.Empty;
                lblChkAvailabilityMessage.Text = string.Empty;

                try
                {
                    this.Page.Validate("Register");
                    if (this.Page.IsValid)
                    {
                        bool status = true;

                        // An unavailable address does not return early. A false status skips
                        // creation, but the sum check below still runs and can overwrite
                        // lblErrorMessage with its own text.
                        status = objLoginUtility.CheckAvailability(txtEmailAddress.Text);
                        if (!status)
                        {
                            lblChkAvailabilityMessage.Text = "The Email Address " + txtEmailAddress.Text + " is not available. Please try a different address.";
                            lblErrorMessage.Text = "The Email Address " + txtEmailAddress.Text + " is not available. Please try a different address.";
                        }

                        // The trimmed input is compared with the string stored in session under
                        // "answer". If that session entry is missing, the cast gives null and no
                        // input matches.
                        if (txtCaptchaText.Text.Trim() != (string)Page.Session["answer"])
                        {
                            txtCaptchaText.Text = "";
                            lblErrorMessage.Text = "The total is incorrect.";
                            txtCaptchaText.Focus();
                            status = false;
                        }

                        if (status)
                        {
                            MembershipCreateStatus mStatus;
                            MembershipUser mu;

                            // The email address serves as both the user name and the email. The
                            // user is created unapproved, and ActivateUser approves it only after
                            // the profile steps succeed.
                            mu = Membership.CreateUser(txtEmailAddress.Text, txtPassword.Text, txtEmailAddress.Text, ddlQuestion.SelectedValue, txtAnswer.Text, false, out mStatus);
                            if (mStatus == MembershipCreateStatus.Success)
                            {
                                try
                                {
                                    ProfileBase profileBase = ProfileBase.Create(mu.UserName);
                                    profileBase.SetPropertyValue("FirstName", txtFirstName.Text);
                                    profileBase.SetPropertyValue("LastName", txtLastName.Text);
                                    // The profile stores the country's display name, not the short
                                    // code that the list posts as its value.
                                    profileBase.SetPropertyValue("Country", ddlCountry.SelectedItem.Text);
                                    profileBase.SetPropertyValue("AlternateEmailID", txtAltEmailAddress.Text);
                                    profileBase.Save();

                                    // CreateUserProfile swallows its own errors, so a failure
                                    // inside it does not reach the catch below and does not remove
                                    // the membership user.
                                    objLoginUtility.CreateUserProfile(txtEmailAddress.Text, txtFirstName.Text, txtLastName.Text, ddlCountry.SelectedItem.Text, txtAltEmailAddress.Text);
                                    // ProviderUserKey is turned into a Guid through its string
                                    // form to fill the UserId parameter of the status procedure.
                                    Guid userId = new Guid(mu.ProviderUserKey.ToString());
                                    objLoginUtility.ActivateUser(userId, true);
                                    lblMessage.Text = "User has been registered successfully.";

                                    ResetValues();
                                }
                                catch
                                {
                                    // Passing true also deletes the user's related data, such as
                                    // the profile just saved, so the same address can be
                                    // registered again.
                                    Membership.DeleteUser(txtEmailAddress.Text, true);
                                    lblErrorMessage.Text = "The registration could not be completed successfully, please try again!";
                                }                                
                            }
                            else
                            {
                                lblErrorMessage.Text = "The registration could not be completed successfully, please try again!";
                            }                            
                        }
                    }
                }
                catch
                {                    
                    // Errors thrown outside the inner try, such as from the availability query or
                    // CreateUser, end here with the generic message.
                    lblErrorMessage.Text = "The registration could not be completed successfully, please try again!";
                }
            }
            else
            {                
                lblErrorMessage.Text = "You don't have sufficient privileges. Please contact System Administrator.";
                MessageBox("You do not have sufficient privileges. Please contact System Administrator.");
            }
        }

        private void MessageBox(string message)
        {
            Label lbl = new Label();
            // The label's text is a raw script block that calls window.alert. Adding it to the
            // page's own controls makes it render with the page and show the alert when the page
            // loads.
            lbl.Text = "<script language='javascript'>" + Environment.NewLine + "window.alert('" + message + "')</script>";
            Page.Controls.Add(lbl);
        }

        protected void txtEmailAddress_TextChanged(object sender, EventArgs e)
        {
            // Editing the address clears the result of any earlier availability check.
            lblChkAvailabilityMessage.Text = "";
        }

        protected void imbCancel_Click(object sender, EventArgs e)
        {
            // Cancel clears the inputs through ResetValues and also empties the two message labels
            // that ResetValues leaves alone.
            ResetValues();
            lblMessage.Text = "";
            lblChkAvailabilityMessage.Text = "";
        }

        public void ResetValues()
        {
            // Blanking the value attributes is needed because Page_Load copied the passwords into
            // them, and otherwise the password boxes would render filled again. ddlQuestion is not
            // reset, and any exception here is ignored.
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

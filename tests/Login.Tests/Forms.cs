/*
 * Holds fixed page paths and answers, and the form filling shared by the member tests. Filled
 * gives field values keyed by id for Browser.Submit; Register posts them as an anonymous visitor
 * and Add as the signed-in administrator.
 */
using System.Collections.Generic;

namespace Login.Tests
{
    /// <summary>The registration and Add Users forms, filled in as a user would.</summary>
    internal static class Forms
    {
        public const string RegistrationPage = "/_layouts/FBAUserRegistration/UserRegistration.aspx";
        public const string AddUsersPage = "/_layouts/AddUsers/Add_Users.aspx";
        public const string ApproveUsersPage = "/_layouts/AdminManageUsers/Approve_Users.aspx";
        public const string Password = "Secret#1", Question = "In what city were you born?", Answer = "Lisbon";

        public static Dictionary<string, string> Filled(Browser browser, string userName, string firstName = "Ada", string lastName = "Lovelace")
        {
            return new Dictionary<string, string>
            {
                { "txtEmailAddress", userName }, { "txtPassword", Password }, { "txtConfirmPassword", Password },
                { "ddlQuestion", Question }, { "txtAnswer", Answer }, { "txtAltEmailAddress", "alt." + userName },
                { "txtFirstName", firstName }, { "txtLastName", lastName }, { "ddlCountry", "PT" },
                { "txtCaptchaText", browser.CaptchaTotal() }, { "chkAccept", "on" }
            };
        }

        /// <summary>Registers a visitor on the registration page; the member waits for approval.</summary>
        public static Browser Register(string userName, string firstName = "Ada", string lastName = "Lovelace")
        {
            var browser = new Browser().Open(RegistrationPage);
            return browser.Submit("imbSubmit", Filled(browser, userName, firstName, lastName));
        }

        /// <summary>The administrator adds an approved member on the Add Users page.</summary>
        public static Browser Add(string userName)
        {
            var browser = new Browser().SignIn(Browser.AdminName, Browser.AdminPassword).Open(AddUsersPage);
            var values = Filled(browser, userName);
            // Every key left must be a field on the Add Users page, since Submit looks each one up
            // with Name, which fails the test otherwise.
            values.Remove("chkAccept");
            return browser.Submit("imbSubmit", values);
        }
    }
}

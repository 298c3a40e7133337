/*
 * Opens each account page twice, once as its own application page and once as a web part under
 * SitePages, and checks that the form shows every expected field. Administrator pages are opened
 * only after signing in with the admin credentials, while the other pages are opened anonymously.
 * A second test opens an application page without signing in and expects to land on the forms
 * sign-in page.
 */
using Xunit;

namespace Login.Tests
{
    public class PagesTests
    {
        /// <summary>
        /// Both reset password cases share this query string so the application page and the web
        /// part get the same parameters; the web part row joins it with '&amp;' because its URL
        /// already has '?part='.
        /// </summary>
        private const string ResetQuery = "ID=00000000-0000-0000-0000-000000000001&PageID=1&RICID=00000000-0000-0000-0000-000000000002&Name=nobody%40example.com";

        /// <summary>
        /// Each page appears as a pair of rows, one for the application page and one for its web
        /// part. The fields list is split on commas in the loop below.
        /// </summary>
        [Theory]
        [InlineData("/_layouts/FBAUserRegistration/UserRegistration.aspx", false, "txtEmailAddress,txtPassword,ddlQuestion,ddlCountry,txtCaptchaText,chkAccept,imbSubmit")]
        [InlineData("/SitePages/WebPart.aspx?part=User_Registration", false, "txtEmailAddress,txtPassword,ddlQuestion,ddlCountry,txtCaptchaText,chkAccept,imbSubmit")]
        [InlineData("/_layouts/ForGotPasswordZalbelia/Forgot_Password.aspx", false, "txtEmail,imbSubmit")]
        [InlineData("/SitePages/WebPart.aspx?part=Forgot_Password", false, "txtEmail,imbSubmit")]
        [InlineData("/_layouts/ResetPasswordZALBELIA/Reset%20Password.aspx?" + ResetQuery, false, "txtAnswer,txtChangePassword,txtConfirmPassword")]
        [InlineData("/SitePages/WebPart.aspx?part=Reset_Password&" + ResetQuery, false, "txtAnswer,txtChangePassword,txtConfirmPassword")]
        [InlineData("/_layouts/AddUsers/Add_Users.aspx", true, "txtEmailAddress,txtPassword,ddlQuestion,ddlCountry,txtCaptchaText,imbSubmit")]
        [InlineData("/SitePages/WebPart.aspx?part=Add_Users", true, "txtEmailAddress,txtPassword,ddlQuestion,ddlCountry,txtCaptchaText,imbSubmit")]
        [InlineData("/_layouts/AdminManageUsers/Approve_Users.aspx", true, "txtSearch,imbSearch")]
        [InlineData("/SitePages/WebPart.aspx?part=Approve_Users", true, "txtSearch,imbSearch")]
        [InlineData("/_layouts/ChangePassword/Change_Password.aspx", true, "txtPassword,txtChangePassword,txtConfirmPassword,imbChangePassword")]
        [InlineData("/SitePages/WebPart.aspx?part=Change_Password", true, "txtPassword,txtChangePassword,txtConfirmPassword,imbChangePassword")]
        public void EachPageAndWebPartShowsItsForm(string path, bool asAdministrator, string fields)
        {
            var browser = new Browser();
            // Checking SignedIn here stops the test at the sign-in step, so a failed sign in is
            // not reported as missing fields.
            if (asAdministrator) Assert.True(browser.SignIn(Browser.AdminName, Browser.AdminPassword).SignedIn);

            browser.Open(path);

            foreach (string field in fields.Split(','))
                Assert.NotNull(browser.Name(field));
            // Even when every field is found, the page fails if the word privileges appears
            // anywhere in its markup.
            Assert.DoesNotContain("privileges", browser.Html);
        }

        [Fact]
        public void ApplicationPageSendsVisitorToSignIn()
        {
            var browser = new Browser().Open("/_layouts/ChangePassword/Change_Password.aspx");

            // AbsolutePath ignores any query string, so only the page the visitor ended on is
            // compared.
            Assert.Equal("/_forms/default.aspx", browser.Url.AbsolutePath);
            // txtUserName shows the sign-in form itself was rendered, not just the right address.
            Assert.NotNull(browser.Name("txtUserName"));
        }
    }
}

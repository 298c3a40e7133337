/*
 * Runs the change password and forgot password flows end to end through Browser and Forms. Each
 * test makes a fresh user name, adds the member through Forms where needed, drives the pages, and
 * then checks the label text. It also checks whether signing in works with the old or the new
 * password. Reset tests first call ResetLink, which asks for a mail and pulls the link out of it,
 * and then Reset, which answers the question and sets NewPassword through that link.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Login.Tests
{
    public class PasswordTests
    {
        private const string ChangePasswordPage = "/_layouts/ChangePassword/Change_Password.aspx";
        private const string ForgotPasswordPage = "/_layouts/ForGotPasswordZalbelia/Forgot_Password.aspx";
        private const string NewPassword = "Changed#2";

        /// <summary>
        /// Sign in always uses Forms.Password, and oldPassword only fills the form field, so a test
        /// can send a wrong old password while still being signed in.
        /// </summary>
        private static Browser ChangePassword(string userName, string oldPassword, string newPassword, string confirmation)
        {
            return new Browser().SignIn(userName, Forms.Password).Open(ChangePasswordPage).Submit("imbChangePassword",
                new Dictionary<string, string> { { "txtPassword", oldPassword }, { "txtChangePassword", newPassword }, { "txtConfirmPassword", confirmation } });
        }

        /// <summary>Asks for a reset link on the forgot password page and returns the link mailed to the member.</summary>
        private static string ResetLink(string userName)
        {
            var browser = new Browser().Open(ForgotPasswordPage)
                .Submit("imbSubmit", new Dictionary<string, string> { { "txtEmail", userName } });
            Assert.Equal("To reset your password, follow the instructions sent to your registered email address.", browser.Text("lblMessage"));
            // Assert.Single fails on zero mails or on more than one, which is why every test makes
            // its own user name.
            string mail = Assert.Single(Browser.Mails(userName));
            // Regex.Match takes the first href in the mail. HtmlDecode turns encoded ampersands
            // back into '&' so the link's query parameters stay separate.
            return HttpUtility.HtmlDecode(Regex.Match(mail, "href=\"([^\"]*)\"").Groups[1].Value);
        }

        private static Browser Reset(string link, string answer)
        {
            // The same answer and new password are posted on the first try and on every retry.
            var values = new Dictionary<string, string> { { "txtAnswer", answer }, { "txtChangePassword", NewPassword }, { "txtConfirmPassword", NewPassword } };
            var browser = new Browser().Open(link).Submit("imbChangePassword", values);
            // Mono's ResetPassword may generate a password with a comma, which its ChangePassword then refuses;
            // the link stays unspent and the user tries again.
            for (int attempt = 0; attempt < 5 && browser.Text("lblMessage").Contains("invalid format for oldPassword"); attempt++)
                browser.Open(link).Submit("imbChangePassword", values);
            return browser;
        }

        [Fact]
        public void MemberChangesPassword()
        {
            string userName = Browser.NewUserName();
            Forms.Add(userName);

            // The message must match exactly, so any change to the page's wording breaks this
            // check.
            Assert.Equal("Your password has been changed successfully.", ChangePassword(userName, Forms.Password, NewPassword, NewPassword).Text("lblMessage"));

            // Both checks are needed: the new password must work and the old one must now be
            // refused.
            Assert.True(new Browser().SignIn(userName, NewPassword).SignedIn);
            Assert.False(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void WrongOldPasswordOrDifferentConfirmationLeavesPassword()
        {
            string userName = Browser.NewUserName();
            Forms.Add(userName);

            // Each ChangePassword call starts a fresh browser and sign in, so the failed first
            // attempt does not carry over into the second.
            Assert.Equal("The old password is incorrect, please try again.", ChangePassword(userName, "Wrong#99", NewPassword, NewPassword).Text("lblMessage"));
            Assert.Equal("New password and Confirm password does not match", ChangePassword(userName, Forms.Password, NewPassword, "Other#3").Text("lblMessage"));

            // After both refused attempts, the original password must still sign in.
            Assert.True(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void ForgotPasswordForNoMemberSaysSo()
        {
            // The name is never added through Forms, so no member exists for it.
            string userName = Browser.NewUserName();

            var browser = new Browser().Open(ForgotPasswordPage).Submit("imbSubmit", new Dictionary<string, string> { { "txtEmail", userName } });

            Assert.Equal("Unable to find user " + userName, browser.Text("lblMessage"));
            // A refused request must also send no mail.
            Assert.Empty(Browser.Mails(userName));
        }

        [Fact]
        public void MailedLinkResetsPasswordOnce()
        {
            string userName = Browser.NewUserName();
            Forms.Add(userName);
            string link = ResetLink(userName);
            // Opening the link only shows the stored question and does not spend it, since the
            // reset below still succeeds.
            Assert.Equal(Forms.Question, new Browser().Open(link).Text("lblQuestion"));

            var browser = Reset(link, Forms.Answer);

            Assert.Contains("The password has been changed successfully.", browser.Html);
            Assert.True(new Browser().SignIn(userName, NewPassword).SignedIn);
            // A third open of the same link, once it has been used, is refused.
            Assert.Equal("Already use this URL.", new Browser().Open(link).Text("lblMessage"));
        }

        [Fact]
        public void WrongAnswerLeavesPassword()
        {
            string userName = Browser.NewUserName();
            Forms.Add(userName);

            // The test expects Porto not to match the member's stored answer.
            var browser = Reset(ResetLink(userName), "Porto");

            Assert.DoesNotContain("The password has been changed successfully.", browser.Html);
            // The failed reset must leave the original password working.
            Assert.True(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void LinkMatchingNoRequestIsRefused()
        {
            string userName = Browser.NewUserName();
            Forms.Add(userName);
            string link = ResetLink(userName);

            // Only the ID value right after '?' is replaced, and [^&]* stops at the next
            // parameter. For example, '?ID=x&PageID=1' becomes '?ID=<new guid>&PageID=1', with the
            // rest of the link kept.
            string forged = Regex.Replace(link, @"\?ID=[^&]*", "?ID=" + System.Guid.NewGuid());

            // A link whose ID matches no reset request gets this format message.
            Assert.Equal("Url not right format.", new Browser().Open(forged).Text("lblMessage"));
        }
    }
}

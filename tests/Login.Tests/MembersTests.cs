/*
 * End-to-end tests of registering, adding and approving members, each on fresh addresses from
 * Browser.NewUserName. Pages are filled through Forms. The administrator's approval grid is read
 * by regular expressions: RowHtml finds the one row with a user, Row gives its cell texts and
 * UserNames lists addresses in page order. Click and Sort post back the __doPostBack targets taken
 * from the grid's links, as a browser's script would.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Login.Tests
{
    public class MembersTests
    {
        private const string Registered = "You have been registered successfully and will receive your login details shortly by email.";
        private const string NoPrivileges = "You do not have sufficient privileges. Please contact System Administrator.";

        [Fact]
        public void VisitorRegistersAndWaitsForApproval()
        {
            string userName = Browser.NewUserName();

            var browser = Forms.Register(userName, "Grace", "Hopper");

            Assert.Equal(Registered, browser.Text("lblMessage"));
            // Exactly one of the mails to the account manager may mention the new user.
            string mail = Assert.Single(Browser.Mails("accountmanager@localhost"), m => m.Contains(userName));
            foreach (string value in new[] { "Grace", "Hopper", "alt." + userName, "Portugal", Forms.Question })
                Assert.Contains(value, mail);
            Assert.DoesNotContain(Forms.Password, mail);
            Assert.DoesNotContain(Forms.Answer, mail);
            // A registered member awaits approval, so signing in must fail.
            Assert.False(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void SameAddressIsRefusedOnceRegistered()
        {
            string userName = Browser.NewUserName();
            Forms.Register(userName);
            string refused = "The email address " + userName + " is already registered. Please register using a different email address.";

            var browser = Forms.Register(userName);
            Assert.Equal(refused, browser.Text("lblErrorMessage"));

            browser.Submit("imbCheckAvailability", new Dictionary<string, string> { { "txtEmailAddress", userName } });
            Assert.Equal(refused, browser.Text("lblChkAvailabilityMessage"));
        }

        [Fact]
        public void WrongTotalOrNoAcceptRegistersNobody()
        {
            string userName = Browser.NewUserName();
            var browser = new Browser().Open(Forms.RegistrationPage);
            var values = Forms.Filled(browser, userName);
            // One more than the right total, for example 8 where the captcha shows 7.
            values["txtCaptchaText"] = (int.Parse(values["txtCaptchaText"]) + 1).ToString();
            Assert.Equal("The total is incorrect.", browser.Submit("imbSubmit", values).Text("lblErrorMessage"));

            // Opening the page again gives a fresh form, and Filled reads its captcha.
            browser.Open(Forms.RegistrationPage);
            values = Forms.Filled(browser, userName);
            // Null makes Submit drop the checkbox, as if it were left unticked.
            values["chkAccept"] = null;
            Assert.Equal("Please select 'I Accept' checkbox.", browser.Submit("imbSubmit", values).Text("lblErrorMessage"));

            // The address is still free, so neither refused post registered anyone.
            browser.Submit("imbCheckAvailability", new Dictionary<string, string> { { "txtEmailAddress", userName } });
            Assert.Equal("The email address " + userName + " is available.", browser.Text("lblChkAvailabilityMessage"));
        }

        [Fact]
        public void AdministratorAddsUserWhoCanSignIn()
        {
            string userName = Browser.NewUserName();

            Assert.Equal("User has been registered successfully.", Forms.Add(userName).Text("lblMessage"));

            Assert.True(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void AdministratorApprovesAndRejectsAMember()
        {
            string userName = Browser.NewUserName();
            Forms.Register(userName, "Alan", "Turing");
            var admin = new Browser().SignIn(Browser.AdminName, Browser.AdminPassword).Open(Forms.ApproveUsersPage)
                .Submit("imbSearch", new Dictionary<string, string> { { "txtSearch", userName } });
            // The cells are the address, the first and last name, the status and the link text of
            // the approve action.
            Assert.Equal(new[] { userName, "Alan", "Turing", "Pending", "Approve" }, Row(admin, userName));

            // The first click on the row's link approves; sorting afterwards must keep the new
            // status.
            Click(admin, userName);
            Assert.Equal("Approved", Row(admin, userName)[3]);
            Sort(admin);
            Assert.Equal("Approved", Row(admin, userName)[3]);
            Assert.True(new Browser().SignIn(userName, Forms.Password).SignedIn);

            // A second click on the same link sets the member back to pending, and signing in
            // fails again.
            Click(admin, userName);
            Assert.Equal("Pending", Row(admin, userName)[3]);
            Assert.False(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void SearchFindsOneMemberAndSortingTwiceReverses()
        {
            // An s and eight hex digits taken past the leading u of a new name, for example
            // s1a2b3c4d, so the search matches only these three members.
            string prefix = "s" + Browser.NewUserName().Substring(1, 8);
            string[] userNames = { prefix + "a@example.com", prefix + "b@example.com", prefix + "c@example.com" };
            foreach (string userName in userNames) Forms.Add(userName);
            var admin = new Browser().SignIn(Browser.AdminName, Browser.AdminPassword).Open(Forms.ApproveUsersPage);

            admin.Submit("imbSearch", new Dictionary<string, string> { { "txtSearch", prefix + "b" } });
            Assert.Equal(new[] { userNames[1] }, UserNames(admin));

            admin.Submit("imbSearch", new Dictionary<string, string> { { "txtSearch", prefix } });
            Assert.Equal(userNames, UserNames(admin));
            Sort(admin);
            // The first sort by user name keeps the ascending order, and the second reverses it.
            Assert.Equal(userNames, UserNames(admin));
            Sort(admin);
            Assert.Equal(userNames.Reverse(), UserNames(admin));
        }

        [Fact]
        public void MemberOnAnAdministratorsOpenPageApprovesNobody()
        {
            string userName = Browser.NewUserName(), memberName = Browser.NewUserName();
            Forms.Register(userName);
            Forms.Add(memberName);
            var browser = new Browser().SignIn(Browser.AdminName, Browser.AdminPassword).Open(Forms.ApproveUsersPage)
                .Submit("imbSearch", new Dictionary<string, string> { { "txtSearch", userName } });

            // The member's cookie posts the administrator's page, so the approval must be refused
            // and the pending user still cannot sign in.
            Click(browser.SignInOnOpenPage(memberName, Forms.Password), userName);

            Assert.False(new Browser().SignIn(userName, Forms.Password).SignedIn);
        }

        [Fact]
        public void MemberWhoIsNoAdministratorIsRefused()
        {
            string userName = Browser.NewUserName();
            Forms.Add(userName);
            var member = new Browser().SignIn(userName, Forms.Password);

            Assert.Equal(NoPrivileges, member.Open(Forms.AddUsersPage).Text("lblMessage"));
            Assert.Equal(NoPrivileges, member.Open(Forms.ApproveUsersPage).Text("lblMessage"));
            // The grid must not be rendered at all for a member.
            Assert.DoesNotContain("grdUsers", member.Html);
        }

        private static string RowHtml(Browser admin, string userName)
        {
            // Single fails the test unless exactly one row has a cell whose whole text is the user
            // name.
            return Regex.Matches(admin.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => m.Groups[1].Value).Single(r => r.Contains(">" + userName + "<"));
        }

        private static string[] Row(Browser admin, string userName)
        {
            // Tags inside a cell, such as a link, are stripped to leave its text.
            return Regex.Matches(RowHtml(admin, userName), "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => Regex.Replace(m.Groups[1].Value, "<[^>]*>", "").Trim()).ToArray();
        }

        private static void Click(Browser admin, string userName)
        {
            // Takes the first __doPostBack target in the row, written with ' or with &#39;, and
            // posts it with an empty argument.
            admin.Submit(null, null, Regex.Match(RowHtml(admin, userName), @"__doPostBack\((?:'|&#39;)([^'&]*)").Groups[1].Value);
        }

        private static void Sort(Browser admin)
        {
            // The grid's target is the one whose argument is Sort$UserName, taken from the header
            // link of the user name column.
            string grid = Regex.Match(admin.Html, @"__doPostBack\((?:'|&#39;)([^'&]*)(?:'|&#39;),(?:'|&#39;)Sort\$UserName").Groups[1].Value;
            admin.Submit(null, null, grid, "Sort$UserName");
        }

        private static string[] UserNames(Browser admin)
        {
            // Only cells whose whole text is an example.com address count, in page order.
            return Regex.Matches(admin.Html, @"<td>([^<]*@example\.com)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }
    }
}

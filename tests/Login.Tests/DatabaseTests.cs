/*
 * Checks against the running site that the registration page lists countries from Andorra to
 * Zimbabwe and that the availability check calls a fresh address available.
 */
using System.Collections.Generic;
using Xunit;

namespace Login.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void RegistrationListsCountriesAndFindsAFreeAddress()
        {
            var browser = new Browser().Open(Forms.RegistrationPage);
            Assert.Contains("<option value=\"AD\">Andorra</option>", browser.Html);
            Assert.Contains("<option value=\"ZW\">Zimbabwe</option>", browser.Html);

            string userName = Browser.NewUserName();
            // The other fields keep whatever the page holds.
            browser.Submit("imbCheckAvailability", new Dictionary<string, string> { { "txtEmailAddress", userName } });

            Assert.Equal("The email address " + userName + " is available.", browser.Text("lblChkAvailabilityMessage"));
        }
    }
}

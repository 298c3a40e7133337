/*
 * Drives the running site over HTTP as a browser that keeps cookies. Open and Submit both end in
 * Read, which stores the final URL and HTML. Name, Text, Submit, Fields and CaptchaTotal then work
 * by regular expressions on that stored page, so a page must be opened before any of them is used.
 * Submit rebuilds the form from the page's inputs and selects, lays the caller's values over them
 * and posts to the form's action. CaptchaTotal redraws every possible sum with
 * Layouts.Captcha.Captcha.Draw and compares the pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Login.Tests
{
    /// <summary>A visitor of the started site: GETs pages and posts their forms back as a browser would.</summary>
    internal sealed class Browser
    {
        public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
        /// <summary>
        /// A relative MAIL_DIR is resolved from the test process's working directory, and Mails
        /// reads every .eml file there.
        /// </summary>
        public static readonly string MailDirectory = Environment.GetEnvironmentVariable("MAIL_DIR") ?? "../.site/mail";
        public const string AdminName = "admin", AdminPassword = "admin#2010";

        private static readonly object Drawing = new object(); // libgdiplus is not safe to use from several threads at once
        /// <summary>
        /// The cookie container keeps the sign-in cookie between requests, so each Browser is one
        /// session and a new Browser starts signed out.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public Browser()
        {
            // An up-level browser, so that pages render their client script as they do for users.
            client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
        }

        public string Html { get; private set; }
        public Uri Url { get; private set; }

        public static string NewUserName()
        {
            // The name is a u, ten hex digits of a new GUID and @example.com, 23 characters in
            // all, so tests almost never share an address.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
        }

        public Browser Open(string path)
        {
            return Read(client.GetAsync(new Uri(new Uri(Site), path)).Result);
        }

        public Browser SignIn(string userName, string password)
        {
            Open("/_forms/default.aspx?ReturnUrl=%2f");
            return Submit("btnSignIn", new Dictionary<string, string> { { "txtUserName", userName }, { "txtPassword", password } });
        }

        /// <summary>Signs in as another user and goes back to the page that was open, as a shared browser would.</summary>
        public Browser SignInOnOpenPage(string userName, string password)
        {
            string html = Html;
            Uri url = Url;
            SignIn(userName, password);
            // Putting back the old page makes the next Submit post that page's form and hidden
            // fields, but with the cookie of the user just signed in.
            Html = html;
            Url = url;
            return this;
        }

        public bool SignedIn
        {
            get { return Html.Contains("Signed in as"); }
        }

        /// <summary>Posts the form back with its fields, the given values and a click on the named button.</summary>
        public Browser Submit(string button, IDictionary<string, string> values = null, string eventTarget = null, string eventArgument = "")
        {
            var form = Fields();
            foreach (var value in values ?? new Dictionary<string, string>())
            {
                string name = Name(value.Key);
                if (value.Value == null) form.Remove(name);
                else form[name] = value.Value;
            }
            // With an event target the post imitates __doPostBack and button is never read, so it
            // may be null.
            if (eventTarget != null)
            {
                form["__EVENTTARGET"] = eventTarget;
                form["__EVENTARGUMENT"] = eventArgument;
            }
            else if (Regex.IsMatch(Html, "type=\"image\"[^>]*name=\"" + Regex.Escape(Name(button)) + "\"|name=\"" + Regex.Escape(Name(button)) + "\"[^>]*type=\"image\""))
            {
                // An image button sends the coordinates of the click instead of a value; 5, 5 is
                // only a point on the image.
                form[Name(button) + ".x"] = "5";
                form[Name(button) + ".y"] = "5";
            }
            else
            {
                form[Name(button)] = Attribute(Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(Name(button)) + "\"[^>]*>").Value, "value");
            }
            // The action is HTML-decoded because attributes carry & as &amp;, and it is resolved
            // against the current page's URL.
            string action = HttpUtility.HtmlDecode(Attribute(Regex.Match(Html, "<form[^>]*>").Value, "action"));
            return Read(client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>The full name of the form field whose name ends with $id (or is id).</summary>
        public string Name(string id)
        {
            // Matches ASP.NET names such as ctl00$Main$txtUserName as well as the bare id; the
            // first match in the page wins.
            Match match = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + "|" + Regex.Escape(id) + ")\"");
            Assert.True(match.Success, "no field " + id + " on " + Url);
            return match.Groups[1].Value;
        }

        /// <summary>The text of the element whose id ends with _id.</summary>
        public string Text(string id)
        {
            Match match = Regex.Match(Html, "id=\"[^\"]*_" + Regex.Escape(id) + "\"[^>]*>(.*?)</", RegexOptions.Singleline);
            return HttpUtility.HtmlDecode(match.Groups[1].Value);
        }

        /// <summary>Reads the captcha image of the page as a person would: which sum does it show?</summary>
        public string CaptchaTotal()
        {
            string source = HttpUtility.HtmlDecode(Attribute(Regex.Match(Html, "<img[^>]*id=\"[^\"]*_imgCaptcha\"[^>]*>").Value, "src"));
            byte[] png = client.GetByteArrayAsync(new Uri(Url, source)).Result;
            lock (Drawing)
            using (var image = new Bitmap(new MemoryStream(png)))
            {
                // Tries all 81 pairs of the digits 1 to 9; if the page's image equals Draw(3, 4)
                // pixel for pixel, the answer is 7.
                for (int first = 1; first < 10; first++)
                    for (int second = 1; second < 10; second++)
                        using (Bitmap drawn = Layouts.Captcha.Captcha.Draw(first, second))
                            if (Same(image, drawn)) return (first + second).ToString();
            }
            throw new InvalidOperationException("The captcha shows no sum of two digits.");
        }

        private static bool Same(Bitmap a, Bitmap b)
        {
            if (a.Size != b.Size) return false;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y).ToArgb() != b.GetPixel(x, y).ToArgb()) return false;
            return true;
        }

        /// <summary>The mails to the recipient in the pickup folder.</summary>
        public static string[] Mails(string recipient)
        {
            // The To header must match the recipient exactly and end in CRLF, so a mail naming the
            // recipient only in its body does not count.
            return Directory.GetFiles(MailDirectory, "*.eml").Select(File.ReadAllText)
                .Where(m => m.Contains("To: " + recipient + "\r\n")).ToArray();
        }

        private Dictionary<string, string> Fields()
        {
            var form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string type = Attribute(input.Value, "type"), name = Attribute(input.Value, "name");
                // Image and submit buttons are sent only when clicked, and Submit adds the clicked
                // one itself.
                if (name == "" || type == "image" || type == "submit") continue;
                if (type == "checkbox" && !input.Value.Contains("checked=")) continue;
                form[name] = HttpUtility.HtmlDecode(Attribute(input.Value, "value"));
            }
            foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                // Without a selected option the first option counts, as in a browser; the selected
                // pattern expects selected to come before value.
                if (!option.Success) option = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                form[select.Groups[1].Value] = HttpUtility.HtmlDecode(option.Groups[1].Value);
            }
            return form;
        }

        private static string Attribute(string tag, string name)
        {
            // Needs whitespace before the name and a double-quoted value; a missing attribute
            // gives an empty string.
            return Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"").Groups[1].Value;
        }

        private Browser Read(HttpResponseMessage response)
        {
            // RequestUri is that of the last request, so after redirects Url is the page the HTML
            // came from, and later relative actions resolve against it.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }
    }
}

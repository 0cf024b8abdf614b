/*
 * Integration tests that drive the running site over HTTP through the shared WebFixture, covering
 * login, logout, account creation, the version page, the SQL runner page and the common page
 * layout. Each test builds its own CookieContainer, so a session exists only through the cookies
 * that test passes along. Logging in posts the form to default.aspx, and the Account cookie the
 * response sets is what makes later requests count as logged in. The tests check response status,
 * the Account cookie value and fragments of the returned HTML.
 */
using System;
using System.Net;
using Xunit;

namespace FMStocks.Tests
{
    /// <summary>
    /// The "site" collection gives every class in it the one WebFixture from SiteCollection, so the
    /// site process starts once and tests in this collection do not run in parallel with each
    /// other.
    /// </summary>
    [Collection("site")]
    public class SiteTests
    {
        private readonly WebFixture _site;

        /// <summary>
        /// xUnit creates a new SiteTests for each test but injects the same shared fixture every
        /// time.
        /// </summary>
        public SiteTests(WebFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Posts the login form with a fresh cookie jar and returns that jar, so the Account cookie
        /// from the response can be sent on later requests. Only the email is URL-escaped; the
        /// password goes into the body as given, so callers pass passwords without characters that
        /// mean something in a form body.
        /// </summary>
        private CookieContainer LogIn(string email, string password, out HttpStatusCode status, out string html)
        {
            var cookies = new CookieContainer();
            string location;
            // Redirects are not followed, so status belongs to the login response itself: 302
            // Found on success and 200 with the form again on failure, as the tests below check.
            html = _site.Send("default.aspx", cookies, "login=" + Uri.EscapeDataString(email) + "&password=" + password, out status, out location);
            return cookies;
        }

        /// <summary>
        /// Looks up the Account cookie stored for the site's base address.
        /// </summary>
        private string AccountCookie(CookieContainer cookies)
        {
            var cookie = cookies.GetCookies(new Uri(_site.BaseAddress))["Account"];
            // A missing cookie becomes "", so tests compare against "" both for never set and for
            // cleared.
            return cookie == null ? "" : cookie.Value;
        }

        [Fact]
        public void LoggingInSetsTheAccountCookieAndShowsTheMenu()
        {
            HttpStatusCode status;
            string html;
            var cookies = LogIn("ta1", "ta", out status, out html);

            // A successful login answers with a redirect, not with a page.
            Assert.Equal(HttpStatusCode.Found, status);
            Assert.NotEqual("", AccountCookie(cookies));
            // The menu element marks a page rendered for a logged-in user.
            Assert.Contains("id=\"menu\"", _site.Get("_about.aspx", cookies));

            // a cookie that the site did not make logs nobody in
            var forged = new CookieContainer();
            // "1" is the AccountID that the version test reports for ta1, so this is the right
            // account ID set by hand rather than by the site, and it must still be refused.
            forged.Add(new Uri(_site.BaseAddress), new Cookie("Account", "1"));
            Assert.Contains("You are not logged in.", _site.Get("_version.aspx", forged));
        }

        [Fact]
        public void AWrongPasswordShowsTheMessageAndNoMenu()
        {
            HttpStatusCode status;
            string html;
            var cookies = LogIn("ta1", "wrong", out status, out html);

            // A failed login re-renders the page with 200 instead of redirecting.
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("Login failed", html);
            Assert.Equal("", AccountCookie(cookies));
            Assert.DoesNotContain("id=\"menu\"", _site.Get("_about.aspx", cookies));
        }

        [Fact]
        public void ANewAccountIsOpenedAndAnEmailInUseIsRefused()
        {
            var cookies = new CookieContainer();
            HttpStatusCode status;
            string location;
            // A new account with an unused email acts like a login: a redirect plus an Account
            // cookie. %40 is the form-escaped @.
            _site.Send("_NewAccount.aspx", cookies, "FirstName=Nia&LastName=New&Password=pw&Email=nia.new%40mail.example", out status, out location);
            Assert.Equal(HttpStatusCode.Found, status);
            Assert.NotEqual("", AccountCookie(cookies));

            // A fresh jar and the existing login "ta1" as the email, so the refusal depends only
            // on that email already being taken.
            var html = _site.Send("_NewAccount.aspx", new CookieContainer(), "FirstName=Nia&LastName=New&Password=pw&Email=ta1", out status, out location);
            Assert.Contains("already exists", html);
        }

        [Fact]
        public void LoggingOutClearsTheCookieAndTheMenu()
        {
            HttpStatusCode status;
            string html, location;
            var cookies = LogIn("ta1", "ta", out status, out html);

            // GET because form is null; the redirect response must clear Account in this same
            // container.
            _site.Send("Logout.aspx", cookies, null, out status, out location);
            Assert.Equal(HttpStatusCode.Found, status);
            Assert.Equal("", AccountCookie(cookies));
            Assert.DoesNotContain("id=\"menu\"", _site.Get("template.aspx", cookies));
        }

        [Fact]
        public void VersionShowsTheVersionsComputerNamesAndAccount()
        {
            HttpStatusCode status;
            string html;
            var cookies = LogIn("ta1", "ta", out status, out html);

            // The site runs on this machine through the fixture, so the reported DAL host equals
            // Environment.MachineName.
            html = _site.Get("_version.aspx", cookies);
            Assert.Contains("FMStocks_DB Version=", html);
            Assert.Contains("Executing DAL components on=" + Environment.MachineName, html);
            Assert.Contains("AccountID=1", html);
            // No cookies means an anonymous request, which gets the not-logged-in message.
            Assert.Contains("You are not logged in.", _site.Get("_version.aspx"));
        }

        [Fact]
        public void RunSqlShowsEveryResultSetAndABadStatementAsAnError()
        {
            // Even an anonymous GET returns 200 with the sample statement filled in.
            Assert.Contains("select * from stocks where company like '%.com%'", _site.Get("_RunSQL.aspx"));

            HttpStatusCode status;
            string location;
            // Posting a statement without a session returns a login prompt and no result rows.
            var html = _site.Send("_RunSQL.aspx", new CookieContainer(), "SQLStatement=" + Uri.EscapeDataString("select Ticker from Stocks where Ticker = 'GE'"), out status, out location);
            Assert.Contains("Please log in", html);
            Assert.DoesNotContain("<td>GE</td>", html);

            var cookies = LogIn("ta1", "ta", out status, out html);
            // Two statements in one batch check that each result set is rendered; the second has
            // an alias and a literal with &, which must appear as &amp; in headers, cells and the
            // echoed statement.
            html = _site.Send("_RunSQL.aspx", cookies, "SQLStatement=" + Uri.EscapeDataString("select Ticker from Stocks where Ticker = 'GE'; select Description, 'A&B' as [R&D] from Products where SKU = 1004007"), out status, out location);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("<td>GE</td>", html);
            Assert.Contains("<td>Stuffed Gorilla</td>", html);
            Assert.Contains("<td><strong>R&amp;D</strong></td>", html);
            Assert.Contains("<td>A&amp;B</td>", html);
            Assert.Contains("as [R&amp;D] from", html);
            // The data source is shown, but the connection string must not include a password.
            Assert.Contains("(Using DSN: Data Source=", html);
            Assert.DoesNotContain("Password", html);

            // An update returns no result set, so the page shows the empty-result message.
            html = _site.Send("_RunSQL.aspx", cookies, "SQLStatement=" + Uri.EscapeDataString("update Stocks set Price = Price where Ticker = 'GE'"), out status, out location);
            Assert.Contains("No results returned", html);

            // Invalid SQL still gives 200, with the error shown in an element of class "error".
            html = _site.Send("_RunSQL.aspx", cookies, "SQLStatement=" + Uri.EscapeDataString("select nothing from nowhere"), out status, out location);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("class=\"error\"", html);
        }

        [Fact]
        public void AboutAndTemplateRenderWithHeaderAndFooter()
        {
            // Both pages are fetched anonymously and must still carry the shared stylesheet link
            // and logout link.
            foreach (var page in new[] { "_about.aspx", "template.aspx" })
            {
                var html = _site.Get(page);
                Assert.Contains("<link rel=\"stylesheet\" href=\"styles.css\">", html);
                Assert.Contains("<a href=\"Logout.aspx\">log out</a>", html);
            }
            Assert.Contains("Financial Modeling Stock Trading Sample", _site.Get("_about.aspx"));
            Assert.Contains("HELLO WORLD", _site.Get("template.aspx"));
        }
    }
}

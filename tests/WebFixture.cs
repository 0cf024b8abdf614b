/*
 * Starts the site once per test collection as a child bash process on a fixed port, waits until it
 * prints an address, then acts as the tests' HTTP client. Send makes a raw request with the
 * caller's cookie container and no redirect following, and returns body, status and Location. Get
 * wraps Send and requires a 200. Dispose sends SIGTERM to the process and waits up to 20 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace FMStocks.Tests
{
    /// <summary>Starts the site the way the README does (DemoFMSWeb_csh/run-site.sh) and talks HTTP to it.</summary>
    public class WebFixture : IDisposable
    {
        /// <summary>
        /// The same port is passed to the script and used to build BaseAddress.
        /// </summary>
        private const int Port = 18080;
        private readonly Process _site;

        public WebFixture()
        {
            // Walks up from the test binary's folder until one contains FMStocks.sln, and treats
            // that folder as the repository root.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "FMStocks.sln"))) root = Path.GetDirectoryName(root);
            // The script path is quoted so a path with spaces stays one argument; the port follows
            // it.
            _site = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(root, "DemoFMSWeb_csh", "run-site.sh") + "\" " + Port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string line;
            while ((line = _site.StandardOutput.ReadLine()) != null && !line.Contains("http://")) { }
            // Output ending before such a line means the process exited without serving.
            if (line == null) throw new Exception("The site did not start.");
            BaseAddress = "http://127.0.0.1:" + Port + "/";
        }

        public string BaseAddress { get; private set; }

        /// <summary>GET (form == null) or POST a page; redirects are not followed.</summary>
        public string Send(string page, CookieContainer cookies, string form, out HttpStatusCode status, out string location)
        {
            // Sharing the caller's container means Set-Cookie headers update it for the caller's
            // next requests.
            var request = (HttpWebRequest)WebRequest.Create(BaseAddress + page);
            request.CookieContainer = cookies;
            // Tests need to see the 302 and its Location themselves.
            request.AllowAutoRedirect = false;
            if (form != null)
            {
                var body = Encoding.UTF8.GetBytes(form);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            // Error statuses raise WebException; when a response came back, it is used so the
            // caller sees that status. Failures with no response still throw.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                status = response.StatusCode;
                // location is null when the response has no Location header.
                location = response.Headers["Location"];
                return reader.ReadToEnd();
            }
        }

        public string Get(string page, CookieContainer cookies = null)
        {
            HttpStatusCode status;
            string location;
            // A null container becomes a fresh one, so the request is anonymous.
            var html = Send(page, cookies ?? new CookieContainer(), null, out status, out location);
            Assert.Equal(HttpStatusCode.OK, status);
            return html;
        }

        public void Dispose()
        {
            // Waits for the kill command to finish, then up to 20000 ms for the site process to
            // exit.
            Process.Start("kill", "-TERM " + _site.Id).WaitForExit();
            _site.WaitForExit(20000);
        }
    }

    /// <summary>
    /// Binds the name "site" to WebFixture, so classes marked with that collection share one
    /// instance.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<WebFixture>
    {
    }
}

using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using MigrationSupport;

namespace DemoFMSWeb_csh
{
    /// <summary>The page header: login state (the "Account" cookie), the error line and small writers.</summary>
    public class _t_head : UserControl
    {
        public bool g_bUseMenu;
        public int g_AccountID;
        public string g_strError = "";

        /// <summary>Reads the logged-in account from the "Account" cookie (0 when nobody is logged in, or the cookie was not made by AccountCookie).</summary>
        public void VerifyLogin()
        {
            var cookie = HttpContext.Current.Request.Cookies["Account"];
            g_AccountID = cookie == null || cookie.Value == "" ? 0 : AccountOf(cookie.Value);
        }

        /// <summary>The "Account" cookie's value for an account: its id, protected by the machine key so that it cannot be made or changed elsewhere.</summary>
        public static string AccountCookie(int accountID)
        {
            // The purpose "Account" must match the one AccountOf passes to Unprotect. For example,
            // id 42 protects the bytes of "42", and the result is then made URL-safe.
            return HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(accountID.ToString()), "Account"));
        }

        private static int AccountOf(string cookieValue)
        {
            // Any failure gives 0, the same as no login: not a URL token, changed or foreign data,
            // or a wrong purpose.
            try
            {
                return SystemExtensions.ToInt(Encoding.UTF8.GetString(MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(cookieValue), "Account")));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>Puts the error held in GlobalException into the error line of the footer.</summary>
        public void BuildErrorMessage()
        {
            // The description is HTML-encoded because it is written into the page.
            g_strError = "Error " + GlobalException.Instance.Number + ": " + HttpUtility.HtmlEncode(GlobalException.Instance.Description);
        }

        public void rwbr(string text)
        {
            HttpContext.Current.Response.Write(text + "<br>\r\n");
        }

        public void nbsp(int count)
        {
            for (int i = 0; i < count; i++) HttpContext.Current.Response.Write("&nbsp;");
        }
    }
}

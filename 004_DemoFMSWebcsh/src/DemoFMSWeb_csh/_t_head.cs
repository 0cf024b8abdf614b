using System;
using System.Web;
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

        /// <summary>Reads the logged-in account from the "Account" cookie (0 when nobody is logged in).</summary>
        public void VerifyLogin()
        {
            var cookie = HttpContext.Current.Request.Cookies["Account"];
            g_AccountID = cookie == null || cookie.Value == "" ? 0 : SystemExtensions.ToInt(cookie.Value);
        }

        /// <summary>Puts the error held in GlobalException into the error line of the footer.</summary>
        public void BuildErrorMessage()
        {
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

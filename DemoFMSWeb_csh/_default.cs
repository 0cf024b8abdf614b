/*
 * ProcessLogin handles the login form. A POST whose email and password the business-layer Account
 * accepts gets the protected "Account" cookie and a redirect to the account summary; a rejected
 * POST sets msg.
 */
using System;
using System.Web;
using MigrationSupport;

namespace DemoFMSWeb_csh
{
    /// <summary>default.aspx: the login page. A login that matches sets the "Account" cookie.</summary>
    public class _default : ResourcePage
    {
        protected _t_head _t_head1;
        protected string msg = "";
        protected string email = "";
        protected string password = "";

        protected void ProcessLogin()
        {
            email = Request["login"] ?? "";
            password = Request["password"] ?? "";
            // A GET only fills email and password, then shows the form.
            if (Request.HttpMethod != "POST") return;

            string fullName = "";
            int accountID = 0;
            var account = new FMStocks_Bus.Account();
            if (account.VerifyLogin(email, password, ref fullName, ref accountID))
            {
                Response.Cookies["Account"].Value = _t_head.AccountCookie(accountID);
                Response.Redirect("AccountSummary.aspx");
            }
            else
            {
                msg = "Login failed: the email address or the password is not correct.";
            }
        }
    }
}

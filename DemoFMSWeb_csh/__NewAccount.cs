/*
 * ProcessPage reads the form, and on a complete POST adds the account, sets the protected
 * "Account" cookie and redirects to the summary. Any other POST outcome leaves a message in
 * MainPrompt.
 */
using System;
using System.Web;

namespace DemoFMSWeb_csh
{
    /// <summary>_NewAccount.aspx: opens an account and logs it in.</summary>
    public class __NewAccount : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        protected string MainPrompt = "";
        protected string FirstName = "";
        protected string LastName = "";
        protected string Password = "";
        protected string Email = "";

        protected void ProcessPage()
        {
            // Values are read on every request, so the fields hold them for the form; the password
            // is kept untrimmed.
            FirstName = (Request["FirstName"] ?? "").Trim();
            LastName = (Request["LastName"] ?? "").Trim();
            Password = Request["Password"] ?? "";
            Email = (Request["Email"] ?? "").Trim();
            if (Request.HttpMethod != "POST") return;

            if (FirstName == "" || LastName == "" || Password == "" || Email == "")
            {
                MainPrompt = "Please fill out every line of the form.";
                return;
            }
            int accountID = new FMStocks_Bus.Account().Add(FirstName, LastName, Password, Email);
            // An id of 0 from Add is taken to mean the email address is already in use.
            if (accountID == 0)
            {
                MainPrompt = "An account with the email address " + HttpUtility.HtmlEncode(Email) + " already exists. Please use another one.";
                return;
            }
            // The cookie is set before Redirect, so the redirect response carries it and the next
            // page sees the new account as logged in.
            Response.Cookies["Account"].Value = _t_head.AccountCookie(accountID);
            Response.Redirect("AccountSummary.aspx");
        }
    }
}

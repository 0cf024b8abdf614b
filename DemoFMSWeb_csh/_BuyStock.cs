/*
 * Handles the buy form. ProcessPage reads Ticker and Shares, checks the symbol and the count,
 * places the order through the business-layer Broker for the header's account, and leaves the
 * outcome in MainPrompt.
 */
using System;
using System.Web;

namespace DemoFMSWeb_csh
{
    /// <summary>BuyStock.aspx: buys shares of a stock at its price for the logged-in account.</summary>
    public class _BuyStock : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        protected string MainPrompt = "";
        protected string Ticker = "";
        protected string Shares = "";

        protected void ProcessPage()
        {
            // The symbol is trimmed and upper-cased, so " abc" is checked and bought as "ABC".
            Ticker = (Request["Ticker"] ?? "").Trim().ToUpperInvariant();
            Shares = (Request["Shares"] ?? "").Trim();
            // If either value is blank, as on a first view, nothing is checked and MainPrompt
            // stays empty.
            if (Ticker == "" || Shares == "") return;

            // A non-numeric count becomes 0, which the shares check rejects once the symbol has
            // passed.
            int shares = Shares.IsNumeric() ? SystemExtensions.ToInt(Shares) : 0;
            if (!new FMStocks_Bus.Ticker().VerifySymbol(Ticker))
            {
                MainPrompt = "The ticker symbol " + HttpUtility.HtmlEncode(Ticker) + " is not known. Please enter a valid symbol.";
                return;
            }
            if (shares <= 0)
            {
                MainPrompt = "Please enter the number of shares to buy.";
                return;
            }
            int txID = new FMStocks_Bus.Broker().BuyStock(_t_head1.g_AccountID, Ticker, shares);
            // A positive id means the order was placed; any other value is reported as an
            // uncovered balance.
            if (txID > 0)
                MainPrompt = "You bought " + shares + " shares of " + HttpUtility.HtmlEncode(Ticker) + ". Your order number is " + txID + ".";
            else
                MainPrompt = "Unable to place order: your balance does not cover " + shares + " shares of " + HttpUtility.HtmlEncode(Ticker) + ".";
        }
    }
}

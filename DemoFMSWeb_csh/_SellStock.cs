using System;
using System.Web;

namespace DemoFMSWeb_csh
{
    /// <summary>SellStock.aspx: the form that sells shares of a position.</summary>
    public class _SellStock : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        protected string MainPrompt = "";

        /// <summary>Writes the list of the positions to sell from, as the select "symbol".</summary>
        protected void EmitSellList()
        {
            // An account with no positions gets an empty select.
            var rs = new FMStocks_Bus.Account().ListPositions(_t_head1.g_AccountID);
            Response.Write("<select id=\"symbol\" name=\"symbol\">\r\n");
            for (; !rs.EOF; rs.MoveNext())
            {
                // The encoded ticker serves as both value and label. The browser posts it back
                // decoded as the field symbol.
                var symbol = HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["ticker"].Value));
                Response.Write("<option value=\"" + symbol + "\">" + symbol + " (" + SystemExtensions.ToStr(rs.Fields["SharesOwned"].Value) + " shares)</option>\r\n");
            }
            Response.Write("</select>\r\n");
        }
    }
}

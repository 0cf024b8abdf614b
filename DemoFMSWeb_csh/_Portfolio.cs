/*
 * ListPositions writes the header account's positions as table rows: a caption row, a heading row
 * and one row per position. The market value is computed here as shares times last price.
 */
using System;
using System.Web;

namespace DemoFMSWeb_csh
{
    /// <summary>Portfolio.aspx: the logged-in account's positions.</summary>
    public class _Portfolio : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;

        protected void ListPositions()
        {
            var rs = new FMStocks_Bus.Account().ListPositions(_t_head1.g_AccountID);
            // The caption spans six columns to match the six headings below it.
            Response.Write("<tr><td colspan=\"6\"><p class=\"section\">Portfolio for Account #" + _t_head1.g_AccountID + "</p>\r\n");
            Response.Write("<tr bgcolor=\"#D8D8D8\"><th>Ticker<th>Company<th>Shares<th>Last price<th>Average price paid<th>Market value\r\n");
            for (; !rs.EOF; rs.MoveNext())
            {
                // Both values are read as decimal so the product is exact. For example, 10 shares
                // at 12.50 give a market value of 125.00 before formatting.
                var shares = SystemExtensions.ToDec(rs.Fields["SharesOwned"].Value);
                var last = SystemExtensions.ToDec(rs.Fields["LastPrice"].Value);
                Response.Write("<tr><td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["ticker"].Value))
                    + "<td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["company"].Value))
                    + "<td align=\"right\">" + shares
                    + "<td align=\"right\">" + MigrationSupport.Utils.FormatCurrency(last)
                    + "<td align=\"right\">" + MigrationSupport.Utils.FormatCurrency(rs.Fields["AvgPricePaid"].Value)
                    + "<td align=\"right\">" + MigrationSupport.Utils.FormatCurrency(shares * last) + "\r\n");
            }
        }
    }
}

/*
 * ShowFundamentals writes one table row per fundamental in the rs recordset, which must be set
 * before the call. The loop leaves rs at EOF.
 */
using System;
using System.Web;
using MigrationSupport.DataLib.SqlClient;

namespace DemoFMSWeb_csh
{
    /// <summary>TickerDetail.aspx: a stock's fundamentals against the buying criteria.</summary>
    public class _TickerDetail : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        protected string ticker;
        protected object Company;
        protected object Exchange;
        protected Recordset rs;
        protected FMStocks_Bus.Ticker obj = new FMStocks_Bus.Ticker();

        protected void ShowFundamentals()
        {
            for (; !rs.EOF; rs.MoveNext())
            {
                // The long description becomes the first cell's tooltip, attribute-encoded. A
                // Status of any nonzero number shows as Yes, and 0 shows as No.
                Response.Write("<tr><td title=\"" + HttpUtility.HtmlAttributeEncode(SystemExtensions.ToStr(rs.Fields["LongDesc"].Value)) + "\">"
                    + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["ShortDesc"].Value))
                    + "<td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Criteria"].Value))
                    + "<td align=\"right\">" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Value"].Value))
                    + "<td>" + (SystemExtensions.ToInt(rs.Fields["Status"].Value) != 0 ? "Yes" : "No") + "\r\n");
            }
        }
    }
}

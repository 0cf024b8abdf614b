/*
 * GetTickerList searches stocks through the business-layer Ticker object, by the ticker field or
 * the company field. It writes the matches as a table, with each symbol linking to that stock's
 * detail page.
 */
using System;
using System.Web;

namespace DemoFMSWeb_csh
{
    /// <summary>TickerList.aspx: finds stocks by ticker or company name.</summary>
    public class _TickerList : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        protected string ticker;
        protected string company;

        protected void GetTickerList()
        {
            var obj = new FMStocks_Bus.Ticker();
            MigrationSupport.DataLib.SqlClient.Recordset rs;
            // The ticker takes precedence when both fields are given; with neither, nothing at all
            // is written.
            if (!string.IsNullOrEmpty(ticker)) rs = obj.ListByTicker(ticker.Trim());
            else if (!string.IsNullOrEmpty(company)) rs = obj.ListByCompany(company.Trim());
            else return;

            // An empty result writes only a message, with no table.
            if (rs.EOF)
            {
                Response.Write("<p>No stocks were found.</p>");
                return;
            }
            Response.Write("<table class=\"data\" border=\"1\" cellspacing=\"0\">\r\n<tr><th>Ticker<th>Company<th>Exchange<th>Price\r\n");
            for (; !rs.EOF; rs.MoveNext())
            {
                var symbol = SystemExtensions.ToStr(rs.Fields["Ticker"].Value);
                // The symbol is URL-encoded in the link's query and HTML-encoded as the link text.
                // For example, "A&B" becomes ticker=A%26B in the link.
                Response.Write("<tr><td><a href=\"TickerDetail.aspx?ticker=" + HttpUtility.UrlEncode(symbol) + "\">" + HttpUtility.HtmlEncode(symbol) + "</a>"
                    + "<td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Company"].Value))
                    + "<td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Exchange"].Value))
                    + "<td align=\"right\">" + MigrationSupport.Utils.FormatCurrency(rs.Fields["Price"].Value) + "\r\n");
            }
            Response.Write("</table>\r\n");
        }
    }
}

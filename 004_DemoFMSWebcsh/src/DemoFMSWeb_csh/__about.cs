using System.Web.UI;

namespace DemoFMSWeb_csh
{
    /// <summary>_about.aspx: what FMStocks is.</summary>
    public class __about : Page
    {
        protected const int IDS_HELPPAGELOGO = 1;

        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;

        /// <summary>Writes the page's logo block with its text.</summary>
        protected void WriteResourceString(HtmlTextWriter output, int id, string text)
        {
            output.Write("\r\n<p class=\"logo\">FMStocks</p>\r\n<p class=\"section\">About FMStocks</p>\r\n<p>" + text + "</p>\r\n");
        }
    }
}

/*
 * Renders a stock search page with the same header, top and end user controls, indexed 0, 1 and 2,
 * that RenderPage draws around its own HTML. RenderPage reads the ticker and company values from
 * the request and writes a search form prefilled with them. The form submits by GET with an empty
 * action, so a search reloads this page with both values in the query string. After the form,
 * GetTickerList is called, and then the end section closes the page.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace ASP
{
    public class tickerlist_aspx : DemoFMSWeb_csh._TickerList, IRequiresSessionState, IHttpHandler
    {
        /// <summary>
        /// Static, so the dependency list is built once by the first instance and shared by later
        /// ones.
        /// </summary>
        private static bool initialized;
        private static object fileDependencies;

        public tickerlist_aspx()
        {
            AppRelativeVirtualPath = "~/TickerList.aspx";
            if (!initialized)
            {
                fileDependencies = GetWrappedFileDependencies(new string[] { "~/TickerList.aspx", "~/t_head.ascx", "~/t_begin.ascx", "~/t_end.ascx" });
                initialized = true;
            }
            Server.ScriptTimeout = 30000000;
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            BuildControlTree();
            AddWrappedFileDependencies(fileDependencies);
            // Request values read in RenderPage then pass through ASP.NET request validation when
            // accessed.
            Request.ValidateInput();
        }

        public override int GetTypeHashCode()
        {
            return -189712347;
        }

        private void BuildControlTree()
        {
            InitializeCulture();
            IParserAccessor parser = this;

            // Include the page header
            t_head_ascx head = new t_head_ascx();
            // Stored in a field so the base page can reach this header instance.
            _t_head1 = head;
            head.InitializeAsUserControl(Page);
            head.ID = "_t_head1";
            parser.AddParsedSubObject(head);

            // Include the usual top table section
            t_begin_ascx begin = new t_begin_ascx();
            _t_begin1 = begin;
            begin.InitializeAsUserControl(Page);
            begin.ID = "_t_begin1";
            parser.AddParsedSubObject(begin);

            // Include the usual end table
            t_end_ascx end = new t_end_ascx();
            _t_end1 = end;
            end.InitializeAsUserControl(Page);
            end.ID = "_t_end1";
            // Adding in this order makes head, begin and end children 0, 1 and 2 for RenderPage.
            parser.AddParsedSubObject(end);

            SetRenderMethodDelegate(new RenderMethod(RenderPage));
        }

        private void RenderPage(HtmlTextWriter writer, Control container)
        {
            Response.Buffer = true;

            // Both values are stored before any output, so they are already set when GetTickerList
            // runs; on a first visit with no query string they are null.
            ticker = Request["ticker"];
            company = Request["company"];

            writer.Write("\r\n\r\n<html>\r\n<head>\r\n");
            container.Controls[0].RenderControl(writer);
            writer.Write("\r\n\r\n</head>\r\n<body>\r\n");
            container.Controls[1].RenderControl(writer);

            // Place the content of this page here.
            writer.Write("\r\n\r\n<p class=\"section\">Search Stock List</p>\r\n\r\n<form method=\"get\" action=\"\">\r\n<table border=0 cellspacing=0 cellpadding=2>\r\n\t<tr><td>Ticker symbol:\r\n\t<td><input type=\"text\" id=\"ticker\" name=\"ticker\" value=\"");
            // Encoding stops a quote in the user's input from closing the value attribute early.
            writer.Write(HttpUtility.HtmlEncode(ticker));
            writer.Write("\">\r\n\t</tr>\r\n\t<tr><td>Company name:\r\n\t<td><input type=\"text\" id=\"company\" name=\"company\" value=\"");
            writer.Write(HttpUtility.HtmlEncode(company));
            writer.Write("\">\r\n\t</tr>\r\n\t<tr><td>&nbsp<td><input type=\"submit\" value=\"Search\">\r\n</table>\r\n</form>\r\n");

            // Runs after the search form has been written and before the end section.
            GetTickerList();

            writer.Write("\r\n<br>\r\n");
            container.Controls[2].RenderControl(writer);
            writer.Write("\r\n\r\n</body>\r\n</html>\r\n");
        }
    }
}

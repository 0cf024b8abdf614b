/*
 * Renders a stock sell receipt page by setting up a control tree of three user controls (page
 * header, top section, end section) and handing rendering to RenderPage, which writes HTML around
 * those controls in order. Between the page top and the closing links, RenderPage passes
 * SellAndWriteReceipt to MigrationSupport.Utils.ResumeNext. SellAndWriteReceipt reads the share
 * count and symbol from the request and sells through objBroker using the account ID held by the
 * header control. It then writes either an order summary or a failure message, choosing by the
 * returned transaction ID and the shared GlobalException error number.
 */
using System;
using static System.SystemExtensions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace ASP
{
    public class sellstockaction_aspx : DemoFMSWeb_csh._SellStockAction, IRequiresSessionState, IHttpHandler
    {
        /// <summary>
        /// Static, so the first instance builds the dependency list and later instances reuse it.
        /// </summary>
        private static bool initialized;
        private static object fileDependencies;

        public sellstockaction_aspx()
        {
            AppRelativeVirtualPath = "~/SellStockAction.aspx";
            if (!initialized)
            {
                fileDependencies = GetWrappedFileDependencies(new string[] { "~/SellStockAction.aspx", "~/t_head.ascx", "~/t_begin.ascx", "~/t_end.ascx" });
                initialized = true;
            }
            Server.ScriptTimeout = 30000000;
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            BuildControlTree();
            AddWrappedFileDependencies(fileDependencies);
            // Request values read later (shares, symbol) then pass through ASP.NET request
            // validation when accessed.
            Request.ValidateInput();
        }

        public override int GetTypeHashCode()
        {
            return -1885228176;
        }

        private void BuildControlTree()
        {
            InitializeCulture();
            IParserAccessor parser = this;

            // Include the page header
            t_head_ascx head = new t_head_ascx();
            // Kept in a field so SellAndWriteReceipt can read g_AccountID and call
            // BuildErrorMessage on this same header instance.
            _t_head1 = head;
            head.InitializeAsUserControl(Page);
            head.ID = "_t_head1";
            // The order of adding sets the child indexes RenderPage relies on: head is 0, begin is
            // 1, end is 2.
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
            parser.AddParsedSubObject(end);

            // With a render delegate set, the child controls are drawn only where RenderPage
            // explicitly renders them.
            SetRenderMethodDelegate(new RenderMethod(RenderPage));
        }

        private void RenderPage(HtmlTextWriter writer, Control container)
        {
            Response.Buffer = true;

            writer.Write("\r\n\r\n<html>\r\n<head>\r\n");
            container.Controls[0].RenderControl(writer);
            writer.Write("\r\n\r\n\t<title>Sell Receipt</title>\r\n</head>\r\n<body>\r\n");
            container.Controls[1].RenderControl(writer);
            writer.Write("\r\n\r\n<p class=\"section\">Sell Receipt</p><br>\r\n");

            // The receipt is written at this point, between the section title and the navigation
            // links.
            MigrationSupport.Utils.ResumeNext(new Action[] { () => SellAndWriteReceipt(writer) });

            writer.Write("\r\n<p><a href=\"SellStock.aspx\">Sell another stock.</a></p>\r\n<p><a href=\"Portfolio.aspx\">View portfolio.</a></p>\r\n");
            container.Controls[2].RenderControl(writer);
            writer.Write("\r\n\r\n</body>\r\n</html>\r\n");
        }

        private void SellAndWriteReceipt(HtmlTextWriter writer)
        {
            // Whitespace is trimmed from the raw "shares" value before it is converted to an
            // integer.
            shares = SystemExtensions.ToInt(SystemExtensions.TrimB(Request["shares"]));
            ticker = SystemExtensions.TrimB(Request["symbol"]);
            // For example, selling 20 shares of a symbol when the account owns 10 gives TxID 0
            // with error number 0, so the first branch below sets the over-selling prompt.
            TxID = objBroker.SellStock(SystemExtensions.ToInt(_t_head1.g_AccountID), ticker, shares);

            // A zero ID with no recorded error is treated as a rejected sale, not a failure.
            if (TxID == 0 && MigrationSupport.GlobalException.Instance.Number == 0)
            {
                MainPrompt = "You tried to sell more shares than you own.";
            }
            else
            if (MigrationSupport.GlobalException.Instance.Number != 0)
            {
                MainPrompt = "Your request to sell a stock failed.";
                _t_head1.BuildErrorMessage();
                // Resetting TxID forces the failure output below even if SellStock returned a
                // positive ID alongside an error.
                TxID = 0;
            }

            // Only a positive ID counts as a placed order; a zero or negative ID writes the
            // failure text with whatever MainPrompt holds.
            if (TxID > 0)
            {
                writer.Write("\r\n      <p><b>Order summary</b><br>\r\n      Symbol: ");
                // The symbol comes from the request, so it is HTML-encoded before being written
                // into the page.
                writer.Write(HttpUtility.HtmlEncode(ticker));
                writer.Write("<br>\r\n      Shares: ");
                writer.Write(shares);
                writer.Write("<br>\r\n      </p>\r\n      <p>Your order number is ");
                writer.Write(TxID);
                writer.Write(".</p>\r\n      ");
            }
            else
            {
                writer.Write("\r\n      <p>Unable to place order.</p>\r\n      <p>");
                writer.Write(MainPrompt);
                writer.Write("</p>\r\n      ");
            }
        }
    }
}

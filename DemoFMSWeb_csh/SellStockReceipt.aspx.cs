/*
 * Renders the confirmation page shown after a stock sale, reading TxID, Ticker and Shares from the
 * request and writing either an order summary or a failure notice. FrameworkInitialize loads three
 * shared user controls in a fixed order, and Render writes literal HTML around them by index, so
 * both methods depend on that order staying the same.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DemoFMSWeb_csh
{
    public class _SellStockReceipt : System.Web.UI.Page
    {
            public _SellStockReceipt()
            {
                AppRelativeVirtualPath = "~/SellStockReceipt.aspx";
            }

            protected override void FrameworkInitialize()
            {
                base.FrameworkInitialize();
                AddUserControl("~/t_head.ascx", "_t_head1");
                AddUserControl("~/t_begin.ascx", "_t_begin1");
                AddUserControl("~/t_end.ascx", "_t_end1");
                // Turns on ASP.NET request validation, which is applied lazily: the reads of
                // Request values in Render are checked at that point and raise an exception on
                // markup-like input.
                Request.ValidateInput();
            }

            private void AddUserControl(string path, string id)
            {
                Control control = LoadControl(path);
                control.ID = id;
                Controls.Add(control);
            }

            protected override void Render(HtmlTextWriter writer)
            {
                Response.Buffer = true;
                writer.Write("\r\n<html>\r\n<head>\r\n");
                // Index 0 is the t_head control because it was added first in FrameworkInitialize;
                // indexes 1 and 2 are t_begin and t_end in the same way.
                Controls[0].RenderControl(writer);
                writer.Write("\r\n\r\n\t<title>Template</title>\r\n\r\n\r\n\t<!--Put client-side JavaScript here -->\r\n</head>\r\n<body>\r\n");
                Controls[1].RenderControl(writer);
                writer.Write("\r\n\r\n<p class=\"section\">Sell Confirmation</p><br>\r\n");

                // A TxID counts as a placed order only if it comes out above zero after TrimB and
                // ToInt. Zero or a negative number shows the failure text instead.
                if (SystemExtensions.ToInt(SystemExtensions.TrimB(Request["TxID"])) > 0)
                {
                    writer.Write("\r\n   <p><b>Order summary</b><br>\r\n   Symbol: ");
                    // Every echoed request value is HTML-encoded because all three come straight
                    // from the request.
                    writer.Write(HttpUtility.HtmlEncode(Request["Ticker"]));
                    writer.Write("<br>\r\n   Shares: ");
                    writer.Write(HttpUtility.HtmlEncode(Request["Shares"]));
                    writer.Write("<br>\r\n   </p>\r\n   <p>Your order number is ");
                    writer.Write(HttpUtility.HtmlEncode(Request["TxID"]));
                    writer.Write(".</p>\r\n   ");
                }
                else
                {
                    writer.Write("\r\n   <p>Unable to place order.</p>\r\n   ");
                }

                writer.Write("\r\n<p><a href=\"SellStock.aspx\">Sell another stock.</a></p>\r\n<p><a href=\"Portfolio.aspx\">View portfolio.</a></p>\r\n");
                Controls[2].RenderControl(writer);
                writer.Write("\r\n\r\n</body>\r\n</html>\r\n");
            }
    }
}

/*
 * Builds the sell-stock page. FrameworkInitialize creates the three user controls, stores each in
 * its base-class field and adds it to the page. Render then writes the HTML by hand, interleaving
 * literal markup with those controls in a fixed order. Render depends on the fields set during
 * initialization, so initialization must run first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ASP
{
    public class sellstock_aspx : DemoFMSWeb_csh._SellStock
    {
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();

            t_head_ascx head = new t_head_ascx();
            head.InitializeAsUserControl(Page);
            head.ID = "_t_head1";
            // Render reaches this control only through the field, and would get a null reference
            // if the assignment were dropped.
            _t_head1 = head;
            Controls.Add(head);

            t_begin_ascx begin = new t_begin_ascx();
            begin.InitializeAsUserControl(Page);
            begin.ID = "_t_begin1";
            _t_begin1 = begin;
            Controls.Add(begin);

            t_end_ascx end = new t_end_ascx();
            end.InitializeAsUserControl(Page);
            end.ID = "_t_end1";
            _t_end1 = end;
            Controls.Add(end);
        }

        protected override void Render(System.Web.UI.HtmlTextWriter output)
        {
            Response.Buffer = true;
            // MainPrompt is set here because it is written into the page body a few lines below.
            MainPrompt = "Choose the stock you wish to sell from the list below and enter the number of shares to sell.";

            output.Write("\r\n\r\n<html>\r\n<head>\r\n");

            _t_head1.RenderControl(output);

            WriteResourceString(output, IDS_ORDERPAGELOGO, "SELL STOCKS");

            _t_begin1.RenderControl(output);

            output.Write("\r\n\r\n<p class=\"section\">Sell Stocks from your Portfolio</p>\r\n");
            output.Write(MainPrompt);
            // The form posts its inputs to SellStockAction.aspx, and submitting it calls
            // form_onsubmit.
            output.Write("<br>\r\n<form method=\"post\" action=\"SellStockAction.aspx\" onsubmit=\"form_onsubmit()\">\r\n");

            // EmitSellList is called between the opening form tag and the shares input.
            EmitSellList();

            // The maxlength of 5 limits entry to five characters, for example at most 99999 as
            // plain digits.
            output.Write("\r\n<p>\r\nSell <input type=\"text\" id=\"shares\" name=\"shares\" maxlength=\"5\" size=\"5\">\r\nshares of <span id=\"sharesspan\">(choose a stock)</span>.\r\n</p>\r\n<input type=\"submit\" value=\"Submit Order\" id=\"submit1\" name=\"submit1\">\r\n</form>\r\n");

            _t_end1.RenderControl(output);

            output.Write("\r\n\r\n</body>\r\n</html>\r\n");
        }

    }
}

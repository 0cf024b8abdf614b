/*
 * Renders the About page. FrameworkInitialize builds the same three user controls and keeps each
 * in a base-class field. Render writes the page shell around those controls, emitting the title
 * before the begin control and the logo text after it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ASP
{
    public class _about_aspx : DemoFMSWeb_csh.__about
    {
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();

            t_head_ascx head = new t_head_ascx();
            head.InitializeAsUserControl(Page);
            head.ID = "_t_head1";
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
            // Turning on buffering holds the response output until the page finishes instead of
            // sending it as it is written.
            Response.Buffer = true;

            output.Write("\r\n<html>\r\n<head>\r\n");

            _t_head1.RenderControl(output);

            output.Write("\r\n\r\n\t<title>About FMStocks</title>\r\n</head>\r\n<body>\r\n");

            _t_begin1.RenderControl(output);

            // Unlike the sell page, which writes its logo string before the begin control, this
            // page writes it after that control, just before the end control.
            WriteResourceString(output, IDS_HELPPAGELOGO, "Visual Studio .NET<br>Financial Modeling Stock Trading Sample");

            _t_end1.RenderControl(output);

            // Closes the body and html elements opened by the literal markup above.
            output.Write("\r\n\r\n</body>\r\n</html>\r\n");
        }

    }
}

/*
 * Gives the menu control access to the page header and renders the menu. The partial _t_begin
 * finds the header on its page by ID. t_begin_ascx sets its virtual path and replaces normal
 * rendering with a delegate. That delegate writes the menu table only when the request has a
 * non-empty "Account" cookie, calling the header's nbsp after each row.
 */
namespace DemoFMSWeb_csh
{
	public partial class _t_begin
	{
		protected _t_head _t_head1
		{
			// The header is looked up on each access. It is null when the page has no control with
			// ID _t_head1, and the nbsp calls below then throw.
			get { return (_t_head)Page.FindControl("_t_head1"); }
		}
	}
}

namespace ASP
{
	using System.Web;

	/// <summary>t_begin.ascx: the menu, shown when an account is logged in.</summary>
	public class t_begin_ascx : DemoFMSWeb_csh._t_begin
	{
		public t_begin_ascx()
		{
			AppRelativeVirtualPath = "~/t_begin.ascx";
		}

		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			// With a render delegate set, rendering runs __Render__control1 instead of writing the
			// child controls in order.
			SetRenderMethodDelegate(new System.Web.UI.RenderMethod(__Render__control1));
		}

		private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
		{
			__w.Write("\r\n");
			// Without a non-empty "Account" cookie, the control writes just the line break above.
			if (HttpContext.Current.Request.Cookies["Account"] != null && !string.IsNullOrEmpty(HttpContext.Current.Request.Cookies["Account"].Value))
			{
				__w.Write("\r\n   \t\t\t<!-- menu code -->\r\n   \t\t\t<table id=\"menu\" width=\"100%\" border=\"0\" cellspacing=\"2\" cellpadding=\"2\">\r\n   <tr><td class=\"menuheading\">Research");
				// nbsp writes its count of &nbsp; entities through the current response, not
				// through __w. For example, nbsp(20) writes twenty.
				_t_head1.nbsp(1);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"TickerList.aspx\">research a company</a>");
				_t_head1.nbsp(2);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"OfflinePortfolio.aspx\">offline research with Excel</a>");
				_t_head1.nbsp(3);
				__w.Write("\r\n   <tr><td class=\"menuheading\">Your Account");
				_t_head1.nbsp(4);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"AccountSummary.aspx\">view your balance</a>");
				_t_head1.nbsp(5);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"portfolio.aspx\">view your portfolio</a>");
				_t_head1.nbsp(6);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"ChartPortfolio.aspx\">chart your portfolio</a>");
				_t_head1.nbsp(7);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"buystock.aspx\">buy a stock</a>");
				_t_head1.nbsp(8);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"sellstock.aspx\">sell a stock</a>");
				_t_head1.nbsp(9);
				__w.Write("\r\n   <tr><td class=\"menuheading\">Go Shopping");
				_t_head1.nbsp(11);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"browse.aspx\">browse products</a>");
				_t_head1.nbsp(12);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"cart.aspx\">view shopping cart</a>");
				_t_head1.nbsp(13);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"checkout.aspx\">check out</a>");
				_t_head1.nbsp(14);
				__w.Write("\r\n   <tr><td class=\"menuheading\">Debug Info");
				_t_head1.nbsp(17);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"_version.aspx\">Version Number</a>");
				_t_head1.nbsp(18);
				__w.Write("\r\n   <tr><td class=\"menuitem\"><a href=\"_RunSQL.aspx\">Run SQL</a>");
				_t_head1.nbsp(20);
				__w.Write("\r\n   \t\t\t</table>\r\n\r\n   ");
			}
		}
	}
}

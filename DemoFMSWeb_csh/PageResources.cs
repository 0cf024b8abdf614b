/*
 * Supplies the static HTML that the compiled pages and user controls write. Chunks maps a
 * control's app-relative path plus a resource offset to the markup for that spot. ResourcePage and
 * ResourceUserControl hide the template methods that read string resources. ReadStringResource
 * hands back the virtual path, SetStringResourcePointer keeps nothing, and WriteUTF8ResourceString
 * uses Get to look up the chunk for its path and offset and writes it. ResourcePage also writes
 * the logo block that pages build from a caption.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace DemoFMSWeb_csh
{
    /// <summary>
    /// The static HTML that the compiled pages write from their string resources, by page and offset.
    /// The pages' Win32 string resource is not part of the site, so the chunks are written here.
    /// </summary>
    public static class PageResources
    {
        /// <summary>
        /// Each key is the app-relative path, a colon and the offset, such as
        /// "~/default.aspx:12357". The path's case must match AppRelativeVirtualPath exactly,
        /// because the default string comparer is ordinal and case-sensitive. Values are written as
        /// they stand, with no encoding.
        /// </summary>
        private static readonly Dictionary<string, string> Chunks = new Dictionary<string, string>
        {
            ["~/default.aspx:12357"] = "\r\n\t<title>FMStocks Login</title>\r\n</head>\r\n<body>\r\n<p class=\"logo\">FMStocks</p>\r\n<p class=\"section\">Welcome to FMStocks</p>\r\n",
            ["~/default.aspx:12763"] = "\r\n<p>Log in with your email address and password.</p>\r\n<form method=\"post\" action=\"default.aspx\">\r\n<table border=\"0\">\r\n\t\t\t\t<tr>\r\n\t\t\t\t\t<td colspan=\"2\" class=\"error\">",
            ["~/default.aspx:13739"] = "\"></td>\r\n\t\t\t\t<tr>\r\n\t\t\t\t\t<td colspan=\"2\"><input type=\"submit\" value=\"Log in\"></td>\r\n</table>\r\n</form>\r\n<p>New to FMStocks? <a href=\"_NewAccount.aspx\">Open an account</a>.</p>\r\n<p><a href=\"_about.aspx\">About FMStocks</a></p>\r\n</body>\r\n</html>\r\n",
            ["~/_NewAccount.aspx:15055"] = "\r\n</head>\r\n<body>\r\n",
            ["~/_NewAccount.aspx:15582"] = "\r\n<p class=\"section\">New Account</p>\r\n<form method=\"post\" action=\"_NewAccount.aspx\">\r\n<table border=\"0\">\r\n\t<tr>\r\n\t\t<td>First name\r\n\t\t<td><input id=\"FirstName\" name=\"FirstName\" maxlength=\"30\" size=\"30\" value=\"",
            ["~/_NewAccount.aspx:15856"] = "\">\r\n\t<tr>\r\n\t\t<td>&nbsp;\r\n\t\t<td><input type=\"submit\" value=\"Open account\">\r\n</table>\r\n</form>\r\n<p><a href=\"default.aspx\">Back to the login page</a></p>\r\n",
            ["~/TickerDetail.aspx:2914"] = "\r\n<table class=\"data\" border=\"1\" cellspacing=\"0\">\r\n\t<tr bgcolor=\"#D8D8D8\"><th>Fundamental<th>Criteria<th>Value<th>Meets criteria\r\n",
            ["~/BuyStock.aspx:1927"] = "\r\n</head>\r\n<body>\r\n",
            ["~/BuyStock.aspx:2323"] = "\r\n<form method=\"post\" action=\"BuyStock.aspx\">\r\n<table border=\"0\">\r\n\t<tr>\r\n\t\t<td>Ticker\r\n\t\t<td><input id=\"Ticker\" name=\"Ticker\" maxlength=\"12\" size=\"10\" value=\"",
            ["~/BuyStock.aspx:2599"] = "\">\r\n\t<tr>\r\n\t\t<td>&nbsp;\r\n\t\t<td><input type=\"submit\" value=\"Buy\">\r\n</table>\r\n</form>\r\n<p><a href=\"TickerList.aspx\">Research a company</a></p>\r\n",
            ["~/ChartPortfolio.aspx:3173"] = "\r\n\t<title>Chart Portfolio</title>\r\n<script language=\"JavaScript\">\r\n// Draws the market value of each position of the data island as a bar.\r\nfunction drawChart() {\r\n\tvar stocks = document.getElementsByTagName(\"stock\");\r\n\tvar values = [], max = 0;\r\n\tfor (var i = 0; i < stocks.length; i++) {\r\n\t\tvar field = function (name) { return stocks[i].getElementsByTagName(name)[0].textContent; };\r\n\t\tvar value = parseFloat(field(\"qty\")) * parseFloat(field(\"last_price\"));\r\n\t\tvalues.push({ symbol: field(\"symbol\"), name: field(\"name\"), value: value });\r\n\t\tif (value > max) max = value;\r\n\t}\r\n\tvar html = \"<table class='chart'>\";\r\n\tfor (var j = 0; j < values.length; j++) {\r\n\t\tvar width = max > 0 ? Math.round(400 * values[j].value / max) : 0;\r\n\t\thtml += \"<tr><td>\" + values[j].symbol + \"<td><div class='bar' style='width:\" + width + \"px'></div><td align='right'>$\" + values[j].value.toFixed(2);\r\n\t}\r\n\tdocument.getElementById(\"chart\").innerHTML = html + \"</table>\";\r\n}\r\n</script>\r\n</head>\r\n<body onload=\"drawChart()\">\r\n",
            ["~/ChartPortfolio.aspx:9545"] = "</span><br>\r\n<div id=\"chart\">(The chart needs JavaScript.)</div>\r\n</body>\r\n<xml id=\"portfolio\">\r\n<portfolio>\r\n   ",
            ["~/store.aspx:508"] = "\r\n<p class=\"section\">Welcome to the SylaLio store</p>\r\n<form method=\"get\" action=\"FindProduct.aspx\">\r\nFind products: <input id=\"find\" name=\"find\" size=\"30\">\r\n<input type=\"submit\" value=\"Search\">\r\n</form>\r\n<p><a href=\"browse.aspx\">Browse all products</a></p>\r\n",
            ["~/cart.aspx:0"] = "\r\n\r\n\t<title>Shopping Cart</title>\r\n</head>\r\n<body>\r\n",
            ["~/t_end.ascx:0"] = "\r\n<br>\r\n<table width=\"100%\" border=\"0\">\r\n<tr><td class=\"footer\"><hr>\r\n<a href=\"default.aspx\">home</a> | <a href=\"_about.aspx\">about FMStocks</a> | <a href=\"Logout.aspx\">log out</a>\r\n<div class=\"error\">"
        };

        public static string Get(string page, int offset)
        {
            string chunk;
            // The key is built the same way as the dictionary's. A pair with no entry yields the
            // empty string, so that spot of the page gets no markup rather than an exception.
            return Chunks.TryGetValue(page + ":" + offset, out chunk) ? chunk : "";
        }
    }

    /// <summary>A page whose static HTML comes from PageResources.</summary>
    public class ResourcePage : Page
    {
        /// <summary>
        /// These are the ids WriteResourceString accepts. Id 1 writes only the logo block; id 2
        /// first writes the title and closes the head.
        /// </summary>
        protected const int IDS_HELPPAGELOGO = 1;
        protected const int IDS_ORDERPAGELOGO = 2;

        /// <summary>Writes a page's logo block with its text; the order pages' block also ends the head.</summary>
        protected void WriteResourceString(HtmlTextWriter output, int id, string text)
        {
            // Only the order id writes the title, closes the head and opens the body, so a page
            // using it must still have its head open at this call.
            if (id == IDS_ORDERPAGELOGO) output.Write("\r\n\t<title>" + text + "</title>\r\n</head>\r\n<body>\r\n");
            output.Write("\r\n<p class=\"logo\">FMStocks</p>\r\n<p class=\"section\">" + text + "</p>\r\n");
        }

        protected new object ReadStringResource()
        {
            // Returns the virtual path in place of a resource pointer. Because these members are
            // declared with new, they hide the base ones for calls made through this type.
            return AppRelativeVirtualPath;
        }

        /// <summary>
        /// Nothing is stored here, because each chunk is found again from the path and the offset,
        /// so no pointer or bound is needed.
        /// </summary>
        public new void SetStringResourcePointer(object stringResourcePointer, int maxResourceOffset)
        {
        }

        protected new void WriteUTF8ResourceString(HtmlTextWriter output, int offset, int size, bool fAsciiOnly)
        {
            // The chunk is chosen by this page's path and the offset alone. For example,
            // default.aspx at offset 12763 writes the login form's opening table.
            output.Write(PageResources.Get(AppRelativeVirtualPath, offset));
        }
    }

    /// <summary>A user control whose static HTML comes from PageResources; it reaches the page's header as _t_head1.</summary>
    public class ResourceUserControl : UserControl
    {
        protected _t_head _t_head1
        {
            // The header is looked up on the page by the ID "_t_head1" on every access. If no
            // control has that ID the property is null, and a control of another type makes the
            // cast throw.
            get { return (_t_head)Page.FindControl("_t_head1"); }
        }

        protected new object ReadStringResource()
        {
            return AppRelativeVirtualPath;
        }

        public new void SetStringResourcePointer(object stringResourcePointer, int maxResourceOffset)
        {
        }

        protected new void WriteUTF8ResourceString(HtmlTextWriter output, int offset, int size, bool fAsciiOnly)
        {
            // This is the same lookup as the page version, keyed by the control's own path, so a
            // user control's chunks are listed under its .ascx path, such as "~/t_end.ascx:0".
            output.Write(PageResources.Get(AppRelativeVirtualPath, offset));
        }
    }
}

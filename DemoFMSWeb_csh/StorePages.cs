/*
 * Renders the store pages from the business-layer Product and ShoppingCart objects. Each page
 * method queries by the header's g_AccountID or a request value, then writes HTML straight to
 * Response while walking the recordset to EOF. The cart round-trips through its own form:
 * EmitShoppingCart names each quantity box qty_ plus the SKU, and UpdateShoppingCart reads those
 * names back for the SKUs still in the cart. Checkout reads the cart total before buying and
 * emptying it.
 */
using System;
using System.Web;
using MigrationSupport;
using MigrationSupport.DataLib.SqlClient;

namespace DemoFMSWeb_csh
{
    /// <summary>A page of the SylaLio store: header, store top with the cart box, footer.</summary>
    public class StorePage : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin_cart _t_begin_cart1;
        protected _t_end _t_end1;

        /// <summary>Writes the rows of a product list, each with a link to its page and one that adds it to the cart.</summary>
        protected void WriteProducts(Recordset rs)
        {
            // The loop leaves the recordset at EOF, so a recordset passed in cannot be read again
            // afterwards; an empty one writes no rows.
            for (; !rs.EOF; rs.MoveNext())
            {
                var sku = SystemExtensions.ToStr(rs.Fields["SKU"].Value);
                // Each row has three cells: the product link, the formatted price, and an add link
                // that sends the SKU to cart.aspx as Add.
                Response.Write("<tr><td><a href=\"ViewProduct.aspx?SKU=" + sku + "\">" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Description"].Value)) + "</a>"
                    + "<td align=\"right\">" + Utils.FormatCurrency(rs.Fields["Price"].Value)
                    + "<td><a href=\"cart.aspx?Add=" + sku + "\">add to cart</a>\r\n");
            }
        }
    }

    /// <summary>store.aspx: the store's entry, with the product search.</summary>
    public class _store : StorePage
    {
    }

    /// <summary>browse.aspx: every product.</summary>
    public class _browse : StorePage
    {
        protected void EmitProducts()
        {
            Response.Write("<p class=\"section\">All products</p>\r\n<table>\r\n");
            // The table is opened before and closed after WriteProducts so that the rows land
            // inside it.
            WriteProducts(new SylaLio_Bus.Product().List());
            Response.Write("</table>\r\n");
        }
    }

    /// <summary>FindProduct.aspx: the products whose description holds the searched text.</summary>
    public class _FindProduct : StorePage
    {
        protected string m_desc;

        protected void EmitProducts()
        {
            var rs = new SylaLio_Bus.Product().FindByDescription(m_desc);
            // The message is written as a table row, like the product rows. WriteProducts then
            // writes nothing, because the recordset is already at EOF.
            if (rs.EOF) Response.Write("<tr><td>No product matches \"" + HttpUtility.HtmlEncode(m_desc) + "\".\r\n");
            WriteProducts(rs);
        }
    }

    /// <summary>ViewProduct.aspx: one product.</summary>
    public class _ViewProduct : StorePage
    {
        protected string m_sku;

        protected void EmitProduct()
        {
            var rs = new SylaLio_Bus.Product().GetBySKU(SystemExtensions.ToInt(m_sku));
            // The not-found message echoes the text of m_sku, not the number it was converted to.
            if (rs.EOF)
            {
                Response.Write("<p>There is no product with the SKU " + HttpUtility.HtmlEncode(m_sku) + ".</p>\r\n");
                return;
            }
            Response.Write("<p class=\"section\">" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Description"].Value)) + "</p>\r\n"
                + "<p>SKU " + SystemExtensions.ToStr(rs.Fields["SKU"].Value) + "<br>\r\nPrice " + Utils.FormatCurrency(rs.Fields["Price"].Value) + "</p>\r\n"
                + "<p><a href=\"cart.aspx?Add=" + SystemExtensions.ToStr(rs.Fields["SKU"].Value) + "\">Add to shopping cart</a></p>\r\n");
        }
    }

    /// <summary>cart.aspx: adds a product (Add) or changes the quantities (Change), then lists the cart.</summary>
    public class _cart : StorePage
    {
        protected void AddToShoppingCart()
        {
            // Adds the SKU given as the Add value to the cart of the account that the header
            // resolved.
            new SylaLio_Bus.ShoppingCart().Add(_t_head1.g_AccountID, SystemExtensions.ToInt(Request["Add"]));
        }

        /// <summary>Sets each line to the quantity posted as qty_SKU; 0 removes the line.</summary>
        protected void UpdateShoppingCart()
        {
            var cart = new SylaLio_Bus.ShoppingCart();
            // Only SKUs already in the cart are visited, so a posted qty_ field for any other SKU
            // is ignored.
            for (var rs = cart.ListByAccount(_t_head1.g_AccountID); !rs.EOF; rs.MoveNext())
            {
                var sku = SystemExtensions.ToInt(rs.Fields["SKU"].Value);
                var quantity = Request["qty_" + sku];
                // A missing or non-numeric box leaves its line unchanged. For example, qty_17=3
                // sets SKU 17 to quantity 3.
                if (quantity != null && quantity.IsNumeric()) cart.SetQuantity(_t_head1.g_AccountID, sku, SystemExtensions.ToInt(quantity));
            }
        }

        protected void EmitShoppingCart()
        {
            var cart = new SylaLio_Bus.ShoppingCart();
            var rs = cart.ListByAccount(_t_head1.g_AccountID);
            if (rs.EOF)
            {
                Response.Write("<p>Your shopping cart is empty. <a href=\"browse.aspx\">Browse the products.</a></p>\r\n");
                return;
            }
            Response.Write("<form method=\"post\" action=\"cart.aspx\">\r\n<table>\r\n<tr><th>Product<th>Price<th>Quantity<th>Total\r\n");
            for (; !rs.EOF; rs.MoveNext())
            {
                var sku = SystemExtensions.ToStr(rs.Fields["SKU"].Value);
                Response.Write("<tr><td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(rs.Fields["Description"].Value))
                    + "<td align=\"right\">" + Utils.FormatCurrency(rs.Fields["Price"].Value)
                    + "<td><input name=\"qty_" + sku + "\" size=\"4\" value=\"" + SystemExtensions.ToStr(rs.Fields["Quantity"].Value) + "\">"
                    + "<td align=\"right\">" + Utils.FormatCurrency(rs.Fields["Total"].Value) + "\r\n");
            }
            // The grand total comes from a separate query, not from adding up the row totals
            // written above.
            var total = cart.TotalByAccount(_t_head1.g_AccountID);
            Response.Write("<tr><td colspan=\"3\"><b>Total</b><td align=\"right\"><b>" + Utils.FormatCurrency(total.Fields["Total"].Value) + "</b>\r\n</table>\r\n"
                + "<input type=\"submit\" name=\"Change\" value=\"Update quantities\">\r\n</form>\r\n<p><a href=\"checkout.aspx\">Check out</a></p>\r\n");
        }
    }

    /// <summary>checkout.aspx: buys the cart's products and empties the cart.</summary>
    public class _checkout : StorePage
    {
        protected void PerformCheckout()
        {
            var cart = new SylaLio_Bus.ShoppingCart();
            // The total is read before Buy and EmptyShoppingCart, so the receipt reports the items
            // and amount of the cart as it was.
            var total = cart.TotalByAccount(_t_head1.g_AccountID);
            // A cart with zero items stops here, and nothing is bought.
            if (SystemExtensions.ToInt(total.Fields["Items"].Value) == 0)
            {
                Response.Write("<p>Your shopping cart is empty.</p>\r\n");
                return;
            }
            cart.Buy(_t_head1.g_AccountID);
            cart.EmptyShoppingCart(_t_head1.g_AccountID);
            Response.Write("<p class=\"section\">Thank you for your order</p>\r\n<p>Your order of " + SystemExtensions.ToStr(total.Fields["Items"].Value)
                + " item(s) for " + Utils.FormatCurrency(total.Fields["Total"].Value) + " has been placed.</p>\r\n");
        }
    }
}

using System;
using System.Web;

namespace DemoFMSWeb_csh
{
    /// <summary>The store's page top: the menu and the shopping-cart box.</summary>
    public class _t_begin_cart : ResourceUserControl
    {
        protected _t_begin _t_begin1;

        /// <summary>Writes the number of items and the total of the logged-in account's cart.</summary>
        public void ShowShoppingCart()
        {
            var rs = new SylaLio_Bus.ShoppingCart().TotalByAccount(_t_head1.g_AccountID);
            // No recordset or no row reads as an empty cart: 0 items and a total of 0. g_AccountID
            // stays 0 unless VerifyLogin found a valid cookie.
            var items = rs == null || rs.EOF ? 0 : Convert.ToInt32(rs.Fields["Items"].Value);
            var total = rs == null || rs.EOF ? 0m : Convert.ToDecimal(rs.Fields["Total"].Value);
            HttpContext.Current.Response.Write("<a href=\"cart.aspx\">Shopping cart</a>: " + items + " item(s), " + MigrationSupport.Utils.FormatCurrency(total));
        }
    }
}

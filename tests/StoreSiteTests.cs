/*
 * Integration tests for the store pages, run as the ta1 account against the shared site: product
 * search, browsing, product view, and the cart through checkout. Every request in a test reuses
 * the same cookie container, so each step of the cart test depends on the state left by the steps
 * before it.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace FMStocks.Tests
{
    [Collection("site")]
    public class StoreSiteTests
    {
        private readonly WebFixture _site;

        public StoreSiteTests(WebFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Logs in as ta1 and returns the cookie jar without checking the login status.
        /// </summary>
        private CookieContainer LogIn()
        {
            var cookies = new CookieContainer();
            HttpStatusCode status;
            string location;
            _site.Send("default.aspx", cookies, "login=ta1&password=ta", out status, out location);
            return cookies;
        }

        /// <summary>
        /// GETs a page and asserts a 302 whose Location ends with store.aspx, the response for
        /// missing or empty parameters.
        /// </summary>
        private void AssertRedirectsToStore(string page, CookieContainer cookies)
        {
            HttpStatusCode status;
            string location;
            _site.Send(page, cookies, null, out status, out location);
            Assert.Equal(HttpStatusCode.Found, status);
            Assert.EndsWith("store.aspx", location);
        }

        [Fact]
        public void SearchBrowseAndViewProducts()
        {
            var cookies = LogIn();

            Assert.Contains("action=\"FindProduct.aspx\"", _site.Get("store.aspx", cookies));
            var found = _site.Get("FindProduct.aspx?find=Gorilla", cookies);
            Assert.Contains(">Stuffed Gorilla</a>", found);
            Assert.Contains(">Gorilla Puppet</a>", found);
            // An empty search term sends the user back to the store.
            AssertRedirectsToStore("FindProduct.aspx?find=", cookies);

            // browse.aspx lists six products, counted by their "add to cart" links.
            Assert.Equal(6, Regex.Matches(_site.Get("browse.aspx", cookies), "add to cart").Count);

            Assert.Contains("SKU 1004007", _site.Get("ViewProduct.aspx?SKU=1004007", cookies));
            // ViewProduct without a SKU redirects to the store.
            AssertRedirectsToStore("ViewProduct.aspx", cookies);
        }

        [Fact]
        public void TheCartTakesProductsQuantitiesAndCheckout()
        {
            var cookies = LogIn();

            // Adding 1004007 twice still leaves quantity 1, so Add does not raise an existing
            // line: 2 items totalling $39.90.
            _site.Get("cart.aspx?Add=1004007", cookies);
            _site.Get("cart.aspx?Add=1001001", cookies);
            var cart = _site.Get("cart.aspx?Add=1004007", cookies);
            Assert.Contains("name=\"qty_1004007\" size=\"4\" value=\"1\"", cart);
            Assert.Contains("Shopping cart</a>: 2 item(s), $39.90", cart);

            HttpStatusCode status;
            string location;
            // Update takes a qty_ field per SKU, and 0 removes the line. 3 × 24.95 gives $74.85,
            // which makes 1001001 cost 39.90 − 24.95 = 14.95.
            cart = _site.Send("cart.aspx", cookies, "Change=Update&qty_1004007=3&qty_1001001=0", out status, out location);
            Assert.Contains("name=\"qty_1004007\" size=\"4\" value=\"3\"", cart);
            Assert.DoesNotContain("qty_1001001", cart);
            Assert.Contains("<b>$74.85</b>", cart);

            // Checkout reports the updated cart and then leaves it empty.
            Assert.Contains("Your order of 3 item(s) for $74.85 has been placed.", _site.Get("checkout.aspx", cookies));
            Assert.Contains("Your shopping cart is empty.", _site.Get("cart.aspx", cookies));
        }
    }
}

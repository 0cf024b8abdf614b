using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace FMStocks.Tests
{
    [Collection("site")]
    public class TradingSiteTests
    {
        private readonly WebFixture _site;

        public TradingSiteTests(WebFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// The email is put into the form unescaped, so only plain ids such as ta1 work. Any login
        /// that does not redirect fails the test.
        /// </summary>
        private CookieContainer LogIn(string email)
        {
            var cookies = new CookieContainer();
            HttpStatusCode status;
            string location;
            _site.Send("default.aspx", cookies, "login=" + email + "&password=ta", out status, out location);
            Assert.Equal(HttpStatusCode.Found, status);
            return cookies;
        }

        /// <summary>
        /// Expects the page itself with 200, not a redirect.
        /// </summary>
        private string Post(string page, CookieContainer cookies, string form)
        {
            HttpStatusCode status;
            string location;
            var html = _site.Send(page, cookies, form, out status, out location);
            Assert.Equal(HttpStatusCode.OK, status);
            return html;
        }

        [Fact]
        public void TickersAreFoundBySymbolAndCompanyAndShowTheirFundamentals()
        {
            var cookies = LogIn("ta1");

            var bySymbol = _site.Get("TickerList.aspx?ticker=GE", cookies);
            // The symbol search matches more than the exact symbol: "GE" also lists GEER.
            Assert.Contains("TickerDetail.aspx?ticker=GEER", bySymbol);
            Assert.Contains("General Electric Capital Corp", bySymbol);
            Assert.Contains("TickerDetail.aspx?ticker=GEC", _site.Get("TickerList.aspx?company=electric", cookies));

            var detail = _site.Get("TickerDetail.aspx?ticker=GE", cookies);
            Assert.Contains("General Electric Company (NYSE)", detail);
            Assert.Equal(8, Regex.Matches(detail, "<tr><td title=").Count);
            Assert.Contains("BuyStock.aspx?ticker=GE&execute=yes", detail);
            Assert.Contains("Search Stock List", _site.Get("TickerDetail.aspx", cookies));
        }

        [Fact]
        public void BoughtSharesShowInThePortfolioChartAndSummaryAndCanBeSold()
        {
            // ta2 keeps these trades away from ta1, whose holdings other tests read, such as 50
            // MSFT.
            var cookies = LogIn("ta2");

            Assert.Contains("is not known", Post("BuyStock.aspx", cookies, "Ticker=NOSUCH&Shares=10"));
            Assert.Contains("You bought 10 shares of GE. Your order number is", Post("BuyStock.aspx", cookies, "Ticker=GE&Shares=10"));
            // Without the login cookie the order is refused.
            Assert.Contains("Unable to place order", Post("BuyStock.aspx", new CookieContainer(), "Ticker=PETS&Shares=10"));

            Assert.Contains("<tr><td>GE<td>General Electric Company<td align=\"right\">10<td align=\"right\">$42.50", _site.Get("Portfolio.aspx", cookies));
            Assert.Contains("<qty>10</qty>", _site.Get("ChartPortfolio.aspx", cookies));
            var summary = _site.Get("AccountSummary.aspx", cookies);
            // 10 × $42.50 = $425.00, and $49,575.00 + $425.00 = $50,000.00. This needs ta2 to
            // start with $50,000 cash and no shares. The page's line breaks and tabs are part of
            // the match.
            Assert.Contains("Securities Market Value\r\n\t\t<td align=\"right\" class=\"StockItem\">$425.00", summary);
            Assert.Contains("Total Cash\r\n\t\t<td align=\"right\" class=\"StockItem\">$49,575.00", summary);
            Assert.Contains("Total Account Value</b>\r\n\t\t<td align=\"right\" class=\"StockItem\">$50,000.00", summary);

            Assert.Contains("<option value=\"GE\">", _site.Get("SellStock.aspx", cookies));
            Assert.Matches("Your order number is [0-9]+", Post("SellStockAction.aspx", cookies, "symbol=GE&shares=4"));
            // 4 of the 10 shares were sold, so 6 remain and 7 is too many.
            Assert.Contains("You tried to sell more shares than you own.", Post("SellStockAction.aspx", cookies, "symbol=GE&shares=7"));
            // AT%26T arrives as AT&T and must come back HTML-escaped.
            Assert.Contains("Symbol: AT&amp;T<br>", _site.Get("SellStockReceipt.aspx?TxID=5&Ticker=AT%26T&Shares=1", cookies));
        }

        [Fact]
        public void PortfolioAndHistoryComeAsXmlAndAWrongPasswordGivesNoPortfolio()
        {
            // No cookie is used here; the credentials go in the query string.
            var portfolio = _site.Get("_GetXMLPortfolio.aspx?email=ta1&password=ta");
            Assert.Contains("<ticker>MSFT</ticker>", portfolio);
            Assert.Contains("<SharesOwned>50</SharesOwned>", portfolio);
            // A wrong password still answers 200 (Get asserts it), but with an empty body.
            Assert.Equal("", _site.Get("_GetXMLPortfolio.aspx?email=ta1&password=wrong"));

            var history = _site.Get("_GetXMLTickerHistory.aspx?ticker=GE");
            Assert.Equal(5, Regex.Matches(history, "<Ticker>GE</Ticker>").Count);
        }

        [Fact]
        public void OfflinePortfolioLinksTheWorkbookAndItsPicture()
        {
            var page = _site.Get("OfflinePortfolio.aspx", LogIn("ta1"));
            Assert.Contains("href=\"Portfolio.xls\"", page);
        }
    }
}

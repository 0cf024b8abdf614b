using System;
using System.Reflection;
using System.Windows.Forms;
using MigrationSupport;
using Xunit;

namespace FMStocks.Tests
{
    [Collection("database")]
    public class BusinessTests
    {
        public BusinessTests(DatabaseFixture db)
        {
        }

        // FMSTest's own run: the form, its Test button, the text box.
        private static string RunFMSTest()
        {
            using (var form = new FMSTest.frmFMSTest())
            {
                form.RunTests();
                // Text1 is a private instance field, so it is read by reflection. If the field is
                // renamed, GetField returns null and the call fails with a NullReferenceException.
                var box = (TextBox)typeof(FMSTest.frmFMSTest).GetField("Text1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                return box.Text;
            }
        }

        [Fact]
        public void FMSTestRunsItsFiveTestsAgainstTheBusinessLayer()
        {
            // Both runs use the same database. Only the first output is checked for the added
            // account; every other check reads the second run.
            var first = RunFMSTest();
            var second = RunFMSTest();

            Assert.Contains("A new account was successfully added with the ID of", first);
            Assert.Contains("VerifyLogin call was successful", second);
            Assert.Contains("AccountID =1\r\nFullName =Test Account One\r\nEmail =ta1\r\nBalance =", second);
            Assert.Contains("AccountSummary", second);
            Assert.Contains("Description[1]=Stuffed Gorilla", second);
            Assert.Contains("SKU[1]=1004007.00", second);
            Assert.Contains("ShortDesc[8]=Insider holdings", second);
            Assert.Contains("Company[1]=General Electric Company", second);
            Assert.Contains("Company[1]=Geerlings & Wade Inc", second);
            Assert.Contains("bool = True", second);
            // Tests 2 to 5 must each report completion, and the second output may not contain the
            // word Error at all.
            for (int n = 2; n <= 5; n++) Assert.Contains("Test" + n + ": Completed", second);
            Assert.DoesNotContain("Error", second);
        }

        [Fact]
        public void AWrongPasswordFailsVerifyLoginAndATakenEmailIsNotAddedAgain()
        {
            string name = "";
            int id = 0;
            var account = new FMStocks_Bus.Account();

            // A rejected login returns false and leaves id at 0, and Add returns 0 for the email
            // ta1 that is already in use.
            Assert.False(account.VerifyLogin("ta1", "wrong", ref name, ref id));
            Assert.Equal(0, id);
            Assert.Equal(0, account.Add("Again", "Ta", "pw", "ta1"));
        }

        [Fact]
        public void SellingMoreSharesThanOwnedReturnsNoOrderAndBuyingThenSellingDoes()
        {
            var broker = new FMStocks_Bus.Broker();

            // Account 2 holds no GE at first, so selling returns 0. After buying 10, selling 11
            // still returns 0, while selling 4 returns a number above the purchase's.
            Assert.Equal(0, broker.SellStock(2, "GE", 10));
            int bought = broker.BuyStock(2, "GE", 10);
            Assert.True(bought > 0);
            Assert.Equal(0, broker.SellStock(2, "GE", 11));
            Assert.True(broker.SellStock(2, "GE", 4) > bought);
            Assert.Equal(0, broker.BuyStock(2, "NOSUCH", 1));
        }

        [Fact]
        public void CartSetQuantityAddsModifiesAndRemovesLines()
        {
            var cart = new SylaLio_Bus.ShoppingCart();

            cart.SetQuantity(2, 1002003, 2);
            cart.Add(2, 1002003);
            Assert.Equal("2", Convert.ToString(cart.GetByKey(2, 1002003).Fields["Quantity"].Value));

            cart.SetQuantity(2, 1002003, 5);
            Assert.Equal("5", Convert.ToString(cart.GetByKey(2, 1002003).Fields["Quantity"].Value));

            // A quantity of 0 removes the line, so looking it up returns an empty recordset.
            cart.SetQuantity(2, 1002003, 0);
            Assert.True(cart.GetByKey(2, 1002003).EOF);
        }
    }
}

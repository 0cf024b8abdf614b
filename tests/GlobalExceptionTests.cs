/*
 * Checks that GlobalException.Initialize turns an exception into a number and a description,
 * taking the number from the exception's Data["Number"] entry when one is set, and that Clear
 * resets both.
 */
using System;
using MigrationSupport;
using Xunit;

namespace FMStocks.Tests
{
    public class GlobalExceptionTests
    {
        [Fact]
        public void InitializeTakesTheVbErrorNumberAndMessageAndClearResetsThem()
        {
            GlobalException.Initialize(new ArgumentException("bad argument"));
            Assert.Equal(5, GlobalException.Instance.Number);
            Assert.Equal("bad argument", GlobalException.Instance.Description);

            var raised = new Exception("raised by code");
            // A number stored under Data["Number"] takes the place of the one the exception type
            // would give, here 1001 instead of 5.
            raised.Data["Number"] = 1001;
            GlobalException.Initialize(raised);
            Assert.Equal(1001, GlobalException.Instance.Number);

            GlobalException.Clear();
            Assert.Equal(0, GlobalException.Instance.Number);
            Assert.Equal("", GlobalException.Instance.Description);
        }
    }
}

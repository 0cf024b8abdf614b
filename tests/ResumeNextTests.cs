/*
 * Tests Utils.ResumeNext, which runs a delegate's statements so that one that throws is skipped,
 * its exception is recorded in GlobalException.Instance, and the following statements still run.
 * The tests check the number and description that later statements see and a throw as the last
 * statement. They also cover a body with a try and two catches, updates to captured locals,
 * clearing of an earlier error after a clean run, and the overload that takes an Action array.
 */
using System;
using MigrationSupport;
using Xunit;

namespace FMStocks.Tests
{
    public class ResumeNextTests
    {
        private static object Fail(string message)
        {
            throw new InvalidOperationException(message);
        }

        // The shape of frmFMSTest.Test1: a statement fails, the next reads the error, the last still runs.
        [Fact]
        public void AStatementThatThrowsIsSkippedAndTheNextOnesSeeTheError()
        {
            int seenNumber = -1;
            string seenDescription = null;
            bool lastRan = false;

            Utils.ResumeNext(delegate
            {
                // The throw skips this declaration. The next statement then sees number 3 and the
                // message of the InvalidOperationException.
                object created = Fail("cannot create");
                if (GlobalException.Instance.Number != 0)
                {
                    seenNumber = GlobalException.Instance.Number;
                    seenDescription = GlobalException.Instance.Description;
                }
                lastRan = true;
            });

            Assert.Equal(3, seenNumber);
            Assert.Equal("cannot create", seenDescription);
            Assert.True(lastRan);

            // Err.Raise under On Error Resume Next: the error is set and the next statement runs.
            int k = 1;
            bool afterThrow = false;
            Utils.ResumeNext(delegate
            {
                // A throw nested inside an if is skipped the same way, so the assignment after it
                // still runs.
                if (k == 1) throw new InvalidOperationException("raised");
                afterThrow = true;
            });
            Assert.True(afterThrow);
            Assert.Equal("raised", GlobalException.Instance.Description);

            Utils.ResumeNext(delegate
            {
                k = 2;
                // The error is recorded even when the throwing statement is the last one, with
                // nothing left to run.
                throw new InvalidOperationException("raised last");
            });
            Assert.Equal("raised last", GlobalException.Instance.Description);
        }

        [Fact]
        public void AMethodWithATryAndTwoCatchesIsRewrittenIntoValidCode()
        {
            string caught = null;
            bool after = false;
            // No exception is thrown, so neither catch runs, and the statement after the try still
            // executes.
            Utils.ResumeNext(delegate
            {
                try
                {
                    caught = "none";
                }
                catch (ArgumentException)
                {
                    caught = "first";
                }
                catch (InvalidOperationException ex)
                {
                    caught = "second " + ex.Message;
                }
                after = true;
            });
            Assert.Equal("none", caught);
            Assert.True(after);
        }

        [Fact]
        public void CodeWithoutErrorsChangesTheCallersLocalsAndLeavesTheErrorClear()
        {
            // This error is set before the call and must be gone afterwards, because a run without
            // errors clears it.
            GlobalException.Initialize(new ArgumentException("earlier error"));
            int total = 1;
            string text = "a";

            Utils.ResumeNext(delegate
            {
                // The delegate changes the caller's captured locals themselves, so the new values
                // are visible after the call.
                total = total + 41;
                text = text + "b";
            });

            Assert.Equal(42, total);
            Assert.Equal("ab", text);
            Assert.Equal(0, GlobalException.Instance.Number);
        }

        [Fact]
        public void EachActionOfTheListRunsAndAnErrorInOneDoesNotStopTheOthers()
        {
            var ran = new System.Collections.Generic.List<string>();

            // The first action throws before Add runs, so only "second" is added, and the error
            // holds "first".
            Utils.ResumeNext(new Action[] { () => ran.Add(Fail("first").ToString()), () => ran.Add("second") });

            Assert.Equal(new[] { "second" }, ran);
            Assert.Equal("first", GlobalException.Instance.Description);
        }
    }
}

/*
 * Checks the VB6-style helpers of MigrationSupport: string functions with 1-based positions and
 * Like patterns, conversions, date differences that count boundaries, the keyed Collection with
 * its dictionary views, AutoStringBuilder concatenation, and late binding through Dyn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MigrationSupport;
using Xunit;

namespace FMStocks.Tests
{
    public class RuntimeTests
    {
        /// <summary>
        /// A byte-based enum shows that ToStr gives the numeric value "2", not the name.
        /// </summary>
        private enum Small : byte { One = 1, Two = 2 }

        /// <summary>
        /// Gives Dyn a property, a field, a method and a generic method to reach by name.
        /// </summary>
        public class Sample
        {
            public int Count { get; set; }
            public string Name = "";
            public int Twice(int value) { return value * 2; }
            public T Echo<T>(T value) { return value; }
        }

        [Fact]
        public void StringFunctionsFollowVb6()
        {
            // "*" matches any run of characters and "?" exactly one, so "ab" fails "a?b". "#"
            // matches a digit and "[A-C]" a range, while "+" is a literal character.
            Assert.True("/batch".Like("/batch*"));
            Assert.True("aXb".Like("a?b"));
            Assert.False("ab".Like("a?b"));
            Assert.True("a+b".Like("a+b"));
            Assert.False("aab".Like("a+b"));
            Assert.True("A1".Like("[A-C]#"));
            // Mid starts at 1-based position 2 and takes 3 characters, giving "bcd".
            Assert.Equal("bcd", "abcde".Mid(2, 3));
            Assert.Equal("ab", "abcde".Left(2));
            Assert.Equal("de", "abcde".Right(2));
            Assert.Equal(3, "abcabc".InStr("c"));
            // A start of 4 skips the first "c" and finds the second at position 6.
            Assert.Equal(6, "abcabc".InStr("c", 4));
            Assert.Equal("x-b-x-b", "a-b-a-b".ReplaceStr("a", "x"));
            // A limit of -1 means no limit, and the comparison ignores case, so "AND" and "and"
            // both split.
            Assert.Equal(new[] { "one", "two", "three" }, "oneANDtwoandthree".Split("and", -1, StringComparison.CurrentCultureIgnoreCase));
            Assert.Equal("Hello World", "hello WORLD".Conv(VbStrConv.ProperCase));
            Assert.Equal("x", "  x  ".TrimB());
            // Len of null is 0 rather than an error.
            Assert.Equal(0, SystemExtensions.Len((object)null));
        }

        [Fact]
        public void ConversionsFollowVb6()
        {
            Assert.Equal("2", SystemExtensions.ToStr(Small.Two));
            Assert.Equal(45000L, SystemExtensions.ToLng(new DateTime(2023, 3, 15)));
            Assert.Equal(12, SystemExtensions.ToInt("12"));
            // "2.5" converts to 2, not 3.
            Assert.Equal(2L, SystemExtensions.ToLng("2.5"));
            // True converts to -1, as in VB.
            Assert.Equal(-1, SystemExtensions.ToInt(true));
            Assert.True(SystemExtensions.ToBool("True"));
            Assert.Equal(2.5, SystemExtensions.ToDbl("2.5"));
            // Fix cuts toward zero, so -3.7 becomes -3.
            Assert.Equal(-3m, SystemExtensions.Fix(-3.7m));
            Assert.True(SystemExtensions.IsNumeric("42"));
            Assert.False(SystemExtensions.IsNumeric("4x2"));
            // Text that is not a number throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => SystemExtensions.ToInt("forty"));
            // Format applies the numeric pattern to a numeric string, padding "12.5" to two
            // decimals.
            Assert.Equal("12.50", Utils.Format("0.00", "12.5"));
        }

        [Fact]
        public void DateDifferencesCountBoundaries()
        {
            var lateEvening = new DateTime(2026, 1, 1, 23, 0, 0);
            // A span from 23:00 to 01:00 the next day is two hours long, yet it crosses one
            // midnight, so "d" gives 1.
            Assert.Equal(1, lateEvening.DiffDate(new DateTime(2026, 1, 2, 1, 0, 0), "d"));
            // Two minutes across 11:00 count as one "h" boundary.
            Assert.Equal(1, new DateTime(2026, 1, 1, 10, 59, 0).DiffDate(new DateTime(2026, 1, 1, 11, 1, 0), "h"));
            Assert.Equal(0, lateEvening.DiffDate(new DateTime(2026, 1, 1, 23, 59, 0), "d"));
            // Adding 2 months keeps the time of day, and an unknown interval name throws
            // ArgumentException.
            Assert.Equal(new DateTime(2026, 3, 1, 23, 0, 0), lateEvening.AddDate("m", 2));
            Assert.Throws<ArgumentException>(() => lateEvening.AddDate("zz", 1));
        }

        [Fact]
        public void CollectionKeepsItemsKeysAndOrder()
        {
            var collection = new Collection<string>();
            collection.Add("a", "first");
            collection.Add("c", "third");
            // The third argument names a key to insert before, so "b" lands ahead of "c".
            collection.Add("b", "second", "third");
            Assert.Equal(new[] { "a", "b", "c" }, ToList(collection));
            Assert.Equal("b", collection["second"]);
            // A number indexes by 1-based position.
            Assert.Equal("c", collection[3]);

            collection.Remove("second");
            Assert.False(collection.Contains("second"));
            Assert.Equal(2, collection.Count);

            // An item added without a key is appended at the end.
            collection.Add("d");
            Assert.Equal(new[] { "a", "c", "d" }, ToList(collection));

            var byKey = new Collection<int>();
            byKey.Add(10, "x");
            byKey.Add(20, "y");
            // The same item may be stored twice under different keys, and removing "z" takes away
            // only the second 10.
            byKey.Add(10, "z");
            byKey.Remove("z");
            Assert.Equal(new object[] { 10, 20 }, ToList(byKey));
            // Key lookup ignores case, so "Y" finds the item stored under "y".
            Assert.Equal(20, byKey["Y"]);
            // Removing by position 1 drops 10 together with its key "x", and that key can then be
            // reused as "X".
            byKey.Remove(1);
            Assert.False(byKey.Contains("x"));
            byKey.Add(30, "X");
            Assert.Equal(30, byKey["x"]);
            var asDictionary = (IDictionary<string, int>)byKey;
            // Through IDictionary, setting a new key appends it, setting an existing key replaces
            // its value in place, and Add(pair) appends. The result is 21, 30, 40, 50.
            asDictionary["w"] = 40;
            asDictionary["y"] = 21;
            asDictionary.Add(new KeyValuePair<string, int>("v", 50));
            Assert.Equal(new object[] { 21, 30, 40, 50 }, ToList(byKey));
            Assert.True(asDictionary.Remove("w"));
            ((IDictCollection)byKey)["x"] = 31;
            byKey["v"] = 51;
            Assert.Equal(new object[] { 21, 31, 51 }, ToList(byKey));
            Assert.Equal(51, asDictionary["v"]);
            // A long passed as object is read as a position, and position 3 of 21, 31, 51 is 51.
            Assert.Equal(51, byKey[(object)3L]);

            collection.Clear();
            Assert.Empty(collection);
            Assert.Empty(ToList(collection));
        }

        private static List<object> ToList(IEnumerable items)
        {
            var list = new List<object>();
            foreach (var item in items) list.Add(item);
            return list;
        }

        [Fact]
        public void AutoStringBuilderConcatenationLeavesItsOperand()
        {
            AutoStringBuilder text = "ab";
            // The + operator builds a new value and leaves its operand "ab" as it was.
            AutoStringBuilder longer = text + "cd";
            Assert.Equal("ab", (string)text);
            Assert.Equal("abcd", (string)longer);
        }

        [Fact]
        public void LateBindingGetsSetsCallsAndOperates()
        {
            var sample = new Sample { Count = 3 };
            // Dyn.Get wraps the object for late binding, and member names are matched without
            // regard to case.
            dynamic late = Dyn.Get(sample);

            late.Count = 7;
            // "name" reaches the public field Name.
            late.name = "seven";
            Assert.Equal(7, sample.Count);
            Assert.Equal("seven", sample.Name);
            Assert.Equal(7, (int)late.count);
            Assert.Equal(14, (int)late.Twice(7));
            Assert.Equal("echo", (string)late.Echo<string>("echo"));
            // ToStr is called on a late-bound value, and the + and > operators work on one too.
            Assert.Equal("7", (string)late.Count.ToStr());
            Assert.Equal(10, (int)(late.Count + 3));
            Assert.True((bool)(late.Count > 6));
        }
    }
}

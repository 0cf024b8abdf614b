/*
 * Helpers for code carried over from VB6. StrConv maps a conversion flag to culture-aware casing.
 * VbMakeException stores an error number in an exception's Data. ItemData pairs display text with
 * an integer, and IDictCollection is a string-keyed indexer; none of them share state.
 */
using System;
using System.Globalization;

namespace MigrationSupport
{
    /// <summary>
    /// The values are bit flags, so ProperCase (3) equals Uppercase | Lowercase. StrConv matches
    /// whole values only, so any value other than 0 to 3, including a combined flag, reaches its
    /// exception.
    /// </summary>
    public enum VbStrConv
    {
        None = 0,
        Uppercase = 1,
        Lowercase = 2,
        ProperCase = 3,
        Wide = 4,
        Narrow = 8,
        Katakana = 16,
        Hiragana = 32,
        SimplifiedChinese = 256,
        TraditionalChinese = 512,
        LinguisticCasing = 1024
    }

    public static class VB6File
    {
        public static string StrConv(string str, VbStrConv conversion, int localeID = 0)
        {
            // Zero picks the thread's current culture. Any other number is taken as a Windows
            // locale identifier, and CultureInfo throws if the runtime does not know it.
            var culture = localeID == 0 ? CultureInfo.CurrentCulture : new CultureInfo(localeID);
            switch (conversion)
            {
                case VbStrConv.None:
                    return str;
                case VbStrConv.Uppercase:
                    return culture.TextInfo.ToUpper(str);
                case VbStrConv.Lowercase:
                    return culture.TextInfo.ToLower(str);
                case VbStrConv.ProperCase:
                    // Lowercasing first matters because ToTitleCase leaves all-capital words as
                    // they are: "NEW YORK" becomes "new york" and then "New York".
                    return culture.TextInfo.ToTitleCase(culture.TextInfo.ToLower(str));
                default:
                    throw new ArgumentException("Conversion " + conversion + " is not supported for this locale.", "conversion");
            }
        }
    }

    public static class ExceptionUtils
    {
        /// <summary>
        /// Gives the exception the VB6 error number that Err.Number reports.
        /// </summary>
        public static Exception VbMakeException(Exception ex, int number)
        {
            ex.Data["Number"] = number;
            return ex;
        }
    }

    /// <summary>
    /// A list item with the VB6 ItemData value.
    /// </summary>
    public class ItemData
    {
        private readonly string _text;

        public ItemData(string text, int data)
        {
            _text = text;
            Data = data;
        }

        public int Data { get; set; }

        public override string ToString()
        {
            return _text;
        }
    }

    public interface IDictCollection
    {
        object this[string key] { get; set; }
    }
}

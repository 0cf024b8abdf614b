using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using MigrationSupport;
using MigrationSupport.DataLib.Helpers;
using MigrationSupportUI;

namespace System
{
	public static class SystemExtensions
	{
		private const int EN_US_Culture = 1033;
		private const string TRANNAME = "ADOTran";

		/// <summary>
		/// The lowest date value, as in Visual Basic.
		/// </summary>
		public static readonly DateTime MinDate = new DateTime(1899, 12, 30);

		#region Error
		/// <summary>
		/// Returns/sets a descriptive string associated with an error.
		/// </summary>
		/// <param name="exc"></param>
		/// <returns></returns>
		public static string Desc(this Exception exc)
		{
			// A null exception gives "", so callers need not check for one first.
			if (exc == null)
				return "";
			return exc.Message;
		}

		/// <summary>
		/// Returns the HelpFile, or error source.
		/// </summary>
		/// <param name="exc"></param>
		/// <returns></returns>
		public static string Name(this Exception exc)
		{
			if (exc == null)
				return "";
			return exc.GetType().FullName; // Well, yes, but not really.
		}

		/// <summary>
		/// Returns the numeric value specifying an error. 
		/// </summary>
		/// <param name="exc"></param>
		/// <returns></returns>
		public static int Number(this Exception exc)
		{
			return GetExceptionNumber(exc);
		}

		/// <summary>
		/// An explicit "Number" entry in Data wins over the type mapping; it goes through ToInt, so
		/// a numeric string there also works.
		/// </summary>
		internal static int GetExceptionNumber(Exception exc)
		{
			if (exc == null)
				return 0;
			if (exc.Data.Keys.Count > 0)
			{
				foreach (DictionaryEntry entry in exc.Data)
				{
					if ((string)entry.Key == "Number")
						return ToInt(entry.Value);
				} // for
			} // if( exc.Data.Keys.Count > 0 )

            // Derived types must be tested before their bases: FileNotFoundException and
            // EndOfStreamException before IOException. MissingFieldException is kept out of the
            // MissingMemberException branch so it reaches its own number. Unlisted subclasses take
            // their base's number, e.g. ArgumentNullException gives 5 and ObjectDisposedException
            // gives 3. Anything else falls back to its HRESULT.
            if (exc is InvalidOperationException) return 3;
            else if (exc is ArgumentException) return 5;
            else if (exc is MissingMemberException && !(exc is MissingFieldException)) return 438;
            else if (exc is OverflowException) return 6;
            else if (exc is OutOfMemoryException) return 7;
            else if (exc is IndexOutOfRangeException) return 9;
            else if (exc is DivideByZeroException) return 11;
            else if (exc is InvalidCastException) return 13;
            else if (exc is StackOverflowException) return 28;
            else if (exc is TypeLoadException) return 48;
            else if (exc is FileNotFoundException) return 53;
            else if (exc is EndOfStreamException) return 62;
            else if (exc is IOException) return 57;
            else if (exc is NullReferenceException) return 0x5b;
            else if (exc is MissingFieldException) return 0x1a6;
            else if (exc is AccessViolationException) return -2147467261;
            else
                return Marshal.GetHRForException(exc);
		}

		
		/// <summary>
		/// You need to call this before a PInvoke call to clear the data.Contains("Win32Error") with a value of 0.
		/// </summary>
		/// <param name="exc"></param>
		/// <returns></returns>
		public static int LastDllError(this Exception exc)
		{
			// Unlike the other error helpers, this needs a non-null exception. The value is the
			// last Win32 error recorded on this thread by a P/Invoke call declared with
			// SetLastError.
			if (!exc.Data.Contains("Win32Error"))
				exc.Data.Add("Win32Error", 0);
			int value = Marshal.GetLastWin32Error();
			exc.Data["Win32Error"] = value; // This adds it on sub exceptions.
			return value;
		}

		#endregion Error

		#region String
		/// <summary>
		/// This was to support my calling Substr(1, ...) instead of Substr(0, ...)
		/// but it confused the issue when migrating from VB6.
		/// </summary>
		public static bool ZeroIndexStringMethods = false;

		/// <summary>
		/// Both case helpers turn null into "" and use the current culture's casing rules.
		/// </summary>
		public static string UCase(this string source)
		{
			if (source == null)
				return "";
			return source.ToUpper();
		}
		public static string LCase(this string source)
		{
			if (source == null)
				return "";
			return source.ToLower();
		}

		/// <summary>
		/// Defaults to a case-sensitive match.
		/// </summary>
		public static bool Like(this string source, string like)
		{
			return Like(source, like, true);
		}

		/// <summary>
		/// Creates C# rendering equivalent to VB Like pattern as passed.
		/// Must be surrounded by asterisks to fit our way of doing things.
		/// Yes, Like "*filter*" gets turned into a regular expression & matched.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="like">OCX-like pattern, such as *<var>filter</var>*</param>
		/// <param name="caseSensitive"></param>
		/// <returns></returns>
		public static bool Like(this string source, string like, bool caseSensitive)
		{
			// C# equivalent search.
			// Not OCX-like search, because Like does not require or know about
			// wild cards. That's why I have my wrapper method.

			// https://stackoverflow.com/questions/4961518/sql-server-string-equality-check-how-does-it-work/4963001#4963001
			// csharp equivalent: https://stackoverflow.com/questions/30299671/matching-strings-with-wildcard
			// The answer suggests converting the pattern to a Regex pattern
			// Convert vb like pattern to regex pattern
			// Ex:
			// like = '[.]Mice*';
			//      -> '^[.]Mice.*$' for Regex
			//        -> IsMatch( (source) '.Mice', (like) -> pattern '^[.]Mice.*$' ) true
			//        -> IsMatch( (source) 'mine', (like) -> pattern '^[.]Mice.*$' ) false

			// Convert pattern to Regex
			// This conversion will have to do for now. There's probably still some bugs there.
			// Ex: "*" -> .* , "*[" -> [, etc.

			like = like.Replace("[!", "[^");

			// Each pattern character becomes at most two regex characters, so twice the pattern
			// length is enough. "[!" has already become "[^", so negated sets pass through.
			StringBuilder pattern = new StringBuilder(Len(like) * 2);
			// True while inside a [...] set, where *, ., #, ? and other characters are copied
			// unchanged. Outside a set they become .*, \., \d and . For example, "a[*]#?" becomes
			// "^a[*]\d.$".
			bool setting = false;

			for (int i = 0; i < Len(like); i++)
			{
				switch (like[i])
				{
					case '[':
						if (!setting)
							setting = true;
						pattern.Append(like[i]);
						break;

					case ']':
						setting = false;
						pattern.Append(like[i]);
						break;

					case '*':
						if (setting)
							pattern.Append(like[i]);
						else
							pattern.Append(".*");
						break;
					case '.':
						if (setting)
							pattern.Append(like[i]);
						else
							pattern.Append(@"\.");
						break;

					case '#':
						if (setting)
							pattern.Append(like[i]);
						else
							pattern.Append("\\d");
						break;

					case '?':
						if (setting)
							pattern.Append(like[i]);
						else
							pattern.Append(".");
						break;

					// Outside a set, Regex.Escape makes metacharacters such as +, ( and $ match
					// literally.
					default:
						pattern.Append(setting ? like[i].ToString() : Regex.Escape(like[i].ToString()));
						break;
				}
			}

			// The anchors require the whole string to match: "A*.txt" becomes "^A.*\.txt$".
			like = "^" + pattern.ToString() + "$"; //Regex pattern: "^[.]Mice.*$"

			RegexOptions options = RegexOptions.None;
			options = options | (caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
			options |= RegexOptions.Singleline;    // the whole string must match, and * spans line breaks

			// A null source throws ArgumentNullException from Regex.IsMatch.
			return System.Text.RegularExpressions.Regex.IsMatch(source, like, options);
		}
		
		/// <summary>
		/// Like Visual Basic's Replace with defaults.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="find"></param>
		/// <param name="replace"></param>
		/// <returns></returns>
		public static string ReplaceStr(this string source, string find, string replace)
		{
			// Ordinal and case-sensitive; find must be non-empty, and a null replace removes each
			// match.
			return source.Replace(find, replace);
		}
		public static string ReplaceStr(this string source, string find, string replace, int start)
		{
			// The result starts at the 1-based start, and the text before it is dropped:
			// ("abcabc", "a", "x", 3) gives "cxbc".
			return Substr(source, start).Replace(find, replace);
		}

		/// <summary>
		/// Replaces all occurrences of oldValue in value with newValue.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="find"></param>
		/// <param name="replace"></param>
		/// <param name="replace_times"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public static string ReplaceStr(this string source, string find, string replace, int start, int replace_times)
		{
			// CurrentCulture here means case-sensitive.
			return ReplaceStr(source, find, replace, start, replace_times, StringComparison.CurrentCulture);
		}

		public static string ReplaceStr(this string source, string find, string replace, int start, int replace_times, StringComparison compare)
		{
            // A null replacement deletes the matches.
            if (replace == null)
                replace = string.Empty;

            // A negative start is treated like 0; 0 and 1 both keep the whole string.
            if (start < 0)
				start = 0;

			// Fast, no optional arguments were specified:
			if (replace_times == -1 && compare == StringComparison.CurrentCulture && start == 0)
				return source.Replace(find, replace);

			// A start past the end leaves nothing to search, so the result is empty.
			if (start > Len(source))
				return "";

			string str = source;
			if (start != 0)
				str = Substr(source, start);

			// for string comparisons: CurrentCultureIgnoreCase, InvariantCultureIgnoreCase, OrdinalIgnoreCase
            // RegexOptions.IgnoreCase != RegexOptions.None;
            RegexOptions options = RegexOptions.None;
            // Only the ignore-case comparisons change anything. Culture versus ordinal is not
            // distinguished, since the regex matches the escaped text.
            if (compare == StringComparison.CurrentCultureIgnoreCase || 
                compare == StringComparison.InvariantCultureIgnoreCase ||
                compare == StringComparison.OrdinalIgnoreCase)
                options = RegexOptions.IgnoreCase;

			// Escaping makes find match literally, so "." or "*" in it are not patterns.
			var replacer = new Regex(Regex.Escape(find), options);
			replace = replace.Replace("$", "$$");    // the replacement is literal text

			// Any negative count replaces every match; a count of 0 returns str unchanged.
			if (replace_times > -1)
				str = replacer.Replace(str, replace, replace_times);
			else
				str = replacer.Replace(str, replace);

			return str;
		}

		/// <summary>
		/// This is the length of the value's text in the current culture: 123 gives 3, -1.5 gives
		/// 4.
		/// </summary>
		public static int Len(this ValueType num)
		{
			return num.ToString().Length;
		}
		/// <summary>
		/// Returns the number of characters in string
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static int Len(this string str)
		{
			if (str == null)
				return 0;
			return str.Length;
		}

		/// <summary>
		/// Null counts as 0.
		/// </summary>
		public static int Len(this object obj)
		{
			return obj == null ? 0 : obj.ToString().Length;
		}

		/// <summary>
		/// Returns the string starting at index 
		/// </summary>
		/// <param name="str"></param>
		/// <param name="start">1-based position</param>
		/// <returns></returns>
		public static string Substr(this string str, int start)
		{
            // .NET uses 0-based arrays.
			start--;

			// start is 1-based and must lie between 1 and Length + 1, otherwise Substring throws:
			// Substr("hello", 2) gives "ello".
			if (str == null)
				return "";
			return str.Substring(start);
		}
		
		/// <summary>
		/// The length is clipped at the end, and a start past the end gives "": Substr("hello", 4,
		/// 10) gives "lo". A start below 1 still throws.
		/// </summary>
		public static string Substr(this string str, int start, int length)
		{
			start--;

            if (str == null)
                return "";
            else if (!(start < str.Length))
                return "";
            else if (start + length > str.Length )
				return str.Substring(start);
			return str.Substring(start, length);
		}

		/// <summary>
		/// Returns the string starting a start index through end.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="start">1-based position</param>
		/// <returns></returns>
		public static string Mid(this string str, int start)
		{
			// A length of -1 asks for the rest of the string.
			return Mid(str, start, -1);
		}
		/// <summary>
		/// Unlike Substr, a start below 1 or past the end gives "". Any negative length means the
		/// rest: Mid("hello", 2, 3) gives "ell".
		/// </summary>
		public static string Mid(this string str, int start, int length)
		{
			start--;
			if (str == null)
				return "";
			if (start < 0)
				return "";
			if (!(start < str.Length))
				return "";
			if (start + length > str.Length)
				return str.Substring(start);
			if (length < 0)
				return str.Substring(start); // length of -1 means the remainder of the string
			return str.Substring(start, length);
		}

		/// <summary>
		/// Gets count characters from the left of a string
		/// </summary>
		/// <param name="str"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public static string Left(this string str, int count)
		{
			// A negative count gives "", and a count at or beyond the length gives the whole
			// string: Left("hello", 2) gives "he".
			if (str == null || count < 0)
				return "";
			if (!(count < str.Length))
				return str;
			return str.Substring(0, count);
		}
		/// <summary>
		/// Gets count characters from the right of a string
		/// </summary>
		/// <param name="str"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public static string Right(this string str, int count)
		{
			// Same limits as Left, counted from the end: Right("hello", 2) gives "lo".
			if (str == null)
				return "";
			if (str.Length == 0)
				return "";
			if (!(count < str.Length))
				return str;
			if (count < 0)
				return "";
			return str.Substring(str.Length - count);
		}

		/// <summary>
		/// Removes leading spaces.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string TrimL(this string str)
		{
			if (str == null)
				return "";
			// Only the space character is removed; tabs and line breaks stay, in all three trim
			// helpers.
			return str.TrimStart(' ');
		}
		/// <summary>
		/// Removes trailing spaces
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string TrimR(this string str)
		{
			if (str == null)
				return "";
			return str.TrimEnd(' ');
		}
		public static string TrimB(this string str)
		{
			if (str == null)
				return "";
			return str.Trim(' ');

		}

		/// <summary>
		/// Results are 1-based, with 0 for not found: InStr("hello", "l") gives 3.
		/// </summary>
		public static int InStr(this string str, string find)
		{
			return InStr(str, find, 1, StringComparison.CurrentCulture);
		}
		public static int InStr(this string str, char find)
		{
			return InStr(str, find, 1);
		}

		/// <summary>
		/// Searches for a substring within a string
		/// </summary>
		/// <param name="str"></param>
		/// <param name="find"></param>
		/// <param name="start"></param>
		/// <returns></returns>
		public static int InStr(this string str, string find, int start)
		{
			return InStr(str, find, start, StringComparison.CurrentCulture);
		}

		public static int InStr(this string str, char find, int start)
		{
			// start is 1-based and must be between 1 and Length + 1; IndexOf throws outside that
			// range.
			start--;	
			if (str == null)
				return 0;
			return str.IndexOf(find, start) + 1;
		}

		/// <summary>
		/// Searches for a substring within a string
		/// </summary>
		/// <param name="str"></param>
		/// <param name="find"></param>
		/// <param name="start"></param>
		/// <param name="compare"></param>
		/// <returns></returns>
		public static int InStr(this string str, string find, int start, StringComparison compare)
		{
			// After the decrement, start may equal Length, which IndexOf accepts; anything beyond
			// returns 0. A start below 1 throws, and an empty find returns start itself.
			start--;	
			if (str == null)
				return 0;
			// Substring index must be one short.
			if (start > str.Length)
				return 0;
			return str.IndexOf(find, start, compare) + 1;
		}

		public static int InStrRev(this string str, string find)
		{
			// A start of 0 searches from the end of the string.
			return InStrRev(str, find, 0, StringComparison.CurrentCulture);
		}
		public static int InStrRev(this string str, string find, int start)
		{
			return InStrRev(str, find, start, StringComparison.CurrentCulture);
		}
		// StringComparison's values are 0-5 (0=CurrentCulture,...)
		//   http://msdn.microsoft.com/en-us/library/system.stringcomparison.aspx
		public static int InStrRev(this string str, string find, int start, StringComparison compare)
		{
			if (str == null)
				return 0;
			if (start < 1)
				return str.LastIndexOf(find, compare) + 1;

			// The 0-based start is the last position a match may occupy, so a match must end at or
			// before the 1-based start: InStrRev("abcabc", "bc", 4) gives 2, not 5.
			start--;
			return str.LastIndexOf(find, start, compare) + 1;
		}

		/// <summary>
		/// Plain code units are reversed directly. Combining marks or surrogates switch to reversal
		/// by text element, so a letter keeps its marks and surrogate pairs stay in order.
		/// </summary>
		public static string Reverse(this string Expression)
		{
			if (Expression == null)
			{
				return "";
			}
			int length = Expression.Length;
			if (length == 0)
			{
				return "";
			}
			int index = length - 1;
			for (int i = 0; i <= index; i++)
			{
				char ch = Expression[i];
				System.Globalization.UnicodeCategory unicodeCategory = char.GetUnicodeCategory(ch);
				if ((unicodeCategory == System.Globalization.UnicodeCategory.NonSpacingMark) ||
					(unicodeCategory == System.Globalization.UnicodeCategory.SpacingCombiningMark) ||
					(unicodeCategory == System.Globalization.UnicodeCategory.EnclosingMark) ||
					(unicodeCategory == System.Globalization.UnicodeCategory.Surrogate))
				{
					return InternalStrReverse(Expression, i, length);
				}
			}
			char[] array = Expression.ToCharArray();
			Array.Reverse(array);
			return new string(array);
		}

		/// <summary>
		/// Characters before SrcIndex are single units and are written one by one from the back of
		/// the buffer. From SrcIndex on, each text element is written whole, in its original
		/// internal order. Setting Length first lets the indexer write any position.
		/// </summary>
		private static string InternalStrReverse(string Expression, int SrcIndex, int Length)
		{
			StringBuilder sb = new StringBuilder(Length) { Length = Length };

			var enumerator = System.Globalization.StringInfo.GetTextElementEnumerator(Expression, SrcIndex);
			if (!enumerator.MoveNext())
			{
				return "";
			}
			int i = 0;
			int index = Length - 1;
			while (i < SrcIndex)
			{
				sb[index] = Expression[i];
				index--;
				i++;
			}
			// The element being copied runs from SrcIndex to the start of the next one, or to
			// Length for the last element.
			int elementIndex = enumerator.ElementIndex;
			while (index >= 0)
			{
				SrcIndex = elementIndex;
				if (enumerator.MoveNext())
				{
					elementIndex = enumerator.ElementIndex;
				}
				else
				{
					elementIndex = Length;
				}
				for (i = elementIndex - 1; i >= SrcIndex; i--)
				{
					sb[index] = Expression[i];
					index--;
				}
			}
			return sb.ToString();
		}

		#endregion

		#region Conversion

		/// <summary>
		/// Unlike ToStr(object), a null string stays null here.
		/// </summary>
		public static string ToStr(this string source)
		{
			return source;
		}
		
		// Getting Type from this, is just plain 'Object'
		[System.Diagnostics.DebuggerStepThrough]
		public static string GetTypeName(this object obj)
		{
			if (obj == null)
				return "Nothing";
			return obj.GetType().Name;
		}

		/// <summary>
		/// Returns the decimal value Number truncated to an integer.
		/// </summary>
		/// <param name="Number"></param>
		/// <returns></returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static decimal Fix(this decimal Number)
		{
			// Truncates toward zero: Fix(2.7) gives 2 and Fix(-2.7) gives -2, where Floor alone
			// would give -3.
			if (Number < 0M)
			{
				return decimal.Negate(decimal.Floor(decimal.Negate(Number)));
			}
			return decimal.Floor(Number);
		}

		/// <summary>
		/// Returns the float value Number truncated to an integer
		/// </summary>
		/// <param name="Number">Any valid float expression.</param>
		/// <returns>Number truncated to an integer</returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static float Fix(this float Number)
		{
			if (Number >= 0)
			{
				return (float)(Math.Floor((double)Number));
			}
			return (float)-Math.Floor(-(double)Number);
		}

		/// <summary>
		/// Returns the value Number truncated to an integer
		/// </summary>
		/// <param name="Number">Any valid double expression.</param>
		/// <returns>Number truncated to an integer</returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static double Fix(this double Number)
		{
			// Same truncation toward zero: -2.5 gives -2.
			if (Number >= 0.0)
			{
				return Math.Floor(Number);
			}
			return -Math.Floor(-Number);
		}

		/// <summary>
		/// Returns Number truncated to an integer as the same type (Short, Integer, Long)
		/// </summary>
		/// <param name="Number"></param>
		/// <returns></returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static short Fix(this short Number)
		{
			return Number;
		}

		/// <summary>
		/// Removes the fractional part of Number and returns the resulting integer value.
		/// </summary>
		/// <param name="Number">Any valid Integer expression.</param>
		/// <returns>Number truncated to an integer</returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static int Fix(this int Number)
		{
			return Number;
		}

		/// <summary>
		/// Returns Number truncated to an integer as the same type (Short, Integer, Long)
		/// </summary>
		/// <param name="Number"></param>
		/// <returns></returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static long Fix(this long Number)
		{
			return Number;
		}
		
		/// <summary>
		/// Accepts Byte, Decimal, Double, Short, Integer, Long, Single,
		///   and numeric String.  Throws exceptions for other types.
		/// </summary>
		/// <param name="Number"></param>
		/// <returns></returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static object Fix(this object Number)
		{
			if (Number == null)
			{
				throw new ArgumentNullException(Utils.GetResourceString("Argument_InvalidNullValue1", "Number"));
			}
			IConvertible iConv = Number as IConvertible;
			if (iConv != null)
			{
				switch (iConv.GetTypeCode())
				{
					case TypeCode.Boolean:
						// IConvertible turns true into 1, unlike ToInt's -1.
						return iConv.ToInt32(null);

					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
						// Integer values come back boxed as they are, keeping their type.
						return Number;

					case TypeCode.Single:
						return Fix(iConv.ToSingle(null));

					case TypeCode.Double:
						return Fix((double)iConv.ToDouble(null));

					case TypeCode.Decimal:
						return Fix(iConv.ToDecimal(null));

					case TypeCode.String:
						// A non-numeric string becomes 0 through ToDbl instead of failing; the
						// result is a boxed double.
						return Fix(SystemExtensions.ToDbl(iConv.ToString(null)));
				}
			}
			
			// Char, DateTime, DBNull and non-convertible values end here with number 13, the one
			// GetExceptionNumber gives InvalidCastException.
			throw MigrationSupport.ExceptionUtils.VbMakeException(new ArgumentException(Utils.GetResourceString("Argument_NotNumericType2", new string[] { "Number", Number.GetType().FullName })), 13);
		}


		/// <summary>
		/// Returns true if data is of any numeric type, even if
		/// the data is a string that can be parsed to a number.
		/// </summary>
		/// <param name="obj">Any data, null, or DbNull</param>
		/// <returns>true if the data is numeric or is a parsable string</returns>
		[DebuggerStepThrough]
		public static bool IsNumeric(this object obj)
		{
			return IsNumeric(obj, true);
		}

		/// <summary>
		/// Returns true if a value is of any numeric type, even if
		/// the data is a string that can be parsed to a number
		/// and parseString is true.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="parseString"></param>
		/// <returns></returns>
		[DebuggerStepThrough]
		public static bool IsNumeric(this object obj, bool parseString)
		{
			IConvertible conv = obj as IConvertible;
			if (conv != null)
			{
				switch (conv.GetTypeCode())
				{
					case TypeCode.Boolean:
						// Booleans count as numeric.
						return true;

					case TypeCode.String:
					case TypeCode.Char:
						if (parseString)
						{
							double result = 0;
							string str = conv.ToString(null);
							// Uses the current culture with the default float-and-thousands style,
							// so in en-US "1,000" and " 2.5 " pass while "" and "&H10" fail.
							return double.TryParse(str, out result);
						}
						return false;

					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.Decimal:
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Converts a value to a Double
		/// </summary>
		/// <param name="obj">Any type, no throw</param>
		/// <returns>A number which can be Zero.</returns>
		[DebuggerStepThrough]
		public static double ToVal(this object obj)
		{
			return ToDbl(obj);
		}

		
		/// <summary>
		/// Returns the string equivalent of the characters represented by a specified number of integers.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		[DebuggerStepThrough]
		public static string ToCharStr(this object obj)
		{
			return ToChar(obj).ToString();
		}

		/// <summary>
		/// Returns the string equivalent of the characters represented by a specified number of integers.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		[DebuggerStepThrough]
		public static string Char(this object obj)
		{
			return ToChar(obj).ToString();
		}

		/// <summary>
		/// Returns the character equivalent of the number
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		[DebuggerStepThrough]
		public static char ToChar(this object obj)
		{
			// The cast keeps the low 16 bits in an unchecked context: 65601 gives 'A'.
			int value = ToInt(obj);
			return ((char)value);
		}

		/// <summary>
		/// Returns a human-readable string from an object 
		/// Has leading zeroes stripped and has a leading space if positive.
		/// And empty string came in, and you get Str(obj) = " " back.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		[DebuggerStepThrough]
		public static string Str(this object obj)
		{
			// Numbers and strings go through a double: 12 gives " 12", 0.5 gives " .5", -3 gives
			// "-3". A non-numeric string, "" included, gives " 0". Null and other types throw
			// InvalidOperationException.
			if (obj is DateTime || obj is bool)
			{
				return ToStr(obj);
			}
			else if (obj is DBNull)
				return "Null";
			else if (obj is string || IsNumeric(obj))
			{
				double d = ToVal(obj);
				string res;
				res = ToStr(d);
				// This matches only where the current culture's decimal separator is ".".
				if (res.StartsWith("0."))
					res = res.Substring(1);
				if (res.Length > 0 && !res.StartsWith("-"))
					res = " " + res;
				return res;
			}
			else
				throw new InvalidOperationException();
		}
		
		[DebuggerStepThrough]
		public static string ToStr(this object obj)
		{
			// Null and DBNull both give "".
			if (obj == null || Convert.IsDBNull(obj))
			{
				return "";
			}
			if (obj is Enum)
			{
				// Enums give their numeric value, not their name.
				return Convert.ToString(Convert.ToInt64(obj));
			}
			if (obj is DateTime)
			{
				DateTime time = (DateTime)obj;
				// A date on Utils.MinDate or DateTime.MinValue stands for a time only, so only the
				// time is shown.
				if ((time.Date == Utils.MinDate) | (time.Date == DateTime.MinValue.Date))
				{
					return time.ToLongTimeString();
				}
				// Midnight stands for a date only, so only the short date is shown.
				if (time.TimeOfDay.TotalMilliseconds == 0.0)
				{
					return time.ToShortDateString();
				}
				return time.ToString();
			}
			if (obj is bool)
			{
				return obj.ToString();
			}
			if (obj is decimal)
			{
				// "G29" drops trailing zeros: 1.500m gives "1.5", not "1.500".
				return ((decimal)obj).ToString("G29");
			}
			return Convert.ToString(obj);
		}
		
		[DebuggerStepThrough]
		private static object ProperObject(object obj)
		{
			// A control converts through its Text, so a TextBox can be passed where a value is
			// expected.
			if (obj is Control)
				return (obj as Control).Text;

			return obj;
		}

		/// <summary>
		/// Converts obj to an Integer
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static int ToInt(this object obj)
		{
			// Control text, Color, DateTime, string, uint and bool are handled before the general
			// IConvertible path.
			bool ok = true;
			try
			{
				obj = ProperObject( obj );
				if (obj is Color)
				{
					Color val = (Color)obj;
					// Packed ARGB value; alpha 255 sets the top bit, so opaque colors are
					// negative.
					return val.ToArgb();
				}
				if (obj is DateTime && obj != null)
				{
					// Dates become OLE Automation days since 1899-12-30, then round half to even:
					// noon on 1900-01-01 is 2.5 and gives 2.
					return ToInt(((DateTime)obj).ToOADate());
				}
				if (obj is string)
				{
					double result = 0;
					// A string that does not parse clears ok, and the finally block then throws
					// ArgumentOutOfRangeException instead of returning.
					ok = double.TryParse((string)obj, out result);
					obj = result;
				}
				else if (obj is uint)
				{
					uint ix = (uint)obj;
					// Values above int.MaxValue keep their bit pattern: 0xFFFFFFFF gives -1 and
					// 2147483648 gives int.MinValue.
					if( ix > int.MaxValue )
						return (int)(ix & Int32.MaxValue | Int32.MinValue);
					return (int)ix;
				}
				else if (obj is bool)
				{
					// True is -1.
					return (bool)obj ? -1 : 0;
				}
				else if (obj == null || Convert.IsDBNull(obj) || !obj.IsNumeric())
				{
					return 0;
				}
				// Doubles round half to even (2.5 gives 2, 3.5 gives 4). Any exception, such as
				// overflow for 3e9, is caught and gives 0.
				return ((IConvertible)obj).ToInt32(null);
			}
			catch
			{
				return 0;
			}
			finally
			{
				if ( !ok )
				   throw new ArgumentOutOfRangeException();
			}
		}
		[DebuggerStepThrough]
		public static long ToLng(this object obj)
		{
			// Same order as ToInt, but an unparsable string yields 0 without throwing, and
			// overflow is not caught.
			obj = ProperObject(obj);
			if (obj is Color)
			{
				return ((Color)obj).ToArgb();
			}
			if (obj is DateTime && obj != null)
			{
				return ToLng(((DateTime)obj).ToOADate());
			}
			if (obj is string)
			{
				double result;
				if (double.TryParse((string)obj, out result)) obj = result;
			}
			if (obj == null || Convert.IsDBNull(obj) || !obj.IsNumeric())
			{
				return 0L;
			}
			return ((IConvertible)obj).ToInt64(null);
		}
		[DebuggerStepThrough]
		public static double ToDbl(this int obj)
		{
			return (double)obj;
		}
		[DebuggerStepThrough]
		public static double ToDbl(this object obj)
		{
			obj = ProperObject(obj);
			if (obj is DateTime)
			{
				return ((DateTime)obj).ToOADate();
			}
			if (obj == null || Convert.IsDBNull(obj) || !obj.IsNumeric())
			{
				return 0.0;
			}
			// True gives 1.0 through IConvertible, not -1.
			return ((IConvertible)obj).ToDouble(null);
		}
		[DebuggerStepThrough]
		public static byte ToByte(this object obj)
		{
			obj = ProperObject(obj);
			if (obj is Color)
			{
				// Only the red component is kept.
				return ((Color)obj).R;
			}
			if (obj == null || Convert.IsDBNull(obj) || !obj.IsNumeric())
			{
				return 0;
			}
			// Values outside 0 to 255 throw OverflowException; 2.5 gives 2.
			return ((IConvertible)obj).ToByte(null);
		}
		[DebuggerStepThrough]
		public static decimal ToDec(this object obj)
		{
			obj = ProperObject(obj);
			if (obj is Color)
			{
				return (decimal)((Color)obj).ToArgb();
			}
			if (obj == null || Convert.IsDBNull(obj) || !obj.IsNumeric())
			{
				return 0m;
			}
			return ((IConvertible)obj).ToDecimal(null);
		}
		[DebuggerStepThrough]
		public static float ToSng(this object obj)
		{
			obj = ProperObject(obj);
			if (obj is Color)
			{
				return ToSng(((Color)obj).ToArgb());
			}
			if (obj == null || Convert.IsDBNull(obj) || !obj.IsNumeric())
			{
				return 0f;
			}
			return ((IConvertible)obj).ToSingle(null);
		}

		/// <summary>
		/// Can take any value Convert.ToInt16 can
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static short ToShort(this object value)
		{
			// No Control, DBNull or text handling here: Convert.ToInt16 gives 0 for null and
			// throws for DBNull and non-numeric text.
			return Convert.ToInt16(value);
		}


		/// <summary>
		/// Converts a nullable Boolean to an Integer
		/// -1 for true or 0 for false 
		/// </summary>
		/// <param name="boolean">Nullable Boolean value</param>
		/// <returns>Returns  -1 for true or 0 for false or False if <paramref name="boolean"/> is a null value</returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static int ToInt(this Nullable<bool> boolean)
		{
			return boolean.GetValueOrDefault(false) ? -1 : 0;
		}

		/// <summary>
		/// Converts an object to its Boolean value
		/// A string may be "true", "false", or a number, if
		///  it's a number, it's evaluated as a boolean.
		/// For anything else you get a System.Data exception.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		[System.Diagnostics.DebuggerStepThrough]
		public static bool ToBool(this object obj)
		{
			if (obj is bool)
				return (bool)obj;
			obj = ProperObject (obj);
			if ( obj == null || Convert.IsDBNull(obj) )
			{
				return false;
			}
			else if (obj is string)
			{
				string s = ((string)obj).ToLower();
				if (s == "false")
					return false;
				if (s == "true")
					return true;
				// Warning: Reality flex. No exception under anticipation.
				double output;
				// Numbers count by value: "2" is true and "0.0" false.
				if (double.TryParse(s.Trim(), out output))
				{
					// anything that is not 0 is true
					if (output == 0)
						return false;
					else
						return true;
				}
				return false;
			}
			// Numbers are true when nonzero. DateTime and non-convertible objects throw
			// InvalidCastException.
			return ((IConvertible)obj).ToBoolean(null);
		}

		/// <summary>
		/// Converts obj to a DateTime, returning MinDate 
		/// if it can't parse the value.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static DateTime ToDateTime(this object obj)
		{
			obj = ProperObject(obj);
			if (obj is DateTime)
				return (DateTime)obj;
			// Doubles and ints are OLE Automation dates: 2 gives 1900-01-01.
			if (obj is double)
				return DateTime.FromOADate((double)obj);
			if (obj is int)
				return DateTime.FromOADate((double)(int)obj);
			if ( (obj is int) || (obj == null) || Convert.IsDBNull(obj))
			{
				return MinDate;
			}
			else if (obj is string)
			{
				// An unparsable string falls back to MinDate, as null and DBNull do above.
				DateTime result = MinDate;
				if (DateTimeTryParse((string)obj, out result))
				{
					return result;
				}
				else
				{
					return MinDate;
				}
			}
			else
			{
				// Numeric types such as decimal or long throw InvalidCastException here.
				DateTime dateTime = ((IConvertible)obj).ToDateTime(null);
				return AdjustDateTime(dateTime);
			}
		}
		private static DateTime AdjustDateTime( DateTime dateTime )
		{
			// Too far back dates are limited to our MinDate here.
			// .Net allows dates as far back as year 1, VB does not
			//  and most importantly, SQL Server does not.
			if (dateTime.Year < MinDate.Year)
			{
				// Example: 0800-06-15 10:00 becomes 1899-06-15, then 1899-12-15, then 1899-12-30
				// 10:00. Every earlier year lands on MinDate's date with its time kept; dates
				// within 1899 are left alone.
				dateTime = dateTime.AddYears(MinDate.Year - dateTime.Year);
				dateTime = dateTime.AddMonths(MinDate.Month - dateTime.Month);
				dateTime = dateTime.AddDays(MinDate.Day - dateTime.Day);
			}
			return dateTime;
		}
		/// <summary>
		/// Returns only the date part of a DateTime.
		/// (The time part is set to 12:00 AM)
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static DateTime GetDate(this object obj)
		{
			DateTime dateTime = ToDateTime(obj);
			return (DateTime)dateTime.Date;
		}
		/// <summary>
		/// Returns the time part of the value, with the date
		/// part set to the minimum date.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static DateTime GetTime(this object obj)
		{
			DateTime dateTime = ToDateTime(obj);
			return Time(dateTime);
		}
		private static bool DateTimeTryParse(string expr, out DateTime outDate)
		{
			DateTime MyDate = MinDate;
			bool bSuccess = false;
			// NoCurrentDateDefault gives a time-only string the date 0001-01-01 instead of today,
			// and AdjustDateTime moves that to MinDate: "10:30" gives 1899-12-30 10:30.
			if (DateTime.TryParse(expr, Utils.Culture, DateTimeStyles.NoCurrentDateDefault, out MyDate))
			{
				bSuccess = true;
				MyDate = AdjustDateTime(MyDate);
			}
			outDate = MyDate;
			return bSuccess;
		}
		
		/// <summary>
		/// Calls to/from VB 6 may return general types (such as double or object types) 
		/// when generics are used (that is, comparing to intended structured (T) types).
		/// So here, when Cast&lt;double&gt; is called, we ensure that the object is converted to a double.
		/// Same check goes for int, DateTime, string and CheckState conversions.
		/// The result is then converted to T.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static T Cast<T>(this object obj)
		{
			// Each branch swaps in the matching conversion, so the final cast does not fail on a
			// boxed value of another type, such as a boxed int asked for as double.
			Type conv = typeof( T );

			if (conv == typeof(double))
				obj = ToDbl(obj);

			if (conv == typeof(int))
				obj = ToInt(obj);

			if (conv == typeof(DateTime))
				obj = ToDateTime(obj);

			if (conv == typeof(string))
				obj = ToStr(obj);
			// True stored as -1 becomes 1.0 and so CheckState.Checked.
			if (conv == typeof(CheckState))
				obj = Math.Abs(ToDbl( obj ));

            // The dynamic cast applies whatever explicit conversion C# allows from the runtime
            // type; an unrelated type throws RuntimeBinderException.
            return (T)(dynamic)obj;
		}

		#endregion

		#region VB File

		/// <summary>
		/// Returns a string converted as specified by VbStrConv
		/// </summary>
		/// <param name="str"></param>
		/// <param name="Conversion"></param>
		/// <param name="LocaleID"></param>
		/// <returns></returns>
		public static string Conv(this string str, MigrationSupport.VbStrConv Conversion, int LocaleID = 0)
		{
			return VB6File.StrConv(str, Conversion, LocaleID);
		}

		/// <summary>
		/// Returns a string converted as specified by VbStrConv
		/// </summary>
		/// <param name="str"></param>
		/// <param name="Conversion"></param>
		/// <param name="LocaleID"></param>
		/// <returns></returns>
		public static string Conv(this string str, Utils.StringConversion Conversion, int LocaleID = 0)
		{
			// Relies on both enums sharing numeric values.
			MigrationSupport.VbStrConv conv = (MigrationSupport.VbStrConv)Conversion;
			return VB6File.StrConv(str, conv, LocaleID);
		}

		public static int Compare(this string String1, string String2, StringComparison Compare = StringComparison.Ordinal)
		{
			try
			{
				// Culture versus ordinal is not passed on; only the ignore-case distinction
				// reaches Utils.CompareString.
				if (Compare == StringComparison.Ordinal || Compare == StringComparison.InvariantCulture || Compare == StringComparison.CurrentCulture)
				{
					return Utils.CompareString(String1, String2, false);
				}
				return Utils.CompareString(String1, String2, true);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion // VB File


		/// <summary>
		/// Splits the string into substrings based on an array of strings that delimit the substring.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="parse"></param>
		/// <returns></returns>
		public static string[] Split(this string str, params string[] parse)
		{
			string input = str;
			input = input ?? "";
			// Empty entries are kept, and null becomes one empty entry: ("a,,b", ",") gives "a",
			// "", "b". With no separators, String.Split splits on white space.
			string[] strings = input.Split(parse, StringSplitOptions.None);
			return strings;
		}

		public static string[] Split(this string str, string parse, int count)
		{
			// A negative count means no limit.
			if (count < 0)
				return Split( str, parse );

			string input = str;
			string[] values = new string[] { parse };
			input = input ?? "";
			// The last element holds the rest: ("a,b,c", ",", 2) gives "a" and "b,c". A count of 0
			// gives an empty array.
			string[] strings = input.Split(values, count, StringSplitOptions.None);
			return strings;
		}

		public static string[] Split(this string str, string parse, int count, StringComparison ignoreCase)
		{
			// Only CurrentCultureIgnoreCase switches to the case-insensitive regex; every other
			// value splits case-sensitively.
			if (ignoreCase != StringComparison.CurrentCultureIgnoreCase)
				return Split(str, parse, count);

			// Regex.Split treats 0 as no limit, so 0 and negative counts both split everywhere.
			return new Regex(Regex.Escape(parse), RegexOptions.IgnoreCase).Split(str ?? "", count < 0 ? 0 : count);
		}

		/// <summary>
		/// Returns the time part of a DateTime value
		/// minimum datetime with the input's time part.
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static DateTime Time(this DateTime dt)
		{
			var min = Utils.MinDate;
			// Milliseconds are dropped, and the date comes from Utils.MinDate.
			return new DateTime(min.Year, min.Month, min.Day, dt.Hour, dt.Minute, dt.Second);
		}

		#region Date Functions

		private static Utils.DateInterval DateIntervalFromString(string Interval)
		{
			if (Interval != null)
			{
				// Codes are case-insensitive: "yyyy", "q", "m", "y" (day of year), "d", "w", "ww",
				// "h", "n" (minute), "s". Null or anything else throws.
				Interval = Interval.ToUpperInvariant();
			}
			string str = Interval;
			if (str != null)
			{
				if (!(str == "YYYY"))
				{
					if (str == "Y")
					{
						return Utils.DateInterval.DayOfYear;
					}
					if (str == "M")
					{
						return Utils.DateInterval.Month;
					}
					if (str == "D")
					{
						return Utils.DateInterval.Day;
					}
					if (str == "H")
					{
						return Utils.DateInterval.Hour;
					}
					if (str == "N")
					{
						return Utils.DateInterval.Minute;
					}
					if (str == "S")
					{
						return Utils.DateInterval.Second;
					}
					if (str == "WW")
					{
						return Utils.DateInterval.WeekOfYear;
					}
					if (str == "W")
					{
						return Utils.DateInterval.Weekday;
					}
					if (str == "Q")
					{
						return Utils.DateInterval.Quarter;
					}
				}
				else
				{
					return Utils.DateInterval.Year;
				}
			}

			throw new ArgumentException("Argument Invalid Value Interval");
		}

		public static DateTime AddDate(this DateTime DateValue, string IntervalType, double Number)
		{
			// Fractions are cut toward zero: 2.9 adds 2 and -1.5 adds -1.
			int num = (int)Math.Truncate(Number);
			switch (DateIntervalFromString(IntervalType))
			{
				case Utils.DateInterval.Year:
					// Uses the current culture's calendar; with the Gregorian one, 2024-02-29 plus
					// one year is 2025-02-28.
					return System.Globalization.CultureInfo.CurrentCulture.Calendar.AddYears(DateValue, num);

				case Utils.DateInterval.Quarter:
					// A quarter is three months, clamped to month end: Jan 31 plus one quarter is
					// Apr 30.
					return DateValue.AddMonths(num * 3);

				case Utils.DateInterval.Month:
					return System.Globalization.CultureInfo.CurrentCulture.Calendar.AddMonths(DateValue, num);

				case Utils.DateInterval.DayOfYear:
				case Utils.DateInterval.Day:
				case Utils.DateInterval.Weekday:
					// Day of year, day and weekday all add whole days.
					return DateValue.AddDays(num);

				case Utils.DateInterval.WeekOfYear:
					return DateValue.AddDays(num * 7d);

				case Utils.DateInterval.Hour:
					return DateValue.AddHours(num);

				case Utils.DateInterval.Minute:
					return DateValue.AddMinutes(num);

				case Utils.DateInterval.Second:
					return DateValue.AddSeconds(num);
			}

			throw new ArgumentException("Argument_InvalidValue1 Interval");
		}

		/// <summary>
		/// Returns a value specifying the number of time intervals between two DateTime values.
		/// </summary>
		/// <param name="Date1"></param>
		/// <param name="Date2"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static int DiffDate(this DateTime Date1, DateTime Date2, string type)
		{
			var cal = System.Globalization.CultureInfo.CurrentCulture.Calendar;
			// Results are Date2 minus Date1, positive when Date2 is later.
			var timespan = Date2.Subtract(Date1);
			switch (DateIntervalFromString(type))
			{
				case Utils.DateInterval.Year:
					// Year, quarter and month count boundaries crossed, not elapsed time: Dec 31
					// to Jan 1 is one year.
					return cal.GetYear(Date2) - cal.GetYear(Date1);

				case Utils.DateInterval.Quarter:
					// Example: 2023-11-15 to 2024-02-01 gives 1*4 + 0 - 3 = 1.
					return (cal.GetYear(Date2) - cal.GetYear(Date1)) * 4 + ((cal.GetMonth(Date2) - 1) / 3) - ((cal.GetMonth(Date1) - 1) / 3);

				case Utils.DateInterval.Month:
					return (cal.GetYear(Date2) - cal.GetYear(Date1)) * 12 + cal.GetMonth(Date2) - cal.GetMonth(Date1);

				case Utils.DateInterval.DayOfYear:
				case Utils.DateInterval.Day:
					// Whole calendar days; the time of day is ignored.
					return (int)(Date2.Date - Date1.Date).TotalDays;

				case Utils.DateInterval.WeekOfYear:
					// Both dates move back to the Sunday that starts their week (DayOfWeek.Sunday
					// is 0). At equal times of day, a Saturday and the next Sunday are one week
					// apart.
					Date1 = Date1.AddDays(-(int)Date1.DayOfWeek);
					Date2 = Date2.AddDays(-(int)Date2.DayOfWeek);
					return (int)Date2.Subtract(Date1).TotalDays / 7;

				case Utils.DateInterval.Weekday:
					// The cast applies to TotalDays before the division: 13.9 days gives 13 / 7 =
					// 1.
					return (int)timespan.TotalDays / 7;

				case Utils.DateInterval.Hour:
					// Dividing each tick count first counts boundaries: 10:59 to 11:01 is one
					// hour.
					return (int)(Date2.Ticks / TimeSpan.TicksPerHour - Date1.Ticks / TimeSpan.TicksPerHour);

				case Utils.DateInterval.Minute:
					return (int)(Date2.Ticks / TimeSpan.TicksPerMinute - Date1.Ticks / TimeSpan.TicksPerMinute);

				case Utils.DateInterval.Second:
					return (int)(Date2.Ticks / TimeSpan.TicksPerSecond - Date1.Ticks / TimeSpan.TicksPerSecond);
			}

			throw new ArgumentException("Argument_InvalidValue1 Interval");
		}

		public static void SetSystemTime(this DateTime dt)
		{
			Utils.SetTime(dt);
		}


		#endregion

		#region Object Structures

		public static Array ToArray(this IEnumerable coll)
		{
			List<object> varCol = new List<object>();
			foreach (var obj in coll)
				varCol.Add(obj);

			// Always an object[], whatever the element type; an empty sequence gives an empty
			// array.
			return varCol.ToArray();
		}

		// VB: collection.UpperBound( [dimension] )
		public static int GetUpperBound(this IEnumerable<Array> arr, int dimn)
		{
			return arr.ToArray().GetUpperBound(dimn);
		}


		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var i in items)
				action.Invoke(i);
		}

		#endregion // Object Structures

		#region Form
		public static Utils.CloseReason GetReason(this FormClosingEventArgs args, object sender)
		{
			// A MigrationSupportUI.Form with UserClosing set reports UserClickedX. Otherwise the
			// cast relies on Utils.CloseReason sharing CloseReason's numeric values.
			if ( sender is MigrationSupportUI.Form )
			{
				var xForm = sender as MigrationSupportUI.Form;
				if (xForm.UserClosing)
					return Utils.CloseReason.UserClickedX;
			}
			return (Utils.CloseReason)args.CloseReason;
		}
		#endregion

		#region List View
		public static ListViewItem.ListViewSubItem GetSubItem(this ListViewItem item, int index)
		{
			if (!(item.SubItems.Count > index))
			{
				// Pads with empty subitems until index exists: Count 1 and index 3 adds three,
				// giving Count 4.
				for (int i = item.SubItems.Count - 1; i < index; i++)
				{
					item.SubItems.Add(new ListViewItem.ListViewSubItem());
				}
			}
			return item.SubItems[index];
		}
		#endregion

		#region ComboBox
		/// <summary>
		/// Note that this method does not apply ItemData to Items inserted outside this method. 
		/// If the inital item data is NULL, this function will return 0
		/// If the List-Item's String property does reflect the initial item string
		///  then it will reinit the items '...(Not ItemData...)' with regard to the control.
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="index"></param>
		/// <returns></returns> 
		public static int GetItemData(this ComboBox combo, int index) 
		{
			// Items not wrapped in ItemData give 0; an index out of range throws from Items.
			if (combo.Items[index] is ItemData)
			{
				ItemData rec = null;
				rec = combo.Items[index] as ItemData;
				return rec.Data;
			}
			return 0;
		}
		public static void SetItemData(this Control combo, int index, object val)
		{
			// The "as" casts give the static type, so these calls bind to the ComboBox and ListBox
			// overloads instead of recursing. Other controls are ignored.
			if (combo is ComboBox)
				SetItemData(combo as ComboBox, index, val);
			if (combo is ListBox)
				SetItemData(combo as ListBox, index, val);
		}
		#endregion


        #region Paint Cache from Custom Control, to migrate ActiveX picture boxes to ListBoxEx or Panels or Pictures, etc.
        /// <summary>
        /// Gets the painted ActiveX (ax) image from a custom control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static Image GetPaintedImage( this Control control )
        {
            return Utils.GetPaintedImage( control );
        }

        /// <summary>
        /// Sets the painted ActiveX (ax) image to a custom control.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public static void SetPaintedImage( this Control control, Image image )
        {
            Utils.SetPaintedImage( control, image );
        }
        #endregion
        
        
        #region Other ComboBox

        public static void SetItemData(this ComboBox combo, int index, object val)
		{
			ItemData rec = null;
			if (!((combo.Items[index] is ItemData)))
			{
				// A plain item is replaced by an ItemData built from its ToStr text.
				combo.Items[index] = new ItemData(SystemExtensions.ToStr(combo.Items[index]), index);
			}
			if (combo.Items[index] is ItemData)
			{
				rec = combo.Items[index] as ItemData;
				// The value goes through ToInt, so true is stored as -1.
				rec.Data = SystemExtensions.ToInt(val);
			}
		}

		public static int GetItemData(this Control combo, int index)
		{
			if (combo is ComboBox)
				return GetItemData(combo as ComboBox, index);
			if (combo is ListBox)
				return GetItemData(combo as ListBox, index);
			return 0;
		}
		#endregion

		#region List Box Ex

		public static int GetItemData(this ListBox listbox, int index)
		{
			if (listbox.Items[index] is ItemData)
			{
				ItemData rec = null;
				rec = listbox.Items[index] as ItemData;
				return rec.Data;
			}
			return 0;
		}

		public static void SetItemData(this ListBox listbox, int index, object val)
		{
			ItemData rec = null;
			if (!((listbox.Items[index] is ItemData)))
			{
				listbox.Items[index] = new ItemData(SystemExtensions.ToStr(listbox.Items[index]), index);
			}
			if (listbox.Items[index] is ItemData)
			{
				rec = listbox.Items[index] as ItemData;
				rec.Data = SystemExtensions.ToInt(val);
			}
		}

		#endregion // List Box Ex

		#region Tab Extensions

		public static void SelectTab(this TabPage page)
		{
			if (page.Parent is TabControl)
			{
				var tab = page.Parent as TabControl;
				tab.SelectedIndex = tab.TabPages.IndexOf(page);

				// OnClick is protected, hence reflection; it raises the Click handlers after the
				// selection changes. A page outside a TabControl is left alone.
				MethodInfo meth = tab.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
				meth.Invoke(tab, new object[] { new EventArgs() });
			}
		}

		#endregion // Tab Extensions
		/// <summary>
		/// Returns a listview item which is either the selected item,
		///   or the focused item, or the lvw.Items[0].  Returns Null 
		///   if lvw.Items Empty.
		/// </summary>
		/// <param name="lvw"></param>
		/// <returns></returns>
		public static ListViewItem SelectedItem(this ListView lvw)
		{
			if (lvw.SelectedItems.Count > 0)
				return lvw.SelectedItems[0];
			else if (lvw.FocusedItem != null)
				return lvw.FocusedItem;
			else if (lvw.Items.Count > 0)
				return lvw.Items[0];
			return null;
		}

		public static Control BuddyControl(this NumericUpDown ctl)
		{
			Utils.NotImplemented("TODO: Implement BuddyControl for UPDown controls", "ctl", ctl);
			return null;
		}

		#region Other Controls
		private static List<Control> GetAllChildren(this Control control, bool isChild)
		{
			List<Control> cList = new List<Control>();
			foreach (Control c1 in control.Controls)
			{
				cList.Add(c1);
				if (c1.Controls.Count > 0)
					cList.AddRange(GetAllChildren(c1));
			}

			return cList;
		}

		public static List<Control> GetAllChildren(this Control control)
		{
			List<Control> cList = new List<Control>();
			foreach (Control c1 in control.Controls)
			{
				cList.Add(c1);
				if (c1.Controls.Count > 0)
					cList.AddRange(GetAllChildren(c1, true));
			}
			// All levels are sorted together by Name; OrderBy is stable, so equal names keep their
			// collection order.
			var sorted = cList.OrderBy(c => c.Name).ToList();
			return sorted;
		}

		#endregion

		#region Control Arrays

		/// <summary>
		/// Returns the highest index in the List&lt;T&gt;
		/// This method exists for the purposes of control
		/// arrays, which are accessed via Ubound on IDictionary 
		/// keys of the given item type.
		/// </summary>
		/// <param name="controlArray"></param>
		/// <returns></returns>
		public static int Ubound<T>(this SortedList<int, T> controlArray)
				where T : ComponentModel.Component
		{
			// SortedList keeps keys ascending, so the last key is the highest index even with
			// gaps: keys 0, 2, 5 give 5. An empty list gives -1.
			return controlArray.Count == 0 ? -1 : controlArray.Keys[controlArray.Count - 1];
		}

		#endregion

		#region ListView

		/// <summary>
		/// Returns the current sorting key for the ListView
		///  or 0 if no sorting is applied.
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public static int GetSortKey(this ListView list)
		{
			// Configures default item sorting to first item.
			if (list.ListViewItemSorter is ListViewSorter)
			{
				ListViewSorter sorter = list.ListViewItemSorter as ListViewSorter;
				return sorter.SortKey;
			}
			return 0;
		}

		/// <summary>
		/// Sets the sorting column and order on the given column if still sorted
		///  using the column, else Sorting direction is changed to Ascending.
		///  </summary>
		/// <param name="list"></param>
		/// <param name="column"></param>
		public static void SetSortKey(this ListView list, int column)
		{
			// Configures default item sorting to first item.
			ListViewSorter sorter = null;
			if (list.ListViewItemSorter is ListViewSorter)
			{
				sorter = list.ListViewItemSorter as ListViewSorter;
			}
			else
			{
				sorter = new ListViewSorter(list.Sorting);
				list.ListViewItemSorter = sorter;
			}
			sorter.SortKey = column;
			// An existing sorter keeps its direction; only None becomes Ascending.
			if (sorter.Order == System.Windows.Forms.SortOrder.None)
				sorter.Order = System.Windows.Forms.SortOrder.Ascending;
			list.Sort();
		}

		public static System.Windows.Forms.SortOrder SetSortOrder(this ListView list, System.Windows.Forms.SortOrder sorting)
		{
			list.Sorting = sorting;
			return sorting;
		}

		#endregion

		#region DataConn Helpers

		#region SQL Server

		public static void Open(this SqlConnection conn, string ConnectionString, string Username, string Password)
		{
			// User ID and Password from the arguments override any in ConnectionString.
			SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(ConnectionString);
			sb.UserID = Username;
			sb.Password = Password;
			conn.ConnectionString = sb.ToString();
			if (conn.State != ConnectionState.Open)
				conn.Open();
		}

		#endregion // Sql Server

		#region ODBC

		public static void Open(this OdbcConnection conn, string dns, string Username, string Password)
		{
			System.Data.Odbc.OdbcConnectionStringBuilder sb = new System.Data.Odbc.OdbcConnectionStringBuilder();
			sb.Dsn = dns;
			sb.Add("UID", Username);
			sb.Add("PWD", Password);
			
			conn.ConnectionString = sb.ToString();
			if (conn.State != ConnectionState.Open)
				conn.Open(); 
		}
		#endregion // Odbc

		#region Transactions

		/// <summary>
		/// At most one pending transaction per connection object, shared by all callers in the
		/// process.
		/// </summary>
		static Dictionary<DbConnection, DbTransaction> _transactions =
			new Dictionary<DbConnection, DbTransaction>();


		public static void BeginTrans(this DbConnection conn)
		{
			// A second BeginTrans rolls the pending transaction back instead of nesting.
			if (_transactions.ContainsKey(conn))
				RollbackTrans(conn);
			_transactions.Add(conn, conn.BeginTransaction());
		}

		public static void CommitTrans(this DbConnection conn)
		{
			// Without a pending transaction this does nothing. If Commit throws, the entry stays,
			// so a later RollbackTrans or BeginTrans still rolls it back.
			if (_transactions.ContainsKey(conn))
			{
				_transactions[conn].Commit();
				_transactions.Remove(conn);
			}
		}

		public static void RollbackTrans(this DbConnection conn)
		{
			if (_transactions.ContainsKey(conn))
			{
				_transactions[conn].Rollback();
				_transactions.Remove(conn);
			}
		}

		#endregion Transactions

		public static IEnumerable<int> GetFields( this DbDataReader reader )
		{
			var flds = new List<int>();
			for (int fld = 0; fld < reader.FieldCount; ++fld)
				flds.Add(fld);
			return flds;
		}
		public static IEnumerable<FieldHelper> GetFieldHelpers(this DbDataReader reader)
		{
			var flds = new List<FieldHelper>();
			for (int fld = 0; fld < reader.FieldCount; ++fld)
				flds.Add(new FieldHelper( reader, fld ));
			return flds;
		}
		#endregion // DataConn Helpers

		#region IList

		/// <summary>
		/// Inserts an item in front of the specified value.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items"></param>
		/// <param name="before"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static int InsertBefore<T>(this IList<T> items, T before, T item)
		{
			// A missing before appends the item; the return is always the new item's index.
			var otherIx = items.IndexOf(before);
			if (otherIx == -1)
			{
				int n = items.Count;
				items.Add(item);
				return n; // Appended
			}

			int pos = otherIx;
			if (pos < 0)
				pos = 0;
			items.Insert(pos, item);
			return pos;
		}
		/// <summary>
		/// Inserts an item after the specified value
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items"></param>
		/// <param name="after"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static int InsertAfter<T>(this IList<T> items, T after, T item)
		{
			var otherIx = items.IndexOf(after);
			// Following the last item or a missing one both append: [a, b, c] after b gives index
			// 2.
			if (otherIx == -1 || otherIx == (items.Count-1))
			{
				int n = items.Count;
				items.Add(item);
				return n; // Appended
			}
			
			int pos = otherIx + 1;
			items.Insert(pos, item);
			return pos;
		}

		/// <summary>
		/// Replaces the old value with the new one for every
		/// occurrence of the old value, returns true if a 
		/// replacements was successful for at least one index.
		/// Otherwise, returns false, which can indicate that
		/// specified value could not be found in the list.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		/// <returns></returns>
		public static bool Replace<T>(this IList<T> items, T oldValue, T newValue)
		{
			bool ret = false;
			for (int k = 0; k < items.Count; ++k)
			{
				// Equals is called on each element, so elements must not be null. Every match is
				// replaced, not just the first.
				if(items[k].Equals(oldValue))
				{
					items[k] = newValue;
					ret = true;
				}
			}
			return ret;
		}

		#endregion // IList

		#region IDicitionary

		/// <summary>
		/// Like EvalObject's 'ValueAt' but for IDictionary objects.
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="items"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static TValue ValueAt<TKey, TValue>(this IDictionary<TKey, TValue> items, int index)
		{
			// The index follows the dictionary's enumeration order, which Dictionary does not fix
			// after removals. ElementAt walks the entries, so this is linear.
			if (index < 0 || index >= items.Count)
				throw new IndexOutOfRangeException();

			return items.ElementAt(index).Value;
		}

		/// <summary>
		/// Like EvalObject's 'RemoveAt' but for IDictionary objects.
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="items"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static bool RemoveAt<TKey, TValue>(this IDictionary<TKey, TValue> items, int index)
		{
			// http://stackoverflow.com/questions/2031841/how-to-remove-a-element-in-a-iidctionary-through-index
			// Notes: KeyValuePairs are immutable in IDictionaries, nor do they throw readonly exceptions.
			if (index < 0 || index >= items.Count)
				return false;

			// For Dictionary, the pair just read matches on both key and value, so exactly that
			// entry is removed.
			KeyValuePair<TKey,TValue> kv = items.ElementAt<KeyValuePair<TKey,TValue>>(index);
			((ICollection<KeyValuePair<TKey, TValue>>)items).Remove( kv );
			return true;
		}

		/// <summary>
		/// Attempts to change the key of an indexed item, and returns
		/// true if an exchange was made.
		/// </summary>
		/// <typeparam name="TKey"></typeparam>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="items"></param>
		/// <param name="oldKey"></param>
		/// <param name="newKey"></param>
		/// <returns></returns>
		public static bool ChangeKey<TKey, TValue>(this IDictionary<TKey, TValue> items, TKey oldKey, TKey newKey)
		{
			// Equal keys remove and re-add the entry with its value. A missing old key returns
			// false without change.
			if (items.ContainsKey(oldKey) && (Equals(oldKey, newKey) || !items.ContainsKey(newKey)))    // a key in use is not taken over
			{
				var val = items[oldKey];
				items.Remove(oldKey);
				items.Add(newKey, val);
				return true;
			}
			else return false;
		}

		#endregion



	}
}

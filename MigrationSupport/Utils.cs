/*
 * Gathers VB6 runtime helpers written on .NET classes: enums for VB6 constants, culture-based
 * comparison and formatting, a list of open forms, per-control images, and ResumeNext. ResumeNext
 * clears the thread's error record and runs each action through ILBuilder's rewriting using the
 * shared ErrorHandlingOptions. Culture-dependent helpers read Culture on each call, so they follow
 * the current thread's culture at that moment. The form list and image map are static and shared
 * by the whole application.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MigrationSupport.ILInjection.Classes.Emit;

namespace MigrationSupport
{
    /// <summary>
    /// VB6 runtime helpers for migrated code. Mono has no Microsoft.VisualBasic runtime,
    /// so the VB functions are written here on the .NET Framework classes.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Values are bit flags that can be combined, except ProperCase, which equals UpperCase |
        /// LowerCase.
        /// </summary>
        public enum StringConversion
        {
            None = 0,
            UpperCase = 1,
            LowerCase = 2,
            ProperCase = 3,
            Wide = 4,
            Narrow = 8,
            Katakana = 16,
            Hiragana = 32,
            SimplifiedChinese = 256,
            TraditionalChinese = 512,
            LinguisticCasing = 1024
        }

        public enum DateInterval
        {
            Year = 0,
            Quarter = 1,
            Month = 2,
            DayOfYear = 3,
            Day = 4,
            WeekOfYear = 5,
            Weekday = 6,
            Hour = 7,
            Minute = 8,
            Second = 9
        }

        public enum CloseReason
        {
            None = 0,
            WindowsShutDown = 1,
            MdiFormClosing = 2,
            UserClosing = 3,
            TaskManagerClosing = 4,
            FormOwnerClosing = 5,
            ApplicationExitCall = 6,
            UserClickedX = 7
        }

        /// <summary>The VB6 DrawStyle of lines (vbSolid, vbDash, vbDot, ...).</summary>
        public enum DrawStyle
        {
            Solid = 0,
            Dash = 1,
            Dot = 2,
            DotDash = 3,
            DotDashDash = 4,
            DotDashDashDot = 5
        }

        public enum TriState
        {
            False = 0,
            /// <summary>
            /// True is -1, the value of VB's boolean True, not 1.
            /// </summary>
            True = -1,
            UseDefault = -2
        }

        /// <summary>
        /// Day zero of the OLE Automation date scheme.
        /// </summary>
        public static readonly DateTime MinDate = new DateTime(1899, 12, 30);

        /// <summary>
        /// How ResumeNext runs its actions: by default each statement that fails records the error in
        /// GlobalException and execution goes on with the next statement.
        /// </summary>
        public static Options ErrorHandlingOptions = new Options();

        /// <summary>
        /// Kept in creation order; each form removes itself when it closes.
        /// </summary>
        private static readonly List<System.Windows.Forms.Form> _forms = new List<System.Windows.Forms.Form>();
        /// <summary>
        /// Each control keeps its entry until a new image replaces it.
        /// </summary>
        private static readonly Dictionary<Control, Image> _paintedImages = new Dictionary<Control, Image>();

        public static CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// The forms loaded by the application, in the order they were created.
        /// </summary>
        public static IEnumerable<System.Windows.Forms.Form> Forms
        {
            get { return _forms; }
        }

        public static void AddNewForm(System.Windows.Forms.Form form)
        {
            // The duplicate check also prevents a second FormClosed handler from being attached.
            if (_forms.Contains(form)) return;
            _forms.Add(form);
            form.FormClosed += (sender, e) => _forms.Remove(form);
        }

        /// <summary>
        /// The command line arguments, as VB6's Command$.
        /// </summary>
        public static string Command()
        {
            // Skip(1) drops the program path, and the remaining arguments are joined with single
            // spaces. For example, arguments a and "b c" become "a b c", so the original quoting
            // is lost.
            return string.Join(" ", Environment.GetCommandLineArgs().Skip(1));
        }

        public static int CompareString(string left, string right, bool textCompare)
        {
            // Text comparison ignores case, kana type and width under the current culture; binary
            // comparison is ordinal.
            var options = textCompare ? CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth : CompareOptions.Ordinal;
            // Null counts as the empty string, and Math.Sign reduces the result to -1, 0 or 1.
            // Example: "a" against "B" gives -1 in both modes, since ordinal 'a' (97) is greater
            // than 'B' (66) only when compared the other way.
            return Math.Sign(string.Compare(left ?? "", right ?? "", Culture, options));
        }

        public static string Format(string style, object expression)
        {
            // Numeric strings are converted to double so that numeric format strings apply.
            // Example: Format("0.00", "3.5") gives "3.50" under a culture whose decimal separator
            // is a point.
            if (expression is string && expression.IsNumeric()) expression = Convert.ToDouble(expression, Culture);
            var formattable = expression as IFormattable;
            // Values without IFormattable ignore style; null gives "".
            if (formattable == null) return expression == null ? "" : expression.ToString();
            return formattable.ToString(style, Culture);
        }

        public static string FormatCurrency(object expression, int numDigitsAfterDecimal = -1, TriState includeLeadingDigit = TriState.UseDefault, TriState useParensForNegativeNumbers = TriState.UseDefault, TriState groupDigits = TriState.UseDefault)
        {
            // The copy lets the settings below change without touching the culture's own, possibly
            // read-only, NumberFormat.
            var format = (NumberFormatInfo)Culture.NumberFormat.Clone();
            if (numDigitsAfterDecimal >= 0) format.CurrencyDecimalDigits = numDigitsAfterDecimal;
            // Pattern 0 writes negatives as "($n)", pattern 1 as "-$n"; UseDefault keeps the
            // culture's pattern.
            if (useParensForNegativeNumbers == TriState.True) format.CurrencyNegativePattern = 0;
            else if (useParensForNegativeNumbers == TriState.False) format.CurrencyNegativePattern = 1;
            // An empty group separator turns off digit grouping.
            if (groupDigits == TriState.False) format.CurrencyGroupSeparator = "";
            var value = Convert.ToDecimal(expression, Culture);
            var text = value.ToString("C", format);
            // Drops the leading zero only for magnitudes below 1. Example under en-US: 0.5 formats
            // as "$0.50", which becomes "$.50".
            if (includeLeadingDigit == TriState.False && Math.Abs(value) < 1) text = text.Replace("0" + format.CurrencyDecimalSeparator, format.CurrencyDecimalSeparator);
            return text;
        }

        public static string GetResourceString(string resourceKey, params string[] args)
        {
            // Returns the key itself as the text; any arguments are appended after a colon,
            // separated by commas.
            if (args == null || args.Length == 0) return resourceKey;
            return resourceKey + ": " + string.Join(", ", args);
        }

        public static Image GetPaintedImage(Control control)
        {
            Image image;
            return _paintedImages.TryGetValue(control, out image) ? image : null;
        }

        public static void SetPaintedImage(Control control, Image image)
        {
            // Setting again for the same control replaces the earlier image.
            _paintedImages[control] = image;
        }

        public static bool IsNumeric(object expression)
        {
            return expression.IsNumeric();
        }

        /// <summary>
        /// Stops a path that the migration left without an implementation.
        /// </summary>
        public static void NotImplemented(string message, params object[] args)
        {
            // Example: NotImplemented("Setting the system clock", "time", t) throws with the
            // message "Setting the system clock (time, <t>)".
            if (args != null && args.Length > 0) message += " (" + string.Join(", ", args) + ")";
            throw new NotImplementedException(message);
        }

        /// <summary>
        /// Runs VB6 "On Error Resume Next" code: clears the error, then runs each action with every
        /// statement that throws recorded in GlobalException and skipped.
        /// </summary>
        public static void ResumeNext(params Action[] actions)
        {
            // Clearing first means that after the call GlobalException holds only errors raised by
            // these actions.
            GlobalException.Clear();
            foreach (var action in actions)
                ILBuilder.ILInjectResumeNext(action, ErrorHandlingOptions)();
        }

        public static void SetTime(DateTime time)
        {
            // Always throws NotImplementedException; the system clock is never changed.
            NotImplemented("Setting the system clock", "time", time);
        }
    }
}

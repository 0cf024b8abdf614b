using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using MigrationSupport;

namespace FMStocks_DB
{
	public static class Helpers
	{
		/// <summary>
		/// Raises the error held in GlobalException again, with the module and function as its source (VB6 Err.Raise).
		/// number replaces the error number, description is added to the message; with logOnly the error is only traced.
		/// </summary>
		public static void RaiseError(string modName, string functionName, string description = "", int number = 0, bool logOnly = false)
		{
			var error = GlobalException.Instance;
			// A non-empty description is appended after a space. For example, "Timeout" with
			// "retry" gives "Timeout retry".
			var message = string.IsNullOrEmpty(description) ? error.Description : error.Description + " " + description;
			Trace.WriteLine(modName + "." + functionName + ": " + message + " (" + error.Number + ")");
			if (logOnly) return;

			var raised = new Exception(message, error.Exception) { Source = modName + "." + functionName };
			// The number goes in Data["Number"]. A number of 0 keeps the held error's number.
			raised.Data["Number"] = number != 0 ? number : error.Number;
			throw raised;
		}

		/// <summary>Makes an input parameter for DBHelper.</summary>
		public static SqlParameter mp(string name, SqlDbType type, int size, object value)
		{
			// A name without "@" gets one, so "Ticker" becomes "@Ticker". A null value is sent as
			// DBNull.
			return new SqlParameter(name.StartsWith("@") ? name : "@" + name, type, size) { Value = value ?? DBNull.Value };
		}

		public static decimal NullsToZero(MigrationSupport.DataLib.SqlClient.Field field)
		{
			// A missing field, a null value and DBNull all read as 0.
			if (field == null || field.Value == null || field.Value is DBNull) return 0m;
			return Convert.ToDecimal(field.Value);
		}

		/// <summary>The key of a "Key=Value" entry.</summary>
		public static string GetKey(string entry)
		{
			// The entry splits at the first '=', so "Events = true" gives "Events". An entry with
			// no '=' is all key.
			int pos = entry.IndexOf('=');
			return (pos < 0 ? entry : entry.Substring(0, pos)).Trim();
		}

		/// <summary>The value of a "Key=Value" entry.</summary>
		public static string GetValue(string entry)
		{
			int pos = entry.IndexOf('=');
			// With no '=' the value is "". For "a=b=c" the value is "b=c".
			return pos < 0 ? "" : entry.Substring(pos + 1).Trim();
		}

		public static string GetVersionNumber()
		{
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		public static string GetComputerName()
		{
			return Environment.MachineName;
		}
	}
}

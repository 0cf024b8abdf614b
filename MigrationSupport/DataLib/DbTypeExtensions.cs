/*
 * Maps an ADO.NET DbType to the CLR type used for a column: the four string kinds give String,
 * Date, DateTime and DateTime2 give DateTime, Decimal and Currency give decimal, and other listed
 * types map one to one.
 */
using System;
using System.Data;

namespace MigrationSupport.DataLib
{
	public static class DbTypeExtensions
	{
		public static Type ToSystemType(this DbType dbType)
		{
			Type result = null;
			switch (dbType)
			{
				case DbType.AnsiString:
				case DbType.AnsiStringFixedLength:
				case DbType.String:
				case DbType.StringFixedLength:
					result = typeof(String);
					break;
				case DbType.Date:
				case DbType.DateTime:
				case DbType.DateTime2:
					result = typeof(DateTime);
					break;
				case DbType.Int16:
					result = typeof(Int16);
					break;
				case DbType.Int32:
					result = typeof(Int32);
					break;
				case DbType.Int64:
					result = typeof(Int64);
					break;
				case DbType.Decimal:
				case DbType.Currency:
					result = typeof(decimal);
					break;
				case DbType.Double:
					result = typeof(Double);
					break;
				case DbType.Single:
					result = typeof(Single);
					break;
				case DbType.Boolean:
					result = typeof(Boolean);
					break;
				case DbType.Byte:
					result = typeof(Byte);
					break;
				case DbType.Guid:
					result = typeof(Guid);
					break;
				case DbType.Binary:
					result = typeof(byte[]);
					break;
			}

			// Any DbType not listed (for example DateTimeOffset, Time, Object or the unsigned
			// integers) falls through and returns null, so callers must handle a null type.
			return result;
		}
	}
}

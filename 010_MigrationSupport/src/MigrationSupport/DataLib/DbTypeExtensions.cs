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
				case DbType.String:
					result = typeof(String);
					break;
				case DbType.Date:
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
			}

			return result;
		}
	}
}

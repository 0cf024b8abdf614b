/*
 * Turns a recordset into a plain-text report with one line per field per row, numbering rows from
 * 1.
 */
using MigrationSupport;
using MigrationSupport.Extensions;

namespace FMSTest
{
	public static class utils
	{
		
		public static string reportRecordSet(MigrationSupport.DataLib.SqlClient.Recordset rs)
		{
			string functionReturnValue = "";
			// A null recordset yields a marker string instead of an exception.
			if (rs == null)
			{
				functionReturnValue = "RS IS NOTHING";
				return functionReturnValue;
			}
			
			string Stmt = "";
			int r = 0;
			
			r = 1;
			rs.MoveFirst();
			while (! rs.EOF)
			{
				foreach (MigrationSupport.DataLib.SqlClient.Field F in rs.Fields)
				{
					// Each line starts as a template whose placeholders are filled at once, so
					// earlier lines are already complete; a Bit field Active holding true in row 2
					// becomes Active[2]=True.
					Stmt += "%fld%[%r%]=%v%" + "\r\n";
					Stmt = Stmt.ReplaceStr("%fld%", F.Name);
					Stmt = Stmt.ReplaceStr("%r%", r.ToStr());
					if (F.ProviderDbType == System.Data.SqlDbType.Bit)
					{
						Stmt = Stmt.ReplaceStr("%v%", F.Value.ToBool() ? "True" : "False");
					}
					else if (Utils.IsNumeric(F.Value))
					{
						Stmt = Stmt.ReplaceStr("%v%", Utils.Format("0.00", F.Value.ToStr()));
					}
					else
					{
						Stmt = Stmt.ReplaceStr("%v%", F.Value.ToStr());
					}
				}
				r = r + 1;
				rs.MoveNext();
			}
			return Stmt;
		}
	}
}

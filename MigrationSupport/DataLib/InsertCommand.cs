/*
 * Executes the batched INSERT statements for added rows. When the table has an auto-increment
 * column, it copies each identity value returned by the per-statement SELECT back into the
 * matching DataRow. It then compares the number of rows handled with the expected count and
 * records an error on the connection, rather than throwing, when fewer were handled.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib
{
	/// <summary>
	///  Represents an INSERT statement
	/// </summary>
	public class InsertCommand : RecordsetCommand
	{
		public InsertCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand command, int expectedRecordsAffected)
			: base(recordset, affectedRows, command, expectedRecordsAffected)
		{
		}
		protected override void ExecuteCommandAndUpdateRecordset()
		{
			using (var reader = Command.ExecuteReader())
			{
				if (AffectedRows.Any())
				{
					var idColumn = AutoIncrementColumn(Recordset);
					var rowCount = 0;
					if (idColumn > -1)
					{
						// CAUTION: it appears that the data reader returns rows for each result
						foreach (var r in AffectedRows)
						{
							// Each statement's SELECT yields its own one-row result set, so one
							// row is read for each added row before moving to the next result; the
							// loop stops early when results run out.
							if (reader.Read())
							{
								var value = reader.GetValue(0);
								r[idColumn] = value;
								rowCount++;
							}
							if (!reader.NextResult())
							{
								break;
							}
						}
					}
					else
					{
						// With no identity column there is nothing to read back, so the reader's
						// total RecordsAffected for the batch is compared with the expected count.
						rowCount = reader.RecordsAffected;
					}
					if (rowCount < ExpectedRecordsAffected)
						Recordset.ActiveConnection.AddError("There was an error inserting new rows into the database.");
				}
			}
		}

		/// <summary>
		/// Returns the index of the first schema row flagged IsAutoIncrement, or -1; the result is
		/// used as a DataRow column index, so schema rows must line up with table columns.
		/// </summary>
		internal int AutoIncrementColumn(IRecordset recordset)
		{
			var index = 0;
			foreach (var r in recordset.SchemaTable.Rows.OfType<DataRow>())
			{
				if (r[SchemaTableColumnExtended.IsAutoIncrement].ToBooleanOrDefault())
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		public override string ToString()
		{
			return GetFullQuery();
		}
	}
}

/*
 * Runs a batched DELETE built for a set of deleted rows. Instead of throwing, it records an error
 * on the recordset's connection when the database reports fewer deletions than expected.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace MigrationSupport.DataLib
{
	/// <summary>
	///  Represents a DELETE statement.
	/// </summary>
	public class DeleteCommand : RecordsetCommand
	{
		public DeleteCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand command, int expectedRecordsAffected)
			: base(recordset, affectedRows, command, expectedRecordsAffected)
		{
		}
		protected override void ExecuteCommandAndUpdateRecordset()
		{
			using (var reader = Command.ExecuteReader())
			{
				// ExpectedRecordsAffected is the number of per-row statements, and each WHERE
				// clause matches the row's original values. If 3 rows were sent but 2 were
				// deleted, one row changed or vanished after it was read.
				if (reader.RecordsAffected < ExpectedRecordsAffected)
					Recordset.ActiveConnection.AddError("Row cannot be located for updating. Some values may have been changed since it was last read.");
			}
		}
		public override string ToString()
		{
			return GetFullQuery();
		}
	}
}

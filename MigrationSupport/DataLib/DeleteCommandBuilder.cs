/*
 * Supplies the DELETE-specific parts to RecordsetCommandBuilder: it creates one
 * DeleteStatementBuilder per row and wraps the batch in a DeleteCommand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib
{
	public class DeleteCommandBuilder : RecordsetCommandBuilder
	{
		protected override IRecordsetCommand CreateRecordsetCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand dbCommand, IList<IStatementBuilder> statementBuilderList)
		{
			// The expected count is the number of statement builders, so each row's statement is
			// expected to delete one row.
			return new DeleteCommand(recordset, affectedRows, dbCommand, statementBuilderList.Count);
		}

		protected override IStatementBuilder CreateStatementBuilder(TableInfo tableInfo, DataRow row)
		{
			return new DeleteStatementBuilder(tableInfo, row);
		}
	}
}

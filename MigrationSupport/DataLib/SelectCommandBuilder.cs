/*
 * Makes SelectCommands that reread rows from the database. For each column added, it records in
 * ColumnIndexMap the ordinal of every column that is not read-only, in call order. This is the
 * same test SelectStatementBuilder uses for its SELECT list. That one list is handed to every
 * command it creates.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Linq;

namespace MigrationSupport.DataLib{
    public class SelectCommandBuilder : RecordsetCommandBuilder{
        public SelectCommandBuilder() {
            ColumnIndexMap = new List<int>();
        }

        /// <summary>
        /// Holds ordinals across every row and table processed by this builder instance.
        /// </summary>
        public IList<int> ColumnIndexMap { get; private set; }

        protected override void AddColumn(IRecordset recordset, int columnIdx, Dictionary<string, IStatementBuilder> tableStatementBuilders, Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders) {
            base.AddColumn(recordset, columnIdx, tableStatementBuilders, batchStatementBuilders);
            if (!recordset.SchemaTable.Rows[columnIdx][SchemaTableColumnExtended.IsReadOnly]
                .ToBooleanOrDefault(false))
                ColumnIndexMap.Add(columnIdx);
        }
        protected override IRecordsetCommand CreateRecordsetCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand dbCommand, IList<IStatementBuilder> statementBuilderList) {
            // One statement per captured row, so the batch size is the most rows the reader should
            // return.
            return new SelectCommand(recordset, affectedRows, dbCommand, statementBuilderList.Count, ColumnIndexMap);
        }
        protected override IStatementBuilder CreateStatementBuilder(TableInfo tableInfo, DataRow row) {
            return new SelectStatementBuilder(tableInfo, row);
        }
    }
}

/*
 * Runs a batch of per-row SELECT statements and writes the returned values back into the affected
 * rows. Rows are matched to results in order. ColumnIndexMap says which recordset column receives
 * each reader column, and each refreshed row is accepted so that it ends Unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
namespace MigrationSupport.DataLib {
    public class SelectCommand : RecordsetCommand {
        public IList<int> ColumnIndexMap { get; private set; }

        public SelectCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand command, int expectedRecordsAffected, IList<int> columnIndexMap) : base(recordset, affectedRows, command, expectedRecordsAffected) {
            this.ColumnIndexMap = columnIndexMap;
        }
        protected override void ExecuteCommandAndUpdateRecordset() {
            using (var dataReader = Command.ExecuteReader()) {
                // Too many rows only adds an error to the connection; the refresh still goes on.
                if (dataReader.RecordsAffected > ExpectedRecordsAffected)
                    Recordset.ActiveConnection.AddError("Key column information is insufficient or incorrect. Too many rows were selected.");
                foreach (var dataRow in AffectedRows) {
                    // Each affected row takes the next result row, moving to the next result set
                    // when the current one is used up; the first row with no result stops the loop
                    // and leaves the rest as they were.
                    if (dataReader.Read() || (dataReader.NextResult() && dataReader.Read())) {    // a batch has a result set for each row
                        for (int i = 0; i < ColumnIndexMap.Count; i++) {
                            // Only differing values are written, and AcceptChanges then clears the
                            // state those writes set.
                            if (!Equals(dataRow[ColumnIndexMap[i]], dataReader.GetValue(i)))
                                dataRow[ColumnIndexMap[i]] = dataReader.GetValue(i);
                        }
                        dataRow.AcceptChanges();
                    } else {
                        break;
                    }
                }
            }
        }
        public override string ToString() {
            return GetFullQuery();
        }
    }
}

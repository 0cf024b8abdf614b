/*
 * Runs the UPDATE statements for changed recordset rows. When fewer rows than expected were
 * changed, it records a concurrency error on the active connection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace MigrationSupport.DataLib
{
    public class UpdateCommand : RecordsetCommand
    {
        public UpdateCommand (IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand command, int expectedRecordsAffected)
            : base(recordset, affectedRows, command, expectedRecordsAffected)
        {
        }

        protected override void ExecuteCommandAndUpdateRecordset()
        {
            using (DbDataReader reader = Command.ExecuteReader())
            {
                // The expected count is one row per statement. For example, with three statements
                // and two affected rows, the error is recorded rather than thrown, and the reader
                // is disposed either way.
                if (reader.RecordsAffected < this.ExpectedRecordsAffected)
                {
                    this.Recordset.ActiveConnection.AddError("Row cannot be located for updating. Some values may have been changed since it was last read.", 0, "", 0, 0, "", "");
                }
            }
        }

        public override string ToString()
        {
            return GetFullQuery();
        }
    }

}

using System.Collections.Generic;
using System.Data.Common;
using System.Data;
namespace MigrationSupport.DataLib
{
    /// <summary>
    /// This interface is responsible for verifying and executing the recordset command
    /// </summary>
    public interface IRecordsetCommand
    {
        /// <summary>
        /// Will return rows that were affected by the execution
        /// </summary>
        IEnumerable<DataRow> AffectedRows { get; }

        /// <summary>
        /// This is the fully constructed command that interacts with the database
        /// </summary>
        DbCommand Command { get; }

        /// <summary>
        /// expected number of records affected
        /// </summary>
        int ExpectedRecordsAffected { get; }

        /// <summary>
        /// Will tell you if this command is ready to be executed
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Will return the Recordset that caused this command to be built
        /// </summary>
        IRecordset Recordset { get; }

        /// <summary>
        /// Execute the update command
        /// </summary>
        void Execute();
    }
}

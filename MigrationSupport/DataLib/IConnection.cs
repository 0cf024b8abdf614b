/*
 * Connection contract for the DataLib wrappers: a disposable holder of a DbConnection with a
 * timeout, connection-string properties, a state and an error collection. AddError fills that
 * collection either from a DbException or from separate fields. Execute runs SQL text or a
 * prepared DbCommand and returns an IRecordset.
 */
using System;
using System.Data;
using System.Data.Common;

namespace MigrationSupport.DataLib
{
    public interface IConnection : IDisposable
    {
        int CommandTimeout { get; set; }
        DbConnection DbConnection { get; }
        Errors Errors { get; }
        bool HasErrors { get; }
        DbConnectionStringBuilder Properties { get; set; }
        ConnectionState State { get; }

        void AddError(DbException dbException);
        void AddError(string description, int helpContextId = 0, string helpFile = "", int nativeError = 0, int number = 0, string source = "", string sqlState = "");
        void Close();
        DbCommand CreateCommand();
        IRecordset Execute(string commandText);
        IRecordset Execute(string commandText, ref int recordsAffected);
        IRecordset Execute(string commandText, ref int recordsAffected, ExecuteOptionEnum options);
        IRecordset Execute(DbCommand command, ref int recordsAffected, ExecuteOptionEnum options);
    }

    /// <summary>
    /// Adds no members; it only ties a connection to a recordset type that is a class with a public
    /// parameterless constructor.
    /// </summary>
    public interface IConnection<TRecordset> : IConnection where TRecordset : class, IRecordset, new()
    {
    }
}

/*
 * Contracts for the ADO-style layer: the connection a Recordset loads from and saves through, a
 * property lookup by name, and the handler delegates for field, record and recordset change
 * events.
 */
using System.Data;

namespace MigrationSupport.ADO
{
    /// <summary>The connection an ADO.Recordset reads from and writes back through.</summary>
    public interface IConnection
    {
        string ConnectionString { get; }
        string DefaultDatabase { get; set; }
        ConnectionState State { get; }

        /// <summary>
        /// Loads rows either from SQL text or from a Command. getSchema also asks for the column
        /// schema, and the affected-row count comes back through RecordsAffected.
        /// </summary>
        DataSet ReadDataAndSchema(string sqlQuery, bool getSchema, ref int RecordsAffected, int timeout);
        DataSet ReadDataAndSchema(Command cmd, bool getSchema, ref int RecordsAffected, int timeout);
        void UpdateBatch(Recordset recordset);
        void UpdateRow(Recordset recordset);
    }

    public interface IConnectionProperties
    {
        string this[string propertyName] { get; }
    }

    /// <summary>
    /// Each handler takes the sender and an event object of the matching type.
    /// </summary>
    public delegate void WillChangeFieldEventHandler(object sender, WillChangeFieldEvent e);
    public delegate void FieldChangeCompleteEventHandler(object sender, FieldChangeCompleteEvent e);
    public delegate void WillChangeRecordEventHandler(object sender, WillChangeRecordEvent e);
    public delegate void RecordChangeCompleteEventHandler(object sender, RecordChangeCompleteEvent e);
    public delegate void RecordsetChangeCompleteEventHandler(object sender, RecordsetChangeCompleteEvent e);
}

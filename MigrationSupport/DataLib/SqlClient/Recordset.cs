/*
 * Specializes the generic Recordset for SQL Server. It supplies SqlCommand, SqlDataAdapter,
 * Connection and Fields instances to the base and turns the base's change notifications into
 * ADO-style events. It also marks each schema row with whether its column has a server default.
 * When the active connection has a pending transaction, both the schema lookup and the pending
 * commands are bound to it, because SqlClient refuses to run a command on such a connection
 * without that transaction. A handler of WillChangeField or WillChangeRecord can refuse a change
 * by setting adStatus to any value other than adStatusOK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    [Serializable]
    public class Recordset : Recordset<Recordset, Connection, Fields, Field>
    {

        #region Events

        public event WillChangeFieldEventHandler WillChangeField;
        public event FieldChangeCompleteEventHandler FieldChangeComplete;
        public event WillChangeRecordEventHandler WillChangeRecord;
        public event RecordChangeCompleteEventHandler RecordChangeComplete;
        public event RecordsetChangeCompleteEventHandler RecordsetChangeComplete;

        #endregion Events

        #region Constructors

        public Recordset()
            : base()
        { }

        public Recordset(DataSet dataSet)
            : base(dataSet)
        { }

        #endregion

        #region Methods

        protected override void ExtendSchema(Recordset<Recordset, Connection, Fields, Field> recordSet, DataTable schema)
        {
            // When the connection is closed, the schema rows are left without HasDefaultValue
            // entries.
            if (recordSet.ActiveConnectionIsOpen)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)recordSet.ActiveConnection.DbConnection;

                if (recordSet.ActiveConnection.Transaction != null)
                {
                    // SqlClient throws when a command runs on a connection with a pending local
                    // transaction but has no Transaction set, so the lookup joins that
                    // transaction.
                    cmd.Transaction = recordSet.ActiveConnection.Transaction;
                }

                string tableName;
                // Holds distinct base table names, so each table is queried once even when many
                // columns come from it.
                List<string> tableNames = new List<string>();
                
                // Get all the tables from which table information needs to be obtained from.
                foreach (DataRow row in schema.Rows)
                {
                    // A column with no base table, such as a computed expression, yields an empty
                    // name. object_id of that name is null, so the table returns no rows and its
                    // columns stay unmarked.
                    tableName = row[SchemaTableColumn.BaseTableName].ToString();

                    if (!tableNames.Contains(tableName))
                        tableNames.Add(tableName);
                }
  

                // For each column in each table, get the column default
                SqlDataAdapter ad = new SqlDataAdapter();
                // Keys are the table names exactly as the schema reports them, which the lookup
                // loop below uses again.
                Dictionary<string, DataTable> colDefDict = new Dictionary<string,DataTable>();
                
                // One SqlCommand and one adapter are reused for every table. Clearing the
                // parameters before each query keeps a single @tableName binding, and each table's
                // rows of column name and default definition are filled into their own DataTable.
                foreach (string table in tableNames)
                {
                    // Set statement to retrieve column defaults
                    cmd.CommandText = "SELECT name, object_definition(default_object_id) AS definition " + 
                                      "FROM   sys.columns " + 
                                      "WHERE    object_id = object_id(@tableName)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@tableName", table);

                    ad.SelectCommand = cmd;
                    DataTable colDef = new DataTable();

                    // Fill schema table
                    ad.Fill(colDef);
                    colDefDict.Add(table, colDef);
                }

                foreach (DataRow row in schema.Rows)
                {
                    string colName = row[SchemaTableColumn.BaseColumnName].ToString();
                    string tabName = row[SchemaTableColumn.BaseTableName].ToString();

                    // Scans that table's column rows for the schema column's name. For example,
                    // with rows id and created where only created has a default, the schema row
                    // for created gets true and the one for id gets false.
                    for (int i = 0; i < colDefDict[tabName].Rows.Count; i++)
                    {
                        
                        if (colDefDict[tabName].Rows[i]["name"].ToString() == colName)
                        {
                            object colDefVal = colDefDict[tabName].Rows[i]["definition"];

                            // If the column name and the column definition row
                            // are the same, check to see if the definition exists
                            if (!Convert.IsDBNull(colDefVal))
                            {
                                row[SchemaTableColumnExtended.HasDefaultValue] = true;
                            }
                            else
                            {
                                row[SchemaTableColumnExtended.HasDefaultValue] = false;
                            }

                            // The matched row is removed so later scans are shorter. As a result,
                            // a second schema row naming the same table and column finds no match
                            // and gets no HasDefaultValue from this loop.
                            colDefDict[tabName].Rows.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the connection has a pending transaction, every pending command is bound to it so
        /// that they run inside it. Outside a transaction, each command's Transaction is left as it
        /// is.
        /// </summary>
        protected override void LinkTransaction(IEnumerable<IRecordsetCommand> commands, Connection connection)
        {
            // ============================================
            // ADO AUTOMATIC TRANSACTIONS
            // ============================================
            // If during an active transaction
            if (connection.Transaction != null)
            {
                // Get the current transaction of the connection
                SqlTransaction trans = connection.Transaction;

                // For each command that is in the pendingSchemaCommands array
                foreach (var rcmd in commands)
                {
                    // Set the Transaction property on each IDbCommand
                    rcmd.Command.Transaction = trans;
                }
            }
        }

        public override bool RaiseWillChangeField(IField field)
        {
            var status = EventStatusEnum.adStatusOK;
            // status is passed by ref, but the event copies it into its own field. The result is
            // therefore read from e.adStatus after the handlers run; with no handlers it stays OK
            // and the change goes ahead.
            var e = new WillChangeFieldEvent(1, new[] { (Field)field }, ref status, this);
            WillChangeField?.Invoke(this, e);
            return e.adStatus == EventStatusEnum.adStatusOK;
        }

        public override void RaiseFieldChangeComplete(IField field)
        {
            // Always reports success with no error for the single changed field.
            FieldChangeComplete?.Invoke(this, new FieldChangeCompleteEvent(1, new[] { (Field)field }, null, EventStatusEnum.adStatusOK, this));
        }

        protected override bool RaiseWillChangeRecord(EventReasonEnum reason, int count)
        {
            // Returns false when the handlers leave adStatus at any value other than adStatusOK;
            // with several handlers, the last value written decides.
            var e = new WillChangeRecordEvent { adReason = reason, cRecords = count, adStatus = EventStatusEnum.adStatusOK, pRecordset = this };
            WillChangeRecord?.Invoke(this, e);
            return e.adStatus == EventStatusEnum.adStatusOK;
        }

        protected override void RaiseRecordChangeComplete(EventReasonEnum reason, int count)
        {
            // Completion is always reported as adStatusOK with no error.
            RecordChangeComplete?.Invoke(this, new RecordChangeCompleteEvent { adReason = reason, cRecords = count, adStatus = EventStatusEnum.adStatusOK, pRecordset = this });
        }

        protected override void RaiseRecordsetChangeComplete(EventReasonEnum reason)
        {
            RecordsetChangeComplete?.Invoke(this, new RecordsetChangeCompleteEvent { adReason = reason, adStatus = EventStatusEnum.adStatusOK, pRecordset = this });
        }

        public override System.Data.Common.DbParameter CreateParameterWithProviderDbType(string parameterName, int providerType, object value)
        {
            // The int is cast straight to SqlDbType, so it must be a SqlDbType value, such as a
            // schema ProviderType. Parameters built here are always input parameters.
            return new SqlParameter()
            {
                ParameterName = parameterName,
                SqlDbType = (SqlDbType)providerType,
                Direction = ParameterDirection.Input,
                Value = value,
            };
        }
        protected override Connection CreateConnection(string connectionString)
        {
            return new Connection(connectionString);
        }

        protected override Connection CreateConnection(DbCommand dbCommand)
        {
            // Wraps the command's own connection, and its connection string passes through the
            // Connection setter.
            return new Connection(dbCommand.Connection);
        }

        protected override Connection CreateConnection(DbConnection dbConnection)
        {
            return new Connection(dbConnection);
        }

        protected override Fields CreateFields()
        {
            return new Fields(this);
        }

        protected override DbCommand CreateProviderCommand()
        {
            return new SqlCommand();
        }

        protected override DbDataAdapter CreateProviderDataAdapter()
        {
            return new SqlDataAdapter();
        }

        /// <summary>
        /// Initializes the connection.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public void InitializeConnection(string connectionString)
        {
            // If connection string is empty then close the connection if it's open
            if (string.IsNullOrEmpty(connectionString))
            {
                // An empty string only closes an active connection that is open; the
                // ActiveConnection reference is kept.
                if (ActiveConnectionIsOpen) ActiveConnection.Close();
            }
            else
            {
                // Each nonempty string creates a new Connection, with MultipleActiveResultSets
                // added when absent, and opens it if it is not already open.
                this.ActiveConnection = new Connection(connectionString);
                if (this.ActiveConnection.State != ConnectionState.Open) this.ActiveConnection.Open();
            }
        }

        /// <summary>
        /// Initializes the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public void InitializeConnection(object connection)
        {
            // If connection is null then close the connection if it's open
            if (connection == null)
            {
                if (ActiveConnectionIsOpen) ActiveConnection.Close();
            }
            else
            {
                // The object must be a Connection, or this cast throws.
                this.ActiveConnection = (Connection)connection;
                if (this.ActiveConnection.State != ConnectionState.Open) this.ActiveConnection.Open();
            }
        }

        #endregion

        public static explicit operator Recordset(DataSet data)
        {
            return new Recordset(data);
        }
    }

    public class WillChangeFieldEvent
    {
        public int cFields;
        public object fields;
        public EventStatusEnum adStatus;
        public Recordset pRecordset;

        /// <summary>
        /// adStatus is taken by ref, but only its value is copied. Handlers change this field, not
        /// the caller's variable.
        /// </summary>
        public WillChangeFieldEvent(int cFields, object fields, ref EventStatusEnum adStatus, Recordset pRecordset)
        {
            this.cFields = cFields;
            this.fields = fields;
            this.adStatus = adStatus;
            this.pRecordset = pRecordset;
        }
    }

    public class FieldChangeCompleteEvent
    {
        public int cFields;
        public object fields;
        public Error pError;
        public EventStatusEnum adStatus;
        public Recordset pRecordset;

        public FieldChangeCompleteEvent(int cFields, object fields, Error pError, EventStatusEnum adStatus, Recordset pRecordset)
        {
            this.cFields = cFields;
            this.fields = fields;
            this.pError = pError;
            this.adStatus = adStatus;
            this.pRecordset = pRecordset;
        }
    }

    /// <summary>
    /// Handlers read the reason and record count and may change adStatus, which
    /// RaiseWillChangeRecord checks after they return.
    /// </summary>
    public class WillChangeRecordEvent
    {
        public EventReasonEnum adReason;
        public int cRecords;
        public EventStatusEnum adStatus;
        public Recordset pRecordset;
    }

    public class RecordChangeCompleteEvent
    {
        public EventReasonEnum adReason;
        public int cRecords;
        public Error pError;
        public EventStatusEnum adStatus;
        public Recordset pRecordset;
    }

    public class RecordsetChangeCompleteEvent
    {
        public EventReasonEnum adReason;
        public Error pError;
        public EventStatusEnum adStatus;
        public Recordset pRecordset;
    }
}

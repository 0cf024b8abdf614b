/*
 * Exposes a SqlConnection through an ADO-style connection API. The connection string stays in a
 * DbConnectionStringBuilder until Open copies it into the SqlConnection. Each query goes through a
 * BuildCommand overload, which attaches the active transaction and resolves the timeout, then
 * through ReadDataAndSchema or ExecuteNonQuery, which clear Errors, record an error number on
 * failure and rethrow. Execute wraps the loaded DataSet in a Recordset, while UpdateBatch and
 * UpdateRow let BatchUpdater write the SQL and run it through ExecuteBatch. Open must precede text
 * queries and BeginTrans, and BeginTrans must precede CommitTrans or RollbackTrans.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Collections.Generic;


namespace MigrationSupport.ADO
{
    public class Sql_Connection : IConnection
    {
        private SqlConnection sqlConnection;
        /// <summary>
        /// Returns m_Connection, the connection that every command built from a string runs on; the
        /// constructor taking a SqlConnection makes this the caller's object.
        /// </summary>
        public SqlConnection SqlConnection
        {
            get {   return m_Connection;    }
        }
        internal SqlConnection m_Connection = new SqlConnection();
        /// <summary>
        /// Non-null only between BeginTrans and a successful CommitTrans or RollbackTrans; while it
        /// is set, both BuildCommand overloads enlist their commands in it.
        /// </summary>
        private SqlTransaction m_Transaction = null;
        /// <summary>
        /// Holds the connection string even while the connection is closed; the ConnectionString
        /// setter changes only this copy, so a new value takes effect at the next Open().
        /// </summary>
        private DbConnectionStringBuilder m_ConnectStringProperties = new DbConnectionStringBuilder();
        ConnectionProperties m_Properties = null;
        Errors m_Errors = new Errors();
        /// <summary>
        /// Used by any call whose own timeout is negative; -1 leaves SqlCommand's own default in
        /// place.
        /// </summary>
        int m_CommandTimeout = -1;

        /// <summary>
        /// Only stores the string, and the connection stays closed until Open. Chaining to the
        /// parameterless constructor creates the Properties object.
        /// </summary>
        public Sql_Connection(string connString) : this()
        {
            m_ConnectStringProperties.ConnectionString = connString;
        }

        public Sql_Connection()
        {
            m_Properties = new ConnectionProperties(this);
        }

        public Sql_Connection(System.Data.SqlClient.SqlConnection sqlConnection) : this()
        {
            this.sqlConnection = m_Connection = sqlConnection;
            m_ConnectStringProperties.ConnectionString = sqlConnection.ConnectionString;
        }

        public int CommandTimeout
        {
            get { return m_CommandTimeout; }
            set { m_CommandTimeout = value; }
        }

        public IConnectionProperties Properties
        {
            get { return m_Properties; }
        }

        public Errors Errors
        {
            get { return m_Errors; }
        }

        /// <summary>
        /// The setter calls ChangeDatabase only when the name differs, and ChangeDatabase needs an
        /// open connection.
        /// </summary>
        public string DefaultDatabase
        {
            get { return m_Connection.Database; }
            set
            {
                if (m_Connection.Database != value)
                    m_Connection.ChangeDatabase(value);
            }
        }

        /// <summary>
        /// Derived only from whether a transaction is active: ReadCommitted when there is none,
        /// Serializable while one is open.
        /// </summary>
        public ADO.IsolationLevelEnum IsolationLevel
        {
            get { return (m_Transaction == null) ? IsolationLevelEnum.adXactReadCommitted :        //  4096
                                                    IsolationLevelEnum.adXactSerializable;          //  1048576
                }
            set  { }
        }

        /// <summary>
        /// indicates connection status
        /// </summary>
        public ConnectionState State
        {   get
            { return m_Connection.State; }
        }

        public void Close()
        {
            if (m_Connection.State != ConnectionState.Closed)
                m_Connection.Close();
        }

        /// <summary>
        /// begin transaction
        /// </summary>
        public void BeginTrans()
        { m_Transaction = ActiveConnection.BeginTransaction(); }

        /// <summary>
        /// commit transaction
        /// </summary>
        public void CommitTrans()
        {
            // ActiveTransaction throws if BeginTrans was not called; if Commit throws,
            // m_Transaction stays set and later commands still join it.
            ActiveTransaction.Commit();
            m_Transaction = null;
        }
        /// <summary>
        /// Follows the same rules as CommitTrans, and the field is cleared only after Rollback
        /// returns.
        /// </summary>
        public void RollbackTrans()
        {
            ActiveTransaction.Rollback();
            m_Transaction = null;
        }

        public void Open()
        {   Open(m_ConnectStringProperties.ConnectionString);   }

        public void Open(string connStr)
        {
            // Any state other than Closed, including Broken, is rejected, so Close must come
            // first.
            if (m_Connection.State != ConnectionState.Closed)
                throw new InvalidOperationException("Connection is already open");
            m_ConnectStringProperties.ConnectionString = connStr;
            m_Connection.ConnectionString = connStr;
            m_Connection.Open();
        }

        public string ConnectionString
        {
            get
            {  return m_ConnectStringProperties.ConnectionString; }
            set
            { m_ConnectStringProperties.ConnectionString = value; }
        }

        public Recordset Execute(string CommandText)
        {
            int RecordsAffected = 0;
            return Execute(CommandText, ref RecordsAffected, ADO.ExecuteOptionEnum.adOptionUnspecified);
        }

        /// <summary>
        /// Does query and returns recordset
        /// </summary>
        public Recordset Execute(string sqlQuery, ref int RecordsAffected, ADO.ExecuteOptionEnum Options = ADO.ExecuteOptionEnum.adOptionUnspecified)
        {
            // A timeout of -1 defers to CommandTimeout. A statement with no result columns, such
            // as an UPDATE, loads a first table with zero columns, so Execute returns null and
            // only RecordsAffected reports the outcome.
            DataSet result = ReadDataAndSchema(sqlQuery, true, ref RecordsAffected, -1);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Columns.Count > 0)
                return new Recordset(result);
            else
                return null;
        }
        public DataSet ReadDataAndSchema(string sqlQuery, bool getSchema, ref int RecordsAffected, int timeout)
        {
            // The text command runs on the open connection inside any active transaction, and
            // building it throws if the connection is not open.
            SqlCommand sql_cmd = BuildCommand(sqlQuery, timeout);
            return ReadDataAndSchema(sql_cmd, getSchema, ref RecordsAffected, timeout);
        }
        public DataSet ReadDataAndSchema(Command cmd, bool getSchema, ref int RecordsAffected, int timeout)
        {
            SqlCommand sql_cmd = BuildCommand(cmd, timeout);
            return ReadDataAndSchema(sql_cmd, getSchema, ref RecordsAffected, timeout);
        }
        public DataSet ReadDataAndSchema(System.Data.SqlClient.SqlCommand sql_cmd, bool getSchema, ref int RecordsAffected, int timeout)
        {
            DataSet dataset = new DataSet();
            // Clearing first leaves Errors describing only this call.
            m_Errors.Clear();
            try
            {
                // KeyInfo makes the schema table carry key and base-table columns, which the
                // BaseTableName lookup below reads.
                using (SqlDataReader reader = sql_cmd.ExecuteReader(CommandBehavior.KeyInfo))
                {
                    // For a SELECT this is -1; it counts rows only for insert, update or delete
                    // statements.
                    RecordsAffected = reader.RecordsAffected;
                    DataTable dataTable = new DataTable();
                    DataTable schemaTable = null;
                    if (getSchema)
                        schemaTable = reader.GetSchemaTable();
                    dataTable.Load(reader);
                    // The name comes from the first column's schema row, so with a join only the
                    // first column's base table is used.
                    if (schemaTable != null && schemaTable.Rows.Count > 0)
                        dataTable.TableName = schemaTable.Rows[0]["BaseTableName"].ToString();  // the table UpdateBatch writes to

                    dataset.Tables.Add(dataTable);
                    if (schemaTable != null)
                    {
                        // Tables[0] holds the rows and Tables[1] holds one schema row per column,
                        // but only when getSchema is true.
                        schemaTable.TableName = "$Schema$";
                        dataset.Tables.Add(schemaTable);
                    }
                }
            }
            catch(Exception exc)
            {
                exc.ToString();
                // SystemExtensions.Number supplies the stored number, and rethrowing means callers
                // get both the exception and the Errors entry.
                m_Errors.Add(new MigrationSupport.ADO.Error(SystemExtensions.Number(exc)));
                throw exc;
            }
            return dataset;
        }

        /// <summary>
        /// Runs SQL produced by BatchUpdater. With no inserts there is nothing to read back, so the
        /// SQL runs as a non-query and the method returns null.
        /// </summary>
        private DataSet ExecuteBatch(string sqlQuery, int insertCount)
        {
            if (insertCount <= 0)
            {
                ExecuteNonQuery(sqlQuery);
                return null;
            }

            SqlCommand sql_cmd = BuildCommand(sqlQuery);
            DataSet dataset = new DataSet();
            m_Errors.Clear();
            try
            {
                using (SqlDataReader reader = sql_cmd.ExecuteReader(CommandBehavior.KeyInfo))
                {
                    // The name array has insertCount slots, so the reader's result sets load into
                    // that many tables for SetInsertedRowValues.
                    dataset.Load(reader, LoadOption.OverwriteChanges, new string[insertCount]);
                }
            }
            catch(Exception exc)
            {
                exc.ToString();
                m_Errors.Add(new Error(SystemExtensions.Number(exc)));
                throw exc;
            }
            return dataset;
        }

        /// <summary>
        /// Execute simple sql statement that does not return a recordset
        /// </summary>
        /// <returns>Number of rows affected by query</returns>
        public int ExecuteNonQuery(string sqlQuery)
        {
            return ExecuteNonQuery(sqlQuery, -1);
        }
        internal int ExecuteNonQuery(string sqlQuery, int timeout)
        {
            SqlCommand sql_cmd = BuildCommand(sqlQuery, timeout);
            return ExecuteNonQuery(sql_cmd, timeout);
        }
        internal int ExecuteNonQuery(Command cmd, int timeout)
        {
            SqlCommand sql_cmd = BuildCommand(cmd, timeout);
            return ExecuteNonQuery(sql_cmd, timeout);
        }
        internal int ExecuteNonQuery(System.Data.SqlClient.SqlCommand sql_cmd, int timeout)
        {
            m_Errors.Clear();
            try
            {
                // Returns the rows affected by inserts, updates and deletes, or -1 for other
                // statements.
                return sql_cmd.ExecuteNonQuery();
            }
            catch(Exception exc)
            {
                exc.ToString();
                m_Errors.Add(new Error(SystemExtensions.Number(exc)));
                throw exc;
            }
        }

        public void UpdateBatch(Recordset recordset)
        {
            BatchUpdater updater = new BatchUpdater(recordset);
            // An empty string means there are no pending changes, so nothing is sent.
            string batchQuery = updater.UpdateBatch();
            if (batchQuery == "")
                return;
            Console.WriteLine(batchQuery);
            // Any exception here propagates before AcceptChanges, so the rows keep their pending
            // changes.
            DataSet inserted = ExecuteBatch(batchQuery, updater.InsertCount);
            updater.SetInsertedRowValues(inserted);
            // Accepting marks every row as unchanged, so the next UpdateBatch does not resend
            // them.
            recordset.DataTable.AcceptChanges();
        }

        /// <summary>
        /// Follows the same flow as UpdateBatch for the current record only, and accepts changes on
        /// that DataRow alone.
        /// </summary>
        public void UpdateRow(Recordset recordset)
        {
            BatchUpdater updater = new BatchUpdater(recordset);
            string rowQuery = updater.UpdateCurrentRecord();
            if (rowQuery == "")
                return;
            DataSet inserted = ExecuteBatch(rowQuery, updater.InsertCount);
            updater.SetInsertedRowValues(inserted);
            recordset.DataRow.AcceptChanges();
        }

        SqlCommand BuildCommand(Command cmd, int timeout = -1)
        {
            cmd.sql_cmd.CommandType = cmd.CommandType;
            cmd.sql_cmd.CommandText = cmd.CommandText;
            // The connection comes from cmd.Connection rather than from this object, but this
            // object's transaction is still attached below.
            cmd.sql_cmd.Connection = cmd.Connection.SqlConnection;
            if (cmd.sql_cmd.Connection.State == ConnectionState.Closed)
            {
                // A closed connection is opened with its owner's connection string, whereas the
                // string overload throws instead.
                cmd.sql_cmd.Connection.ConnectionString = cmd.Connection.ConnectionString;
                cmd.sql_cmd.Connection.Open();
            }
            if (m_Transaction != null)
                cmd.sql_cmd.Transaction = m_Transaction;

            // Example: a timeout of -1 with CommandTimeout 30 gives 30; when both are -1 the
            // SqlCommand default stays; 0 is passed through and means no limit.
            if (timeout < 0)
                timeout = m_CommandTimeout;
            if (timeout >= 0)
                cmd.sql_cmd.CommandTimeout = timeout;
            return cmd.sql_cmd;
        }

        SqlCommand BuildCommand(string sqlQuery, int timeout = -1)
        {
            SqlCommand sql_cmd;

            // The transaction is passed only when one is active, and ActiveConnection throws if
            // the connection is not open.
            if (m_Transaction == null)
                sql_cmd = new SqlCommand(sqlQuery, ActiveConnection);
            else
                sql_cmd = new SqlCommand(sqlQuery, ActiveConnection, m_Transaction);

            if (timeout < 0)
                timeout = m_CommandTimeout;
            if (timeout >= 0)
                sql_cmd.CommandTimeout = timeout;

            return sql_cmd;
        }

        /// <summary>
        /// Any state other than Open is rejected, including Connecting and Broken.
        /// </summary>
        SqlConnection ActiveConnection
        {
            get
            {
                if (m_Connection.State != ConnectionState.Open)
                    throw new InvalidOperationException("Operation is not permitted if the connection is not open");
                return m_Connection; 
            }
        }

        SqlTransaction ActiveTransaction
        {
            get 
            {
                if (m_Transaction == null)
                    throw new InvalidOperationException("Operation is not permitted if there is no active transaction");
                return m_Transaction; 
            }
        }

        public override string ToString()
        {
            return m_ConnectStringProperties.ConnectionString;
        }
    }

    public class Error
    {
        public int NativeError;
        public Error(int error)
        {
            NativeError = error;
        }
    }

    public class Errors : List<Error>
    {
        public Errors()
        { }
    }

    class InsertCommand
    {
        private System.Data.DataTable m_DataTable;

        private InsertCommand(System.Data.DataTable table, System.Data.DataRow row)
        {
            m_DataTable = table;
        }
    }

    public class ConnectionProperties : IConnectionProperties
    {
        Sql_Connection m_SqlConnection;
        internal ConnectionProperties(Sql_Connection sqlConn)
        {
            m_SqlConnection = sqlConn;
        }

        public string this[string propertyName]
        {
            get
            {
                // Lowercasing and removing spaces makes "Server Name" match "servername"; any
                // other name throws ArgumentException.
                switch (propertyName.ToLower().Replace(" ", ""))
                {
                    case "servername": return m_SqlConnection.m_Connection.DataSource;
                    case "workstationid": return m_SqlConnection.m_Connection.WorkstationId;

                    default: throw
                        (new ArgumentException(string.Format("Invalid connection property name '{0}'", propertyName)));
                }
            }
        }
    }
}

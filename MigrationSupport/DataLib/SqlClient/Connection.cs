/*
 * Adapts a SqlConnection to the generic Connection base and supplies the SQL Server connection,
 * connection-string builder and error conversion that the base asks for. Connection strings set
 * through this class gain MultipleActiveResultSets=true unless they already name that key. The
 * Transaction property reads the pending SqlTransaction out of non-public SqlConnection members by
 * reflection. Command and Recordset use that property to attach their commands to the transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;

namespace MigrationSupport.DataLib.SqlClient
{
    public class Connection : Connection<Recordset>
    {
        public static int LastRecordCount;

        public Connection()
            : base(new SqlConnection())
        { }

        public Connection(DbConnection connection)
            : base(connection)
        { ConnectionString = connection.ConnectionString; }

        public Connection(Connection connection)
            : base(connection.ConnectionString)
        { }


        public Connection(string connectionString)
            : base(connectionString)
        { ConnectionString = connectionString; }

        // intentionally type-specific
        public override void AddError(DbException dbException)
        {
            // Only a SqlException is accepted; any other DbException makes this cast throw.
            AddError((SqlException)dbException);
        }


        protected override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new SqlConnectionStringBuilder();
        }

        protected override DbConnection CreateDbConnection()
        {
            // Built from the stored string, so the new connection includes any
            // MultipleActiveResultSets entry that the setter added.
            return new SqlConnection(ConnectionString);
        }

        protected SqlConnection DbConnection
        {
            get { return base.DbConnection as SqlConnection; }
        }

        public static explicit operator SqlConnection(Connection conn)
        {
            return conn.DbConnection;
        }

        public SqlTransaction Transaction
        {
            //PURPOSE: Returns the current transaction of the Sql connection, or null if not in a transaction.
            get
            {
                SqlConnection cnn = DbConnection;

                if (cnn == null)
                    return null;

                // Obtain the InnerConnection field
                var cnnType = cnn.GetType();

                // Follows the non-public chain InnerConnection, then AvailableInternalTransaction,
                // then that object's Parent, which is the SqlTransaction. The result is null when
                // there is no connection, when the inner connection type has no
                // AvailableInternalTransaction, or when no transaction is pending.
                var _innerConnection = cnnType.GetProperty("InnerConnection", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(cnn, null);

                // Obtain the AvailableInternalTransaction field of the InnerConnection
                PropertyInfo availableInternalTransaction;

                availableInternalTransaction = _innerConnection.GetType().GetProperty("AvailableInternalTransaction", BindingFlags.NonPublic | BindingFlags.Instance);

                if (availableInternalTransaction == null)
                    return null;

                // Field may contain an internal SqlInternalTransaction
                var internalTransactionObj = availableInternalTransaction.GetValue(_innerConnection, null);

                // Object may contain a null reference
                if (internalTransactionObj != null)
                {
                    // Obtain the Parent field of the SqlInternalTransaction
                    SqlTransaction transaction = (SqlTransaction)internalTransactionObj.GetType().GetProperty("Parent", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(internalTransactionObj, null);

                    return transaction;
                }
                else
                    return null;
            }
        }

        #region Private Methods

        private void AddError(SqlException dbException)
        {
            foreach (SqlError error in dbException.Errors)
            {
                // Each SqlError becomes its own error entry. All entries share the exception's
                // HelpLink and ErrorCode, but each keeps its own message, number, source and
                // state, with the state passed as text.
                AddError(error.Message, 0, dbException.HelpLink, error.Number, dbException.ErrorCode, error.Source,
                         error.State.ToString());
            }
        }

        public virtual int ExecuteNonQuery(string sql)
        {
            int records = 0;
            // records is filled in by Execute, so the return value is the affected-row count, or
            // zero if Execute leaves the counter unchanged.
            Execute(sql, ref records, ExecuteOptionEnum.adOptionUnspecified);
            return records;
        }

        public virtual int ExecuteNonQuery(string sql, ExecuteOptionEnum option)
        {
            int records = 0;
            Execute(sql, ref records, option);
            return records;
        }

        public override string ToString()
        {
            // Returns an empty string when there is no underlying connection; otherwise it returns
            // the stored string, including any entry added by the setter.
            if (this.DbConnection == null)
                return "";
            else
                return Properties.ConnectionString;
        }

        public string ConnectionString
        {
            get { return Properties.ConnectionString; }
            set
            {
                // The generic builder parses the string and writes it back out. A string without
                // the key gains MultipleActiveResultSets set to true, while one that already sets
                // it to false keeps false.
                DbConnectionStringBuilder connString = new DbConnectionStringBuilder();
                connString.ConnectionString = value;

                // Pre-emptively set the MultipleActiveResultSets since it could have been set to false in a connection string.
                if (!connString.ContainsKey("MultipleActiveResultSets"))
                    connString.Add("MultipleActiveResultSets", true);

                Properties.ConnectionString = connString.ConnectionString;
            }
        }

        #endregion
    }
}

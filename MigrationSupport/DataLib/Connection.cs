/*
 * Wraps one database connection together with a connection-string builder, timeouts, an error list
 * and at most one current transaction. The DbConnection property creates a SqlConnection on first
 * use. While that connection is closed, the property copies the connection string from Properties
 * into it, so Properties governs the next open. Opening runs SET ARITHABORT ON for the session.
 * CreateCommand attaches each new command to the transaction started by BeginTrans, until
 * CommitTrans or RollbackTrans disposes it. The Execute overloads build a TRecordset and let it
 * open itself against this connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace MigrationSupport.DataLib
{
	/// <summary>
	/// TRecordset needs a parameterless constructor because each Execute overload creates one with
	/// new and calls its Open, passing this connection.
	/// </summary>
	public abstract class Connection<TRecordset> : IConnection<TRecordset> where TRecordset : class,IRecordset, new()
	{
		/// <summary>
		/// Key under which ConnectionTimeout is kept in Properties; the getter casts the stored
		/// value with (int), so the builder must hold a boxed int for this key.
		/// </summary>
		private const string CONNECT_TIMEOUT = "Connect Timeout";
		private const int DEFAULT_COMMAND_TIMEOUT = 120;
		private const int DEFAULT_CONNECTION_TIMEOUT = 15;
		/// <summary>
		/// Set by the DbConnection constructor or created on demand by the DbConnection getter;
		/// disposed only through Dispose(true).
		/// </summary>
		private DbConnection _dbConnection = null;
		private bool _disposed = false;
		/// <summary>
		/// The transaction that CreateCommand attaches to new commands; null when none is active.
		/// </summary>
		private DbTransaction _transaction = null;

		public Connection()
		{
			// Properties is assigned before the timeouts because ConnectionTimeout writes into it.
			Properties = CreateConnectionStringBuilder();
			CommandTimeout = DEFAULT_COMMAND_TIMEOUT;
			ConnectionTimeout = DEFAULT_CONNECTION_TIMEOUT;

			this.Errors = new Errors();
		}

		public Connection(string connectionString)
			: this()
		{
			Properties.ConnectionString = connectionString;
		}

		/// <summary>
		/// The chained constructor copies the connection string into Properties first; this one
		/// then keeps the caller's connection instead of creating a SqlConnection.
		/// </summary>
		public Connection(DbConnection connection)
			: this(connection.ConnectionString)
		{
			_dbConnection = connection;
		}

		public int CommandTimeout { get; set; }

		public string ConnectionString
		{
			get { return Properties.ConnectionString; }
			set { Properties.ConnectionString = value; }
		}

		public int ConnectionTimeout
		{
			get { return (int)Properties[CONNECT_TIMEOUT]; }
			set { Properties[CONNECT_TIMEOUT] = value; }
		}

		public DbConnection DbConnection
		{
			get
			{
				// Creates a SqlConnection on first access. While the connection is closed, it
				// copies ConnectionString into it again, so edits made through Properties apply at
				// the next open; an open connection is left as it is.
				if (_dbConnection == null)
					_dbConnection = new SqlConnection(ConnectionString);
				else if (_dbConnection.State == ConnectionState.Closed)
					_dbConnection.ConnectionString = ConnectionString;
				return _dbConnection;
			}
		}

		public Errors Errors { get; private set; }

		public bool HasErrors
		{
			get { return this.Errors.Any(); }
		}

		public DbConnectionStringBuilder Properties { get; set; }

		public ConnectionState State
		{
			get { return DbConnection.State; }
		}

		public CursorLocationEnum CursorLocation { get; set; }
		/// <summary>
		/// Writes go through Convert.ToString, and reads call ToString on the stored value, so
		/// callers always see strings whatever type the builder holds.
		/// </summary>
		public string this[string key]
		{
			get { return Properties[key].ToString(); }
			set { Properties[key] = Convert.ToString(value); }
		}
		/// <summary>
		/// Appends to Errors, after which HasErrors is true until the list is cleared; the optional
		/// fields default to 0 or an empty string.
		/// </summary>
		public void AddError(string description, int helpContextId = 0, string helpFile = "", int nativeError = 0, int number = 0, string source = "", string sqlState = "")
		{
			this.Errors.Add(new Error(description, helpContextId, helpFile, nativeError, number, source, sqlState));
		}
		public abstract void AddError(DbException dbException);

		/// <summary>
		/// BeginTransaction requires an open connection; Unspecified lets the provider choose its
		/// isolation level, and the return value is the constant 0.
		/// </summary>
		public int BeginTrans()
		{
			if (DbConnection != null)
				_transaction = DbConnection.BeginTransaction(System.Data.IsolationLevel.Unspecified);
			return 0;
		}
		public void Close()
		{
			if (DbConnection.State != ConnectionState.Closed)
				DbConnection.Close();
		}

		/// <summary>
		/// Commits if a transaction exists, then disposes and clears it so that later CreateCommand
		/// calls no longer attach it.
		/// </summary>
		public void CommitTrans()
		{
			if (DbConnection != null)
			{
				if (_transaction != null)
					_transaction.Commit();
				DisposeTransaction();
			}
		}
		/// <summary>
		/// SqlClient rejects a command on a connection with a pending transaction unless the
		/// command carries that transaction, so the current one is attached here.
		/// </summary>
		public DbCommand CreateCommand()
		{
			var cmd = DbConnection.CreateCommand();
			if (_transaction != null)
			{
				cmd.Transaction = _transaction;
			}
			return cmd;
		}
		protected abstract DbConnectionStringBuilder CreateConnectionStringBuilder();
		protected abstract DbConnection CreateDbConnection();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		public TRecordset Execute(string commandText)
		{
			var recordsAffected = 0;
			return Execute(commandText, ref recordsAffected, ExecuteOptionEnum.adOptionUnspecified);
		}
		public TRecordset Execute(string commandText, ref int recordsAffected)
		{
			return Execute(commandText, ref recordsAffected, ExecuteOptionEnum.adOptionUnspecified);
		}
		/// <summary>
		/// The recordset runs the text itself; recordsAffected is read from its UpdatedCount only
		/// after Open returns.
		/// </summary>
		public TRecordset Execute(string commandText, ref int recordsAffected, ExecuteOptionEnum options)
		{
			var recordset = new TRecordset();
			recordset.Open(commandText, this, CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockUnspecified, options);
			recordsAffected = recordset.UpdatedCount;
			return recordset;
		}

		public TRecordset Execute(DbCommand command, ref int recordsAffected, ExecuteOptionEnum options)
		{
			var recordset = new TRecordset();
			recordset.Open(command, this, CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockUnspecified, options);
			recordsAffected = recordset.UpdatedCount;
			return recordset;
		}

		/// <summary>
		/// Replaces Properties with a new builder, so keys set earlier (for example Connect
		/// Timeout) are not carried over; the open then goes through Open(string).
		/// </summary>
		public virtual void Open(string dbName, string uid, string pwd)
		{
			Properties = CreateConnectionStringBuilder();
			Properties["User Id"] = uid;
			Properties["Password"] = pwd;
			Properties["Data Source"] = dbName;
			Open(Properties.ConnectionString);
		}
		/// <summary>
		/// Sets the string on both the builder and the connection; the connection must be closed,
		/// because SqlConnection refuses a new connection string while it is open.
		/// </summary>
		public void Open(string connStr)
		{
			Properties.ConnectionString = connStr;
			DbConnection.ConnectionString = connStr;
			DbConnection.Open();
			SetArithAbort();
		}
		public TRecordset OpenSchema(SchemaEnum Schema, object Restrictions, object SchemaID)
		{
			throw new NotImplementedException();
		}
		public void Open()
		{
			if (Properties.ConnectionString == null)
			{
				throw new Exception("You must specify a connection string");
			}
			DbConnection.ConnectionString = Properties.ConnectionString;
			DbConnection.Open();
			SetArithAbort();
		}

		/// <summary>
		/// Runs on the newly opened session, before any transaction exists, so the setting applies
		/// to every later command on this connection.
		/// </summary>
		private void SetArithAbort()
		{
			using (var cmd = DbConnection.CreateCommand())
			{
				cmd.CommandText = "SET ARITHABORT ON";
				cmd.CommandType = CommandType.Text;
				cmd.Connection = DbConnection;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Disposes the uncommitted transaction without calling Rollback, relying on disposal of
		/// the transaction to undo its work.
		/// </summary>
		public void RollbackTrans()
		{
			if (_transaction != null)
			{
				DisposeTransaction();
				_transaction = null;
			}
		}

		/// <summary>
		/// These explicit IConnection members forward to the typed overloads, so callers of the
		/// interface get the same TRecordset typed as IRecordset.
		/// </summary>
		IRecordset IConnection.Execute(string commandText)
		{
			return Execute(commandText);
		}
		IRecordset IConnection.Execute(string commandText, ref int recordsAffected)
		{
			return Execute(commandText, ref recordsAffected);
		}
		IRecordset IConnection.Execute(string commandText, ref int recordsAffected, ExecuteOptionEnum options)
		{
			return Execute(commandText, ref recordsAffected, options);
		}
		IRecordset IConnection.Execute(DbCommand command, ref int recordsAffected, ExecuteOptionEnum options)
		{
			return Execute(command, ref recordsAffected, options);
		}
		/// <summary>
		/// The _disposed flag makes repeated calls harmless; when disposing is false, the managed
		/// connection is not touched.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			if (disposing)
				DbConnection.Dispose();

			_disposed = true;
		}

		private void DisposeTransaction()
		{
			_transaction?.Dispose();
			_transaction = null;
		}

		public string DefaultDatabase { get; set; }

		public string Version { get; set; }

		public IsolationLevelEnum IsolationLevel { get; set; }

		public string Provider { get; set; }
	}
}

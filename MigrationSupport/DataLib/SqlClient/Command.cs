/*
 * Wraps a SqlCommand in an ADO-style command whose parameter collection is bound to that same
 * SqlCommand. Setting Connection first copies the connection's pending transaction onto the inner
 * command and then passes the connection to the base class. Setting CommandText or CommandType so
 * that a stored procedure is named derives its parameters through ParameterCollection.Refresh,
 * which opens a closed connection to do so. The Execute overloads set CommandText and run through
 * the assigned connection. The InitializeConnection overloads either open a connection before use
 * or close the current one.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    public class Command : Command<Connection>
    {
        private ParameterCollection _parameterCol;

        public Command()
            : base()
        {
            _command = new SqlCommand();
            // The collection holds the SqlCommand built on the line above, so parameters added
            // through it belong to the command that runs.
            _parameterCol = new ParameterCollection(_command as SqlCommand);
        }

        public override Connection Connection
        {
            get => base.Connection;
            set
            {
                if (value != null)
                {
                    // Copying the transaction before the connection is assigned means the command
                    // never runs without it on a connection that has a pending transaction; the
                    // value is null when no transaction is pending.
                    InternalCommand.Transaction = (DbTransaction)value.Transaction;
                }
                else
                {
                    // PATCH: intermittant exception about being unable to 
                    //        associate connection with a transaction
                    InternalCommand.Transaction = null;
                }

                base.Connection = value;
            }
        }

        public SqlParameter CreateParameter(string name, SqlDbType type, ParameterDirection direction, int size, object value)
        {
            SqlParameter param = (SqlParameter)CreateParameter();
            param.ParameterName = name;
            param.SqlDbType = type;
            param.Direction = direction;
            param.Size = size;
            param.Value = value;

            return param;
        }


        public ParameterCollection Parameters
        {
            get { return _parameterCol; }
        }

        protected ParameterCollection DbParameterCollection
        {
            get { return _parameterCol; }
        }

        public Recordset Execute()
        {
            int records = 0;
            // Passes this command to the Execute overload that takes a command, with a local
            // counter whose result is thrown away.
            return (Recordset)Execute(this, ref records, ExecuteOptionEnum.adOptionUnspecified);
        }

        public Recordset Execute(string commandText)
        {
            int records = 0;
            CommandText = commandText;
            return (Recordset)Execute(this, ref records, ExecuteOptionEnum.adOptionUnspecified);
        }

        public Recordset Execute(string commandText, ref int recordsAffected)
        {
            CommandText = commandText;
            return (Recordset)Execute(this, ref recordsAffected, ExecuteOptionEnum.adOptionUnspecified);
        }

        public Recordset Execute(string commandText, ref int recordsAffected, ExecuteOptionEnum options)
        {
            CommandText = commandText;
            // Runs through the connection already assigned to this command, so Connection must be
            // set first; recordsAffected receives the count reported by the connection.
            return _connection.Execute(this, ref recordsAffected, options);
        }

        public override string CommandText
        {
            get { return base.CommandText; }
            set
            {
                base.CommandText = value;

                // Setting the text of a stored-procedure command derives its parameters again,
                // replacing any that were added by hand.
                if (CommandType == CommandType.StoredProcedure)
                {
                    Parameters.Refresh();
                }
            }
        }

        public bool ConnectionIsOpen
        {
            get 
            {
                return (Connection != null && Connection.State == ConnectionState.Open);
            }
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
                // An empty string only closes a connection that is open; the Connection reference
                // itself stays in place.
                if (ConnectionIsOpen) this.Connection.Close();
            }
            else
            {
                // Each nonempty string builds a new Connection and passes it through the
                // Connection setter, which also updates the inner command's transaction; it is
                // then opened if it is not already open.
                this.Connection = new Connection(connectionString);

                if (this.Connection.State != ConnectionState.Open)
                    this.Connection.Open();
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
                if (ConnectionIsOpen) this.Connection.Close();
            }
            else
            {
                // The object must be a Connection, or this cast throws InvalidCastException.
                this.Connection = (Connection)connection;

                if (this.Connection.State != ConnectionState.Open)
                    this.Connection.Open();
            }
        }

        public override CommandType CommandType
        {
            get { return base.CommandType; }
            set
            {
                base.CommandType = value;

                // Derivation waits for a procedure name. Setting CommandType and then CommandText,
                // or the other way round, ends in exactly one refresh, made by whichever setter
                // runs last.
                if (CommandType == CommandType.StoredProcedure &&
                    !string.IsNullOrEmpty(CommandText))
                {
                    Parameters.Refresh();
                }
            }
        }

        public bool Prepared { get; set; }

        public static implicit operator Command(DbCommand comm)
        {
            Command cmd = new Command();

            cmd.InternalCommand = comm;
            // The parameter collection is rebuilt around the given command, so comm must be a
            // SqlCommand or this cast throws.
            cmd._parameterCol = new ParameterCollection((SqlCommand)comm);

            return cmd;
        }
    }
}

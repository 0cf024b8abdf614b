/*
 * Base for provider-specific commands: it holds a DbCommand and the ADO-style connection it runs
 * on. CommandText and CommandType pass straight through to the DbCommand, and execution is handed
 * to the connection's Execute. A derived class must set the DbCommand, through the field or
 * InternalCommand, before any other member is used.
 */
using System.Data;
using System.Data.Common;

namespace MigrationSupport.DataLib
{
    /// <summary>
    /// An ADO-style command: wraps a provider command and runs it on an ADO-style connection.
    /// </summary>
    public abstract class Command<TConnection> where TConnection : class, IConnection
    {
        protected DbCommand _command;
        protected TConnection _connection;

        protected Command()
        {
        }

        public DbCommand InternalCommand
        {
            get { return _command; }
            set { _command = value; }
        }

        public virtual TConnection Connection
        {
            get { return _connection; }
            set
            {
                // Setting the wrapper also points the DbCommand at the wrapper's DbConnection, and
                // null clears both, so the two stay on the same connection.
                _connection = value;
                _command.Connection = value == null ? null : value.DbConnection;
            }
        }

        public virtual string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        public virtual CommandType CommandType
        {
            get { return _command.CommandType; }
            set { _command.CommandType = value; }
        }

        public DbParameter CreateParameter()
        {
            return _command.CreateParameter();
        }

        protected IRecordset Execute(DbCommand command, ref int recordsAffected, ExecuteOptionEnum options)
        {
            // Runs on _connection, so Connection must be set before this is called.
            return _connection.Execute(command, ref recordsAffected, options);
        }

        public static implicit operator DbCommand(Command<TConnection> command)
        {
            // Lets a command be passed where a DbCommand is expected; a null command throws
            // NullReferenceException here.
            return command.InternalCommand;
        }
    }
}

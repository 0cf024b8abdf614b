using System.Data;
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    public class ParameterCollection : ParameterCollection<SqlParameter>
    {
        private SqlCommand _command;

        public ParameterCollection(SqlCommand command)
            : base(command)
        {
            // save a reference to the command so we can get at its SqlParameterCollection
            _command = command;
        }

        public override void Refresh()
        {
            // can't refresh parameters if no connection
            if (_command.Connection == null)
                return;

            // the connection needs to be open to refresh parameter information
            if (_command.Connection.State == ConnectionState.Closed)
            {
                // DeriveParameters needs an open connection. A connection opened here stays open
                // afterwards.
                _command.Connection.Open();
            }

            // Replaces the command's parameters with those the server reports for the stored
            // procedure. The command must be of stored-procedure type.
            SqlCommandBuilder.DeriveParameters(_command);
        }
    }
}

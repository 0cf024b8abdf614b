/*
 * Holds ADO-style command settings next to a SqlCommand whose Parameters it exposes;
 * ExecuteNonQuery passes this object and CommandTimeout to the assigned Sql_Connection, and throws
 * when none is set.
 */
using System.Data;
using System.Data.SqlClient;

namespace MigrationSupport.ADO
{
  public class Command
  {
    public SqlCommand sql_cmd;

    Sql_Connection _conn = null;
    public CommandType CommandType;

    public SqlParameterCollection Parameters { get { return sql_cmd.Parameters; } }

    public int CommandTimeout = -1;
    public string CommandText = "";

    public Command()
    {
      sql_cmd = new SqlCommand();
    }

    public Sql_Connection Connection {
      get { return _conn; }
      set { _conn = value; }
    }

    public int ExecuteNonQuery()
    {
      if (Connection == null)
        throw new System.InvalidOperationException("No connection has been assigned");
      return Connection.ExecuteNonQuery(this, CommandTimeout);
    }
  }
}

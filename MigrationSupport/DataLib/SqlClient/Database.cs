/*
 * Opens a Recordset for a SQL query on a new SqlConnection built from ConnectionString on each
 * call, leaving the cursor, lock and execute options unspecified.
 */
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    public class Database
    {
        public string ConnectionString { get; set; }

        public Recordset OpenRecordset(string sql)
        {
            SqlConnection cnn = new SqlConnection(ConnectionString);
            Recordset rs = new Recordset();
            rs.Open(sql, cnn, CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockUnspecified, ExecuteOptionEnum.adOptionUnspecified);

            return rs;
        }
    }
}

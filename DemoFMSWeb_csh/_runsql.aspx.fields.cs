/*
 * Holds the run-SQL page's data-source string, connection, recordset and field, plus a Version
 * object.
 */
using MigrationSupport.DataLib.SqlClient;

namespace DemoFMSWeb_csh
{
    public partial class __runsql
    {
        protected string dsn;
        protected FMStocks_Bus.Version db = new FMStocks_Bus.Version();
        protected Connection conn = new Connection();
        protected Recordset rs;
        protected Field f;
    }
}

/*
 * Holds the SQL Server fields of a Recordset. Append converts an SqlDbType to a CLR type with
 * ToSystemType before passing it on, and each created field is bound to the recordset at its
 * ordinal.
 */
using System.Data;
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    public class Fields : Fields<Field, SqlDbType, Recordset>
    {
        internal Fields(Recordset recordset)
            : base(recordset) { }

        public override void Append(string name, SqlDbType dbType, int definedSize = -1, object val = null)
        {
            Append(name, dbType.ToSystemType(), definedSize, val);
        }

        protected override Field CreateField(int ordinal)
        {
            return new Field(Recordset, ordinal);
        }

        public void Update()
        {
        }
    }
}

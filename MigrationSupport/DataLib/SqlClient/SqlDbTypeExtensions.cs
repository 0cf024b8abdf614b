/*
 * Provides two helpers for the SQL Server layer. One is an extension that builds a fully described
 * SqlParameter from a Command. The other maps an SqlDbType to the CLR type used when fields are
 * appended, covering the classic SQL Server types and sending anything else to object.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    public static class SqlCommandExtensions
    {
        public static SqlParameter CreateParameter(this Command cmd, string name, SqlDbType type, ParameterDirection direction, int size, object value)
        {
            // For a Command instance, C# picks the instance method with the same signature over
            // this extension, and both build the parameter the same way.
            SqlParameter param = (SqlParameter)cmd.CreateParameter();
            param.ParameterName = name;
            param.SqlDbType = type;
            param.Direction = direction;
            param.Size = size;
            param.Value = value;

            return param;
        }
    }

    public static class SqlDbTypeExtensions
    {
        public static Type ToSystemType(this SqlDbType dbType)
        {
            // Several SQL types share one CLR type. For example, Money, SmallMoney and Decimal all
            // become decimal.
            switch (dbType)
            {
                case SqlDbType.BigInt:
                    return typeof(long);
                case SqlDbType.Binary:
                case SqlDbType.Image:
                // Timestamp values are eight-byte arrays, so they share the byte[] mapping.
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return typeof(byte[]);
                case SqlDbType.Bit:
                    return typeof(bool);
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                    return typeof(string);
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                    return typeof(DateTime);
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return typeof(decimal);
                case SqlDbType.Float:
                    return typeof(double);
                case SqlDbType.Int:
                    return typeof(int);
                case SqlDbType.Real:
                    return typeof(float);
                case SqlDbType.UniqueIdentifier:
                    return typeof(Guid);
                case SqlDbType.SmallInt:
                    return typeof(short);
                case SqlDbType.TinyInt:
                    return typeof(byte);
                case SqlDbType.Variant:
                // Variant and every unlisted type, including Date, DateTime2, DateTimeOffset, Time
                // and Xml, map to object. For example, Fields.Append with SqlDbType.Date appends
                // an object-typed field.
                default:
                    return typeof(object);
            }
        }
    }
}

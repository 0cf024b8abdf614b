/*
 * Represents one column of a SQL Server Recordset, taking its provider type from the recordset's
 * schema table row at the field's ordinal. GetValueOrDefault uses that type to replace a database
 * null with a CLR default for the column. Callers therefore get 0, false, an empty string or an
 * empty array instead of DBNull. Each field carries its own PropertyCollection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace MigrationSupport.DataLib.SqlClient
{
    public class Field : Field<SqlDbType, Recordset>
    {
        private PropertyCollection _properties;

        public Field()
            : base()
        {
            _properties = new PropertyCollection();
        }

        internal Field(Recordset recordset, int ordinal)
            : base(recordset, ordinal)
        {
            _properties = new PropertyCollection();
        }

        public override object GetValueOrDefault()
        {
            var val = Value;

            // Only DBNull values are replaced, and every other value passes through unchanged. For
            // example, a null Int column yields 0 and a null NVarChar column yields an empty
            // string.
            if (Convert.IsDBNull(val))
            {
                switch (ProviderDbType)
                {
                    case SqlDbType.BigInt:
                        return default(long);
                    case SqlDbType.Binary:
                    case SqlDbType.Image:
                    case SqlDbType.VarBinary:
                        return new byte[0];
                    case SqlDbType.Bit:
                        return default(bool);
                    case SqlDbType.Char:
                    case SqlDbType.NChar:
                    case SqlDbType.NText:
                    case SqlDbType.NVarChar:
                    case SqlDbType.Text:
                    case SqlDbType.VarChar:
                    case SqlDbType.Xml:
                        return string.Empty;
                    case SqlDbType.DateTime:
                    case SqlDbType.SmallDateTime:
                    case SqlDbType.Date:
                    case SqlDbType.DateTime2:
                        return default(DateTime);
                    case SqlDbType.DateTimeOffset:
                        return default(DateTimeOffset);
                    case SqlDbType.Decimal:
                    case SqlDbType.Money:
                    case SqlDbType.SmallMoney:
                        return default(decimal);
                    case SqlDbType.Float:
                        return default(double);
                    case SqlDbType.Int:
                        return default(int);
                    case SqlDbType.Real:
                        return default(float);
                    case SqlDbType.UniqueIdentifier:
                        return default(Guid);
                    case SqlDbType.SmallInt:
                        return default(short);
                    case SqlDbType.Timestamp:
                        // Timestamp gives an eight-byte zeroed array, matching the fixed size of
                        // that type.
                        return new byte[8];
                    case SqlDbType.TinyInt:
                        return default(byte);
                    case SqlDbType.Variant:
                        // Variant has no single default, so it gives null. Types not listed here,
                        // such as Time, fall out of the switch and return the DBNull itself.
                        return null;
                }
            }

            return val;
        }

        public override SqlDbType ProviderDbType
        {
            get
            {
                // Reads ProviderType from the schema row at this field's ordinal, with Variant as
                // the fallback passed to ToInt32OrDefault.
                return (SqlDbType)this.Recordset.SchemaTable.Rows[this.Ordinal][SchemaTableColumn.ProviderType].ToInt32OrDefault((int)SqlDbType.Variant);
            }
        }

        public void AppendChunk(object data)
        {
            /** PURPOSE: Transfers large binary or character data from a set of bytes or a series of 
                         calls to this (or the Update or UpdateBatch) CLASS_FUNCTION. **/

            Utils.NotImplemented("TODO: Implement AppendChunk", new object[] { "data", data });

            return;
        }

        public PropertyCollection Properties
        {
            get { return _properties; }
        }
    }
}

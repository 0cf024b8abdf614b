using System;
using System.Data;
using System.Data.Common;

namespace MigrationSupport.ADO
{
    /// <summary> Field Object </summary>
    public class Field
    {
        /// <summary> Owning recordset object </summary>
        private Recordset m_Recordset;
        private System.Data.DataColumn m_Datacolumn;
        private FieldProperties m_Properties;
        /// <summary> Cache the "AllowDBNull" so we don't do expensive schema lookup too often </summary>
        private bool m_AllowNulls;
        
        /// <summary> Create a new Field Object </summary>
        /// <param name="recordset"> The owning recordset </param>
        /// <param name="datacolumn"> The backing DataColumn on the recordset's DataTable </param>
        internal Field(Recordset recordset, System.Data.DataColumn datacolumn)
        {
            m_Recordset = recordset;
            m_Datacolumn = datacolumn;
            m_Properties = new FieldProperties(this);
            // Nullability is read once from the schema and cached. It defaults to true when there
            // is no schema table or no schema row for this column. Later schema changes are not
            // seen, and DataColumn.AllowDBNull is not consulted.
            m_AllowNulls = GetFromSchema(SchemaTableColumn.AllowDBNull, true).ToBool();
        }

        /// <summary> The owning recordset </summary>
        public Recordset Recordset
        {
            get { return m_Recordset; }
        }

        /// <summary> Get the field status </summary>
        /// <remarks>not used in PolyPM</remarks>
        public int Status
        {
            get { throw new NotImplementedException("Field Status is not used in PolyPM"); }
        }

        /// <summary> A bitmapped value that indicates characteristics of the Field object </summary>
        public int Attributes
        {
            // Double, Single and String are the only types reported without adFldFixed. Nullable
            // fields carry both nullable flags. The setter discards assignments.
            get
            {
                FieldAttributeEnum ret = 0;
                if (m_AllowNulls) ret |= FieldAttributeEnum.adFldIsNullable | FieldAttributeEnum.adFldMayBeNull;
                if (!m_Datacolumn.ReadOnly) ret |= FieldAttributeEnum.adFldUpdatable;
                switch (m_Datacolumn.DataType.ToStr())
                {
                case "System.Double" :
                case "System.Single" :
                case "System.String":
                    break;
                default:
                    ret |= FieldAttributeEnum.adFldFixed;
                    break;
                }
                return (int)ret;
            }
            set
            {
                // ignore
            }
        }

        /// <summary> The maximum length for a dynamic data </summary>
        public int DefinedSize
        {
            get { return m_Datacolumn.MaxLength; }
            set { m_Datacolumn.MaxLength = value; }
        }

        /// <summary> The actual length of a Field Object's value </summary>
        /// <remarks> Polypm declares CHAR and VARCHAR fields as having length 1024
        ///     and does lots of '.Fields[].ActualSize = value'.  However, it sometimes
        ///     then avoids making assignment {eg String.Trim('\0')} to keep same length  
        ///     Because of bit field type, can't do additional check of Fields[].Type() 
        ///     This is just a problem for rand() test fixtures
        /// </remarks>
        public int ActualSize
        {
            // Reads through Value, so it throws on a deleted or detached row. Strings report their
            // character count, not bytes. Only string, int, float and double have a size; DBNull
            // and every other type, such as short, long or DateTime, return -1.
            get 
            {
                object o = Value;
                if (o is System.DBNull) return -1;
                else if (o is string) return ((string)o).Length;
                else if (o is int) return 4;  
                else if (o is float) return 4;
                else if (o is double) return 8;
                else return -1;
            }
        }

        /// <summary> Get the Name of the Field </summary>
        public string Name
        {
            get { return m_Datacolumn.ColumnName; }
        }

        /// <summary> Get the .NET data type of the Field </summary>
        public System.Type DataType
        {
            get { return m_Datacolumn.DataType; }
        }

        /// <summary> Get and set the value of a field </summary>
        public object Value
        {
            get
            {
                // Deleted and Detached rows throw before the column is read.
                switch (m_Recordset.DataRow.RowState)
                {
                case System.Data.DataRowState.Detached:
                case System.Data.DataRowState.Deleted:
                    throw new System.InvalidOperationException("record has been deleted");
                }
                object ret = m_Recordset.DataRow[m_Datacolumn];
                return ret;
            }
            set
            {
                // A handler can veto the change; the assignment is then dropped silently and no
                // FieldChangeComplete is raised. The edit begins only after approval, and the
                // complete event fires only after the write succeeds. A rejected DBNull throws out
                // of SetValue with no complete event.
                if (!m_Recordset.RaiseWillChangeField(this)) return;
                m_Recordset.BeginEdit();
                SetValue(value);
                m_Recordset.RaiseFieldChangeComplete(this);
            }
        }

        /// <summary> Set the value of the field </summary>
        /// <param name="val"> The new value </param>
        internal void SetValue(object val)
        {
            // Skips the change events. Only DBNull is rejected, using the cached flag; a null
            // reference goes on to the row indexer as is.
            if (!m_AllowNulls && val is DBNull) throw new ArgumentException(string.Format("Field '{0}' does not allow null values", Name));
            
            m_Recordset.DataRow[m_Datacolumn] = val;
        }
        
        /// <summary> Get the precision of a numeric data type or 0 for all other types </summary>
        public byte Precision
        {
            get 
            {
                return (byte)GetFromSchema(SchemaTableColumn.NumericPrecision, (byte)0).ToInt();
            }
        }

        /// <summary> Get the scale of a numeric data type or 0 for all other types </summary>
        public byte NumericScale
        {
            get 
            {
                return (byte)GetFromSchema(SchemaTableColumn.NumericScale, (byte)0).ToInt();
            }
        }

        /// <summary> Returns the value that was in the field when the current record was last updated on disk </summary>
        public object OriginalValue
        {
            // A row with no Original version, such as a newly added one, makes the DataRow indexer
            // throw VersionNotFoundException.
            get { return m_Recordset.DataRow[m_Datacolumn, DataRowVersion.Original]; }
        }

        /// <summary> Returns the value contained in the Field at the data source </summary>
        public object UnderlyingValue
        {
            // Same as OriginalValue: it reads the row's Original version and makes no trip to the
            // data source.
            get { return m_Recordset.DataRow[m_Datacolumn, DataRowVersion.Original]; }
        }

        /// <summary> Gets a collection of recordset properties</summary>
        public MigrationSupport.ADO.FieldProperties Properties
        {
            get { return m_Properties; }
        }

        /// <summary> Debug use only </summary>
        public override string ToString()
        {
            // Reads Value, so it throws on a deleted row; a DBNull value prints as nothing after
            // the dash.
            return Name + " - " + Value.ToString();
        }

        /// <summary> Data type enum value used by TableAdapters, etc </summary>
        public System.Data.SqlDbType ProviderDbType
        {
            get
            {
                // The schema entry is turned into a string and parsed; a DBNull or other
                // non-numeric entry yields Variant.
                string sType = GetFromSchema(SchemaTableColumn.ProviderType, 23).ToString();
                int val = 0;
                if (Int32.TryParse(sType, out val)) return (System.Data.SqlDbType)val;
                else return System.Data.SqlDbType.Variant;
            }
        }

        /// <summary> Get value of column from the schema table </summary>
        /// <param name="schemaColumn"> The name of the schema column </param>
        /// <param name="defaultValue"> The default value to use </param>
        /// <returns> Value of current field from schema table </returns>
        internal object GetFromSchema(string schemaColumn, object defaultValue)
        {
            // The schema row is picked by column ordinal, so schema rows must be in the
            // DataTable's column order. The default applies only when there is no schema or no
            // schema row. A cell holding DBNull returns DBNull, not the default, and an unknown
            // schemaColumn throws ArgumentException.
            System.Data.DataTable tSchema = m_Recordset.SchemaTable;
            if (tSchema == null) return defaultValue;
            if (m_Datacolumn.Ordinal >= tSchema.Rows.Count) return defaultValue;
            return tSchema.Rows[m_Datacolumn.Ordinal][schemaColumn];
        }
    }

    /// <summary> Container for Field property values </summary>
    /// <remarks>
    ///   Used <c>Field.Properties</c> for Table, Column, Schmea, etc
    ///   info on the field.  
    /// </remarks>
    public class FieldProperties
    {
        private Field m_Field;

        /// <summary> Construct new Properties collection object </summary>
        /// <param name="field"> Field associated with the properties </param>
        internal FieldProperties(Field field)
        {
            m_Field = field;
        }

        /// <summary> Get a Field property </summary>
        /// <param name="propertyName"> Case insensitive property name </param>
        /// <returns> The underlying property value </returns>
        /// <exception cref="ArgumentException"> thrown for invalid property name </exception>
        public object this[string propertyName]
        {
            get 
            {
                // propertyName must not be null. BaseCatalogName comes from the recordset's
                // properties, not the schema table.
                switch (propertyName.ToLower())
                {
                case "basecolumnname":
                    return m_Field.GetFromSchema(SchemaTableColumn.BaseColumnName, "");
                case "basetablename":
                    return m_Field.GetFromSchema(SchemaTableColumn.BaseTableName, "");
                case "basecatalogname":
                    return m_Field.Recordset.Properties["BaseCatalogName"];
                case "baseschemaname":
                    return m_Field.GetFromSchema(SchemaTableColumn.BaseSchemaName, "");
                case "keycolumn":
                    return m_Field.GetFromSchema(SchemaTableColumn.IsKey, false);
                case "isautoincrement":
                    return m_Field.GetFromSchema("IsAutoIncrement", false);
                }

                throw new ArgumentException("Invalid Field Property \"" + propertyName + "\"");
            }
        }

        /// <summary> Get a Field property </summary>
        /// <param name="propertyIndex"> Index of properties from S2K Field Props doc </param>
        /// <returns> The underlying property value </returns>
        /// <exception cref="ArgumentException"> thrown for invalid property index </exception>
        public object this[int propertyIndex]
        {
            get 
            {
                // Indices follow the order of the name-based indexer above; keep the two in step.
                switch (propertyIndex)
                {
                case 0 : // "basecolumnname":
                    return m_Field.GetFromSchema(SchemaTableColumn.BaseColumnName, "");
                case 1 : // "basetablename":
                    return m_Field.GetFromSchema(SchemaTableColumn.BaseTableName, "");
                case 2 : // "basecatalogname":
                    return m_Field.Recordset.Properties["BaseCatalogName"];
                 case 3 : // "baseschemaname":
                    return m_Field.GetFromSchema(SchemaTableColumn.BaseSchemaName, "");
                 case 4 : // "keycolumn":
                    return m_Field.GetFromSchema(SchemaTableColumn.IsKey, false);
                 case 5 : // "IsAutoIncrement":
                     return m_Field.GetFromSchema("IsAutoIncrement", false);
                 default:
                    throw new ArgumentException("Invalid Property Index " + propertyIndex);
                }
            }
        }
    }    
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace MigrationSupport.ADO
{
    /// <summary> Collection contains all the fields for the recordset </summary>
    public class Fields
    {
        private Recordset m_Recordset;

        /// <summary>  the internal list of fields in the collection </summary>
        private List<Field> m_Fields = new List<Field>();

        internal Fields(Recordset recordset)
        {
            m_Recordset = recordset;
        }

        /// <summary> Recompute the collection field objects </summary>
        internal void RecomputeFieldList()
        {
            // Cleared first so each rebuild reflects the table's current columns without
            // duplicates.
            m_Fields.Clear();
            foreach (System.Data.DataColumn dc in m_Recordset.Table.Columns)
            {
                // The "$$Index$$" column never becomes a Field. The string indexers use a column's
                // table ordinal as a position in this list, so they match only while that column,
                // if present, comes after every other column.
                if (dc.ColumnName != "$$Index$$") m_Fields.Add(new Field(m_Recordset, dc));
            }
        }

        /// <summary> Append a Sql field to a Fields collection </summary>
        /// <remarks>Attributes are adFldUpdatable + adFldIsNullable </remarks>
        /// <param name="name"> Name of item to append </param>
        /// <param name="dbType"> Type code for item to append </param>
        /// <param name="definedSize"> Size (in bytes) of item to append </param>
        /// <param name="val">New field</param>
        public void Append(string name, System.Data.SqlDbType dbType, int definedSize = -1, object val = null)
        {
            // Fields added through this overload are always marked updatable and nullable.
            Append(name, dbType.ToSystemType(), definedSize, FieldAttributeEnum.adFldUpdatable | FieldAttributeEnum.adFldIsNullable, val);
        }
        /// <summary> Append a field to a Fields collection </summary>
        /// <param name="name"> Name of item to append </param>
        /// <param name="type"> Name DataType of item </param>
        /// <param name="Attrib"> FieldAttributeEnum enum value</param>
        public void Append(string name, Type type, FieldAttributeEnum Attrib)
        {
            Append(name, type, 0, Attrib, null);
        }

        public void Append(string name, Type type, int definedSize, object fieldValue = null)
        {
            // With no attribute flags, AllowDBNull keeps the DataColumn default, which allows
            // nulls.
            Append(name, type, definedSize, 0, fieldValue);
        }
        public void Append(string name, Type type, int definedSize, FieldAttributeEnum attrib, object fieldValue = null )
        {
            // Columns can only be added while the recordset is closed. Open with no source then
            // opens on the columns built here.
            if (!m_Recordset.IsClosed) throw new Exception("Cannot call Append once recordset has been opened");

            System.Data.DataColumn newField = new System.Data.DataColumn(name, type);
            // MaxLength is set only for strings with a positive size. The default of -1 and all
            // non-string types leave it unlimited.
            if ((definedSize > 0) && (type == typeof(string))) newField.MaxLength = definedSize;
            
            // This flag can only turn nulls on. It never sets AllowDBNull to false.
            if ((attrib & FieldAttributeEnum.adFldIsNullable) != 0) newField.AllowDBNull = true;
            
            // Not completely understood but needs to be false for record update to remain a viable option
            newField.ReadOnly = false;
            
            // The column and its Field are appended together, so the list position equals the
            // table ordinal.
            m_Recordset.Table.Columns.Add(newField);
            m_Fields.Add(new Field(m_Recordset, newField));
        }

        /// <summary> Updates the data in the Fields collection </summary>
        /// <remarks>not used in PolyPM</remarks>
        public void Update()
        {
            throw new NotImplementedException("Not used in PolyPM");
        }

        /// <summary> Deletes an object from a collection </summary>
        /// <param name="index">Ordinal number of the object</param>
        public void Delete(int index)
        {
            // The index is a position in both this list and the table's columns. An out-of-range
            // index throws from List.RemoveAt before the table is touched.
            m_Fields.RemoveAt(index);
            m_Recordset.Table.Columns.RemoveAt(index);
        }

        /// <summary>the number of items in a collection</summary>
        public int Count
        {
            get { return m_Fields.Count; }
        }

        /// <summary> Retrieve an item in a collection by its name </summary>
        /// <param name="name"> Name to find </param>
        public Field this[string name]
        {
            // An unknown name makes the column lookup return null, so this throws
            // NullReferenceException rather than ArgumentException.
            get { return m_Fields[m_Recordset.Table.Columns[name].Ordinal]; }
        }

        /// <summary> Retrieve an item in a collection by its name or ordinal position </summary>
        /// <param name="key"> The string name or ordinal value to find </param>
        public Field this[object key]
        {
            get 
            {
                // A name or an int both go through the table's column ordinal. Any other key type
                // throws ArgumentException, and a null key throws on key.ToString().
                if (key is string) return m_Fields[m_Recordset.Table.Columns[(string)key].Ordinal];
                if (key is int) return m_Fields[m_Recordset.Table.Columns[(int)key].Ordinal];
                throw new ArgumentException (string.Format("field '{0}' not found", key.ToString()));
            }
        }

        public Boolean FieldExists(string sName)
        {
            // This checks the table's columns, so it also returns true for "$$Index$$", which has
            // no Field.
            return m_Recordset.DataTable.Columns.Contains(sName);
        }

        /// <summary> Retrieve an item in a collection by its ordinal position, queried by array get property </summary>
        /// <param name="Index"> Ordinal value to find </param>
        public Field this[int Index]
        {
            get { return m_Fields[Index]; }
        }

        /// <summary> Enumerator access.
        ///   Allows looping constructs like foreach (Field field in fields) { &lt;Name&gt; == field.Name; &lt;Value&gt; == field.Value; }
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // The enumerator is non-generic, so foreach yields object items that need a cast to
            // Field.
            return m_Fields.GetEnumerator();
        }
    }
}

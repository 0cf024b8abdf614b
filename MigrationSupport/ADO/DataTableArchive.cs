/*
 * Packs a DataTable into a SerializationInfo as named entries and rebuilds it from one. The
 * entries are a version tag, the table name, the primary key column names, one array per column
 * property, the row count and per-column value arrays. Non-null values of a column are stored as a
 * typed array under cv_ plus the column name, and runs of nulls as row offsets under co_. The
 * offset element type (byte, UInt16 or int) follows from the column and row counts. The loader
 * reads columns before the primary key and must derive the same offset type from the stored counts
 * so the co_ arrays are read as the type they were written as.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;

namespace MigrationSupport.ADO {

  [Serializable]
  internal class DataTableArchive : ISerializable {
    private DataTable m_table;  // for use by serialize
    private const string Version = "1.0";
    private SerializationInfo m_info = null; // for use by deserialize
    private BinaryFormatter m_formatterOut = new BinaryFormatter();
    private int m_colCount = 0;
    private int m_rowCount = 0;
    List<byte[]> m_DebugData = new List<byte[]>();
    /// <summary>
    /// A missing cv_ or co_ entry means all nulls or no nulls, and must be checked here first
    /// because reading an absent name from SerializationInfo throws.
    /// </summary>
    Dictionary<string, int> m_ArchiveNames = null; // list of names in archive, for deserialization of null values

    /// <summary>
    /// These counts decide the offset type during serialization, while RowCount is written from the
    /// live table, so the table's shape should not change before GetObjectData runs.
    /// </summary>
    public DataTableArchive(DataTable table) {
      m_table = table;
      m_colCount = m_table.Columns.Count;
      m_rowCount = m_table.Rows.Count;
    }

    #region ISerializable Members

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    protected DataTableArchive(SerializationInfo info, StreamingContext context) {
      try {
        m_info = info;
        string version = m_info.GetString("$DataTableArchive$");
        if (version != Version)
          throw new InvalidDataException(string.Format("Archive version {0} not equal to {1}", version, Version));
        m_table = new DataTable();
        m_table.TableName = m_info.GetString("TableName");
        LoadColumns();
        LoadPrimaryKey();
        m_rowCount = m_info.GetInt32("RowCount");
        // Mirrors SerializeRowValues(DataColumn): byte when both counts fit in 255, UInt16 when
        // the rows fit in 65535, otherwise int.
        if (m_colCount <= 255 && m_rowCount <= 255)
          LoadRowValues<byte>();
        else if (m_rowCount <= UInt16.MaxValue)
          this.LoadRowValues<UInt16>();
        else
          this.LoadRowValues<int>();
      }
      catch (Exception e) {
        throw new InvalidDataException("Invalid data table archive data: " + e.Message);
      }
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
      m_info = info;
      // Entries are looked up by name, so write order is free; only the read order in the
      // deserializing constructor matters.
      Serialize("$DataTableArchive$", Version);
      Serialize("TableName", m_table.TableName);
      SerializePrimaryKey();
      SerializeColumns();
      Serialize("RowCount", m_table.Rows.Count);
      if (m_colCount <= 255)
        SerializeRowValues<byte>();
      else
        this.SerializeRowValues<UInt16>();
    }

    #endregion

    public DataTable Table {
      get { return m_table; }
    }

    private void SerializeRowValues<L>() {
      foreach (DataColumn col in m_table.Columns) {
        switch (col.DataType.Name) {
          case "Boolean":
            SerializeRowValues<bool>(col);
            break;
          case "DateTime":
            SerializeRowValues<DateTime>(col);
            break;
          case "Byte":
            SerializeRowValues<byte>(col);
            break;
          case "Int16":
            SerializeRowValues<Int16>(col);
            break;
          case "Int32":
            SerializeRowValues<int>(col);
            break;
          case "Double":
            SerializeRowValues<double>(col);
            break;
          case "String":
            SerializeRowValues<string>(col);
            break;
          default:
            SerializeRowValues<object>(col);
            break;
        }
      }
    }

    /// <summary>
    /// Reads every column into an object array first, then builds the rows, so each row is added
    /// with all its values in place. A column without a cv_ entry was entirely null and shares one
    /// DBNull-filled array with any other such column.
    /// </summary>
    private void LoadRowValues<L>() {
      // check column properties
      m_ArchiveNames = new Dictionary<string, int>();
      foreach (SerializationEntry entry in m_info) {
        m_ArchiveNames.Add(entry.Name, 1);
      }
      // read columns
      int col_i = 0;
      object[][] allColumns = new object[m_colCount][];
      object[] allNulls = null;
      foreach (DataColumn col in m_table.Columns) {
        if (!m_ArchiveNames.ContainsKey("cv_" + col.ColumnName)) {
          // create nulls here
          if (allNulls == null) {
            allNulls = new object[m_rowCount];
            for (int i = 0; i < m_rowCount; i++)
              allNulls[i] = DBNull.Value;
          }
          allColumns[col_i++] = allNulls;
        }
        else {
          switch (col.DataType.Name) {
            case "Boolean":
              allColumns[col_i++] = this.GetRowValues<bool, L>(col);
              break;
            case "DateTime":
              allColumns[col_i++] = this.GetRowValues<System.DateTime, L>(col);
              break;
            case "Byte":
              allColumns[col_i++] = this.GetRowValues<byte, L>(col);
              break;
            case "Int16":
              allColumns[col_i++] = this.GetRowValues<Int16, L>(col);
              break;
            case "Int32":
              allColumns[col_i++] = this.GetRowValues<int, L>(col);
              break;
            case "Double":
              allColumns[col_i++] = this.GetRowValues<double, L>(col);
              break;
            case "String":
              allColumns[col_i++] = this.GetRowValues<string, L>(col);
              break;
            default:
              allColumns[col_i++] = this.GetRowValues<object, L>(col);
              break;
          }
        }
      }
      // fill tables from columns
      for (int row_i = 0; row_i < m_rowCount; row_i++) {
        // NewRow followed by Rows.Add leaves these rows in the Added state in the rebuilt table.
        DataRow row = m_table.NewRow();
        for (col_i = 0; col_i < m_colCount; col_i++)
          row[col_i] = allColumns[col_i][row_i];
        m_table.Rows.Add(row);
      }
    }

    // internal stuff

    // get row values from an archive

    private object[] GetRowValues<T, L>(DataColumn col) {
      // Offsets alternate: each even entry is where a null run starts and the next odd entry is
      // where non-nulls resume; a missing final odd entry means nulls to the end. Example: rows 5,
      // null, null, 7, null are stored as values [5,7] and offsets [1,3,4], so row 0 gets 5, rows
      // 1 and 2 are null, row 3 gets 7 and row 4 is null.
      T[] value_list = (T[])m_info.GetValue("cv_" + col.ColumnName, typeof(T[]));
      // No co_ entry means the column had no nulls, so the values map row for row.
      if (!m_ArchiveNames.ContainsKey("co_" + col.ColumnName)) {
        // no nulls.
        return Array.ConvertAll<T, object>(value_list, x => x);
      }
      else {
        // insert nulls (i.e. DBNull.Value)
        IEnumerator<T> enumerator = ((IEnumerable<T>)value_list).GetEnumerator();
        // for each null series, insert values from here to series start
        L[] index = (L[])m_info.GetValue("co_" + col.ColumnName, typeof(L[]));
        object[] values = new object[m_rowCount];
        int row_i = 0;
        int nextSectionStart = 0;
        for (int chunk_i = 0; chunk_i < index.Length; chunk_i += 2) {
          // a set of non-nulls
          nextSectionStart = index[chunk_i].Cast<int>();
          while (row_i < nextSectionStart) {
            enumerator.MoveNext();
            values[row_i++] = enumerator.Current;
          }
          // a set of nulls
          nextSectionStart = chunk_i + 1 < index.Length ? index[chunk_i + 1].Cast<int>() : m_rowCount;
          while (row_i < nextSectionStart) {
            values[row_i++] = DBNull.Value;
          }
        }
        // fill in any remaining values
        while (row_i < m_rowCount) {
          enumerator.MoveNext();
          values[row_i++] = enumerator.Current;
        }
        return values;
      }
    }

    // serialization methods

    private void SerializeRowValues<T>(DataColumn col) {
      // Offsets are row numbers, so the type only has to hold the row count; the test is the same
      // one the loader uses, so both sides agree on the array type.
      if (m_colCount <= 255 && m_rowCount <= 255)     // null offsets are row numbers
        this.SerializeRowValuesAndNulls<T, byte>(col);
      else if (m_rowCount <= UInt16.MaxValue)
        this.SerializeRowValuesAndNulls<T, UInt16>(col);
      else
        this.SerializeRowValuesAndNulls<T, int>(col);
    }

    private void SerializeRowValuesNoNulls<T>(DataColumn col) {
      T[] colValues = new T[m_rowCount];
      int row_i = 0;
      foreach (DataRow row in m_table.Rows)
        colValues[row_i++] = (T)(row[col]);
      Serialize("c_" + col.ColumnName, colValues);
    }

    // store in two series, allow compression to handle excess key characters:
    // non-null value series and null-position series
    private void SerializeRowValuesAndNulls<T, L>(DataColumn col) {
      List<T> notnull = new List<T>();
      List<L> nullOffset = new List<L>();
      IEnumerator<DataRow> enumerator = (IEnumerator<DataRow>)m_table.Rows.GetEnumerator();
      int row_i = 0;
      while (enumerator.MoveNext()) {
        object obj = enumerator.Current[col];
        if (obj == System.DBNull.Value) {
          // find current segment of nulls
          nullOffset.Add(row_i.Cast<L>());
          // skip until meet another non-null
          while (enumerator.MoveNext()) {
            row_i++;
            obj = enumerator.Current[col];
            if (obj != System.DBNull.Value) {
              nullOffset.Add(row_i.Cast<L>());
              notnull.Add((T)obj);
              break;
            }
          }
        }
        else {
          notnull.Add((T)obj);
        }
        // The inner loop already left row_i on the row it stopped at, so this step moves past it;
        // a null run reaching the end gets no closing offset.
        row_i++;
      }
      if (nullOffset.Count > 0) Serialize("co_" + col.ColumnName, nullOffset.ToArray());
      if (notnull.Count > 0) Serialize("cv_" + col.ColumnName, notnull.ToArray());
    }

    /// <summary>
    /// Each property becomes a separate array indexed by column position; DataType is stored as
    /// type-name text and resolved with Type.GetType when loading.
    /// </summary>
    private void SerializeColumns() {
      DataColumnCollection columns = m_table.Columns;
      Serialize("ColumnName", columns.Cast<DataColumn>().Select(col => col.ColumnName).ToArray());
      Serialize("AllowDBNull", columns.Cast<DataColumn>().Select(col => col.AllowDBNull).ToArray());
      Serialize("AutoIncrement", columns.Cast<DataColumn>().Select(col => col.AutoIncrement).ToArray());
      Serialize("AutoIncrementSeed", columns.Cast<DataColumn>().Select(col => col.AutoIncrementSeed).ToArray());
      Serialize("AutoIncrementStep", columns.Cast<DataColumn>().Select(col => col.AutoIncrementStep).ToArray());
      Serialize("Caption", columns.Cast<DataColumn>().Select(col => col.Caption).ToArray());
      Serialize("DataType", columns.Cast<DataColumn>().Select(col => col.DataType.ToString()).ToArray());
      Serialize("DateTimeMode", columns.Cast<DataColumn>().Select(col => col.DateTimeMode).ToArray());
      Serialize("DefaultValue", columns.Cast<DataColumn>().Select(col => col.DefaultValue).ToArray());
      Serialize("Expression", columns.Cast<DataColumn>().Select(col => col.Expression).ToArray());
      Serialize("MaxLength", columns.Cast<DataColumn>().Select(col => col.MaxLength).ToArray());
      Serialize("ReadOnly", columns.Cast<DataColumn>().Select(col => col.ReadOnly).ToArray());
      Serialize("Unique", columns.Cast<DataColumn>().Select(col => col.Unique).ToArray());
    }

    private void LoadColumns() {
      string[] colName = (string[])m_info.GetValue("ColumnName", typeof(string[]));
      bool[] colAllowDBNull = (bool[])m_info.GetValue("AllowDBNull", typeof(bool[]));
      bool[] colAutoIncrement = (bool[])m_info.GetValue("AutoIncrement", typeof(bool[]));
      long[] colAutoIncrementSeed = (long[])m_info.GetValue("AutoIncrementSeed", typeof(long[]));
      long[] colAutoIncrementStep = (long[])m_info.GetValue("AutoIncrementStep", typeof(long[]));
      string[] colCaption = (string[])m_info.GetValue("Caption", typeof(string[]));
      string[] colDataType = (string[])m_info.GetValue("DataType", typeof(string[]));
      DataSetDateTime[] colDateTimeMode = (DataSetDateTime[])m_info.GetValue("DateTimeMode", typeof(DataSetDateTime[]));
      object[] colDefaultValue = (object[])m_info.GetValue("DefaultValue", typeof(object[]));
      string[] colExpression = (string[])m_info.GetValue("Expression", typeof(string[]));
      int[] colMaxLength = (int[])m_info.GetValue("MaxLength", typeof(int[]));
      bool[] colReadOnly = (bool[])m_info.GetValue("ReadOnly", typeof(bool[]));
      bool[] colUnique = (bool[])m_info.GetValue("Unique", typeof(bool[]));
      // The column count comes from the name array, and every other property array is read with
      // the same index.
      m_colCount = colName.Length;
      for (int col_i = 0; col_i < m_colCount; col_i++) {
        DataColumn col = new DataColumn();
        col.ColumnName = colName[col_i];
        col.AllowDBNull = colAllowDBNull[col_i];
        col.AutoIncrement = colAutoIncrement[col_i];
        col.AutoIncrementSeed = colAutoIncrementSeed[col_i];
        col.AutoIncrementStep = colAutoIncrementStep[col_i];
        col.Caption = colCaption[col_i];
        col.DataType = Type.GetType(colDataType[col_i]);
        col.DateTimeMode = colDateTimeMode[col_i];
        // Only non-null defaults are assigned; otherwise the new DataColumn keeps its own default.
        if (colDefaultValue[col_i] != null)
          col.DefaultValue = colDefaultValue[col_i];
        col.Expression = colExpression[col_i];
        col.MaxLength = colMaxLength[col_i];
        col.ReadOnly = colReadOnly[col_i];
        col.Unique = colUnique[col_i];
        m_table.Columns.Add(col);
      }
    }

    private void SerializePrimaryKey() {
      List<string> pkcol = new List<string>();
      // A table without key columns stores an empty name array, which restores as an empty primary
      // key.
      if (m_table.PrimaryKey != null) {
        foreach (DataColumn col in m_table.PrimaryKey)
          pkcol.Add(col.ColumnName);
      }
      Serialize("PrimaryKey", pkcol.ToArray());
    }

    private void LoadPrimaryKey() {
      string[] pkcol = (string[])m_info.GetValue("PrimaryKey", typeof(string[]));
      // Names resolve against columns already loaded, so LoadColumns must run first.
      m_table.PrimaryKey = pkcol.Select(c => m_table.Columns[c]).ToArray();
    }

    private void Serialize(string name, object obj) {
      m_info.AddValue(name, obj);
    }
  }
}

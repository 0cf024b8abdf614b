/*
 * Turns the pending changes of a Recordset's DataTable into SQL text for the single base table
 * whose name equals the DataTable's TableName, so that recordsets built from joined queries can be
 * written back. Each public entry point first rebuilds the key columns from the schema table. Each
 * row is then routed by RowState to an Insert, Update or Delete builder, which appends to a shared
 * command list that is returned joined by newlines. Inserts also queue Select statements tagged
 * with a $Bookmark$ row index, and SetInsertedRowValues later uses that index and the column map
 * to copy server-generated values back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace MigrationSupport.ADO {

  // batch updates recorsets backed by queries with joins

  internal class BatchUpdater {

    private Recordset m_Recordset;
    private DataTable m_DataTable;
    private DataTable m_SchemaTable;
    private string m_TableName;
    private List<string> m_Command = new List<string>();
    private int m_InsertCount = 0;
    private int m_AffectedRecords = 0;
    /// <summary>
    /// Parallel lists filled by PrepareWhereExpression: entry i of the ordinals is the DataTable
    /// column whose value is compared with entry i of the bracketed [table].[column] expressions.
    /// </summary>
    private List<int> m_KeyOrdinal = new List<int>();
    private List<string> m_KeyExpression = new List<string>();
    /// <summary>
    /// Filled only while insert commands are built, so SetInsertedRowValues must run on the same
    /// instance after them.
    /// </summary>
    private Dictionary<string, int> m_BaseColumnMap = new Dictionary<string, int>();  // <viewColumnName, baseTableColumnIndex>

    internal BatchUpdater(Recordset recordset) {
      m_Recordset = recordset;
      m_DataTable = recordset.DataTable;
      m_SchemaTable = recordset.SchemaTable;
      m_TableName = m_DataTable.TableName;
    }

    internal int InsertCount { get { return m_InsertCount; } }

    internal int AffectedRecords { get { return m_AffectedRecords; } }

    /// <summary>
    /// Switches the recordset filter to pending records so only Added, Modified and Deleted rows
    /// are visited, then restores the caller's filter; an empty recordset returns an empty string
    /// before the filter is touched.
    /// </summary>
    internal string UpdateBatch() {
      m_InsertCount = 0;
      m_AffectedRecords = 0;
      CheckUpdatable();
      if (m_Recordset.RecordCount <= 0)
        return "";
      object filter = m_Recordset.Filter;
      m_Recordset.Filter = FilterType.adFilterPendingRecords;
      while (!m_Recordset.EOF) {
        UpdateRow(m_Recordset.DataRow);
        m_Recordset.MoveNext();
      }
      m_Recordset.Filter = filter;
      return string.Join("\n", m_Command);
    }

    internal string UpdateCurrentRecord() {
      CheckUpdatable();
      DataRow row = m_Recordset.DataRow;
      UpdateRow(row);
      return string.Join("\n", m_Command);
    }

    /// <summary>
    /// Each returned table comes from one queued Select: column 0 is the row index written as
    /// $Bookmark$, and the remaining columns are base-column names looked up in m_BaseColumnMap. A
    /// null dataset is ignored.
    /// </summary>
    internal void SetInsertedRowValues(DataSet returnDataset) {

      // update source datatable with autoincremented primary key

      if (returnDataset == null)
        return;
      foreach (DataTable table in returnDataset.Tables) {
        foreach (DataRow row in table.Rows) {
          int bookmark = row[0].ToInt();
          DataRow mainRow = m_Recordset.DataTable.Rows[bookmark];
          for (int colIndex = 1; colIndex < table.Columns.Count; colIndex++) {
            // find target column from name, via base column map
            DataColumn fromColumn = table.Columns[colIndex];
            DataColumn toColumn = m_Recordset.DataTable.Columns[m_BaseColumnMap[fromColumn.ColumnName]];
            // Auto-increment columns are read-only in the table, so the flag is lifted just long
            // enough to store the server's value.
            if (toColumn.AutoIncrement) {
              toColumn.ReadOnly = false;
              mainRow[toColumn] = row[fromColumn];
              toColumn.ReadOnly = true;
            }
            else {
              mainRow[toColumn] = row[fromColumn];
            }
          }
        }
      }
    }

    private void UpdateRow(DataRow row) {
      switch (row.RowState) {
        case DataRowState.Added:
          AddInsertCommand(row);
          break;
        case DataRowState.Modified:
          AddUpdateCommand(row);
          break;
        case DataRowState.Deleted:
          AddDeleteCommand(row);
          break;
        case DataRowState.Unchanged:
          // do nothing
          break;
        // A detached row cannot be written, so it aborts the batch.
        case DataRowState.Detached:
          throw new InvalidOperationException("");
      }
    }

    /// <summary>
    /// Runs before any command is built so that the key ordinals match the current schema and
    /// primary key.
    /// </summary>
    private void CheckUpdatable() {
      if (m_SchemaTable == null)
        throw new InvalidOperationException("Cannot update recordset because schema table is not available");
      if (m_TableName == "")
        throw new InvalidOperationException("Cannot update recordset because no key fields are specified");
      PrepareWhereExpression();
    }

    /// <summary>
    /// Base-table columns fall into groups: auto-increment columns are left out and read back;
    /// writable columns holding a value are inserted; writable null columns that disallow nulls are
    /// left out so the server default applies, and are read back; read-only columns are skipped.
    /// Example: Id auto-increment, Name 'abc', Created null and not nullable, row index 3 gives
    /// Insert Into [T]([Name]) Values('abc') plus Select 3 As [$Bookmark$], [Id], [Created] From
    /// [T] Where [T].[Id] = SCOPE_IDENTITY().
    /// </summary>
    private void AddInsertCommand(DataRow row) {
      List<string> columnNames = new List<string>();
      List<string> columnValues = new List<string>();

      // the next two are for fetching auto incremented column values
      List<string> autoColumnNames = new List<string>();
      List<int> autoColumnOrdinal = new List<int>();

      string autoIncrColumn = "";
      // base view table only
      string filter = "BaseTableName='" + m_TableName + "'";
      foreach (DataRow schemaRow in m_Recordset.SchemaTable.Select(filter)) {
        int colIndex = schemaRow["ColumnOrdinal"].ToInt();
        string colName = schemaRow["ColumnName"].ToString();
        if (schemaRow["IsAutoIncrement"].ToBool()) {
          autoIncrColumn = colName; // there should be at most one
          autoColumnNames.Add(colName);
          autoColumnOrdinal.Add(colIndex);
          m_BaseColumnMap[colName] = colIndex;
        }
        else if (!schemaRow["IsReadOnly"].ToBool()) {  // not autoincr, not readonly
          if (!row.IsNull(colIndex)) {
            columnNames.Add(colName);
            columnValues.Add(SqlValue(row[colIndex]));
          }
          else if (!schemaRow["AllowDBNull"].ToBool()) {
            autoColumnNames.Add(colName);
            autoColumnOrdinal.Add(colIndex);
            m_BaseColumnMap[colName] = colIndex;
          }
        }
      }
      string cmd = "Insert Into [" + m_TableName + "]";
      if (columnNames.Count > 0) {
        cmd += "([" + string.Join("], [", columnNames) + "])";
        cmd += " Values(" + string.Join(",", columnValues) + ")";
      }
      else
        cmd += " Default Values";
      m_Command.Add(cmd);
      m_AffectedRecords++;

      if (autoColumnNames.Count > 0) {
        // There may be more than one column to return, e.g. an autoincrement column
        // plus a SqlTimestamp field.

        string where = "";
        // The identity column locates the new row; without one the row's own key values are used,
        // and with neither no read-back is queued.
        if (autoIncrColumn != "") 
          where = string.Format(" Where [{0}].[{1}] = SCOPE_IDENTITY()", m_TableName, autoIncrColumn);
        else if (m_KeyOrdinal.Count > 0)
          where = GetWhereExpression(row);
        // The 0-based row index is embedded so the result can be matched back to this DataRow; a
        // row not in the table gets no read-back.
        int bookmark = m_Recordset.DataTable.Rows.IndexOf(row);
        if (where != "" && bookmark >= 0) {
          string select = "Select " + bookmark.ToString() + " As [$Bookmark$], [" + string.Join("], [", autoColumnNames) +
            "] From [" + m_TableName + "]";
          m_Command.Add(select + where);
          m_InsertCount++;
        }
      }
    }

    private void AddUpdateCommand(DataRow row) {
      List<string> pairList = new List<string>();
      // base view table only
      string filter = "BaseTableName='" + m_TableName + "'";
      foreach (DataRow schemaRow in m_Recordset.SchemaTable.Select(filter)) {
        int colIndex = schemaRow["ColumnOrdinal"].ToInt();
        if (FieldChanged(row, colIndex) && !schemaRow["IsAutoIncrement"].ToBool() && !schemaRow["IsReadOnly"].ToBool())
          pairList.Add("[" + schemaRow["ColumnName"].ToString() + "]=" + SqlValue(row[colIndex]));
      }
      // A Modified row with no changed writable base-table column yields no statement and is not
      // counted.
      if (pairList.Count <= 0)
        return;
      string cmd = "Update [" + m_TableName + "] Set " + string.Join(", ", pairList);
      cmd += GetWhereExpression(row);
      m_Command.Add(cmd);
      m_AffectedRecords++;
    }

    private void AddDeleteCommand(DataRow row) {
      // The deleted-records lookup is keyed by 1-based position; a delete is emitted only when an
      // entry exists and is true.
      int bookmark = 1 + m_DataTable.Rows.IndexOf(row);
      bool allow = false;
      if (!m_Recordset.m_DeletedRecords.TryGetValue(bookmark, out allow))
        return;
      if (!allow)
        return;
      m_Command.Add("Delete From [" + m_TableName + "]" + GetWhereExpression(row));
      m_AffectedRecords++;
    }

    private string GetWhereExpression(DataRow row) {
      if (!(m_KeyOrdinal.Count > 0))
        throw new InvalidOperationException("Cannot update or delete a record with no key fields");
      List<string> conditions = new List<string>();
      for (int i = 0; i < m_KeyOrdinal.Count; i++) {
        // The Original version is preferred so a row whose key was edited, or a Deleted row that
        // only keeps its original values, is still found by the key it has in the database.
        object value = row[m_KeyOrdinal[i], row.HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : DataRowVersion.Current];
        if (value is DBNull)
          conditions.Add(m_KeyExpression[i] + " is null");
        else
          conditions.Add(m_KeyExpression[i] + " = " + SqlValue(value));
      }
      // Example: keys Id=5 and Code null give a newline, then Where [T].[Id] = 5 And [T].[Code] is
      // null.
      return "\n  Where " + string.Join(" And ", conditions);
    }

    /// <summary>
    /// int and double are unquoted in invariant culture, DateTime is quoted in sortable format, and
    /// everything else is quoted with quotes doubled, so it's becomes 'it''s'.
    /// </summary>
    private string SqlValue(object dbValue) {
      Type type = dbValue.GetType();
      if (dbValue is DBNull)
        return "null";
      else if (dbValue is int || dbValue is double)
        return Convert.ToString(dbValue, System.Globalization.CultureInfo.InvariantCulture);
      else if (dbValue is DateTime)
        return "'" + ((DateTime)dbValue).ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "'";
      else
        return "'" + Convert.ToString(dbValue, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
    }

    private void PrepareWhereExpression() {
      DataView keyView = ChooseKeyColumns();
      m_KeyOrdinal.Clear();
      m_KeyExpression.Clear();
      foreach (DataRowView drv in keyView) {
        m_KeyOrdinal.Add(drv["ColumnOrdinal"].ToInt());
        m_KeyExpression.Add("[" + drv["BaseTableName"].ToString() + "].[" + drv["BaseColumnName"].ToString() + "]");
      }
    }

    /// <summary>
    /// Key choice order: the DataTable's primary key columns by name; otherwise the first
    /// base-table column marked IsUnique; otherwise all base-table columns marked IsKey. An empty
    /// result only fails later, when a where clause is built.
    /// </summary>
    private DataView ChooseKeyColumns() {
      // choose key from table primary key, else use unique column
      List<string> names = new List<string>();
      DataTable table = m_DataTable;
      DataView view = new DataView(m_SchemaTable);
      if (table.PrimaryKey.Length != 0) {
        foreach (DataColumn col in table.PrimaryKey) {
          names.Add(col.ColumnName);
        }
        string[] list = names.ToArray();
        view.RowFilter = "ColumnName='" + string.Join("' Or ColumnName='", list) + "'";
        return view;
      }
      else {
        string filter = "BaseTableName='" + table.TableName + "'";
        view.RowFilter = filter + " And IsUnique=True";
        if (view.Count > 0) {
          view.RowFilter = "ColumnName='" + view[0]["ColumnName"].ToString() + "'";
          return view;
        }
        else {
          view.RowFilter = filter + " And IsKey=True"; 
          return view;
        }
      }
    }

    /// <summary>
    /// Equals on boxed values means DBNull against DBNull, or a value changed and then restored,
    /// counts as unchanged.
    /// </summary>
    private bool FieldChanged(DataRow row, int colIndex) {
      return !row[colIndex].Equals(row[colIndex, DataRowVersion.Original]);
    }
  }
}

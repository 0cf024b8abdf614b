/*
 * Presents an in-memory DataSet as an ADO-style recordset. Table 0 holds the rows, and an optional
 * table 1 holds column schema. The 1-based current position is kept in m_Position and mirrored
 * into a record getter, which is swapped between a direct table getter, a DataView getter (used
 * for sorts, string filters, the pending filter and once rows are deleted) and a bookmark-array
 * getter. Every move goes through SetPosition, which first calls EndEdit to close the edit that
 * BeginEdit opened and, under pessimistic locking, sends the changed row to the connection. Data
 * comes from a connection query, a Command, another Recordset or a binary stream written by Save.
 * Will/Complete events wrap record and field changes, and a Will handler can veto a change by
 * leaving its status other than OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;


namespace MigrationSupport.ADO
{
    /// <summary>
    /// BinaryFormatter carries only the fields without NonSerialized: the two archives,
    /// m_BaseCatalogName and m_LockType. Everything else, including event handlers, is rebuilt in
    /// OnDeserializedMethod or starts from its initializer.
    /// </summary>
    [Serializable]
    public class Recordset : IDisposable
    {
        // Core fields
        [NonSerialized]
        private DataSet m_DataSet;
        /// <summary>
        /// The row table, table 0 of m_DataSet. Fields, getters, GetRows, Find and PrepareDataTable
        /// all read this table, so it must be replaced together with m_DataSet.
        /// </summary>
        [NonSerialized]
        private DataTable m_DataTable;
        [NonSerialized]
        private Fields m_Fields;
        [NonSerialized]
        private TableProperties m_Properties;
        /// <summary>
        /// The active getter. Its Position is kept equal to m_Position by SetPosition. The one
        /// exception is an empty table after opening, where the getter is given -3 while m_Position
        /// is 0.
        /// </summary>
        [NonSerialized]
        private RecordGetter m_Getter = null;
        /// <summary>
        /// A cached DataView getter that GetDataViewGetter reuses on every switch to a view.
        /// GetDirectGetter leaves it undisposed but clears its string filter, and only Close
        /// disposes it.
        /// </summary>
        [NonSerialized]
        private DataViewGetter m_ViewGetter = null;
        /// <summary>
        /// 1-based position of the current record. BOF and EOF are computed from it: 0 or less is
        /// BOF, and anything above the getter's RecordCount is EOF.
        /// </summary>
        [NonSerialized]
        private int m_Position = 0;

        /// <summary>
        /// Filled from the connection's DefaultDatabase or copied from the source recordset or
        /// stream. This field is serialized.
        /// </summary>
        internal string m_BaseCatalogName = "";

        // Serialization cannot save/restore DataTables directly, so handle that task with an archive
        private DataTableArchive m_DataArchive = null;

        // Cannot serialize old schema tables, so write a substitute in this format:
        //  ColumnName, BaseColumnName, DataType, AllowDbNull, ColumnSize, IsKey, IsAutoIncrement, IsLong, IsReadOnly, NumericPrecision, NumericScale, IsRowVersion, Unique
        [NonSerialized]
        private DataTable m_SchemaTable = null;
        /// <summary>
        /// When there is no schema table, an empty DataTable is archived in its place. On load, a
        /// zero-column archive therefore means no schema table.
        /// </summary>
        private DataTableArchive m_SchemaArchive = null;

        // Recordset runtime state
        [NonSerialized]
        private bool m_Closed = true;
        /// <summary>
        /// True between BeginEdit and EndEdit or CancelUpdate. BeginEdit checks it so that
        /// DataRow.BeginEdit runs only once per edit.
        /// </summary>
        [NonSerialized]
        private bool m_Editing = false;
        /// <summary>
        /// Set by DeleteRow unless the pending-records filter is active. It makes the next MoveNext
        /// keep the same position number instead of adding one. EndEdit clears it, and every
        /// SetPosition runs EndEdit.
        /// </summary>
        [NonSerialized]
        private bool m_JustDeleted = false;
        /// <summary>
        /// Can be changed through LockType only while the recordset is closed. Open overwrites it
        /// only when it is given a specified lock type.
        /// </summary>
        private LockTypeEnum m_LockType = LockTypeEnum.adLockUnspecified;
        [NonSerialized]
        internal Dictionary<int, bool> m_DeletedRecords = new Dictionary<int, bool>();
        [NonSerialized]
        private IConnection m_Connection = null;
        [NonSerialized]
        private object m_Source = null;

        #region Basic recordset methods

        /// <summary>
        /// Runs after BinaryFormatter has restored the archives. It builds a new DataSet, adds the
        /// data table and then the schema table only if the schema archive has columns, and accepts
        /// all changes so every row is Unchanged. It then opens on record 1, or on position 0 with
        /// the getter at -3 when there are no rows.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            m_DataSet = new DataSet();
            m_DataTable = m_DataArchive.Table;
            m_DataSet.Tables.Add(m_DataTable);
            m_SchemaTable = null;
            // This mirrors SetValuesOnSerializing, which archives an empty table when no schema
            // table exists.
            if (m_SchemaArchive.Table.Columns.Count > 0)
            {
                m_SchemaTable = m_SchemaArchive.Table;
                m_DataSet.Tables.Add(m_SchemaTable);
            }
            m_Properties = new TableProperties(this);
            // After this, Status reports adRecUnmodified for every row until the row is edited.
            m_DataTable.AcceptChanges();       // Prep table for recordset model
            m_Fields = new Fields(this);
            m_Fields.RecomputeFieldList();
            m_Getter = new DirectRecordGetter(m_DataTable);
            if (m_DataTable.Rows.Count > 0)
            {
                m_Getter.Position = m_Position = 1;
            }
            else
            {
                m_Getter.Position = -3;
                m_Position = 0;
            }
            m_Closed = false;
        }

        /// <summary>
        /// Builds an empty, closed recordset. m_Getter stays null until Open, Close or
        /// deserialization assigns one, so Open must come before any navigation.
        /// </summary>
        public Recordset()
        {
            m_DataSet = new DataSet();
            m_DataTable = m_DataSet.Tables.Add();
            m_Fields = new Fields(this);
            m_SchemaTable = null;
            m_Properties = new TableProperties(this);
            SetArchiveTables();
        }

        /// <summary>
        /// Runs before BinaryFormatter writes the fields. It wraps the NonSerialized tables into
        /// archives, using an empty table when there is no schema table.
        /// </summary>
        [OnSerializing()]
        private void SetValuesOnSerializing(StreamingContext context)
        {
            m_DataArchive = new DataTableArchive(m_DataTable);
            m_SchemaArchive = new DataTableArchive(m_SchemaTable != null ? m_SchemaTable : new DataTable());
        }

        private void SetArchiveTables()
        {
        }

        /// <summary>
        /// Uses the caller's DataSet object itself rather than a copy. PrepareDataTable relaxes the
        /// column constraints and AcceptChanges marks all rows Unchanged before the recordset opens
        /// on its first record. The lock type stays adLockUnspecified.
        /// </summary>
        public Recordset(DataSet dataset)
        {
            m_DataSet = dataset;
            m_DataTable = m_DataSet.Tables[0];
            m_Fields = new Fields(this);
            // Only a set with exactly two tables supplies a schema table. With three or more
            // tables, none is taken.
            m_SchemaTable = m_DataSet.Tables.Count == 2? m_DataSet.Tables[1] : null;
            m_Properties = new TableProperties(this);
            SetArchiveTables();
            PrepareDataTable();
            m_DataTable.AcceptChanges();
            OpenOnFirstRecord();
        }

        // Open the recordset on its first record, as Open does.
        private void OpenOnFirstRecord()
        {
            // Example: with 5 rows, m_Position and the getter are both set to 1. With 0 rows,
            // m_Position is 0 and the getter is set to -3, so BOF and EOF are both true.
            m_Fields.RecomputeFieldList();
            m_Getter = new DirectRecordGetter(m_DataTable);
            m_Getter.Position = m_Position = m_DataTable.Rows.Count > 0 ? 1 : 0;
            if (m_Position == 0) m_Getter.Position = -3;
            m_Closed = false;
        }

        /// <summary>
        /// Shares the source's DataSet and TableProperties but has its own Fields, getter,
        /// position, edit state and empty deleted-record map. Moving or filtering the clone
        /// therefore leaves the source's cursor alone, while edits to rows are seen by both.
        /// </summary>
        public Recordset(Recordset recordset, LockTypeEnum lockType= LockTypeEnum.adLockBatchOptimistic)
        {
            m_DataSet = recordset.m_DataSet;    // a clone shares the rows of its recordset
            m_DataTable = m_DataSet.Tables[0];
            m_SchemaTable = m_DataSet.Tables.Count == 2 ? m_DataSet.Tables[1] : null;
            m_Fields = new Fields(this);
            // The source's own schema table replaces the value taken from the table count on the
            // line above.
            m_SchemaTable = recordset.m_SchemaTable;
            m_Properties = recordset.m_Properties;
            // Example: Clone(adLockUnspecified) on a recordset using adLockOptimistic gives a
            // clone with adLockOptimistic. Clone() with the default argument gives
            // adLockBatchOptimistic.
            m_LockType = lockType == LockTypeEnum.adLockUnspecified ? recordset.m_LockType : lockType;
            SetArchiveTables();
            OpenOnFirstRecord();
        }

        public DataTable DataTable
        {
            get { return m_DataTable; }
        }

        public TableProperties Properties
        {
            get { return m_Properties; }
        }

        /// <summary>
        /// File.Create creates the file or truncates an existing one. The recordset is then written
        /// by BinaryFormatter, which calls SetValuesOnSerializing first. OpenWithStream reads the
        /// file back through SavedRecordsetBinder.
        /// </summary>
        public void Save(string filePath, PersistFormatEnum persistFormat)
        {
            FileStream fileStream = File.Create(filePath);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(fileStream, this);
            fileStream.Close();
        }

        /// <summary>
        /// Writes into the wrapper's DataStream and then sets the wrapper's Position back to 0.
        /// OpenWithStream also rewinds to 0 before reading.
        /// </summary>
        public void Save(Stream saveToStream, PersistFormatEnum persistFormat = PersistFormatEnum.adPersistADTG)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(saveToStream.DataStream, this);
            saveToStream.Position = 0;
        }

        private void TestSerialize()
        {
            // Measures the serialized size of the data archive alone and prints it to the console.
            BinaryFormatter bf = new BinaryFormatter();
            System.IO.Stream s = new MemoryStream();
            DataTableArchive dcs = new DataTableArchive(m_DataTable);
            bf.Serialize(s, dcs);
            Console.WriteLine("new serialization\t" + s.Length.ToString());

            BinaryFormatter bf0 = new BinaryFormatter();
            System.IO.Stream s0 = new MemoryStream();
            bf0.Serialize(s0, "$EvsaTra$Recordset$");            // String: Saved by EvsaTra?
            bf0.Serialize(s0, "1.0");                           // String: File version
            bf0.Serialize(s0, m_BaseCatalogName);             // String: Default database name
            bf0.Serialize(s0, m_LockType);                    // Cursor lock type

            bf0.Serialize(s0, m_BaseCatalogName);             // String: Default database name
            bf0.Serialize(s0, m_LockType);                    // Cursor lock type

        }

        /// <summary>
        /// Prints one tab-separated line of byte counts: the whole recordset, the data table alone,
        /// the schema table alone and the whole DataSet. The last column is the whole-recordset
        /// size minus the DataSet size.
        /// </summary>
        private void DumpSaveMetrics()
        {
            // Save table entirely
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream s = new MemoryStream();
            bf.Serialize(s, this);
            string name = m_DataTable.TableName;
            // The size is captured now because s is replaced by a new stream for each measurement
            // below.
            long fullTableSize = s.Position;

            // The table name falls back to the DataTable name when the first field's BaseTableName
            // property is empty or cannot be read.
            try
            {
                string tname = Fields[0].Properties["BaseTableName"].ToString();
                if (tname != "")
                    name = tname;
            }
            catch (Exception)
            {
            }

            Console.WriteLine(string.Format("Table\tRows\tColumns\tBytes\tData Rows\tData Cols\tData Bytes\tSchema Rows\tSchema Cols\tSchema Bytes\tDataset Bytes\tOther"));
            Console.Write(string.Format("{0}\t{1}\t{2}\t{3}", name, RecordCount, Fields.Count, s.Position));

            // Recordset data
            bf = new BinaryFormatter();
            s = new MemoryStream();
            bf.Serialize(s, m_DataTable);
            Console.Write(string.Format("\t{0}\t{1}\t{2}", m_DataTable.Rows.Count, m_DataTable.Columns.Count, s.Position));

            // Schema table
            bf = new BinaryFormatter();
            s = new MemoryStream();
            bf.Serialize(s, m_SchemaTable);
            Console.Write(string.Format("\t{0}\t{1}\t{2}", m_SchemaTable.Rows.Count, m_SchemaTable.Columns.Count, s.Position));

            // Whole dataset
            bf = new BinaryFormatter();
            s = new MemoryStream();
            bf.Serialize(s, m_DataSet);
            Console.WriteLine(string.Format("\t{0}\t{1}", s.Position, fullTableSize - s.Position));

            var x = from DataRow c in m_SchemaTable.Rows select new string[] {c[0].ToString(), c[1].ToString()};
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// The default argument gives the clone adLockBatchOptimistic. Passing adLockUnspecified
        /// copies this recordset's lock type.
        /// </summary>
        public Recordset Clone(LockTypeEnum LockType = LockTypeEnum.adLockBatchOptimistic)
        {
            return new Recordset(this, LockType);
        }

        /// <summary>
        /// Returns m_Position only when it lies within 1..RecordCount and -2 otherwise. Example:
        /// with 3 records, position 4 gives -2. The setter goes through SetPosition, so it ends any
        /// open edit.
        /// </summary>
        public int AbsolutePosition
        {
            get 
            {
                if (m_Position > 0 && m_Position <= m_Getter.RecordCount)
                    return m_Position;
                else
                    return -2;
            }
            set { SetPosition(value); }
        }

        [XmlIgnore]
        public IConnection ActiveConnection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        /// <summary>
        /// Because the count check is included, an empty recordset is both BOF and EOF.
        /// </summary>
        public bool BOF
        {
            get { return (m_Position <= 0 || m_Getter.RecordCount <= 0); }
        }

        [XmlIgnore]
        public int Bookmark
        {
            get { return m_Getter.Bookmark; }
            // The getter translates the bookmark into its own Position. SetPosition then copies
            // that position into m_Position so the two stay equal.
            set
            {
                m_Getter.Bookmark = value;
                SetPosition(m_Getter.Position);
            }
        }

        // Cache cannot be used
        [XmlIgnore]
        public int CacheSize
        {
            get { return 0; }
            set { /* setting is allowed */ }
        }

        // Cursor is always ADO asStatic
        public CursorTypeEnum CursorType
        {
            get { return CursorTypeEnum.adOpenStatic; }
            set { /* setting is allowed */ }
        }

        /// <summary>
        /// Example: with 3 records, position 4 is EOF and position 0 is BOF but not EOF.
        /// </summary>
        public bool EOF
        {
            // this test needs to be recomputed on each request
            get { return (m_Position > m_Getter.RecordCount || m_Getter.RecordCount <= 0); }
        }

        public Fields Fields
        {
            get { return m_Fields; }
        }

        public LockTypeEnum LockType
        {
            get { return m_LockType; }
            set
            {
                // The lock type can change only while closed, because BeginEdit and EndEdit read
                // it during editing.
                if (!m_Closed)
                    throw new InvalidOperationException("Operation not permitted when recordset is open");
                m_LockType = value;
            }
        }

        /// <summary>
        /// The count comes from the active getter, so it can change whenever Filter, Sort or a
        /// deletion swaps the getter.
        /// </summary>
        public int RecordCount
        {
            get { return m_Getter.RecordCount; }
        }

        /// <summary>
        /// The getter returns a FilterType or, for a string filter, the string itself. DeleteRow
        /// checks the returned type for this reason. The setter applies the filter and then moves
        /// to record 1, which also ends any open edit.
        /// </summary>
        public object Filter
        {
            get 
            {
                if (m_Getter is DataViewGetter)
                {
                    if (m_ViewGetter.FilterEnum == FilterType.adFilterPendingRecords)
                        return FilterType.adFilterPendingRecords;
                    else if (m_ViewGetter.Filter == "")
                        return FilterType.None;
                    else
                        return m_ViewGetter.Filter;
                }
                else if (m_Getter is BookmarkRecordGetter)
                {
                    return FilterType.adFilterFetchedRecords;
                }
                else
                    return FilterType.None; 
            }
            
            set
            {
                SetFilter(value);
                SetPosition(1);
            }
        }


        /// <summary>
        /// Accepts a non-blank string (applied as a view filter), a blank string (treated as None),
        /// an int or FilterType of None or adFilterPendingRecords, or an int array of bookmarks.
        /// Any other FilterType throws NotImplementedException, and any other type throws
        /// ArgumentException. A null value throws NullReferenceException at GetType.
        /// </summary>
        private void SetFilter(object val)
        {
            object vFilter = val;
            Type t = vFilter.GetType();

            // Process the various filters
            if (val is string)
            {
                string s = (vFilter as string).Trim();
                if (s != "")
                {
                    GetDataViewGetter().Filter = s;
                    return;
                }
                vFilter = FilterType.None;
                t = vFilter.GetType();
            }
            if (t == typeof(int) || t == typeof(FilterType))
            {
                switch ((FilterType)vFilter)
                {
                case FilterType.None:
                    // Only the plain case of no sort, no pending filter and no deleted rows
                    // returns to the direct getter. Otherwise the view getter is kept and only its
                    // enum filter is reset, so the sort is kept.
                    if (m_Getter.Sort == "" && m_Getter.FilterEnum != FilterType.adFilterPendingRecords && m_DeletedRecords.Count == 0)
                    {
                        GetDirectGetter();
                    }
                    else
                    {
                        GetDataViewGetter().FilterEnum = FilterType.None;
                    }
                    break;
                case FilterType.adFilterPendingRecords:
                    GetDataViewGetter().FilterEnum = FilterType.adFilterPendingRecords;
                    break;
                default:
                    throw new NotImplementedException("Invalid Recordset Filter");
                }
            }
            else if (t.IsArray)
            {
                // The cast accepts only int[]. Other array types throw InvalidCastException.
                m_Getter = new BookmarkRecordGetter(m_DataTable, (int[])vFilter);
            }
            else if (vFilter.GetType() == typeof(string))
            {
                // Already been here
            }
            else
                throw new ArgumentException();
        }


        public int PageCount
        {
            // Example: 45 records give 45/20+1 = 3, 40 records also give 3, and 0 records give 1.
            get { return (RecordCount / 20 + 1); }
        }

        public string Sort
        {
            get { return m_Getter.Sort; }
            // Trim throws NullReferenceException on a null value. A blank sort goes back to the
            // direct getter only when no pending filter or deletions need a view. A direct getter
            // is swapped for the view getter, and any other getter takes the sort itself. The
            // recordset then moves to record 1.
            set
            {
                string val = value.Trim();
                if (val == "" && m_Getter.FilterEnum != FilterType.adFilterPendingRecords && m_DeletedRecords.Count == 0)
                {
                    GetDirectGetter();
                }
                else if (m_Getter.GetType() == typeof(DirectRecordGetter))
                {
                    GetDataViewGetter().Sort = val;
                }
                else
                {
                    m_Getter.Sort = val;
                }
                SetPosition(1);
            }
        }

        public RecordStatusEnum Status
        {
            get
            {
                // Reads the getter's row directly rather than through the DataRow property, so no
                // BOF or EOF exception is raised here.
                switch (m_Getter.DataRow.RowState)
                {
                    case DataRowState.Added:
                        return RecordStatusEnum.adRecNew;
                    case DataRowState.Deleted:
                        return RecordStatusEnum.adRecDeleted | RecordStatusEnum.adRecDBDeleted;
                    case DataRowState.Detached:
                        return RecordStatusEnum.adRecCantRelease;
                    case DataRowState.Modified:
                        return RecordStatusEnum.adRecModified;
                    case DataRowState.Unchanged:
                        return RecordStatusEnum.adRecUnmodified;
                    // DataRowState values are flags. This combined value, like any state not
                    // listed, ends at adRecInvalid.
                    case DataRowState.Detached | DataRowState.Unchanged:
                        break;
                }
                return RecordStatusEnum.adRecInvalid;
            }
        }

        public ConnectionState State
        {
            get { return m_Closed ? ConnectionState.Closed : ConnectionState.Open; }
        }
        /// <summary>
        /// Always reports client-side. The setter only checks the value, throwing ArgumentException
        /// for anything outside the three listed values.
        /// </summary>
        public CursorLocationEnum CursorLocation
        {
            get { return CursorLocationEnum.adUseClient; }
            set
            {
                switch (value)
                {
                    case CursorLocationEnum.adUseNone:
                    case CursorLocationEnum.adUseClient:
                        break;
                    case CursorLocationEnum.adUseServer:
                        break;
                    default:
                        throw new ArgumentException();
                }
            }
        }

        public MarshalOptionsEnum MarshalOptions
        {
            get { return MarshalOptionsEnum.adMarshalModifiedOnly; }
            set { /* write allowed */ }
        }

        /// <summary>
        /// Ends the current edit, raises the Will event, lets the getter add a row and copies the
        /// getter's new position. It then raises the Complete and move events and opens an edit on
        /// the new row, so field values set afterwards go into that open edit.
        /// </summary>
        public void AddNew()
        {
            EndEdit();
            RaiseWillChangeRecord(EventReasonEnum.adRsnAddNew, 1);
            m_Getter.AddNew();
            m_Position = m_Getter.Position;
            RaiseRecordChangeComplete(EventReasonEnum.adRsnAddNew, 1);
            RaiseMoveComplete();
            BeginEdit();
        }

        /// <summary>
        /// The fields and values follow Update's rules: a single name with a single value, or
        /// matching arrays.
        /// </summary>
        public void AddNew(object fieldlist, object values = null)
        {
            AddNew();
            if (fieldlist != null)
                Update(fieldlist, values);
        }

        /// <summary>
        /// Ending the DataRow edit first commits the proposed values into the row, and
        /// RejectChanges then returns the row to its original version. An Added row leaves the
        /// table, and a Modified or Deleted row gets back its original values. Without listeners
        /// the row is rejected directly. With listeners, an Unchanged row returns without raising
        /// any event.
        /// </summary>
        public void CancelUpdate()
        {
            if (m_Editing)
            {
                m_Editing = false;              // end the edit here: what is cancelled is not sent to the server
                m_Getter.DataRow.EndEdit();
            }
            // m_Editing is already false here, so this call only applies EndEdit's switch to a
            // view getter after deletions and clears m_JustDeleted.
            EndEdit();
            if (WillChangeRecord == null && RecordChangeComplete == null)
            {
                // Reaching the row through the DataRow property throws InvalidOperationException
                // at BOF or EOF.
                DataRow.RejectChanges();
            }
            else
            {
                EventReasonEnum reason = 0;
                switch (DataRow.RowState)
                {
                case DataRowState.Added:
                    reason = EventReasonEnum.adRsnUndoAddNew;
                    break;
                case DataRowState.Deleted:
                    reason = EventReasonEnum.adRsnUndoDelete;
                    break;
                case DataRowState.Modified:
                    reason = EventReasonEnum.adRsnUndoUpdate;
                    break;
                default:
                    return;
                }
                RaiseWillChangeRecord(reason, 1);
                DataRow.RejectChanges();
                RaiseRecordChangeComplete(reason, 1);
            }
        }

        /// <summary>
        /// Replaces the data with a new, empty DataSet instead of clearing the old one. Clones, and
        /// recordsets opened from this one, keep the old rows. m_Source and m_Properties survive,
        /// which is why Requery can reopen.
        /// </summary>
        public void Close()
        {
            m_Position = 0;
            m_DataSet = new DataSet();
            m_DataTable = m_DataSet.Tables.Add();
            m_Fields = new Fields(this);
            m_Getter = new DirectRecordGetter(m_DataTable);
            if (m_ViewGetter != null)
                m_ViewGetter.Dispose();
            m_ViewGetter = null;        // the next Filter or Sort views the new table
            m_SchemaTable = null;
            m_Closed = true;
            // Open keeps the current lock type when given adLockUnspecified, so Requery saves the
            // lock type before calling Close.
            m_LockType = LockTypeEnum.adLockUnspecified;
            m_Connection = null;
            m_DeletedRecords.Clear();
            SetArchiveTables();
        }

        public void Delete(AffectEnum AffectRecords = AffectEnum.adAffectCurrent)
        {
            // Only single record deletes allowed in offline recordsets
            if (AffectRecords == AffectEnum.adAffectCurrent)
            {
                // A false result means a Will handler vetoed the delete, and nothing is deleted.
                if (!RaiseWillChangeRecord(EventReasonEnum.adRsnDelete, 1))
                    return;
                DeleteRow();
                RaiseRecordChangeComplete(EventReasonEnum.adRsnDelete, 1);
            }
            else
            {
                // Adjust count if filter is in effect
                int cstat = RecordCount;
                // With no records, no event is raised. When records exist, the Will handler sees
                // the full count once, and a veto stops every deletion.
                if (cstat <= 0)
                    return;
                if (!RaiseWillChangeRecord(EventReasonEnum.adRsnDelete, cstat))
                    return;
                MoveFirst();
                // After each DeleteRow, MoveNext keeps the same position number because
                // m_JustDeleted is set. The loop therefore ends only once that position passes the
                // getter's RecordCount.
                while (!EOF)
                {
                    DeleteRow();
                    MoveNext();
                }
                RaiseRecordChangeComplete(EventReasonEnum.adRsnDelete, cstat);
            }
        }

        /// <summary>
        /// Marks the current row as deleted and records its bookmark in m_DeletedRecords. The
        /// bookmark is read before row.Delete, while the row is still current.
        /// </summary>
        private void DeleteRow()
        {
            DataRow row = DataRow;

            bool newState = true;
            // Calling Delete on an Added row would remove it from the table. Accepting it first
            // makes it Unchanged, so Delete only marks it Deleted and its bookmark stays in the
            // table. The false value keeps the fact that it was added.
            if (row.RowState == DataRowState.Added)
            {
                // Just deleting an added row
                row.AcceptChanges();
                newState = false;
            }

            // Save the delete operation so you can refresh the server with it
            m_DeletedRecords[Bookmark] = newState;

            // Some filtering options need to be handled differently
            FilterType filter = FilterType.None;
            // Filter can return a string, so only FilterType values are examined here.
            if (Filter.GetType() == typeof(FilterType))
                filter = (FilterType)Filter;
            if (filter != FilterType.adFilterPendingRecords)
                m_JustDeleted = true;

            // Now we can actually delete the row
            row.Delete();
        }

        public object[,] GetRows(object[] fields)
        {
            return GetRows(-1, BookmarkEnum.adBookmarkCurrent, fields);
        }

        /// <summary>
        /// Passes the current position as the start value, which GetRows applies as a bookmark when
        /// it is positive.
        /// </summary>
        public object[,] GetRows()
        {
            return GetRows(-1, m_Position, null);
        }

        /// <summary>
        /// Positions the recordset from start: null moves to the first record, adBookmarkLast moves
        /// to the last, other BookmarkEnum values except Current move to the first, and a positive
        /// int is used as a bookmark. It then copies up to maxRows rows into a [row, column] array.
        /// Each copied row is followed by MoveNext, so the recordset ends past the last copied row.
        /// </summary>
        public object[,] GetRows(int maxRows, object start = null, object[] fields = null)
        {
            // Initialize
            if (start == null)
            {
                if (RecordCount > 0)
                    MoveFirst();
            }
            else if (start.GetType() == typeof(BookmarkEnum))
            {
                switch ((BookmarkEnum)start)
                {
                case BookmarkEnum.adBookmarkCurrent:
                    if (!(m_Getter.DataRow != null))
                        EOF_Error();
                    break;
                case BookmarkEnum.adBookmarkLast:
                    MoveLast();
                    break;
                default:
                    MoveFirst();
                    break;
                }
            }
            else if (start is int? && (start as int?) > 0)
            {
                Bookmark = (int) (start as int?);
            }

            // Compute number of records available
            int stat = RecordCount - AbsolutePosition + 1;
            if (maxRows > 0 && maxRows < stat)
                stat = maxRows;

            if (!(stat > 0))
                throw new ArgumentException("Recordset is empty");

            // Compute column list
            int[] ords;
            // Without a field list, every column is taken in table order. A field list may hold
            // names or indexes, which are resolved through Fields and then mapped to column
            // ordinals, so the output columns follow the list order.
            if (fields == null)
            {
                ords = new int[m_DataTable.Columns.Count];
                for (int i = 0; i < m_DataTable.Columns.Count; i++)
                    ords[i] = i;
            }
            else
            {
                ords = new int[fields.Length];
                for (int i = 0; i < fields.Length; i++)
                {
                    string str = Fields[fields[i]].Name;
                    ords[i] = m_DataTable.Columns[str].Ordinal;
                }
            }

            // Scan records
            object[,] data = new object[stat, ords.Length];

            int rptr = 0;
            for (int rec = 0; rec < stat; rec++, rptr++)
            {
                for (int i = 0; i < ords.Length; i++)
                {
                    data[rptr, i] = m_Getter.DataRow[ords[i]];
                }
                MoveNext();
            }

            return data;
        }

        /// <summary>
        /// Start sets the base position: adBookmarkFirst gives 1, adBookmarkLast gives RecordCount,
        /// other BookmarkEnum values keep the current position, and an int is used as a bookmark.
        /// NumRecords is then added. Example: Move(2, adBookmarkFirst) ends on record 3.
        /// </summary>
        public void Move(int NumRecords, object Start = null)
        {
            if (Start != null)
            {
                if (Start.GetType() == typeof(BookmarkEnum))
                {
                    switch ((BookmarkEnum)Start)
                    {
                        case BookmarkEnum.adBookmarkFirst:
                            m_Position = 1;
                            break;
                        case BookmarkEnum.adBookmarkLast:
                            m_Position = RecordCount;
                            break;
                    }
                }
                else if (Start is int?)
                {
                    int? bm = Start as int?;

                    if (bm != null)
                    {
                        // bm is not null here, so the fallback of 0 is never used.
                        m_Getter.Bookmark = Start as int? ?? 0;
                        m_Position = m_Getter.Position;
                    }
                }
            }
            if (NumRecords < 0 && BOF)
                EOF_Error();
            if (NumRecords > 0 && EOF)
                EOF_Error();
            SetPosition(m_Position + NumRecords);
        }

        public void MoveNext()
        {
            if (EOF)
                EOF_Error();
            // m_JustDeleted is read before SetPosition calls EndEdit, which clears it. Example:
            // after a delete at position 2, the move stays at 2. Otherwise it goes to 3.
            SetPosition(m_Position + (m_JustDeleted? 0 : 1));
        }

        public void MovePrevious()
        {
            if (BOF)
                EOF_Error();
            SetPosition(m_Position - 1);
        }

        public void MoveFirst()
        {
            // Moving before checking means that on an empty recordset the position is still set to
            // 1, which is EOF.
            SetPosition(1);
            if (EOF)
                EOF_Error();
        }

        public void MoveLast()
        {
            // Ending editing can change the enxt position
            if (m_JustDeleted)
                EndEdit();

            // RecordCount is evaluated before SetPosition's own EndEdit runs. The EndEdit above
            // has already swapped in the view getter after a delete, so the count comes from the
            // getter that will hold the position.
            SetPosition(RecordCount);
            if (EOF)
                EOF_Error();
        }

        /// <summary>
        /// Works only on a closed recordset. It takes the connection and lock type when given,
        /// loads data according to the source's type, then relaxes the constraints, accepts all
        /// rows, rebuilds the fields and opens on record 1 or on the empty state. Finally it raises
        /// RecordsetChangeComplete with adRsnResynch.
        /// </summary>
        public void Open(
            object source = null,
            object activeConnection = null,
            CursorTypeEnum cursorType = CursorTypeEnum.adOpenUnspecified,
            LockTypeEnum lockType = LockTypeEnum.adLockUnspecified,
            ExecuteOptionEnum options = ExecuteOptionEnum.adOptionUnspecified)
        {
            if (!m_Closed)
                throw new InvalidOperationException("Recordset is already open");

            // The cast requires a Sql_Connection, and other IConnection types throw
            // InvalidCastException.
            if (activeConnection != null)
                m_Connection = (Sql_Connection)activeConnection;

            if (lockType != LockTypeEnum.adLockUnspecified)
                m_LockType = lockType;
            m_Source = source;

            // With a null source, the table already held (such as the empty one after Close) is
            // prepared and opened as it is.
            if (source == null)
            {
            }
            else if (source is string)
                OpenWithConnection(source as string);
            else if (source is Recordset)
                OpenWithRecordset((Recordset)source);
            else if (source is System.IO.Stream)
                OpenWithStream(source as System.IO.Stream);
            else if (source is Stream)
                OpenWithStream((source as Stream).DataStream);
            else if (source is Command)
                OpenCommand((Command)source);
            else
                throw new ArgumentException("The source parameter must be a string, Recordset, Stream or Command");

            // Prep output
            SetArchiveTables();
            PrepareDataTable();
            m_DataTable.AcceptChanges();       // Prep table for recordset model
            m_Fields.RecomputeFieldList();
            m_Getter = new DirectRecordGetter(m_DataTable);
            if (m_DataTable.Rows.Count > 0)
            {
                m_Getter.Position = m_Position = 1;
            }
            else
            {
                m_Getter.Position = -3;
                m_Position = 0;
            }

            m_Closed = false;
            RaiseRecordsetChangeComplete(EventReasonEnum.adRsnResynch);
        }

        /// <summary>
        /// Needs ActiveConnection to be set before Open. Table 0 of the returned set becomes the
        /// data, and table 1 becomes the schema only when exactly two tables come back.
        /// </summary>
        private void OpenWithConnection(string source)
        {
            if (m_Connection == null)
                throw new ArgumentException("An ActiveConnection is required to open a Recordset.");

            // Load data
            int count = 0;
            m_DataSet = m_Connection.ReadDataAndSchema(source, true, ref count, -1);
            m_DataTable = m_DataSet.Tables[0];
            m_SchemaTable = m_DataSet.Tables.Count == 2 ? m_DataSet.Tables[1] : null;
            m_BaseCatalogName = m_Connection.DefaultDatabase;
        }

        /// <summary>
        /// Shares the source's DataSet and table. Open's later AcceptChanges therefore also marks
        /// the source's pending changes as accepted.
        /// </summary>
        private void OpenWithRecordset(Recordset recordset)
        {
            m_DataSet = recordset.m_DataSet;
            m_DataTable = recordset.m_DataTable;
            m_Fields = new Fields(this);
            m_SchemaTable = m_DataSet.Tables.Count == 2 ? m_DataSet.Tables[1] : null;
            m_BaseCatalogName = recordset.m_BaseCatalogName;
        }

        private void OpenWithStream(Stream source)
        {
            OpenWithStream(source.DataStream);
        }

        /// <summary>
        /// The stream is rewound to 0 so that a stream just written by Save can be read at once.
        /// Deserializing runs OnDeserializedMethod on a temporary recordset, whose DataSet this
        /// recordset then takes over with its own Fields, properties and getter.
        /// </summary>
        private void OpenWithStream(System.IO.Stream source)
        {
            // The binder limits what can be built from the stream to the types listed in
            // s_SavedTypes.
            BinaryFormatter bf = new BinaryFormatter { Binder = new SavedRecordsetBinder() };
            source.Position = 0;
            object o = bf.Deserialize(source);
            Recordset r = (Recordset)o;

            m_DataSet = r.m_DataSet;
            m_DataTable = m_DataSet.Tables[0];
            m_Fields = new Fields(this);
            m_SchemaTable = m_DataSet.Tables.Count == 2 ? m_DataSet.Tables[1] : null;
            m_Properties = new TableProperties(this);
            m_BaseCatalogName = r.m_BaseCatalogName;
            m_Getter = new DirectRecordGetter(m_DataTable);
        }

        // Opens only what Save writes: the recordset, its table archives and the values they hold
        private sealed class SavedRecordsetBinder : SerializationBinder
        {
            /// <summary>
            /// Types are matched only by full name. Anything written into a saved recordset that is
            /// not listed here makes reading throw SerializationException, so new serialized member
            /// types must be added.
            /// </summary>
            private static readonly Type[] s_SavedTypes = { typeof(Recordset), typeof(DataTableArchive), typeof(LockTypeEnum), typeof(DataSetDateTime), typeof(Guid),
                                                            typeof(DBNull).Assembly.GetType("System.UnitySerializationHolder") };   // DBNull values come as the latter

            /// <summary>
            /// The assembly name is ignored, and the first type whose full name matches is
            /// returned.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in s_SavedTypes)
                    if (type.FullName == typeName)
                        return type;
                throw new SerializationException("Unexpected type in a saved recordset: " + typeName);
            }
        }

        /// <summary>
        /// A connection on the command replaces the recordset's current one. The command's timeout
        /// is passed to the read.
        /// </summary>
        private void OpenCommand(Command cmd)
        {
            if (cmd.Connection != null)
                m_Connection = cmd.Connection;

            if (m_Connection == null)
                throw new ArgumentException("An ActiveConnection is required to open a Recordset.");

            // Load data
            int count = 0;
            m_DataSet = m_Connection.ReadDataAndSchema(cmd, true, ref count, cmd.CommandTimeout);
            m_DataTable = m_DataSet.Tables[0];
            m_SchemaTable = m_DataSet.Tables.Count == 2 ? m_DataSet.Tables[1] : null;
            m_BaseCatalogName = m_Connection.DefaultDatabase;
        }

        /// <summary>
        /// Every column is made nullable with a DBNull default, so a new row starts with all values
        /// null. Uniqueness is cleared on every column that is neither auto-increment nor part of
        /// the primary key.
        /// </summary>
        private void PrepareDataTable()
        {
            // Set defaults on recordset structure
            foreach (DataColumn col in m_DataTable.Columns)
            {
                col.AllowDBNull = true;
                col.DefaultValue = DBNull.Value;
                if (col.AutoIncrement || m_DataTable.PrimaryKey.Contains(col))
                    continue;
                col.Unique = false;     // ADO only makes primary keys unique
            }
        }

        /// <summary>
        /// Needs an open connection with a non-empty connection string. It closes the recordset and
        /// reopens it from the stored source, with the same connection and lock type.
        /// </summary>
        public void Requery(ExecuteOptionEnum Options = ExecuteOptionEnum.adOptionUnspecified)
        {
            // Requery only legal on open recordsets
            if (m_Connection == null || m_Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("Requery requires that an open connection be assigned to the Recordset");

            // Close and reopen recordset
            if (m_Connection.ConnectionString == "")
                throw new InvalidOperationException("No connection string specifiec for this connection");

            // The connection and lock type are saved because Close clears both.
            IConnection connection = m_Connection;
            LockTypeEnum lockType = m_LockType;
            Close();
            Open(m_Source, connection, CursorTypeEnum.adOpenUnspecified, lockType);
        }

        /// <summary>
        /// Accepts either a single field name with a single value, or an array of names or indexes
        /// with a values array of the same length. Anything else throws ArgumentException. The edit
        /// is opened and left open, so the row is committed at the next move, EndEdit or
        /// UpdateBatch.
        /// </summary>
        public void Update(object fieldlist, object values)
        {
            List<Field> flist = new List<Field>();
            List<object> vlist = new List<object>();

            // Resolve field list (must be to be a Field or String)
            if (fieldlist is string)
            {
                flist.Add(m_Fields[(string)fieldlist]);
                vlist.Add(values);
            }
            else if (fieldlist is Array)
            {
                foreach (object v in (fieldlist as Array))
                {
                    if (v is string)
                    {
                        flist.Add(m_Fields[(string)v]);
                    }
                    else if (v is int)
                    {
                        flist.Add(m_Fields[(int)v]);
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }

                // Resolve values
                foreach (object v in (values as Array))
                {
                    vlist.Add(v);
                }
                if (flist.Count != vlist.Count)
                    throw new ArgumentException();
            }
            else
            {
                throw new ArgumentException();
            }


            // multiple-field update
            if (WillChangeField != null && !RaiseWillChangeField(flist.ToArray()))
                return;
            BeginEdit();
            for(int i = 0; i < flist.Count; i++) {
               flist[i].SetValue(vlist[i]);
            }
            // The array overload invokes the event without a null check, so it is called only when
            // listeners exist.
            if (FieldChangeComplete != null)
                RaiseFieldChangeComplete(flist.ToArray());

        }

        /// <summary>
        /// EndEdit runs first so that an open edit is committed into the row before the connection
        /// reads it. Without a connection nothing is sent and the rows keep their change states.
        /// For a full batch, the recordset then moves to record 1.
        /// </summary>
        public void UpdateBatch(AffectEnum AffectRecords = AffectEnum.adAffectAll)
        {
            EndEdit();
            if (AffectRecords == AffectEnum.adAffectCurrent)
            {
                if (m_Connection != null)
                    m_Connection.UpdateRow(this);
            }
            else
            {
                if (m_Connection != null)
                    m_Connection.UpdateBatch(this);
                SetPosition(1);    // position to first row
            }
        }

        /// <summary>
        /// With no record listeners, all rows are rejected in one call. With listeners, each
        /// pending row is cancelled through CancelUpdate so that every row raises its own events,
        /// and the saved position is restored afterwards.
        /// </summary>
        public void CancelBatch(AffectEnum AffectRecords = AffectEnum.adAffectAll)
        {
            if (AffectRecords == AffectEnum.adAffectCurrent)
            {
                // Need to call this function to get events nested properly
                CancelUpdate();
            }
            else if (WillChangeRecord == null && RecordChangeComplete == null)
            {
                m_DataTable.RejectChanges();
            }
            else
            {
                RecordsetPosition hold = SavePosition();
                Filter = FilterType.None;
                Filter = FilterType.adFilterPendingRecords;
                // The loop ends when the pending view is empty, because EOF is true when
                // RecordCount is 0.
                while (!EOF)
                {
                    CancelUpdate();
                    MoveFirst();    // the cancelled record has left the pending records
                }
                hold.RestorePosition();
            }
        }

        /// <summary>
        /// CancelBatch keeps this object and calls RestorePosition on it after walking the pending
        /// rows.
        /// </summary>
        public RecordsetPosition SavePosition()
        {
            return new RecordsetPosition(this);
        }

        /// <summary>
        /// Scans forward from the current record, not from the first one, and stops on the first
        /// match. If nothing matches, the recordset is left at EOF. Example: "Qty &gt;= 5" gives
        /// the column Qty and an expression column evaluating "Qty &gt;= 5" against each copied
        /// value. The criteria may refer only to that one column, as it is the only other column in
        /// the temp table.
        /// </summary>
        public void Find(string criteria, int dummy=0)
        {
            // Translates SQL criteria into a findable condition
            string fieldName = GetFindExpressionColumnName(criteria);

            // Make sure we adjust the sql criteria for null expressions -- a great trick from the EvsaTra code
            string newcrit = ReplaceFindNullExpressions(fieldName, criteria.Trim());

            // Search expression is used to evaluate searchabla criteria
            DataTable stable = new DataTable();
            stable.Columns.Add(new DataColumn(fieldName, m_DataTable.Columns[fieldName].DataType));
            stable.Columns.Add(new DataColumn("$Matched$", typeof(bool), newcrit));     // Adds column with arbitrary expression

            // Establish a row in the temp table that we can use to buffer the search value
            DataRow row = stable.NewRow();
            stable.Rows.Add(row);
            DataColumn seek = m_DataTable.Columns[fieldName];

            // Now seek for a match
            while (!EOF)
            {
                // The expression column is recomputed from this single buffered value each time it
                // changes.
                row[0] = m_Getter.DataRow[seek];
                // This column will automaticall evaluate based on the Expression property setting
                if (row[1].ToBool())
                    return;
                MoveNext();
            }
        }

        // Translates SQL filter condition into a column name for find expressions
        private string GetFindExpressionColumnName(string expr)
        {
            // Algorithm: Column name is the leading where clause terrm in the given expression,
            // terminated by one of /W (whitespace) or any arithmetic operator
            // Can also begin with "["
            string sel = expr.Trim() + "+";
            string sellower = sel.ToLower();
            int startptr = sellower[0] == '[' ? 1 : 0;
            int endptr;
            for (endptr = startptr; endptr < sellower.Length; endptr++)
            {
                char c = sellower[endptr];
                // The test runs on the lowercased text, but the substring is taken from sel, so
                // the column name keeps its original case. Characters outside a-z, 0-9 and '_' end
                // the name.
                if (!((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_'))
                {
                    break;  // terminator
                }
            }
            return sel.Substring(startptr, endptr - startptr);
        }

        // General-purpose intervention of null expressions
        //  1. "fieldname=null"     becomes "fieldname is null", which is equivalent to what the JET SQL parser is supposed to do
        //  2. "fieldname<>null"    becomes "fieldname is not null".  Same as in SQL
        private string ReplaceFindNullExpressions(string fieldName, string expr)
        {
            // Spaces are removed and the text is lowercased, so "Qty = NULL" and "qty=null" both
            // end in "=null". In that case the whole criteria is replaced and only the column test
            // remains.
            string vband = expr.ReplaceStr(" ", "").ToLower();  // Search for just a single operator

            if (vband.Right(5) == "=null")
                return fieldName + " is null";
            else if (vband.Right(6) == "<>null")
                return fieldName + " is not null";
            else
                return expr;
        }

        #endregion

        public void Dispose()
        {
        }


        #region Internal functions

        private void RaiseMoveComplete()
        {
        }

        /// <summary>
        /// EndEdit must run before the getter moves because it reads the row at the old position.
        /// It may also swap the getter after deletions, so the new position is given to the getter
        /// that remains. No bounds check is made: out-of-range positions are stored and show up as
        /// BOF or EOF.
        /// </summary>
        private void SetPosition(int absPosition)
        {
            EndEdit();
            m_Getter.Position = m_Position = absPosition;
            RaiseMoveComplete();
        }

        /// <summary>
        /// Calling it a second time does nothing. It throws for read-only recordsets, and the
        /// DataRow property throws at BOF or EOF.
        /// </summary>
        internal void BeginEdit()
        {
            if (m_Editing)
                return;
            if (m_LockType == LockTypeEnum.adLockReadOnly)
                throw new InvalidOperationException("Cannot modify a read-only recordset");
            DataRow.BeginEdit();
            m_Editing = true;
        }

        internal void EndEdit()
        {

            // If any records are deleted and we are using a direct getter, switch to a view getter
            if (m_DeletedRecords.Count > 0 && m_Getter.GetType() == typeof(DirectRecordGetter))
            {
                // Assigning Filter calls SetPosition(1), which calls EndEdit again. By then the
                // getter is no longer direct, so the second call goes straight on to end the edit.
                Filter = FilterType.None;
            }

            m_JustDeleted = false;
            if (!m_Editing)
                return;
            m_Editing = false;
            DataRow row = m_Getter.DataRow;
            if (row == null)
                return;
            row.EndEdit();
            // A row whose state is Unchanged after EndEdit has nothing to send.
            if (row.RowState == DataRowState.Unchanged)
                return;
            // Only pessimistic locking writes each edited row at once. Other lock types keep the
            // change in the table until UpdateBatch.
            if (m_LockType == LockTypeEnum.adLockPessimistic)
            {
                if(m_Connection != null)
                    m_Connection.UpdateRow(this);
            }
        }

        private void EOF_Error()
        {
        }

        private DataViewGetter GetDataViewGetter()
        {
            // The sort is read before the swap so that the view getter continues with the same
            // ordering.
            string s = m_Getter.Sort;
            if (m_Getter.GetType() != typeof(DataViewGetter))
            {
                m_Getter.Dispose();
                // The view getter is created once and reused, so a string filter set earlier is
                // still on it until GetDirectGetter clears it.
                if (m_ViewGetter == null)
                    m_ViewGetter = new DataViewGetter(m_DataTable);
                m_Getter = m_ViewGetter;
                m_Getter.Sort = s;
            }
            return (DataViewGetter)m_Getter;
        }

        private void GetDirectGetter()
        {
            if (m_Getter.GetType() != typeof(DirectRecordGetter))
            {
                // The cached view getter is not disposed here because GetDataViewGetter reuses it.
                // Its string filter is cleared so that a later switch back to the view does not
                // bring the old filter back.
                if (!(m_Getter is DataViewGetter))
                    m_Getter.Dispose();
                if (m_ViewGetter != null && m_ViewGetter.Filter != "")
                    m_ViewGetter.Filter = "";
                m_Getter = new DirectRecordGetter(m_DataTable);
            }
        }

        #endregion

        #region External properties

        /// <summary>
        /// Throws InvalidOperationException when the getter has no current row. BeginEdit,
        /// CancelUpdate and DeleteRow all go through this check.
        /// </summary>
        internal DataRow DataRow
        {
            get 
            { 
                DataRow row = m_Getter.DataRow;

                if (row == null)
                    throw new InvalidOperationException("EOF or BOF is true");

                return row; 
            }
        }

        internal DataTable Table
        {
            get { return m_DataTable; }
        }

        internal DataTable SchemaTable
        {
            get { return m_SchemaTable; }
        }

        public bool IsClosed
        {
            get { return m_Closed; }
        }

        public Field this[string name]
        {
            get
            {
                // An unknown name makes Columns[name] null, so reading Ordinal throws
                // NullReferenceException.
                return m_Fields[m_DataTable.Columns[name].Ordinal];
            }
        }

        public Field this[int Index]
        {
            get { return m_Fields[Index]; }
        }


        #endregion

        #region Support functions

        public string[] Dump
        {
            get
            {
                // Five header lines come from the first field's properties, with index 4 left
                // blank, followed by one name=value entry per field. Example: 3 fields give 8
                // entries, with the fields at indexes 5 to 7.
                string[] list = new string[Fields.Count + 5];
                Field f = m_Fields[0];
                list[0] = "BaseTableName=" + f.Properties["BaseTableName"];
                list[1] = "BaseCatalogName=" + f.Properties["BaseCatalogName"];
                list[2] = "BaseSchemaName=" + f.Properties["BaseSchemaName"];
                list[3] = "KeyColumn=" + f.Properties["KeyColumn"];
                list[4] = "";
                for (int i = 0; i < Fields.Count; i++)
                {
                    list[i + 5] = Fields[i].Name + "=" + Fields[i].Value.ToString();
                }
                return list;
            }
        }

        /// <summary>
        /// Inside this method RecordCount is the parameter, not the property. With the defaults and
        /// 4 fields, wfieldCount is min(4, 999) = 4 columns. Printing starts at FirstRecord and
        /// continues until EOF.
        /// </summary>
        public void DumpRecords(int FirstRecord = 1, int RecordCount = 999, int FieldCount = 999)
        {
            Console.WriteLine(m_Fields[0].Properties["BaseTableName"] + "\tfilter=" + Filter.ToString() + "\tsort=" + Sort);
            int count = Math.Min(RecordCount - FirstRecord + 1, RecordCount);
            int wfieldCount = Math.Min(Fields.Count - FirstRecord + 1, RecordCount);
            string[] ar = new string[wfieldCount];
            for (int i = 0; i < wfieldCount; i++)
                ar[i] = Fields[i].Name;

            Console.WriteLine(string.Join("\t", ar));
            if (FirstRecord > RecordCount)
                return;
            AbsolutePosition = FirstRecord;
            while (!EOF)
            {
                for (int i = 0; i < wfieldCount; i++)
                    ar[i] = Fields[i].Value.ToString();
                Console.WriteLine(string.Join("\t", ar));
                MoveNext();
            }
        }
        #endregion

        #region Recordset events

        /// <summary>
        /// Handlers are not serialized, so a recordset restored from a stream starts with no
        /// listeners.
        /// </summary>
        [field: NonSerialized]
        public event WillChangeFieldEventHandler WillChangeField;

        [field: NonSerialized]
        public event FieldChangeCompleteEventHandler FieldChangeComplete;

        [field: NonSerialized]
        public event WillChangeRecordEventHandler WillChangeRecord;

        [field: NonSerialized]
        public event RecordChangeCompleteEventHandler RecordChangeComplete;

        [field: NonSerialized]
        public event RecordsetChangeCompleteEventHandler RecordsetChangeComplete;

        /// <summary>
        /// Returns true, meaning go ahead, when there is no listener. Otherwise the single field is
        /// wrapped in an array for the overload below, which assumes a listener exists.
        /// </summary>
        protected internal virtual bool RaiseWillChangeField(Field field)
        {
            if (WillChangeField == null)
                return true;
            Field[] fl = new Field[1];
            fl[0] = field;
            return RaiseWillChangeField(fl);
        }

        /// <summary>
        /// A handler vetoes the change by leaving adStatus other than adStatusOK on the event
        /// object.
        /// </summary>
        protected virtual bool RaiseWillChangeField(Field[] aField)
        {
            WillChangeFieldEvent wevt = new WillChangeFieldEvent(aField, (Recordset) this);
            WillChangeField(this, wevt);
            return wevt.adStatus == EventStatusEnum.adStatusOK;
        }

        protected internal virtual void RaiseFieldChangeComplete(Field field)
        {
            if (FieldChangeComplete == null)
                return;
            Field[] fl = new Field[1];
            fl[0] = field;
            RaiseFieldChangeComplete(fl);
        }

        /// <summary>
        /// Invokes the event without a null check, so callers must first make sure listeners exist.
        /// </summary>
        protected virtual void RaiseFieldChangeComplete(Field[] afield)
        {
            FieldChangeCompleteEvent evt = new FieldChangeCompleteEvent(afield, this);
            FieldChangeComplete(this, new FieldChangeCompleteEvent(afield, this));
        }

        /// <summary>
        /// Returns true when there is no listener. Delete returns early on false, which lets a
        /// handler cancel a delete.
        /// </summary>
        protected virtual bool RaiseWillChangeRecord(EventReasonEnum reason, int count = 1)
        {
            if (WillChangeRecord == null)
                return true;
            WillChangeRecordEvent fe = new WillChangeRecordEvent(reason, count, this);
            WillChangeRecord(this, fe);
            return fe.adStatus == EventStatusEnum.adStatusOK;
        }

        protected virtual void RaiseRecordChangeComplete(EventReasonEnum reason, int count = 1)
        {
            if (RecordChangeComplete == null)
                return;
            RecordChangeCompleteEvent fe = new RecordChangeCompleteEvent(reason, count, this);
            RecordChangeComplete(this, fe);
        }

        /// <summary>
        /// Returns true when there is no listener. Otherwise it returns whether the handler left
        /// adStatus at adStatusOK.
        /// </summary>
        protected virtual bool RaiseRecordsetChangeComplete(EventReasonEnum reason)
        {
            if (RecordsetChangeComplete == null)
                return true;
            RecordsetChangeCompleteEvent fe = new RecordsetChangeCompleteEvent(reason, this);
            RecordsetChangeComplete(this, fe);
            return fe.adStatus == EventStatusEnum.adStatusOK;
        }


        #endregion
    }
}

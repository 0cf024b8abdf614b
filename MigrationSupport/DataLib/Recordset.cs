/*
 * Emulates an ADO recordset on top of ADO.NET. Results from a DbCommand reader, an XML file, a
 * stream or a DataTable are loaded into a DataSet holding a "Data" table and a "SchemaTable". A
 * one-based cursor, with the sentinels -1, -2 (BOF) and -3 (EOF), moves over those rows, and any
 * further result sets wait in DataSetQueue. Edits live in the DataRow states until Update,
 * UpdateBatch or Delete turn them into insert, update and delete commands, which are linked to the
 * connection's transaction and executed. Filter and Sort replace the Data table with a child built
 * from a view of a kept backup table. Provider subclasses supply connections, fields, commands,
 * adapters and the ADO-style Will/Complete events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using SysData = System.Data;

using MigrationSupport;
using MigrationSupport.Extensions;


namespace MigrationSupport.DataLib {

    /// <summary>
    /// Provides a platform-neutral implementation of an ADO Recordset.
    /// </summary>
    /// <typeparam name="TConnection">The type of connection to use.</typeparam>
    [Serializable]
    public abstract partial class Recordset<TRecordset, TConnection, TFields, TField> : IRecordset, IRecordset<TConnection, TFields, TField>, IDisposable, System.ComponentModel.IListSource
        where TRecordset : class, IRecordset, new()
        where TConnection : class, IConnection, IDisposable
        where TFields : IFields
        where TField : class, IField
    {
        /// <summary>
        /// Key looked up in the connection's Properties by AddSchemaTable to fill empty
        /// BaseCatalogName cells of the schema table, such as those of result sets returned by
        /// stored procedures.
        /// </summary>
        private const string INITIAL_CATALOG = "Initial Catalog";

        #region Fields

        /// <summary>
        /// Raised by AttemptRaiseMoveComplete when the position has changed or a move is forced.
        /// Reading BOF, EOF or AbsolutePosition runs the same check, so a plain read of those
        /// properties can raise it too.
        /// </summary>
        public event EventHandler MoveComplete;
        /// <summary>
        /// Raised by PropagateChanges when a child DataSet is set; Parent_Updated has the matching
        /// handler signature and reloads the data from the sender.
        /// </summary>
        public event EventHandler ParentUpdated;

        /// <summary>
        /// Names of the two tables kept in RecordsetData: the rows of the current result, and the
        /// rows describing its columns as returned by the reader's GetSchemaTable.
        /// </summary>
        public static readonly string DataTableName = "Data";
        public static readonly string SchemaTableName = "SchemaTable";

        /// <summary>
        /// One-based cursor position: 1 is the first row and RowIndex is this value minus one.
        /// Clear sets -1 (before the first row), the BOF setter sets -2 and the EOF setter sets -3.
        /// </summary>
        private int _absolutePosition;
        [NonSerialized]
        private TConnection _activeConnection;
        [NonSerialized]
        private DbDataReader _backupDataReader;
        /// <summary>
        /// The full, unfiltered and unsorted table, held while Filter or Sort is active. The table
        /// under DataTableName is then a child built from this table's DefaultView, and each new
        /// Filter or Sort value puts this table back before building a new view.
        /// </summary>
        private DataTable _backupTable;
        /// <summary>
        /// Raw flags only: the BOF and EOF getters report true whenever there are no rows, whatever
        /// these hold.
        /// </summary>
        private bool _bof;
        [NonSerialized]
        private DbCommand _command;
        [NonSerialized]
        private DbDataReader _dataReader;
        private bool _eof;
        [NonSerialized]
        private TFields _fields;
        [NonSerialized]
        private Dictionary<int, DataRow> _bookmarks = new Dictionary<int, System.Data.DataRow>();
        [NonSerialized]
        private object[] _firstRow;
        private DataSet _recordsetData;   // This field cannot be static, because otherwise the same data will be shared for all recordsets.
        /// <summary>
        /// Set by AddNew, Delete and UpdateBatch. The EditMode getter overwrites it with
        /// adEditInProgress while the current row is Modified.
        /// </summary>
        private EditModeEnum _editMode;
        /// <summary>
        /// True from AddNew until the new row is written. UpdateCurrentRow holds back the insert
        /// while this is set and the row is still Added. It sends an insert instead of an update
        /// when the row was accepted and then edited.
        /// </summary>
        private bool _insertPending = false;
        /// <summary>
        /// Set by Delete after it moves the position back one. MovePrevious then stays where it is
        /// once, and any AbsolutePosition or EOF assignment clears the flag.
        /// </summary>
        private bool _deletedCurrent;    // the current record was deleted and has left the table

        #endregion

        #region Abstract Methods

        public abstract DbParameter CreateParameterWithProviderDbType(string parameterName, int providerType, object value);

        /// <summary>
        /// The three overloads wrap a connection string, the connection of a command, or a raw
        /// DbConnection. UpdateActiveConnection, OpenCommand and SetSource choose among them by the
        /// type of what they are given.
        /// </summary>
        protected abstract TConnection CreateConnection(string connectionString);

        protected abstract TConnection CreateConnection(DbCommand dbCommand);

        protected abstract TConnection CreateConnection(DbConnection dbConnection);

        protected abstract TFields CreateFields();

        protected abstract DbCommand CreateProviderCommand();

        protected abstract DbDataAdapter CreateProviderDataAdapter();

        /// <summary>
        /// Attaches generated commands to the connection's transaction. Each write path in this
        /// class calls it for every command list before ExecuteRecordsetCommands runs that list.
        /// </summary>
        protected abstract void LinkTransaction(IEnumerable<IRecordsetCommand> commands, TConnection connection);

        /// <summary>
        /// Provider hooks for the ADO-style Will/Complete events. Delete and Update stop before
        /// changing anything when RaiseWillChangeRecord returns false; AddNew ignores its result.
        /// </summary>
        public abstract bool RaiseWillChangeField(IField field);

        public abstract void RaiseFieldChangeComplete(IField field);

        protected abstract bool RaiseWillChangeRecord(EventReasonEnum reason, int count);

        protected abstract void RaiseRecordChangeComplete(EventReasonEnum reason, int count);

        protected abstract void RaiseRecordsetChangeComplete(EventReasonEnum reason);

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with no table and both BOF and EOF set. The position is left at 0 rather than -1,
        /// which MoveNext treats like any non-positive value and turns into 1 on the first
        /// successful move.
        /// </summary>
        public Recordset() {
            BOF = true;
            EOF = true;
            DataSetQueue = new List<SysData.DataSet>();
            CursorType = CursorTypeEnum.adOpenUnspecified;
            CursorLocation = CursorLocationEnum.adUseServer;
            LockType = LockTypeEnum.adLockUnspecified;
            _properties = new SerializableDictionary<string, string>();
            _bookmarks = new Dictionary<int, System.Data.DataRow>();
            // in ADO, the default EditMode is adEditNone.
            _editMode = EditModeEnum.adEditNone;
            _insertPending = false;
        }

        //  Name of the table that holds the recordset data
        internal string internalDataTable = "";

        /// <summary>
        /// Chooses the table in RecordsetData that holds the rows: the only table if there is one,
        /// otherwise the first whose name contains "data" in any case. For a DataSet loaded by
        /// LoadRecordsetData, with tables SchemaTable and Data, this yields Data, since
        /// "schematable" has no "data" in it. When nothing matches and the name is still empty,
        /// Utils.NotImplemented is called.
        /// </summary>
        public void SetInternalDataTableName() {
            //  We need to know which element will use 
            if (RecordsetData.Tables.Count == 1) 
                 internalDataTable =  RecordsetData.Tables[0].TableName;
            else
            {
               //  if we have more than one table, we use the first one whose name contains "data"
               foreach (DataTable swWrk in RecordsetData.Tables)
               {
                   if (swWrk.TableName.ToLower().Contains("data"))
                   {
                      internalDataTable = swWrk.TableName;
                      break;
                   }
               }
            }

            if (internalDataTable == "") Utils.NotImplemented("Need to decide which table to use");
        }

        /// <summary>
        /// Wraps an already loaded DataSet, then places the cursor on the first row when there are
        /// rows. A recordset built this way therefore starts positioned like one just opened; with
        /// no rows it stays at EOF.
        /// </summary>
        internal Recordset(DataSet dataSet)
            : this() {
            CursorLocation = CursorLocationEnum.adUseClient;
            RecordsetData = dataSet;

            SetInternalDataTableName();

            _eof = !HasRows;
            if (!_eof) {
                MoveFirst();
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter raises MoveComplete if the position moved since the last event. Setting a
        /// positive value clears BOF, EOF and the deleted-current flag; zero and negative values
        /// are stored as given, which is how the BOF and EOF setters park the cursor at -2 and -3.
        /// </summary>
        public int AbsolutePosition {
            get {
                AttemptRaiseMoveComplete();
                return _absolutePosition;
            }

            set {
                if (value > 0) BOF = _eof = false;

                _deletedCurrent = false;
                _absolutePosition = value;
                AttemptRaiseMoveComplete();
            }
        }

        /// <summary>
        /// A row whose RowState is Modified reports adEditInProgress, and that value then stays in
        /// _editMode until AddNew, Delete or UpdateBatch sets another one.
        /// </summary>
        public EditModeEnum EditMode {
            get {
                if (CurrentRow.RowState == DataRowState.Modified) _editMode = EditModeEnum.adEditInProgress;
                return _editMode;
            }
        }

        [XmlIgnore]
        public TConnection ActiveConnection {
            get {
                return _activeConnection;
            }
            // Assigning null closes the old connection when this recordset opened it (see
            // FreeActiveConnection). Any assignment also moves the existing Command onto the new
            // connection's DbConnection, or detaches it for null.
            set {
                FreeActiveConnection(value);
                _activeConnection = value;
                UpdateCommandConnection();
            }
        }

        /// <summary>
        /// True only for a non-null connection whose state is exactly Open; CanInsert, CanDelete,
        /// UpdateBatch and the resync and write helpers all depend on it.
        /// </summary>
        public bool ActiveConnectionIsOpen {
            get {
                return ActiveConnection != null && ActiveConnection.State == ConnectionState.Open;
            }
        }

        public SysData.DataTable BackupTable {
            get { return _backupTable; }
            set { _backupTable = value; }
        }

        /// <summary>
        /// With no rows BOF is always true, regardless of the stored flag. Setting it to true while
        /// EOF is false parks the position at -2, a position that by itself does not raise
        /// MoveComplete.
        /// </summary>
        public bool BOF {
            get {
                AttemptRaiseMoveComplete();
                if (!HasRows) return true;
                else return _bof;
            }

            set {
                if (value && !EOF) AbsolutePosition = -2;
                _bof = value;
            }
        }

        [XmlIgnore]
        public int Bookmark {
            get {
                int bookmark = RowIndex;
                if (_bookmarks.ContainsKey(bookmark) && _bookmarks[bookmark] != Table.Rows[RowIndex]) bookmark = _bookmarks.Keys.Max() + 1;   // the index is another row's bookmark
                if (!_bookmarks.ContainsKey(bookmark)) _bookmarks.Add(bookmark, Table.Rows[RowIndex]);
                return bookmark;
            }
            // A known bookmark becomes the current index of its row; an unknown non-negative value
            // is taken as a row index and registered. The index is then made one-based: a bookmark
            // whose row now sits at index 2 gives AbsolutePosition 3. A known bookmark whose row
            // has left the table gets IndexOf -1, which is passed on as -1.
            set {
                int newBookmark = value;
                if (_bookmarks.ContainsKey(value)) {
                    newBookmark = Table.Rows.IndexOf(_bookmarks[value]);    // where the bookmarked row is now
                } else if (value > -1) {
                    _bookmarks.Add(value, Table.Rows[value]);
                }
                if (newBookmark > -1) newBookmark++;
                AbsolutePosition = newBookmark;
            }
        }

        /// <summary>
        /// Indexes the rows by RowIndex, so at the sentinel positions (RowIndex -2, -3 or -4) the
        /// row collection throws.
        /// </summary>
        public DataRow CurrentRow {
            get {
                return Table.Rows[RowIndex];
            }
        }

        public CursorLocationEnum CursorLocation {
            // The setter discards its value, so every CursorLocation test in this class sees
            // adUseClient, whatever the constructors, CreateRecordset or OpenDataTable assign.
            get {
                // here only to satisfy the interface contract.
                return CursorLocationEnum.adUseClient;
            }
            set { }
        }

        public CursorTypeEnum CursorType { get; set; }

        /// <summary>
        /// Further result sets from the same command, in order. OpenCommand fills it and
        /// NextRecordset takes from it. Clone and NextRecordset hand the same list object to the
        /// new recordset, so all of them share and use up one queue.
        /// </summary>
        public List<SysData.DataSet> DataSetQueue { get; set; }

        /// <summary>
        /// With no rows EOF is always true. Setting it to true while BOF is false parks the
        /// position at -3; MoveNext will not advance from -3 and MovePrevious steps from it to the
        /// last row. Example: MoveNext on the last of 5 rows fails, and EOF = true turns position 5
        /// into -3.
        /// </summary>
        public bool EOF {
            get {
                AttemptRaiseMoveComplete();
                if (!HasRows) return true;
                else return _eof;
            }

            set {
                if (value && !BOF) AbsolutePosition = -3;
                _deletedCurrent = false;
                _eof = value;
            }
        }

        /// <summary>
        /// The table's columns include hidden key-info columns added by CreateDataTableColumns, so
        /// this count can exceed the visible field count of the reader.
        /// </summary>
        public int FieldCount {
            get {
                if (Table != null) return Table.Columns.Count;
                else if (DataReader != null) return DataReader.FieldCount;
                else return 0;
            }
        }

        /// <summary>
        /// Built on first read by the provider's CreateFields. Close resets it so the next read
        /// builds it again.
        /// </summary>
        [XmlIgnore]
        public TFields Fields {
            get {
                if (_fields == null) _fields = CreateFields();
                return _fields;
            }
            private set {
                _fields = value;
            }
        }

        /// <summary>
        /// Setting a value swaps the live Data table for a filtered child of the backup table, or
        /// restores the unfiltered state, and resets the cursor to position 1.
        /// </summary>
        public string Filter {

            get {
                return _filter;
            }

            set {

                //  if the user is using the recordset as server side
                if (CursorLocation == CursorLocationEnum.adUseServer) {
                    if (Command == null &&
                        string.Compare(_filter, value, StringComparison.OrdinalIgnoreCase) != 0 && _absolutePosition > 1)
                        throw new Exception("Rowset position cannot be restarted.");

                    InitializeServerSideRecordsetForFilterOrSort();

                }

                //  if the user is going from client to server cursor
                if (_filter == "" && value != "" && _backupTable != null && _relTable != null) {
                    _relTable.ApplyChangesToParent();
                    _backupTable = null;
                    _relTable = null;
                }

                //  if we don't have a copy of the backup table
                if (_backupTable == null) {

                    if (!string.IsNullOrWhiteSpace(value))_backupTable = RecordsetData.Tables[DataTableName];
                }
                else {
                    if (_relTable != null) _relTable.ApplyChangesToParent();
                    if (RecordsetData.Tables.Contains(DataTableName)) RecordsetData.Tables.Remove(DataTableName);
                    RecordsetData.Tables.Add(_backupTable);
                }

                // ignoreMove suppresses MoveComplete while the tables are swapped, and the
                // position is reset to 1 without going through the setter. ForcedMoveComplete
                // raises the event once at the end.
                ignoreMove = true;
                _absolutePosition = 1;
                if (HasTable && _backupTable != null) {
                    DataViewRowState tstate = DataViewRowState.CurrentRows;
                    DataViewRowState pendingState = DataViewRowState.Added |
                        DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent;
                    switch (value) {
                        // "[PENDING RECORDS]" and "1" restrict the backup's DefaultView to added,
                        // deleted and modified rows. The backup table itself stays as the Data
                        // table.
                        case "[PENDING RECORDS]":
                            RecordsetData.Tables[DataTableName].DefaultView.RowFilter = "";
                            RecordsetData.Tables[DataTableName].DefaultView.RowStateFilter = pendingState;
                            break;
                        case "1":
                            RecordsetData.Tables[DataTableName].DefaultView.RowFilter = "";
                            RecordsetData.Tables[DataTableName].DefaultView.RowStateFilter = pendingState;
                            break;
                        case "[FAILED BATCH RECORDS]":
                        case "[AFFECTED RECORDS]":
                            //  Since there are no such concepts as:
                            //  Records affected due to a batch update
                            //  Batch update failures
                            //  We need to implement them ourselves
                            //       http://msdn.microsoft.com/en-us/library/windows/desktop/ms677573(v=vs.85).aspx
                            //  We need keep properties with all the row-index of the 
                            //  failures, then use this in the filter implementation
                            //  for the special case.
                            Utils.NotImplemented("Needs implemented see: http://msdn.microsoft.com/en-us/library/windows/desktop/ms677573(v=vs.85).aspx");
                            break;
                        default:
                            // "0" clears the row filter; any other text is used as a DataView
                            // RowFilter expression. In both cases a child table built from the
                            // backup's view replaces the Data table, so Table, Fields and
                            // RecordCount see only the rows that pass. RefreshTableDataReader then
                            // works out EOF for position 1.
                            if (value == "0") {
                                RecordsetData.Tables[DataTableName].DefaultView.RowFilter = "";
                                RecordsetData.Tables[DataTableName].DefaultView.RowStateFilter = tstate;
                            }
                            else {
                                RecordsetData.Tables[DataTableName].DefaultView.RowFilter = value;
                                RecordsetData.Tables[DataTableName].DefaultView.RowStateFilter = tstate;
                            }
                            RecordsetData.Tables.Remove(DataTableName);
                            _relTable = _backupTable.DefaultView.ToRelationalTable(DataTableName);
                            RecordsetData.Tables.Add(_relTable.ChildTable);
                            RefreshTableDataReader();
                            break;
                    }
                }
                // Stored after the swap, so the getter returns the new value even when the switch
                // left the tables unchanged.
                _filter = value;
                ignoreMove = false;
                ForcedMoveComplete();
            }
        }

        /// <summary>
        /// A table takes precedence over a reader; a missing or closed reader counts as having no
        /// rows.
        /// </summary>
        public bool HasRows {
            get {
                if (Table != null) return Table.Rows.Count > 0;
                else if (DataReader == null || DataReader.IsClosed) return false;
                else return DataReader.HasRows;
            }
        }

        /// <summary>
        /// True when RecordsetData holds a table under DataTableName or under the name chosen by
        /// SetInternalDataTableName.
        /// </summary>
        public bool HasTable {
            get {
                return RecordsetData != null && RecordsetData.Tables.Count > 0 && (RecordsetData.Tables.Contains(DataTableName) || RecordsetData.Tables.Contains(internalDataTable));
            }
        }

        /// <summary>
        /// While a reader is attached its own state decides, and the setter throws
        /// InvalidOperationException. Without a reader the _isClosed flag is used.
        /// </summary>
        public bool IsClosed {
            get {
                if (DataReader == null) return _isClosed;
                else return DataReader.IsClosed;
            }
            set {
                if (DataReader != null) throw new InvalidOperationException();
                _isClosed = value;
            }
        }

        public LockTypeEnum LockType { get; set; }
        public SerializableDictionary<string, string> Properties { get { return _properties; } }

        /// <summary>
        /// Throws only when the recordset is closed and State is also Closed. The count is taken
        /// from DefaultView, so a row filter or row-state filter on the table's default view
        /// reduces it.
        /// </summary>
        public int RecordCount {
            get {
                if (IsClosed)
                    if (State == ConnectionState.Closed)
                        throw new InvalidOperationException("Operation is not allowed when the object is closed");

                if (CursorLocation == CursorLocationEnum.adUseClient) return Table.DefaultView.Count;
                else return -1;
            }
        }

        /// <summary>
        /// Created empty on first read. Setting it to null, as Source does, therefore makes the
        /// next read return a new empty DataSet rather than null.
        /// </summary>
        public DataSet RecordsetData {
            get {
                if (_recordsetData == null) _recordsetData = new DataSet();
                return _recordsetData;
            }
            set {
                _recordsetData = value;
            }
        }

        /// <summary>
        /// Zero-based index of the current row. At the sentinel positions -1, -2 and -3 it is -2,
        /// -3 and -4.
        /// </summary>
        public int RowIndex {
            get {
                return _absolutePosition - 1;
            }
        }

        /// <summary>
        /// When RecordsetData has no SchemaTable, as with tables from OpenDataTable, a schema is
        /// derived from Table through a DataTableReader on every call. Otherwise the one stored
        /// from the provider's reader is returned. With no tables at all the result is null.
        /// </summary>
        public DataTable SchemaTable {
            get {
                if (RecordsetData == null || RecordsetData.Tables.Count == 0) return null;
                else {
                    if (Table != null && !RecordsetData.Tables.Contains(SchemaTableName)) {
                        using (var reader = new DataTableReader(Table)) {
                            if (reader != null) return reader.GetSchemaTable();
                        }
                    }
                    return RecordsetData.Tables[SchemaTableName];
                }
            }
        }

        /// <summary>
        /// Unlike Filter, an unchanged value returns early (ordinal, case-sensitive compare), and
        /// the position is reset through AbsolutePosition, so MoveComplete can fire. The backup
        /// handling is the same as in Filter.
        /// </summary>
        public string Sort {

            get {
                return _sort;
            }

            set {

                //  if the user is using the recordset as server side
                if (CursorLocation == CursorLocationEnum.adUseServer) {
                    if (Command == null && string.Compare(_filter, value, StringComparison.OrdinalIgnoreCase) != 0)
                        throw new Exception("Current provider does not support the necessary interfaces for sorting or filtering.");

                    InitializeServerSideRecordsetForFilterOrSort();
                }

                if (string.Compare(_sort, value) == 0) return;

                if (_backupTable == null) {
                    if (!string.IsNullOrWhiteSpace(value)) _backupTable = RecordsetData.Tables[DataTableName];
                }
                else {
                    if (_relTable != null) _relTable.ApplyChangesToParent();
                    if (RecordsetData.Tables.Contains(DataTableName)) RecordsetData.Tables.Remove(DataTableName);
                    RecordsetData.Tables.Add(_backupTable);
                }

                AbsolutePosition = 1;

                // The sort is set on the base table's DefaultView, then the Data table is replaced
                // by a child built from that sorted view, so row indexes and positions follow the
                // new order.
                if (HasTable && _backupTable != null) {
                    RecordsetData.Tables[DataTableName].DefaultView.Sort = value;
                    RecordsetData.Tables.Remove(DataTableName);
                    _relTable = _backupTable.DefaultView.ToRelationalTable(DataTableName);
                    RecordsetData.Tables.Add(_relTable.ChildTable);
                    RefreshTableDataReader();

                }
                _sort = value;
            }
        }

        /// <summary>
        /// Creates the command on first use through CreateDbCommand, which asks the active
        /// connection when there is one.
        /// </summary>
        private void EnsureCommand() {
            if (_command == null) {
                _command = CreateDbCommand();
            }
        }

        public string Source {
            get {
                if (Command != null) return Command.CommandText;
                else return null;
            }
            // A different command text replaces the command with a new one and drops the loaded
            // data. The same text keeps both the command and the data.
            set {
                EnsureCommand();
                if (Command.CommandText != value) {
                    Command = CreateDbCommand();
                    Command.CommandText = value;
                    _recordsetData = null;
                }
            }
        }

        /// <summary>
        /// A recordset with no columns reports Closed even when its connection is open. Otherwise
        /// the connection's state is returned, or the local flag when there is no connection.
        /// </summary>
        public ConnectionState State {
            get {
                if (FieldCount == 0) return ConnectionState.Closed;    // no result set
                if (ActiveConnection != null) return ActiveConnection.State;
                else if (!_isClosed) return ConnectionState.Open;
                else return ConnectionState.Closed;
            }
        }

        /// <summary>
        /// Maps the current row's DataRowState to the ADO record status; Detached and Unchanged
        /// both give adRecUnmodified.
        /// </summary>
        public RecordStatusEnum Status {
            get {
                switch (Table.Rows[RowIndex].RowState) {
                    case DataRowState.Added:
                        return RecordStatusEnum.adRecNew;
                    case DataRowState.Deleted:
                        return RecordStatusEnum.adRecDeleted;
                    case DataRowState.Modified:
                        return RecordStatusEnum.adRecModified;
                    default:
                        return RecordStatusEnum.adRecUnmodified;
                }
            }
        }

        /// <summary>
        /// Null until a table under DataTableName or internalDataTable exists. When
        /// internalDataTable is set, that name is used even if HasTable was satisfied by
        /// DataTableName alone.
        /// </summary>
        public DataTable Table {
            get {

                if (!HasTable) return null;
                else if (!string.IsNullOrEmpty(internalDataTable)){
                    return RecordsetData.Tables[internalDataTable];
                }
                else return RecordsetData.Tables[DataTableName];
            }
        }

        /// <summary>
        /// Set from the reader's RecordsAffected in OpenCommand.
        /// </summary>
        public int UpdatedCount { get; set; }

        /// <summary>
        /// Another recordset that receives a copy of this one's data in PropagateChanges, and whose
        /// PendingUpdates is cleared after Delete, Update and UpdateBatch.
        /// </summary>
        public IRecordset Parent {
            get {
                return _parent;
            }
            set {
                _parent = value;
            }
        }
        /// <summary>
        /// When true and a child DataSet is set, Update and UpdateBatch first replace RecordsetData
        /// with a copy of that child.
        /// </summary>
        public bool PendingUpdates {
            get {
                return _pendingUpdates;
            }
            set {
                _pendingUpdates = value;
            }
        }

        #endregion

        #region Subset of IRecordset

        IConnection IRecordset.ActiveConnection {
            get {
                return ActiveConnection;
            }
            // The cast throws InvalidCastException when the connection given is not of the
            // provider's connection type.
            set {
                ActiveConnection = (TConnection)value;
            }
        }

        IFields IRecordset.Fields {
            get { return Fields; }
        }

        IField IRecordset.this[int ordinal] {
            get { return Fields[ordinal]; }
        }

        IField IRecordset.this[string columnName] {
            get { return Fields[columnName]; }
        }

        IField IRecordset.this[Enum columnEnum] {
            get { return Fields[columnEnum]; }
        }

        #endregion
        
        #region Protected Properties

        [XmlIgnore]
        internal DbCommand Command {
            get {
                return _command;
            }
            set {
                _command = value;
            }
        }

        [XmlIgnore]
        protected DbDataReader BackupDataReader {
            get {
                return _backupDataReader;
            }
            set {
                _backupDataReader = value;
            }
        }

        [XmlIgnore]
        protected DbDataReader DataReader {
            get {
                return _dataReader;
            }
            set {
                _dataReader = value;
            }
        }
        /// <summary>
        /// A delete or insert is written at once only when the connection is open and the lock type
        /// neither forbids writes nor defers them to UpdateBatch.
        /// </summary>
        private bool CanDelete {
            get {
                if (ActiveConnectionIsOpen && LockType != LockTypeEnum.adLockReadOnly && LockType != LockTypeEnum.adLockBatchOptimistic) return true;
                else return false;
            }
        }

        private bool CanInsert {
            get {
                if (ActiveConnectionIsOpen && LockType != LockTypeEnum.adLockReadOnly && LockType != LockTypeEnum.adLockBatchOptimistic) return true;
                else return false;
            }
        }

        #endregion

        #region Indexers

        public TField this[string columnName] {
            get {
                return (this.Fields[columnName]) as TField;
            }
        }

        /// <summary>
        /// The enum member's numeric value is used as the column ordinal, so a member with value 2
        /// reads the third field.
        /// </summary>
        public TField this[Enum columnEnum] {
            get {

                return (this.Fields[Convert.ToInt32(columnEnum)]) as TField;
            }
        }

        public TField this[int columnIndex] {
            get {
                return (this.Fields[columnIndex]) as TField;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends a new row, moves to it and leaves it Added in memory. Every non-nullable column
        /// of a listed numeric, boolean, DateTime or string type gets 0, false, DateTime.MinValue
        /// or an empty string; columns of other types keep the table's own defaults. The schema
        /// used is SchemaTable, so it comes from the reader or is derived from Table.
        /// </summary>
        public DataRow AddNew() {
            RaiseWillChangeRecord(EventReasonEnum.adRsnAddNew, 1);
            DataRow newRow = Table.NewRow();
            //  Initialize the fields that do not allow null with a default value.
            DataTable schema = SchemaTable;
            foreach (DataRow schemaRow in schema.Rows) {
                if ((bool)schemaRow["AllowDBNull"] == false) {
                    switch (schemaRow["DataType"].ToString()) {
                        case "System.Byte":
                        case "System.SByte":
                        case "System.Int16":
                        case "System.UInt16":
                        case "System.Int32":
                        case "System.UInt32":
                        case "System.Int64":
                        case "System.UInt64":
                        case "System.Single":
                        case "System.Double":
                        case "System.Decimal":
                            // numerical values
                            newRow[schemaRow["ColumnName"].ToString()] = 0;
                            break;
                        case "System.Boolean":
                            newRow[schemaRow["ColumnName"].ToString()] = false;
                            break;
                        case "System.DateTime":
                            // DateTime null isn't possible, so now setted as the minimum date.
                            newRow[schemaRow["ColumnName"].ToString()] = DateTime.MinValue;
                            break;
                        case "System.String":
                            newRow[schemaRow["ColumnName"].ToString()] = string.Empty;
                            break;
                    }
                }

            }
            // The new row is the last one, so its one-based position equals the row count: adding
            // to 4 rows leaves AbsolutePosition at 5.
            Table.Rows.Add(newRow);
            AbsolutePosition = Table.Rows.Count;
            RefreshTableDataReader();
            // Marks the row as not yet written; UpdateCurrentRow holds back its insert until
            // Update clears this flag.
            _insertPending = true;
            RaiseRecordChangeComplete(EventReasonEnum.adRsnAddNew, 1);
            // fireMove makes MoveComplete fire even when the position did not change.
            fireMove = true;
            AttemptRaiseMoveComplete();
            return newRow;
        }

        /// <summary>
        /// ImportRow copies the given row, with its values and row state, into the table. The
        /// argument itself is returned, not the copy now in the table, and no Will/Complete record
        /// events are raised.
        /// </summary>
        public DataRow AddNew(DataRow newRow) {
            Table.ImportRow(newRow);
            AbsolutePosition = Table.Rows.Count;
            RefreshTableDataReader();
            _insertPending = true;
            fireMove = true;
            AttemptRaiseMoveComplete();
            return newRow;
        }

        /// <summary>
        /// Accepts a single column name with its value, parallel arrays of names or ordinals with
        /// values, or no arguments at all; an array of mixed element types adds nothing. A
        /// non-empty name or either array form clears _insertPending so that the insert is sent at
        /// once; the no-argument form leaves it pending.
        /// </summary>
        public virtual void AddNew(object fieldlist, object values) {
            if (fieldlist is string) {
                AddNew();
                Table.Rows[RowIndex][fieldlist.ToString()] = values;
                if (!string.IsNullOrWhiteSpace((string)fieldlist)) _insertPending = false;
            }
            else if (fieldlist is Array) {
                Array fieldListArray = fieldlist as Array;
                if (fieldListArray.OfType<string>().Count() == fieldListArray.Length) {
                    AddNewFromStringArray(fieldListArray, values as Array);
                    _insertPending = false;
                }
                else if (fieldListArray.OfType<int>().Count() == fieldListArray.Length) {
                    AddNewFromIntArray(fieldListArray, values as Array);
                    _insertPending = false;
                }
            }
            else if ((fieldlist == Type.Missing || fieldlist == null) && (values == Type.Missing || values == null)) {
                AddNew();
            }
            // Then the row is written when inserts are allowed. Any error recorded on the
            // connection during the write is thrown as an exception carrying the first error's
            // description.
            _editMode = EditModeEnum.adEditAdd;
            if (CanInsert) {
                UpdateCurrentRow();
                if (ActiveConnection != null && ActiveConnection.HasErrors) throw new Exception(ActiveConnection.Errors.First().Description);
            }
            // Accepting the row makes it Unchanged, so a later edit shows as Modified. If the
            // insert is still pending, UpdateCurrentRow then sends an insert for that row rather
            // than an update.
            if (LockType != LockTypeEnum.adLockReadOnly && LockType != LockTypeEnum.adLockBatchOptimistic) Table.Rows[RowIndex].AcceptChanges();
            AttemptRaiseMoveComplete();
        }


        //  A clone shares the data of this recordset and starts on its first record.
        public TRecordset Clone() {
            return CreateRecordset(RecordsetData, ActiveConnection, CursorLocation, LockType, DataSetQueue);
        }

        /// <summary>
        /// RejectChanges restores the current row's original values. A row that is still Added is
        /// removed from the table by it.
        /// </summary>
        public void CancelUpdate() {
            Table.Rows[RowIndex].RejectChanges();
        }

        /// <summary>
        /// Removes all rows and disposes any reader. Both BOF and EOF end up true, and the position
        /// is -1, before the first row.
        /// </summary>
        public void Clear() {
            if (Table != null && Table.Rows != null) Table.Rows.Clear();
            if (DataReader != null) DataReader.Dispose();
            BOF = true;
            EOF = true;
            AbsolutePosition = -1;
        }

        /// <summary>
        /// Keeps RecordsetData. Fields is dropped so it will be built again, and the recordset is
        /// marked closed; while a reader is attached, IsClosed follows the reader instead.
        /// </summary>
        public void Close() {
            if (DataReader != null) DataReader.Close();
            Fields = default(TFields);
            _isClosed = true;
        }

        public void Delete(AffectEnum affectRecords = AffectEnum.adAffectCurrent) {
            if (Table == null) throw new InvalidOperationException();
            // One row for the current record, otherwise the whole visible table: deleting a group
            // from a filtered table of 7 rows reports a count of 7 to the events.
            int count = affectRecords == AffectEnum.adAffectCurrent ? 1 : Table.Rows.Count;
            if (!RaiseWillChangeRecord(EventReasonEnum.adRsnDelete, count)) return;
            bool addedRow = false;
            switch (affectRecords) {
                case AffectEnum.adAffectCurrent:
                    addedRow = Table.Rows[RowIndex].RowState == DataRowState.Added;    // never written: it leaves the table at once
                    if (addedRow) _insertPending = false;
                    Table.Rows[RowIndex].Delete();
                    _editMode = EditModeEnum.adEditDelete;
                    // A row that was already in the database is deleted there at once when deletes
                    // are allowed. Otherwise the deletion waits for UpdateBatch.
                    if (CanDelete && !addedRow) {
                        UpdateCurrentRow();
                        if (ActiveConnection != null && ActiveConnection.HasErrors) throw new Exception(ActiveConnection.Errors.First().Description);
                    }
                    break;
                case AffectEnum.adAffectGroup:
                    // Only allowed while a filter is active, when Table holds just the matching
                    // rows. All of them are marked deleted and then written together.
                    if (!string.IsNullOrWhiteSpace(Filter)) {
                        foreach (DataRow row in Table.Rows) row.Delete();
                        UpdateAllRows();
                    }
                    else {
                        throw new Exception("Operation is not allowed in this context.");
                    }
                    break;
                case AffectEnum.adAffectAllChapters:
                default:
                    throw new ArgumentException("adAffectAll and adAffectAllChapters are not valid arguments to Delete.");
            }
            // The deletion is accepted here unless writes are deferred. Accepting a deleted row
            // removes it from the table.
            if (LockType != LockTypeEnum.adLockReadOnly && LockType != LockTypeEnum.adLockBatchOptimistic) {
                if (affectRecords == AffectEnum.adAffectCurrent) {
                    if (!addedRow) Table.Rows[RowIndex].AcceptChanges();
                    _absolutePosition--;    // the row has left the table: MoveNext goes on with the row that took its place
                    _deletedCurrent = true;    // and MovePrevious with the row before it
                }
                else Table.AcceptChanges();
            }
            // The parent is told it has no pending updates and, through PropagateChanges, receives
            // a copy of the data.
            if (_parent != null) {
                _parent.PendingUpdates =  false;
            }
            PropagateChanges();
            RaiseRecordChangeComplete(EventReasonEnum.adRsnDelete, count);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// BeginEdit holds the values set afterwards as proposed values until the row's edit ends.
        /// </summary>
        public void Edit() {
            if (Table == null) throw new InvalidOperationException();
            Table.Rows[RowIndex].BeginEdit();
        }

        public void Find(string criteria) {
            Find(criteria, 0, SearchDirectionEnum.adSearchForward, BookmarkEnum.adBookmarkCurrent);
        }

        //  searchDirection and start have the same values for the defaults on the overloaded Find method
        public void Find(string criteria, int skipRecords, SearchDirectionEnum searchDirection = SearchDirectionEnum.adSearchForward, BookmarkEnum start = BookmarkEnum.adBookmarkCurrent) {
            if (start != BookmarkEnum.adBookmarkCurrent) { Utils.NotImplemented("TODO: Implement bookmarks"); }
            int skipCount = 0;
            if (searchDirection != SearchDirectionEnum.adSearchForward) { Utils.NotImplemented("TODO: Implement non forward searching"); }

            int curRowIndex = _absolutePosition;
            if (CursorLocation == CursorLocationEnum.adUseServer) InitializeServerSideRecordsetForFilterOrSort();
            // WORKAROUND: The filter expression "xx = NULL" is allowed in VB6 as well as in SQL Server. But it is interpreted as "xx = 'NULL'", as in VB.Net Null <> DbNull.Value
            if (criteria.ToUpper().Replace("= NULL", "is NULL") != criteria) criteria = criteria.ToUpper().Replace("= NULL", "is NULL");
            if (criteria.ToUpper().Replace("=NULL", "is NULL") != criteria) criteria = criteria.ToUpper().Replace("=NULL", "is NULL");
            // The filter runs over a new DataView of Table, in table order. Each match is mapped
            // back to its one-based position with IndexOf + 1.
            DataView dvView = new DataView(Table);
            dvView.RowFilter = criteria;
            bool foundRow = false;
            for (int i = 0; i < dvView.Count; i++) {
                // Example: from position 3 with skipRecords 1, matches at positions 1 to 3 are
                // passed over, and the first match at position 4 or later becomes current.
                if (Table.Rows.IndexOf(dvView[i].Row) + 1 < curRowIndex + skipRecords) {    // skipRecords counts rows from the current one
                    skipCount++;
                }
                else {
                    var newPosition = Table.Rows.IndexOf(dvView[i].Row) + 1;
                    if (newPosition >= curRowIndex) {
                        AbsolutePosition = newPosition;
                        foundRow = true;
                        break;
                    }
                }
            }
            // When nothing matches, the cursor goes to the last row and EOF = true then parks it
            // at -3, as long as BOF is false.
            if (!foundRow) {
                AbsolutePosition = Table.Rows.Count;
                EOF = true;
            }

        }

        /// <summary>
        /// Reads the column type from the table when one exists; otherwise it asks the reader.
        /// </summary>
        public Type GetFieldType(int ordinal) {
            if (Table != null) return Table.Columns[ordinal].DataType;
            else return DataReader.GetFieldType(ordinal);
        }

        public string GetName(int ordinal) {
            if (Table != null) return Table.Columns[ordinal].ColumnName;
            else return DataReader.GetName(ordinal);
        }

        /// <summary>
        /// Compares names in any case and searches from the last field back, so among names
        /// differing only in case the later column wins. Names not found in the table are looked up
        /// on the reader.
        /// </summary>
        public int GetOrdinal(string name) {

            if (Table != null) {
                for (int i = Fields.Count - 1; i >= 0; i--) {
                    if (this[i].Name.ToLower() == name.ToLower()) return this[i].Ordinal;
                }
            }
            return DataReader.GetOrdinal(name);
        }

        private int GetLastOrdinal(string name) {
            if (Table != null) return Table.Columns[name].Ordinal;
            else {
                for (var i = 0; i < DataReader.FieldCount; i++) {
                    if (DataReader.GetName(i) == name) {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns whether the recordset has a column with the given name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool HasColumn(string name) {
            // The table's column collection answers for a table. A reader's names are compared
            // exactly, case included.
            if (Table != null) return Table.Columns.Contains(name);
            else {
                for (var i = 0; i < DataReader.FieldCount; i++) {
                    if (DataReader.GetName(i) == name) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The shorter overloads start at the current position and take all rows and all columns
        /// unless told otherwise.
        /// </summary>
        public object[,] GetRows() {
            return GetRows(-1, _absolutePosition, new object[] { });
        }

        public object[,] GetRows(int maxrows) {
            return GetRows(maxrows, _absolutePosition, new object[] { });
        }

        public object[,] GetRows(int maxrows, int start) {
            return GetRows(maxrows, start, new object[] { });
        }

        public object[,] GetRows(object[] fields) {
            return GetRows(-1, _absolutePosition, fields);
        }

        /// <summary>
        /// Columns come from fields given as names or numeric ordinals, or all columns when none
        /// are given. Rows are counted from the one-based startrow, with values below 1 treated as
        /// 1, and a negative maxrows takes every row. Example: startrow 3 and maxrows 2 over 10
        /// rows return the rows at positions 3 and 4 as a [row, column] array. The cursor does not
        /// move.
        /// </summary>
        public object[,] GetRows(int maxrows, int startrow, object[] fields) {
            var columns = fields == null || fields.Length == 0 ? Enumerable.Range(0, Table.Columns.Count).ToList()
                : fields.Select(f => f is string ? Table.Columns[(string)f].Ordinal : Convert.ToInt32(f)).ToList();
            var rows = Table.Rows.Cast<DataRow>().Skip(Math.Max(startrow, 1) - 1).Take(maxrows >= 0 ? maxrows : int.MaxValue).ToList();
            object[,] rowsArray = new object[rows.Count, columns.Count];

            for (int curRow = 0; curRow < rows.Count; curRow++) {
                for (int curCol = 0; curCol < columns.Count; curCol++) {
                    rowsArray[curRow, curCol] = rows[curRow][columns[curCol]];
                }
            }

            return rowsArray;
        }

        public string GetString() {
            return GetString(-1, "\t", "\r\n", "");
        }

        public string GetString(int numRows) {
            return GetString(numRows, "\t", "\r\n", "");
        }

        public string GetString(int numRows, string columnDelimiter) {
            return GetString(numRows, columnDelimiter, "\r\n", "");
        }

        public string GetString(int numRows, string columnDelimiter, string rowDelimiter) {
            return GetString(numRows, columnDelimiter, rowDelimiter, "");
        }

        public string GetString(string columnDelimiter, string rowDelimiter) {
            return GetString(-1, columnDelimiter, rowDelimiter, "");
        }

        /// <summary>
        /// Walks forward from the current record with MoveNext, so the cursor ends after the last
        /// row written, at EOF when every row was read. Each row's values are joined by
        /// columnDelimiter, with none after the last column, and followed by rowDelimiter. Null and
        /// DBNull are written as nullExpr, and numRows -1 means all rows of the table.
        /// </summary>
        public string GetString(int numRows, string columnDelimiter, string rowDelimiter, string nullExpr) {

            int columns = this.Fields.Count;
            object Value = null;

            if (Table == null) return "";
            if (numRows == -1) numRows = Table.Rows.Count;
            // Only a capacity hint: 3 columns and 10 rows reserve 360 characters.
            int initialCapacity = columns * numRows * 12; // 12 = empirical value, took from VB6 test

            System.Text.StringBuilder dump = new System.Text.StringBuilder(initialCapacity);

            for (int Row = 0; Row < numRows; Row++) {
                if (EOF) break;
                for (int Col = 0; Col < columns; Col++) {
                    Value = this.Fields[Col].Value;
                    if (Value == null || Value == DBNull.Value) dump.Append(nullExpr);
                    else dump.Append(Value);
                    dump.Append(Col == columns - 1 ? "" : columnDelimiter);
                }
                dump.Append(rowDelimiter);
                if (EOF) break;
                MoveNext();

            }

            return dump.ToString();

        }

        /// <summary>
        /// Only adClipString is handled; other formats call Utils.NotImplemented first.
        /// </summary>
        public string GetString(StringFormatEnum fmt, int numRows, string columnDelimiter, string rowDelimiter, string nullExpr) {
            if (fmt != StringFormatEnum.adClipString) Utils.NotImplemented("TODO: Implement other string format", "format", fmt);
            return GetString(numRows, columnDelimiter, rowDelimiter, nullExpr);
        }

        /// <summary>
        /// Return the value of the indicated ordinal.
        /// On DataTables and DataReaders, the value returned reflects the underlying data type of the value.
        /// </summary>
        /// <param name="ordinal">The desired column ordinal in the active <see cref="IRecordset"/> row.</param>
        /// <returns>Returns the value at the ordinal.</returns>
        public object GetValue(int ordinal) {

            // An empty table gives DBNull instead of indexing a missing row. Otherwise the value
            // comes from the current table row, or from the reader when there is no table.
            if (Table != null) {
                if (Table.Rows.Count == 0) return DBNull.Value;
            }
            return Get<object>(ordinal, () => DataReader.GetValue(ordinal));
        }

        /// <summary>
        /// Replaces the data with a new DataSet holding one empty Data table.
        /// </summary>
        public void InitializeRecordsetData() {
            RecordsetData = CreateRecordsetData();
        }

        /// <summary>
        /// start is a one-based position, turned into a relative step from the current one.
        /// Example: at position 5, Move(2, 1) gives 1 + 2 - 5 = -2, two MovePrevious calls, ending
        /// at position 3.
        /// </summary>
        public void Move(int numRecords, int start) {

            var newNumRecords = start + numRecords - _absolutePosition;
            Move(newNumRecords);
        }

        /// <summary>
        /// Steps one record at a time, so MoveComplete, BOF and EOF are updated after every step; a
        /// count of zero does nothing.
        /// </summary>
        public void Move(int numRecords) {
            if (numRecords > 0) {
                for (int count = 0; count < numRecords; count++) MoveNext();
            }
            else {
                for (int count = 0; count > numRecords; count--) MovePrevious();
            }
        }

        public void MoveFirst() {
            // Already at 1, only the BOF and EOF flags are cleared. Otherwise the position is
            // reset to -1, or left at -2 when at BOF, and MoveNext turns any position below 1 into
            // 1. Resetting from -3 matters, because MoveNext will not advance from EOF.
            if (_absolutePosition != 1) {
                if (!BOF) {
                    _absolutePosition = -1;
                    if (CursorLocation == CursorLocationEnum.adUseServer && Command != null) OpenCommand(Command);  //  the server recordset object can be moved to the first record reissuing the query and repopulating rows. Only for server.
                }
                MoveNext();
            }
            else {
                EOF = false;
                BOF = false;
            }
        }

        public void MoveLast() {
            if (CursorLocation == CursorLocationEnum.adUseServer) throw new Exception("Rowset does not support fetching backward.");
            // Jumps straight to the row count, so with 8 rows the position becomes 8.
            _absolutePosition = Table.Rows.Count;
            EOF = false;
            BOF = false;
            AttemptRaiseMoveComplete();
        }

        /// <summary>
        /// Advances to the next record within a Recordset.
        /// </summary>
        /// <returns>false if no more data is available; otherwise, true.</returns>
        public bool MoveNext() {
            bool moved;
            // With a table, the cursor advances only while it is below the row count.
            if (Table != null) moved = ((_absolutePosition < Table.Rows.Count) && Table.Rows.Count > 0 && _absolutePosition != -3);   // -3 is EOF
            else moved = DataReader.Read();
            // A successful move from a non-positive position lands on 1. A failed move sets EOF,
            // which parks the position at -3 unless BOF is set.
            if (moved) {
                if (BOF) BOF = false;
                if (_absolutePosition > 0) _absolutePosition++;
                else _absolutePosition = 1;
                AttemptRaiseMoveComplete();
            }
            EOF = !moved;
            return moved;
        }

        public void MovePrevious() {
            if (CursorLocation == CursorLocationEnum.adUseServer) throw new Exception("Rowset does not support fetching backward.");
            // Right after Delete the position already points at the row before the deleted one, so
            // the first MovePrevious only clears the flag. From position 1, the decrement gives 0,
            // BOF is set and the position becomes -2.
            if (_deletedCurrent) _deletedCurrent = false;
            else if (_absolutePosition == -3) AbsolutePosition = Table.Rows.Count;    // from EOF to the last record
            else AbsolutePosition--;
            if (_absolutePosition < 1) BOF = true;
            AttemptRaiseMoveComplete();
        }

        public TRecordset NextRecordset() {
            int recordsAffected;
            return NextRecordset(out recordsAffected);
        }

        public TRecordset NextRecordset(out int recordsAffected) {
            recordsAffected = -1;
            // With the client cursor, the next queued DataSet becomes a new recordset placed on
            // its first row, sharing this connection and queue; recordsAffected is its row count.
            // An empty queue returns null, and this recordset itself is unchanged.
            if (CursorLocation == CursorLocationEnum.adUseClient) {
                if (DataSetQueue.Count > 0) {
                    DataSet dataSet = DataSetQueue.Dequeue();
                    TRecordset nextRecordset = CreateRecordset(dataSet, ActiveConnection, CursorLocation, LockType, DataSetQueue);
                    recordsAffected = dataSet.Tables[DataTableName].Rows.Count;
                    return nextRecordset;
                }
            }
            else {
                // get the data reader for the next result set, no more will result in a false and null reader.
                if (DataReader != null && DataReader.NextResult()) {
                    return ResetForNextRecordSet();
                }
                else if (Table != null) {
                    if (DataReader != null) DataReader.Dispose();
                    DataReader = BackupDataReader;
                    BackupDataReader = null;
                    if(!DataReader.IsClosed)  return ResetForNextRecordSet();
                }
            }
            return null;
        }

        public void Open(object source = null, object activeConnection = null, CursorTypeEnum cursorType = CursorTypeEnum.adOpenUnspecified, LockTypeEnum lockType = LockTypeEnum.adLockUnspecified, ExecuteOptionEnum options = ExecuteOptionEnum.adOptionUnspecified) {
            // The connection and the cursor and lock types are applied before opening, because
            // OpenString and OpenCommand need the connection. Unspecified types keep the current
            // values.
            _executeOptions = options;
            UpdateActiveConnection(activeConnection);
            UpdateCursorAndLockTypes(cursorType, lockType);
            if (source == null) OpenDefault();
            else if (source is string) OpenString(source as string);
            else if (source is DbCommand) OpenCommand(source as DbCommand);
            else if (source is System.IO.Stream) OpenStream(source as System.IO.Stream);
            else if (source is XmlDocument) OpenXmlDocument(source as XmlDocument);
            else if (source is Command<TConnection>) OpenCommand((DbCommand)(source as Command<TConnection>));
            else throw new ArgumentException("The source parameter must be a string or DbCommand");
           
            // Loaded rows are marked Unchanged, and fireMove makes the next position read raise
            // MoveComplete even if the position stays the same.
            if (Table != null) Table.AcceptChanges();
            fireMove = true;
        }

        /// <summary>
        /// Disposes any reader, so the table alone serves the data from now on. EOF is worked out
        /// from the position: position 6 over 5 rows is EOF, position 5 is not, and no table means
        /// EOF. The recordset is marked open.
        /// </summary>
        public void RefreshTableDataReader() {
            if (DataReader != null) DataReader.Dispose();
            if (Table != null) EOF = _absolutePosition > Table.Rows.Count;
            else EOF = true;
            _isClosed = false;
        }

        public void Resync(AffectEnum affectRecords = AffectEnum.adAffectAll, ResyncEnum resyncValues = ResyncEnum.adResyncAllValues) {

            //  since ADO also forces the refresh of the row state (eg. to Modified), while ADO.Net doesn't.
            if (resyncValues == ResyncEnum.adResyncUnderlyingValues)
                Utils.NotImplemented("Needs implemented");
            switch (affectRecords) {
                case AffectEnum.adAffectAll:
                    ResyncAllRows();
                    break;
                case AffectEnum.adAffectCurrent:
                    ResyncCurrentRow();
                    break;
                default:
                    return;
            }
            RaiseRecordsetChangeComplete(EventReasonEnum.adRsnResynch);
        }


        /// <summary>
        /// Writes Table as XML with its schema inline, whatever persistFormat says, so OpenString
        /// with a ".xml" path can load it back.
        /// </summary>
        public void Save(string filePath, PersistFormatEnum persistFormat) {
            Table.WriteXml(filePath, XmlWriteMode.WriteSchema);
        }

        //  Overload that emulates only the XML format
        public void  Save(MigrationSupport.ADO.Stream saveToStream,  PersistFormatEnum persistFormat)
        {
            // The XML goes to a memory stream that is rewound to the start before the ADO stream
            // reads it.
            var anInternalStream = new System.IO.MemoryStream();
            Table.WriteXml(anInternalStream, XmlWriteMode.WriteSchema);
            anInternalStream.Position = 0;
            saveToStream.LoadFromStream(anInternalStream);
        }

        //  Overload trying to imitate the VB6 behaviour
        public void Save(XmlDocument document, PersistFormatEnum persistFormat)
        {
            // The XML is written to a memory stream, rewound, and loaded into the given document,
            // replacing its content.
            using (var stream = new System.IO.MemoryStream())
            {
                Table.WriteXml(stream, XmlWriteMode.WriteSchema);
                stream.Position = 0;
                document.Load(stream);
            }
        }

        public void SetSource(string source) {

            // Only allowed while closed. The command is created by the active connection when
            // there is one.
            if (!IsClosed) throw new InvalidOperationException("The Source property can not be set while the Recordset is in an open state.");
            Command = CreateDbCommand();
            Command.CommandText = source;
        }

        public void SetSource(DbCommand source) {

            // The given command object itself is used. If it has a connection, that connection is
            // wrapped as ActiveConnection; otherwise the active connection is cleared, which
            // closes one that this recordset opened.
            if (!IsClosed) throw new InvalidOperationException("The Source property can not be set while the Recordset is in an open state.");
            //  Originaly, we used source.Clone(), but this may kill the IRecordset interface when using with command parameters.
            Command = source;

            if (Command.Connection != null) ActiveConnection = CreateConnection(Command);
            else ActiveConnection = null;

        }

        public void Update(object[] fields, object[] values) {
            // Pairs fields and values by index, so values must be at least as long as fields. The
            // row is then written by Update.
            for (int i = 0; i < fields.Length; i++) Fields[fields[i]].Value = values[i];
            Update();
        }
        public void Update() {
            // Without a table nothing happens and no events are raised. Batch-optimistic
            // recordsets hand over to UpdateBatch. For other lock types that do not allow writes,
            // nothing is sent, but the changes are still propagated and accepted.
            if (Table != null) {
                if (!RaiseWillChangeRecord(EventReasonEnum.adRsnUpdate, 1)) return;
                if (LockType == LockTypeEnum.adLockBatchOptimistic) {
                    UpdateBatch();
                }
                else {
                    bool updated = false;
                    try {
                        if (LockType == LockTypeEnum.adLockOptimistic ||
                            LockType == LockTypeEnum.adLockUnspecified ||
                            LockType == LockTypeEnum.adLockPessimistic) {
                            if (_child != null && PendingUpdates)
                            {
                                // A pending child DataSet first replaces the data, as a copy.
                                RecordsetData = _child.Copy();
                            }
                            // Clearing the flag for an Added row lets UpdateCurrentRow send its
                            // insert now instead of holding it back.
                            if (Table.Rows[RowIndex].RowState == DataRowState.Added) _insertPending = false;
                            UpdateCurrentRow();
                            // ExecuteRecordsetCommands clears the connection errors before it
                            // runs, so an error found here comes from this write.
                            if (ActiveConnection != null && ActiveConnection.HasErrors) throw new Exception(ActiveConnection.Errors.First().Description);
                        }
                        PropagateChanges();
                        if (_parent != null) {
                            _parent.PendingUpdates = false;
                        }
                        updated = true;
                    }
                    finally {
                        if (updated) Table.Rows[RowIndex].AcceptChanges();    // a failed update stays pending: it can be retried or cancelled
                    }
                }
                RaiseRecordChangeComplete(EventReasonEnum.adRsnUpdate, 1);
            }
        }


        public void UpdateBatch(AffectEnum affectRecords = AffectEnum.adAffectAll) {
            if (Table != null) {
                // With an open connection, a batch-optimistic recordset sends its pending rows,
                // either just the current one or every changed row. Without a connection the
                // changes are only accepted locally.
                if (ActiveConnectionIsOpen) {
                    bool updated = false;
                    try {
                        if (_child != null && PendingUpdates)
                        {
                            RecordsetData = _child.Copy();
                        }
                        if (LockType == LockTypeEnum.adLockBatchOptimistic) {
                            if (affectRecords == AffectEnum.adAffectCurrent) UpdateCurrentRow();
                            else UpdateAllRows();
                        }
                        updated = true;
                    }
                    finally {
                        // a failed batch stays pending: it can be sent again or cancelled
                        if (updated && affectRecords == AffectEnum.adAffectCurrent) Table.Rows[RowIndex].AcceptChanges();
                        else if (updated) Table.AcceptChanges();
                        // Runs even when writing threw: the edit mode is reset, the parent flag is
                        // cleared and the changes are propagated. Only the acceptance above
                        // depends on success.
                        _editMode = EditModeEnum.adEditNone;
                        if (_parent != null) {
                            _parent.PendingUpdates = false;
                        }
                        PropagateChanges();
                    }
                }
                else
                {
                    if (_child != null && PendingUpdates)
                    {
                        RecordsetData = _child.Copy();
                    }
                    if (affectRecords == AffectEnum.adAffectCurrent) Table.Rows[RowIndex].AcceptChanges();
                    else Table.AcceptChanges();
                    if (_parent != null)
                    {
                        _parent.PendingUpdates = false;
                    }
                    PropagateChanges();
                }
            }
        }

        #endregion

        #region Subset of IRecordset

        IRecordset IRecordset.Clone() {
            return Clone();
        }

        IRecordset IRecordset.NextRecordset() {
            return NextRecordset();
        }

        IRecordset IRecordset.NextRecordset(out int recordsAffected) {
            return NextRecordset(out recordsAffected);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Main loading path: clears the queued result sets, takes a connection from the command
        /// when none is active, copies the connection's timeout and opens the connection if needed.
        /// Recording that it opened the connection lets FreeActiveConnection and Dispose close it
        /// later.
        /// </summary>
        internal void OpenCommand(DbCommand source) {
            ResetDataSetQueue(DataSetQueue);
            //  If there is no Connection open one from the command object
            if (ActiveConnection == null) ActiveConnection = CreateConnection(source);
            if (ActiveConnection == null) throw new ArgumentException("An ActiveConnection is required to open a Recordset.");
            // force the provider command timeout.
            source.CommandTimeout = ActiveConnection.CommandTimeout;
            //  If there was no connection passed in, open one
            if (source.Connection.State != ConnectionState.Open) {
                source.Connection.Open();
                _iOpenedConnection = true;
            }

            //  if the command type is text, check if the user wants to exec a stored procedure instead
            if (source.CommandType == CommandType.Text) {

                //  test whether the command text contains a statement keyword; otherwise it is executed as a stored procedure.
                var textPattern = new System.Text.RegularExpressions.Regex(@"\b(select|insert|exec|delete|update|set|execute|create|drop|alter|declare|with|truncate)\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                var match = textPattern.Match(source.CommandText);

                if (!match.Success) {
                    source.CommandText = "exec " + source.CommandText;
                }
            }
                              
            BOF = true;
            try {
                DbDataReader dataReader = null;
                try {
                    // Boolean parameters that carry strings are converted with the ToInt extension
                    // before execution.
                    foreach (DbParameter parameter in source.Parameters)
                    {
                        if (parameter.DbType == DbType.Boolean && parameter.Value is string)
                        {
                            parameter.Value = ((string)parameter.Value).ToInt();
                        }
                    }
                    // KeyInfo also asks the provider for key columns; those beyond
                    // VisibleFieldCount become hidden columns in the Data table.
                    dataReader = source.ExecuteReader(CommandBehavior.KeyInfo);
                    UpdatedCount = dataReader.RecordsAffected;
                }
                catch (InvalidOperationException ex) {
                    // Workaround if there is an error on the data reader: reopen the connection and execute again.
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                    dataReader = resetDataReader(source, dataReader);
                }

                // The first result fills this recordset's DataSet, after clearing all of its
                // tables. Each load ends by advancing or closing the reader, so the loop queues
                // one DataSet per remaining result until the reader closes.
                LoadRecordsetData(this, RecordsetData, dataReader, ActiveConnection);
                while (!dataReader.IsClosed) {
                    DataSet dataSet = CreateAndLoadRecordsetData(this, dataReader, ActiveConnection);
                    DataSetQueue.Add(dataSet);
                }
            }
            catch (DbException ex) {
                // Provider errors replace earlier ones on the connection's Errors list before the
                // exception is thrown again.
                ActiveConnection.Errors.Clear();
                ActiveConnection.AddError(ex);
                throw ex;
            }
            // Places the cursor on the first row, or at EOF when the result is empty.
            MoveNext();
            // Cache firstRow for use when caching resultSet.
            if (!EOF && DataReader != null) {
                // When a reader is attached, its current row is copied into _firstRow.
                _firstRow = new object[DataReader.FieldCount];
                DataReader.GetValues(_firstRow);
            }
            Command = source;
            _isClosed = false;
        }

        private static DbDataReader resetDataReader(DbCommand source, DbDataReader dataReader) {
            // Workaround: reopen the connection and execute the reader again.
            source.Connection.Close();
            source.Connection.Open();
            dataReader = source.ExecuteReader(CommandBehavior.KeyInfo);
            return dataReader;
        }

        internal void OpenDefault() {
            // With a table, reopening only goes back to the first row. Without one, a connection
            // is required and the stored command is run again.
            _absolutePosition = -1;
            ResetDataSetQueue(DataSetQueue);

            if (Table != null) MoveFirst();
            else if (ActiveConnection == null) ThrowInvalidConnectionException();
            else if (Command != null) OpenCommand(Command);

            if(ActiveConnection == null) CursorLocation = CursorLocationEnum.adUseClient;
            _isClosed = false;
        }

        // deferred external interface
        internal void OpenStream(System.IO.Stream source) {
            // Reads the XML rows into a new Data table and adds a schema table derived from it,
            // then moves to the first row.
            RecordsetData = CreateRecordsetData();
            RecordsetData.Tables[DataTableName].ReadXml(source);
            RecordsetData.Tables.Add(RecordsetData.Tables[DataTableName].CreateDataReader().GetSchemaTable());
            _isClosed = false;
            MoveFirst();
        }

        // open on a memory table
        internal void OpenDataTable(DataTable table) {
            // The caller's table is renamed to "Data" and added itself, not copied, so changes
            // made through the recordset are made to that table. The cursor is left before the
            // first row.
            table.TableName = "Data";
            _isClosed = false;
            _absolutePosition = -1;
            ResetDataSetQueue(DataSetQueue);
            RecordsetData.Tables.Add(table);
            CursorLocation = CursorLocationEnum.adUseClient;
        }

        // open with a string parameter related to an external file or SQL string
        internal void OpenString(string source) {
            // A source ending in ".xml", in any case, is a file path. Anything else is command
            // text run through OpenCommand, which needs an ActiveConnection.
            if (source.ToLower().EndsWith(".xml")) {
                OpenXmlDocument(source);
            }
            else {
                if (ActiveConnection == null) throw new ArgumentException("An ActiveConnection is required to open a Recordset.");
                DbCommand command = CreateDbCommand();
                command.CommandText = source;
                OpenCommand(command);
            }
        }

        // not implemented and not needed
        internal void OpenXmlDocument(XmlDocument source) {
            Utils.NotImplemented("TODO: Implement Recordset XML Deserialization", "source", source);
        }

        // loads a file written by Save
        internal void OpenXmlDocument(string source) {
            // The schema is read first so the column types match what Save wrote, then the data; a
            // schema table derived from the loaded rows is added.
            RecordsetData = CreateRecordsetData();
            RecordsetData.Tables[DataTableName].ReadXmlSchema(source);
            RecordsetData.Tables[DataTableName].ReadXml(source);
            RecordsetData.Tables.Add(RecordsetData.Tables[DataTableName].CreateDataReader().GetSchemaTable());
            _isClosed = false;
            MoveFirst();
        }

        protected TRecordset CreateRecordset(DataSet dataSet, TConnection connection, CursorLocationEnum cursorLocation, LockTypeEnum lockType, List<DataSet> dataSetQueue) {
            // The initializer's AbsolutePosition = 1 goes through the setter, clearing BOF and
            // EOF. SetInternalDataTableName then resolves which table holds the rows, and
            // RefreshTableDataReader sets EOF when that table is empty (position 1 over 0 rows).
            TRecordset recordSet = new TRecordset {
                RecordsetData = dataSet,
                LockType = lockType,
                ActiveConnection = connection,
                CursorLocation = cursorLocation,
                DataSetQueue = dataSetQueue,
                AbsolutePosition = 1
            };
            
            recordSet.SetInternalDataTableName();
            recordSet.RefreshTableDataReader();
            return recordSet;
        }

        protected virtual void Dispose(bool disposing) {

            // A second call does nothing. Readers, data, queued result sets, the backup table and
            // the command are disposed; the connection only when this recordset opened it.
            if (_disposed) return;

            if (disposing) {
                if (DataReader != null) DataReader.Dispose();
                if (BackupDataReader != null) BackupDataReader.Dispose();
                if (RecordsetData != null) RecordsetData.Dispose();
                // The queue may be shared with clones and with recordsets from NextRecordset, so
                // emptying it here empties it for them as well.
                ResetDataSetQueue(DataSetQueue);
                if (ActiveConnection != null && _iOpenedConnection) {
                    ActiveConnection.Close();
                    ActiveConnection.Dispose();
                }
                if (_backupTable != null) _backupTable.Dispose();
                if (_bookmarks != null) _bookmarks.Clear();
                _firstRow = null;
                if (Command != null) Command.Dispose();
            }
            _disposed = true;
        }

        #endregion

        #region Private Methods

        private static void AddSchemaTable(Recordset<TRecordset, TConnection, TFields, TField> recordSet, DbDataReader dataReader, DataSet recordsetData, TConnection activeConnection) {
            // Stores the reader's schema table as SchemaTable, adds a HasDefaultValue column and
            // gives subclasses a chance to extend it through ExtendSchema.
            DataTable schemaTable = dataReader.GetSchemaTable();
            // some datareaders return null for GetSchemaTable...
            if (schemaTable == null) {
                //  We should to recreate the first column of the Schema Table in this occasion.
                schemaTable = new DataTable(SchemaTableName);
                // A reader that returns no schema table gets a minimal table with only the
                // BaseCatalogName column, so the catalog fill below can still run.
                schemaTable.Columns.Add(SchemaTableColumnExtended.BaseCatalogName);
            }

            // Added with no values here; ExtendSchema overrides can fill it.
            schemaTable.Columns.Add(SchemaTableColumnExtended.HasDefaultValue);

            recordsetData.Tables.Add(schemaTable);

            // Fill the empty base catalog names (e.g. of stored procedures) with the initial catalog of the connection.
            if (activeConnection != null && activeConnection.Properties != null && activeConnection.Properties.Count > 0)
            {
                // The column is made writable only for the fill and locked again afterwards.
                recordsetData.Tables[SchemaTableName].Columns[SchemaTableColumnExtended.BaseCatalogName].ReadOnly = false;
                foreach (DataRow schemaRow in recordsetData.Tables[SchemaTableName].Rows)
                {
                    // SP Procedures are Null when empty..
                    if (string.IsNullOrWhiteSpace(schemaRow[SchemaTableColumnExtended.BaseCatalogName].ToString()) && activeConnection.Properties.ContainsKey(INITIAL_CATALOG))
                        schemaRow[SchemaTableColumnExtended.BaseCatalogName] = activeConnection.Properties[INITIAL_CATALOG];
                }
                recordsetData.Tables[SchemaTableName].Columns[SchemaTableColumnExtended.BaseCatalogName].ReadOnly = true;
            }
            recordSet.ExtendSchema(recordSet, schemaTable);
        }

        /// <summary>
        /// Hook for subclasses to adjust the schema after it is stored; the base version does
        /// nothing.
        /// </summary>
        protected virtual void ExtendSchema(Recordset<TRecordset, TConnection, TFields, TField> recordSet, DataTable schema) {
        }

        /// <summary>
        /// Copies every field by ordinal, hidden key columns included, so the table's columns must
        /// match the reader's field order.
        /// </summary>
        private static void CreateAndAddDataTableRow(DataTable dataTable, DbDataReader dataReader) {
            // Create the new DataRow
            DataRow dataTableRow = dataTable.NewRow();
            // Initialize the DataRow
            for (int column = 0; column < dataReader.FieldCount; column++) dataTableRow[column] = dataReader.GetValue(column);
            dataTable.Rows.Add(dataTableRow);
        }

        /// <summary>
        /// Replaces any existing Data table, disposing it, builds its columns, loads every row,
        /// then advances or closes the reader.
        /// </summary>
        private static void CreateAndLoadDataTable(DataSet recordsetData, DbDataReader dataReader) {
            RemoveDataTable(recordsetData);
            DataTable dataTable = new DataTable(DataTableName);
            CreateDataTableColumns(dataReader, dataTable);
            LoadDataTable(dataReader, dataTable, recordsetData);
            DataReaderNextResultOrClose(dataReader);
        }

        private static DataSet CreateAndLoadRecordsetData(Recordset<TRecordset, TConnection, TFields, TField> recordSet, DbDataReader dataReader, TConnection activeConnection) {
            DataSet recordsetData = new DataSet();
            LoadRecordsetData(recordSet, recordsetData, dataReader, activeConnection);
            return recordsetData;
        }

        protected virtual DataTable GetSchemaTable() {
            return null;
        }

        /// <summary>
        /// Creates one column per reader field with the reader's type. Repeated names get the
        /// lowest free number appended: fields Name, Name, Name become Name, Name1 and Name2.
        /// </summary>
        private static void CreateDataTableColumns(DbDataReader dataReader, DataTable dataTable) {

            dataReader.GetSchemaTable();

            //  control duplicated Columns in dataTable
            for (int column = 0; column < dataReader.FieldCount; column++) {
                var currColumnName = dataReader.GetName(column);
                bool isDuplicated = dataTable.Columns.Contains(currColumnName);
                    
                DataColumn originalDataTableColumn=null;
                var duplicatedColumnIndex = 0;

                if (isDuplicated) {
                    originalDataTableColumn = dataTable.Columns[currColumnName] ;
                    var wrkNumber = 1;
                    while (dataTable.Columns.Contains(currColumnName + wrkNumber)) wrkNumber++;
                    currColumnName +=  wrkNumber ;
                    duplicatedColumnIndex = wrkNumber;

                }

                var originalDataType = dataReader.GetFieldType(column); 
                
                var newDataColumn =  new DataColumn( currColumnName, originalDataType);

                //     Added for internal use
                newDataColumn.ExtendedProperties.Add("IsDup", isDuplicated);

                if (isDuplicated) {   
                    newDataColumn.ExtendedProperties.Add("Dup", originalDataTableColumn);
                    newDataColumn.ExtendedProperties.Add("DupCnt", duplicatedColumnIndex);
                }

                //  columns that are not visible (e.g. key info columns) are hidden
                if (column >= dataReader.VisibleFieldCount) {
                    newDataColumn.ColumnMapping = MappingType.Hidden;
                }
                dataTable.Columns.Add(newDataColumn);
            }
        }

        /// <summary>
        /// New DataSet holding one empty Data table.
        /// </summary>
        private static DataSet CreateRecordsetData() {
            DataSet recordsetData = new DataSet();
            recordsetData.Tables.Add(new DataTable(DataTableName));
            return recordsetData;
        }

        private static void DataReaderNextResultOrClose(DbDataReader dataReader) {
            // Moves to the next result so that the next load reads it. Closing the reader when
            // there is none ends the queuing loop in OpenCommand.
            if (!dataReader.NextResult()) dataReader.Close();
        }

        private static void LoadDataTable(DbDataReader dataReader, DataTable dataTable, DataSet recordsetData) {
            while (dataReader.Read()) CreateAndAddDataTableRow(dataTable, dataReader);
            // Rows are accepted before the table joins the DataSet, so they start Unchanged and
            // later writes see only edits made after loading.
            dataTable.AcceptChanges();
            recordsetData.Tables.Add(dataTable);
        }

        private static void LoadRecordsetData(Recordset<TRecordset, TConnection, TFields, TField> recordSet, DataSet recordsetData, DbDataReader dataReader, TConnection activeConnection) {
            // Clears every table, then adds the schema before the data, so Tables holds
            // SchemaTable followed by Data.
            recordsetData.Tables.Clear();
            AddSchemaTable(recordSet, dataReader, recordsetData, activeConnection);
            CreateAndLoadDataTable(recordsetData, dataReader);
        }

        private static void RemoveDataTable(DataSet recordsetData) {
            if (recordsetData.Tables.Contains(DataTableName)) {
                var dataTable = recordsetData.Tables[DataTableName];
                recordsetData.Tables.Remove(dataTable);
                dataTable.Dispose();
            }
        }

        private static void ResetDataSetQueue(IList<DataSet> dataSetQueue) {
            while (dataSetQueue.Any()) dataSetQueue.Dequeue().Dispose();
        }

        private void AddNewFromIntArray(Array fieldListArray, Array valuesArray) {
            // Adds a row, then writes each value to the column whose ordinal is in the matching
            // array slot.
            AddNew();
            for (int i = 0; i < fieldListArray.Length; i++) Table.Rows[RowIndex][(int)fieldListArray.GetValue(i)] = valuesArray.GetValue(i);
        }

        private void AddNewFromStringArray(Array fieldListArray, Array valuesArray) {
            // Adds a row, then writes each value to the column named in the matching array slot.
            AddNew();
            for (int i = 0; i < fieldListArray.Length; i++) Table.Rows[RowIndex][(string)fieldListArray.GetValue(i)] = valuesArray.GetValue(i);
        }

        private DbCommand CreateDbCommand() {
            // Uses the active connection's command factory when there is one; otherwise the
            // provider creates a command without a connection.
            if (ActiveConnection != null) return ActiveConnection.CreateCommand();
            else return CreateProviderCommand();
        }

        private DbDataAdapter CreateDbDataAdapter() {
            DbDataAdapter dbDataAdapter = CreateProviderDataAdapter();

            return dbDataAdapter;
        }

        private void ExecuteRecordsetCommands(IEnumerable<IRecordsetCommand> recordsetCommands) {
            // Connection errors are cleared before the run, so HasErrors afterwards reflects only
            // these commands. Commands that are not valid are logged and skipped.
            if (recordsetCommands != null && recordsetCommands.Any()) {
                ActiveConnection.Errors.Clear();
                foreach (IRecordsetCommand command in recordsetCommands) {
                    if (command.IsValid) {
                        Debug.WriteLine("recordsetCommand +VALID = " + command.Command.CommandText);
                        command.Execute();
                    }
                    else {
                        Debug.WriteLine("recordsetCommand !VALID =" + command.ToString());
                    }
                }
            }
        }

        private void FreeActiveConnection(TConnection connection) {
            // Closes the old connection only when it is being replaced by null and this recordset
            // opened it; switching to another connection leaves the old one open.
            if (_activeConnection != null && connection == null && _iOpenedConnection) {
                _activeConnection.Close();
                _iOpenedConnection = false;
            }
        }

        private T Get<T>(int ordinal, Func<T> dataReaderGetFunction) {
            // Reads the current table row without converting; only the reader path goes through
            // the supplied function.
            if (Table != null) return (T)Table.Rows[RowIndex][ordinal];
            else return dataReaderGetFunction.Invoke();
        }

        private void InitializeServerSideRecordsetForFilterOrSort() {

            // Nothing to do if there's no connection
            if (_activeConnection == null || _activeConnection.State == ConnectionState.Closed) return;

            // I haven't figured out a better to restart the round trip to the database when a new fiter or sort is set.
            // Logically, it should just issue:  SELECT * FROM <tbl> WHERE <new filter> ORDER BY <new sort>.
            // The original query may contain a reference to the actual render. However, the query string may have changed if the user executed a new query on the Recordset.
            if (Table == null || Table.Columns.Count == 0) {
                if (Command != null && _absolutePosition > 1) OpenCommand(Command);
                BOF = true;
                LoadRecordsetData(this, RecordsetData, DataReader, ActiveConnection);
                var dr = RecordsetData.Tables[DataTableName].NewRow();
                dr.ItemArray = _firstRow.Take(dr.ItemArray.Length).ToArray();
                RecordsetData.Tables[DataTableName].Rows.InsertAt(dr, 0);

                BackupDataReader = DataReader;
                DataReader = null;
            }
        }

        private TRecordset ResetForNextRecordSet() {
            RecordsetData = null;
            _absolutePosition = -1;
            MoveNext();
            Command = null;
            return this as TRecordset;
        }
        /// <summary>
        /// Reads every row again from the database, one row at a time; does nothing without an open
        /// connection.
        /// </summary>
        private void ResyncAllRows() {
            if (ActiveConnectionIsOpen) {
                foreach (DataRow row in Table.Rows) ResyncRow(row);
            }
        }


        private void ResyncCurrentRow() {
            if (ActiveConnectionIsOpen) ResyncRow(Table.Rows[RowIndex]);
        }
        private void ResyncRow(DataRow currentRow) {
            // Builds select commands for one row and runs them through ExecuteRecordsetCommands.
            SelectCommandBuilder builder = new SelectCommandBuilder();
            var commands = builder.CreateRecordsetCommands(this, currentRow);
            ExecuteRecordsetCommands(commands);
        }
        private void ThrowInvalidConnectionException() {
            throw new Exception("The connection cannot be used to perform this operation.  It is either closed or invalid in this context.");
        }

        private void UpdateActiveConnection(object activeConnection) {
            // Accepts a provider connection, a raw DbConnection or a connection string; null or
            // any other type leaves the active connection unchanged.
            if (activeConnection == null) return;
            if (activeConnection is TConnection) {
                ActiveConnection = activeConnection as TConnection;
            }
            else if (activeConnection is DbConnection) {
                ActiveConnection = CreateConnection(activeConnection as DbConnection);
            }
            else if (activeConnection is string) {
                ActiveConnection = CreateConnection(activeConnection as string);
            }
        }
        private void UpdateAllRowsBatch() {
            if (ActiveConnectionIsOpen) {
                var modifiedRows = new List<DataRow>();
                var addedRows = new List<DataRow>();
                var deletedRows = new List<DataRow>();

                foreach (DataRow row in Table.Rows) {
                    switch (row.RowState) {
                        case DataRowState.Modified:
                            modifiedRows.Add(row);
                            break;
                        case DataRowState.Added:
                            addedRows.Add(row);
                            break;
                        case DataRowState.Deleted:
                            deletedRows.Add(row);
                            break;
                    }
                }


                var updateCommands = new UpdateCommandBuilder().CreateRecordsetCommands(this, modifiedRows);
                var insertCommands = new InsertCommandBuilder().CreateRecordsetCommands(this, addedRows);
                var deleteCommands = new DeleteCommandBuilder().CreateRecordsetCommands(this, deletedRows);

                LinkTransaction(updateCommands, _activeConnection);
                LinkTransaction(insertCommands, _activeConnection);
                LinkTransaction(deleteCommands, _activeConnection);

                DbDataAdapter adapter = CreateDbDataAdapter();
                adapter.UpdateBatchSize = 0;
                adapter.AcceptChangesDuringUpdate = false;
                UpdateBatchCommands(adapter, updateCommands);
                UpdateBatchCommands(adapter, insertCommands);
                UpdateBatchCommands(adapter, deleteCommands);
                adapter.Dispose();

            }
        }

        private void UpdateBatchCommands(DbDataAdapter adapter, IEnumerable<IRecordsetCommand> Commands) {
            var GroupedCommands = Commands.Where(com => com.IsValid).GroupBy(com => com.Command.CommandText);
            foreach (var groupedCommand in GroupedCommands) {
                if (groupedCommand.Count() > 0) {
                    ExecuteRecordsetCommands(groupedCommand);
                }
                else {
                    var table = new DataTable();

                    var command = groupedCommand.First();
                    //  To avoid SQL Errors when using adapter.Update, we need the direct by pass to use UpdateRequest 
                    // with All from the updated Command.  This will work only if the Command dosen't come from the adapter
                    var origSource = command.Command.UpdatedRowSource;
                    command.Command.UpdatedRowSource = UpdateRowSource.None;
                    adapter.InsertCommand = command is InsertCommand ? command.Command : null;
                    adapter.DeleteCommand = command is DeleteCommand ? command.Command : null;
                    adapter.UpdateCommand = command is UpdateCommand ? command.Command : null;

                    foreach (DbParameter param in command.Command.Parameters) table.Columns.Add(param.ParameterName);

                    foreach (var com in groupedCommand) {
                        var list = new List<object>();
                        foreach (DbParameter param in com.Command.Parameters) {
                            list.Add(param.Value);
                        }
                        var row = table.Rows.Add(list.ToArray());
                        //  set the row as modified, so it can be executed by the adapter
                        if (command is UpdateCommand) {
                            row.AcceptChanges();
                            row.SetModified();  
                        }
                    }
                    //  we need to restore the last state of UpdateRowSource to avoid errors after a refresh of some tables.
                    adapter.Update(table);
                    command.Command.UpdatedRowSource = origSource;
                    table.Dispose();
                }
            }
        }

        /// <summary>
        /// Sorts the rows by state and writes them as updates, then inserts, then deletes, each
        /// list linked to the connection's transaction first. Unchanged rows send nothing, and
        /// nothing happens without an open connection.
        /// </summary>
        private void UpdateAllRows() {
            if (ActiveConnectionIsOpen) {
                var modifiedRows = new List<DataRow>();
                var addedRows = new List<DataRow>();
                var deletedRows = new List<DataRow>();

                foreach (DataRow row in Table.Rows) {
                    switch (row.RowState) {
                        case DataRowState.Modified:
                            modifiedRows.Add(row);
                            break;
                        case DataRowState.Added:
                            addedRows.Add(row);
                            break;
                        case DataRowState.Deleted:
                            deletedRows.Add(row);
                            break;
                    }
                }

                var updateCommands = new UpdateCommandBuilder().CreateRecordsetCommands(this, modifiedRows);
                var insertCommands = new InsertCommandBuilder().CreateRecordsetCommands(this, addedRows);
                var deleteCommands = new DeleteCommandBuilder().CreateRecordsetCommands(this, deletedRows);

                LinkTransaction(updateCommands, _activeConnection);
                LinkTransaction(insertCommands, _activeConnection);
                LinkTransaction(deleteCommands, _activeConnection);

                ExecuteRecordsetCommands(updateCommands);
                ExecuteRecordsetCommands(insertCommands);
                ExecuteRecordsetCommands(deleteCommands);

            }
        }
        /// <summary>
        /// Keeps Command bound to the DbConnection behind the active connection, or detaches it
        /// when there is no connection.
        /// </summary>
        private void UpdateCommandConnection() {
            if (Command != null) {
                if (_activeConnection == null) {
                    Command.Connection = null;
                }
                else {
                    DbConnection internalConnection = _activeConnection.DbConnection;
                    if (internalConnection != Command.Connection) Command.Connection = internalConnection;
                }
            }
        }
        /// <summary>
        /// Builds commands for the current row from its RowState and runs them. Rows in any other
        /// state build no commands.
        /// </summary>
        private void UpdateCurrentRow() {
            if (ActiveConnectionIsOpen) {
                IEnumerable<IRecordsetCommand> commands = null;
                DataRow currentRow = Table.Rows[RowIndex];
                // we add support to insert when the linked fields are directly edited by the program instead of typed fields.
                Debug.WriteLine(currentRow.RowState);
                // An Added row that AddNew already accepted and that was then edited is Modified,
                // but it is not yet in the database, so it is inserted rather than updated.
                if (_insertPending && currentRow.RowState == DataRowState.Modified) {
                    Debug.WriteLine("Mod-Insert");
                    commands = new InsertCommandBuilder().CreateRecordsetCommands(this, currentRow);
                    _insertPending = false;
                }
                else {
                    switch (currentRow.RowState) {
                        case DataRowState.Modified: {
                            Debug.WriteLine("Mod-Update");
                            commands = new UpdateCommandBuilder().CreateRecordsetCommands(this, currentRow);
                            break;
                        }
                        case DataRowState.Added: {
                            Debug.WriteLine("Add-Insert");
                            commands = new InsertCommandBuilder().CreateRecordsetCommands(this, currentRow);
                            break;
                        }
                        case DataRowState.Deleted: {
                            Debug.WriteLine("Delete");
                            commands = new DeleteCommandBuilder().CreateRecordsetCommands(this, currentRow);
                            break;
                        }
                    }
                }
                LinkTransaction(commands, _activeConnection);
                // Continue with next update
                if (_insertPending && currentRow.RowState == DataRowState.Added) {
                }
                else {
                    ExecuteRecordsetCommands(commands);
                }
            }
        }

        /// <summary>
        /// Unspecified values keep the current cursor and lock types.
        /// </summary>
        private void UpdateCursorAndLockTypes(CursorTypeEnum cursorType, LockTypeEnum lockType) {
            UpdateCursorType(cursorType);
            UpdateLockType(lockType);
        }
        private void UpdateCursorType(CursorTypeEnum cursorType) {
            if (cursorType != CursorTypeEnum.adOpenUnspecified) CursorType = cursorType;
        }

        private void UpdateLockType(LockTypeEnum lockType) {
            if (lockType != LockTypeEnum.adLockUnspecified) LockType = lockType;
        }

        #endregion

        private SerializableDictionary<string, string> _properties = null;
        /// <summary>
        /// True only after OpenCommand opened the connection itself; FreeActiveConnection and
        /// Dispose close the connection only in that case.
        /// </summary>
        private bool _iOpenedConnection = false;
        private IRecordset _parent = null;
        /// <summary>
        /// DataSet that, as a copy, replaces RecordsetData in Update and UpdateBatch when
        /// PendingUpdates is true. While it is set, PropagateChanges also raises ParentUpdated.
        /// </summary>
        private DataSet _child = null;
        private bool _pendingUpdates = false;

        private ExecuteOptionEnum _executeOptions = ExecuteOptionEnum.adOptionUnspecified;
        [NonSerialized]
        private RelationalDataTable _relTable = null;
        /// <summary>
        /// Position at which MoveComplete last fired, compared in AttemptRaiseMoveComplete.
        /// </summary>
        private int _lastPos = 0;
        /// <summary>
        /// Forces the next MoveComplete even when the position did not change; cleared once the
        /// event has been checked.
        /// </summary>
        private bool fireMove = false;
        /// <summary>
        /// Set by Filter while the tables are swapped, so that no MoveComplete fires in between.
        /// </summary>
        private bool ignoreMove = false;
        /// <summary>
        /// Guards against re-entry, since handlers that read BOF, EOF or AbsolutePosition call
        /// AttemptRaiseMoveComplete again.
        /// </summary>
        private bool inMoveComplete = false;
        private string _filter = string.Empty;
        private string _sort = string.Empty;
        [NonSerialized]
        private bool _disposed = false;
        private bool _isClosed = true;

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context) {
            //Save current data table applying unapplied filters 
            if (_relTable != null) {
                _relTable.ApplyChangesToParent();
            }
        }


        //Executes an Execute method on a Command object or a Requery method on a Recordset object.
        public void Requery(ExecuteOptionEnum Options  = ExecuteOptionEnum.adOptionUnspecified) {

            Close();

            if (!string.IsNullOrEmpty(Source)) {
                Open(Source, null, CursorTypeEnum.adOpenUnspecified, LockTypeEnum.adLockUnspecified, ExecuteOptionEnum.adOptionUnspecified);
                RaiseRecordsetChangeComplete(EventReasonEnum.adRsnRequery);
            }
        }

        /// <summary>
        /// Returns the default view of the table for data binding.
        /// </summary>
        /// <returns></returns>
        System.Collections.IList System.ComponentModel.IListSource.GetList() {
            if (Table == null) return new System.Data.DataView();
            else return Table.DefaultView;
        }

        bool System.ComponentModel.IListSource.ContainsListCollection {
            get {
                return false;
            }
        }

        /// <summary>
        /// Raises MoveComplete once even if the position is unchanged, unless an event is already
        /// in progress.
        /// </summary>
        private void ForcedMoveComplete() {
            fireMove = true;
            AttemptRaiseMoveComplete();
        }

        /// <summary>
        /// Raises MoveComplete when a handler exists and either a move is forced or the position
        /// changed to anything but -2. Example: with _lastPos 3 and position 4 it fires and stores
        /// 4, and reading BOF again at 4 does not fire. When ignoreMove is set it returns early,
        /// leaving fireMove set for the forced call after the swap.
        /// </summary>
        private void AttemptRaiseMoveComplete() {
            if (inMoveComplete) return;
            inMoveComplete = true;
            try {
                
                if (ignoreMove) return;
                ignoreMove = false;

                //  Fire the MoveComplete event to simulate the vb6 interface behaviour.
                //  Moves to position -2 (BOF) do not fire the event, to avoid infinite loops.
                bool hasMoveEvent =  MoveComplete != null;
                bool hasMoved =  _lastPos != _absolutePosition;
                bool canMove =  _absolutePosition != -2 ;
                if( hasMoveEvent &&  ( fireMove ||   hasMoved && canMove ) ){
                    _lastPos = _absolutePosition;
                    MoveComplete(this, EventArgs.Empty);


                }
                fireMove = false;
            }
            finally {
                inMoveComplete = false;    
            }
        }


        public int CacheSize { get; set; }

        public void CancelBatch(AffectEnum AffectRecords) { Utils.NotImplemented("TODO: Implement DataLib.RecordSet.CancelBatch", "AffectRecords", AffectRecords); }

        public void Cancel() { Utils.NotImplemented("TODO: Implement DataLib.RecordSet.Cancel"); }

        /// <summary>
        /// Gives the parent a copy of this recordset's data. With a child DataSet set,
        /// ParentUpdated is raised so that the other side can reload.
        /// </summary>
        public void PropagateChanges() {
            if (_parent != null) {
                _parent.RecordsetData = RecordsetData.Copy();
            }
            if(_child != null)
            {
                ParentUpdated(this, EventArgs.Empty);   // Child has to update its new parent RecordsetData
            }
        }

        /// <summary>
        /// Reloads from the sender's data while keeping the current filter. Clearing the backup
        /// makes the reapplied Filter treat the new Data table as its base.
        /// </summary>
        public void Parent_Updated(object sender,EventArgs e)
        {
            string currentFilter = Filter;
            _backupTable = null;
            RecordsetData = ((IRecordset)sender).RecordsetData.Copy();
            Filter = currentFilter;
        }
    }
}

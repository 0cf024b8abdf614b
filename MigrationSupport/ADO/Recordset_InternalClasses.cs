using System;
using System.Data;
using System.Text;

namespace MigrationSupport.ADO
{
    abstract internal class RecordGetter : IDisposable
    {
        public abstract int Position { get; set; }
        public abstract int Bookmark { get; set; }
        public abstract DataRow DataRow { get; }
        public abstract int RecordCount { get; }
        
        /// <summary> Data source row, -3 to force -1 on first move  </summary>
        protected int m_Position = -3;
        protected DataRow m_DataRow = null;
        protected DataTable m_DataTable;

        protected RecordGetter(DataTable table)
        {
            m_DataTable = table;
        }

        /// <summary> Get/Set the filter string </summary>
        public virtual string Filter
        {
            // The base class supports no filter. Setting it throws unless a subclass overrides it.
            get { return ""; }
            set { throw new ArgumentException(); }
        }

        /// <summary> Get/Set the sort order </summary>
        public virtual string Sort
        {
            get { return ""; }
            set { throw new ArgumentException(); }
        }

        /// <summary> Get/Set the filter type </summary>
        public virtual FilterType FilterEnum
        {
            get { return FilterType.None;}
            set { throw new ArgumentException(); }
        }

        /// <summary> Adds a new record to an updatable recordset </summary>
        public virtual DataRow AddNew()
        {
            // The position is taken before the row is added, so with n rows it becomes n + 1,
            // which is the new row once it is added.
            m_Position = RecordCount + 1;
            m_DataRow = m_DataTable.NewRow();
            m_DataTable.Rows.Add(m_DataRow);
            return m_DataRow;
        }

        /// <summary> Required override to compile as IDisposable </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary> Used for recordsets opened without a filter </summary>
    /// <remarks> Should always call MoveFirst() before trying DataRow access </remarks>
    internal class DirectRecordGetter : RecordGetter
    {
        public DirectRecordGetter(DataTable dataTable) : base(dataTable)
        {
        }

        /// <summary> Set/Get the ordinal position of the current record </summary>
        public override int Position
        {
            get { return m_Position; }
            set 
            {
                // Positions are 1-based. Any value outside 1..Count, including 0 and negatives,
                // leaves no current record and returns to the -3 start state.
                if ((value > 0) && (value <= m_DataTable.Rows.Count))
                {
                    m_Position = value;
                    m_DataRow = m_DataTable.Rows [value - 1];
                }
                else
                {
                    m_Position = -3;
                    m_DataRow = null;
                }
            }
        }

        /// <summary> Set/Get the ordinal position of the current record </summary>
        public override int Bookmark
        {
            // 0 means no current record. Otherwise the bookmark equals the 1-based table position.
            get { return (m_DataRow == null)? 0 : m_Position; }
            set { Position = value; }
        }

        /// <summary> Get access to current data row </summary>
        public override DataRow DataRow
        {
            get { return m_DataRow; }
        }

        /// <summary> Count of records in consideration</summary>
        public override int RecordCount
        {
            get { return m_DataTable.Rows.Count; }
        }
        
        /// <summary> Required override to compile as IDisposable </summary>
        public override void Dispose()
        {
            m_Position = -3;
            m_DataRow = null;
            m_DataTable = null;
        }
    }

    /// <summary> Used when the SqlReadOnly View is set and Filter query used </summary>
    internal class DataViewGetter : RecordGetter
    {
        private DataView m_DataView;
        private System.Collections.Generic.Dictionary<int, int> m_ViewToTableIndex = null;
        private string m_OrigFilterString = "";

        public DataViewGetter(DataTable dataTable) : base(dataTable)
        {
            m_DataView = new DataView (dataTable);
        }

        /// <summary> Set/Get the ordinal position of the current record </summary>
        public override int Position
        {
            get { return m_Position; }
            set 
            {
                if ((value > 0) && (value <= m_DataView.Count))
                {
                    m_Position = value;
                    m_DataRow = m_DataView[value - 1].Row;
                }
                else
                {
                    m_Position = -3;
                    m_DataRow = null;
                }
            }
        }

        /// <summary> Set/Get the ordinal position of the current record </summary>
        public override int Bookmark
        {
            get { 
                // This returns the 1-based table row number rather than the view position, so a
                // bookmark stays valid when the sort or filter reorders the view.
                return (m_DataRow == null)? 0 : 1 + m_DataTable.Rows.IndexOf(m_DataRow); 
            }
            // A bookmark is the 1-based table row number. Rows absent from the current view fail
            // the dictionary lookup and clear the current record.
            set 
            {
                if ((value > 0) && (value <= m_DataView.Table.Rows.Count))
                {
                    if (m_ViewToTableIndex == null) LoadPositionDictionary();
                    if (m_ViewToTableIndex.ContainsKey (value-1))
                    {
                        // Position follows the view order, so table row 5 showing as the second
                        // view row gives Position 2.
                        m_Position = 1 + m_ViewToTableIndex[value-1];
                        m_DataRow = m_DataView.Table.Rows[value - 1];
                        return;
                    }
                }
                m_Position = -3;
                m_DataRow = null;
            }
        }

        /// <summary>
        /// Maps each view row's 0-based table index to its 0-based view position. It is rebuilt
        /// lazily and set to null whenever the filter, sort or row-state filter changes the view.
        /// </summary>
        private void LoadPositionDictionary()
        {
            m_ViewToTableIndex = new System.Collections.Generic.Dictionary<int, int>();
            int iTable = 0;
            foreach (DataRowView drv in m_DataView)
            {
                m_ViewToTableIndex.Add (m_DataTable.Rows.IndexOf(drv.Row), iTable++);
            }
        }

        /// <summary> Adds a new record to an updatable recordset </summary>
        public override DataRow AddNew()
        {
            // As in the base class, the position is computed from the count before the new row is
            // added.
            m_Position = RecordCount + 1;
            DataRowView view = m_DataView.AddNew();
            m_DataRow = view.Row;
            view.EndEdit();     // the new row joins the table, as RecordGetter.AddNew's does
            return m_DataRow;
        }

        /// <summary> Get access to current data row </summary>
        public override DataRow DataRow
        {
            get { return m_DataRow; }
        }

        /// <summary> How many records we are considering </summary>
        public override int RecordCount
        {
            get { return m_DataView.Count; }
        }

        /// <summary> Get/Set our Filter type - FetchedRecords or PendingRecords </summary>
        public override FilterType FilterEnum
        {
            get
            {
                DataViewRowState rsFilter = DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent;
                if (m_DataView.RowStateFilter == rsFilter) return FilterType.adFilterPendingRecords;
                return FilterType.None;
            }
            set
            {
                switch (value)
                {
                    case FilterType.adFilterPendingRecords:
                        // Pending means added, deleted or modified rows. The index map is dropped
                        // only if the view actually changes.
                        DataViewRowState rsFilter = DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent;
                        if (m_DataView.RowStateFilter != rsFilter) 
                        {
                            m_DataView.RowStateFilter = rsFilter;
                            m_ViewToTableIndex = null;
                        }
                        break;
                    default:
                        // Any other value also clears the text filter, returning the view to all
                        // current rows.
                        if ((m_DataView.RowStateFilter != DataViewRowState.CurrentRows) || (m_OrigFilterString != ""))
                        {
                            m_DataView.RowStateFilter = DataViewRowState.CurrentRows;
                            m_OrigFilterString = "";
                            m_DataView.RowFilter = "";
                            m_ViewToTableIndex = null;
                        }
                    break;
                }
                // After any FilterEnum assignment, the current record becomes the first view row,
                // or none if the view is empty. This happens even when the filter was already set.
                m_DataRow = (m_DataView.Count > 0)? m_DataView[0].Row : null;
                m_Position = (m_DataView.Count > 0)? 1 : -3;
            }
        }

        public override string Filter
        {
            get { return m_OrigFilterString; }
            set 
            {
                // Assigning the same text keeps the view, the index map and the current record
                // untouched.
                if (m_OrigFilterString == value) return;
                // The text as given is kept for the getter. The view receives the rewritten null
                // tests.
                m_OrigFilterString = value;
                m_DataView.RowFilter = ReplaceNullExpressions (value);
                m_ViewToTableIndex = null;
            }
        }

        public override string Sort
        {
            get { return m_DataView.Sort; }
            set 
            {
                if (m_DataView.Sort == value) return;
                m_DataView.Sort = value;
                // A new sort order reorders the view, so the map from table index to view position
                // is stale.
                m_ViewToTableIndex = null;
            }
        }

        /// <summary> Required override to compile as IDisposable </summary>
        public override void Dispose()
        {
            m_Position = -3;
            m_DataRow = null;
            if (m_DataView != null)
                m_DataView.Dispose();
            m_DataView = null;
        }

        /// <summary> Replace  "abc = null" and "xyz &lt;&gt; null" with "abc Is Null" and "xyz is Not Null"</summary>
        /// <param name="sFilter">Original filter string to look for nulls in</param>
        /// <returns>The filter string wih all nulls tested with Is/Is Not</returns>
        string ReplaceNullExpressions(string sFilter)
        {
            // The search is case-insensitive, so "NULL" and "Null" are rewritten too. A filter
            // with no such text is returned unchanged.
            int pos = sFilter.IndexOf ("null", 0, StringComparison.OrdinalIgnoreCase);
            if (pos < 0) return sFilter;
            int lastPos = 0;
            StringBuilder sb = new StringBuilder();
           
            do 
            {
                // Examine for account for quoted "null" values 
                string sCondition = sFilter.Substring(lastPos, pos - lastPos).TrimEnd();
                // Text is rewritten only when the segment holds an even number of apostrophes, so
                // a null inside a quoted literal is left alone.
                if (((sCondition.Length - sCondition.Replace ("'", "").Length) & 1) == 0)
                {
                    if (sCondition.Right(2) == "<>")    // Replace "abc <> null" with "abc is not null" 
                    {
                        sCondition = sCondition.Left(sCondition.Length - 2) + " Is Not ";
                        sb.Append (sCondition);
                        lastPos = pos;
                    }
                    else if (sCondition.Right(1) == "=")     // Ditto "abc = null" --> "abc is null" 
                    {
                        sCondition = sCondition.Left(sCondition.Length - 1) + " Is ";
                        sb.Append (sCondition);
                        lastPos = pos;
                    }
                }
                // When nothing is rewritten, lastPos stays put, and the next segment still
                // contains the earlier text.
                pos = sFilter.IndexOf ("null", pos + 4, StringComparison.OrdinalIgnoreCase);
            } while ( pos >= 0);
            
            // For example, "a = null" gives the segment "a =", which becomes "a Is ", and then
            // "null" is appended: "a Is null". "b <> NULL" becomes "b Is Not NULL".
            return sb.ToString() + sFilter.Substring (lastPos);
        }
    }

    /// <summary> Used for recordsets opened with a Filter, queried for FetchedRecords </summary>
    /// <remarks> Should always call MoveFirst() before trying DataRow access </remarks>
    internal class BookmarkRecordGetter : RecordGetter, IDisposable
    {       
        /// <summary>
        /// Holds 1-based table row numbers in recordset order. Position indexes into this list.
        /// </summary>
        private System.Collections.Generic.List<Int32> m_Bookmarks;
        
        public BookmarkRecordGetter(DataTable dataTable, Int32[] bookmarks) : base (dataTable)
        {
            m_DataTable = dataTable;
            m_Bookmarks = new System.Collections.Generic.List<int>(bookmarks);
        }

        /// <summary> Set/Get the ordinal position of the current record </summary>
        public override int Position
        {
            get { return m_Position; }
            set 
            {
                if ((value > 0) && (value <= m_Bookmarks.Count))
                {
                    m_Position = value;
                    // Both the position and the stored bookmark are 1-based, hence the two
                    // subtractions.
                    m_DataRow = m_DataTable.Rows [m_Bookmarks[value - 1] - 1];
                }
                else
                {
                    m_Position = -3;
                    m_DataRow = null;
                }
            }
        }

        /// <summary> Set/Get the bookmark of the current record </summary>
        public override int Bookmark
        {
            // 0 means no current record.
            get { return (m_Position <= 0)? 0 : m_Bookmarks[m_Position - 1]; }
            // A bookmark not in the list gives IndexOf -1, so Position becomes 0, which clears the
            // current record. With duplicates, the first occurrence wins.
            set { Position = m_Bookmarks.IndexOf (value) + 1; }
        }

        /// <summary> Get access to current data row </summary>
        public override DataRow DataRow
        {
            get { return m_DataRow; }
        }

        /// <summary> Count of records in consideration</summary>
        public override int RecordCount
        {
            get { return m_Bookmarks.Count; }
        }

        /// <summary> Get/Set our View type (All/Changed/Deleted/NewRows etc ) </summary>
        public override FilterType FilterEnum
        {
            get { return FilterType.adFilterFetchedRecords; }
            set { throw new ArgumentException(); }
        }
        
        /// <summary> Required override to compile as IDisposable </summary>
        public override void Dispose()
        {
            m_Position = -3;
            m_DataRow = null;
            m_DataTable = null;
            m_Bookmarks = null;
        }
    }
}

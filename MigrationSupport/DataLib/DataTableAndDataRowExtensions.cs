/*
 * Pairs rows of a parent DataTable with rows of a child DataTable and copies the child's changes
 * back into the parent. ApplyChangesToParent first imports each child row that no pair covers,
 * pairing it with the copy that ImportRow appended. It then walks every pair so the parent row
 * takes the child's values and row state. HasRow matches rows by reference on either side of a
 * pair, and nothing is done when both tables are the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace MigrationSupport.DataLib {
    [Serializable]
    public class RelationalDataRow {
        public System.Data.DataRow Parent { get; set; }
        public System.Data.DataRow Child { get; set; }
    }

    [Serializable]
    public class RelationalDataTable {
        public List<RelationalDataRow> Rows { get; set; }
        public System.Data.DataTable ParentTable { get; set; }
        public System.Data.DataTable ChildTable { get; set; }

        public RelationalDataTable() {
            Rows = new List<RelationalDataRow>();
        }
        /// <summary>
        /// DataRow does not overload ==, so this is a reference match against both sides of each
        /// pair; the scan is linear, so the import loop costs rows times pairs.
        /// </summary>
        public bool HasRow(DataRow row) {
            foreach (var item in this.Rows) {
                if (item.Child == row) return true;
                if (item.Parent == row) return true;
            }
            return false;
        }
        public void ApplyChangesToParent() {
            if (this.ParentTable != this.ChildTable) {
                // Any added rows from the child recordset
                foreach (DataRow row in this.ChildTable.Rows) {
                    if (!HasRow(row)) {
                        // ImportRow appends at the end of the parent table, so the last row is the
                        // copy; recording the pair keeps later calls from importing it again.
                        this.ParentTable.ImportRow(row);
                        Rows.Add(new RelationalDataRow() {
                            Parent = ParentTable.Rows[ParentTable.Rows.Count - 1],
                            Child = row
                        });
                    }
                }
                // The parent rows take the values and the state of their child rows, also of those
                // whose changes were already accepted (written at once) or that have left the child table.
                foreach (var item in this.Rows) {
                    // A detached parent row is no longer in its table, so there is nothing left to
                    // update.
                    if (item.Parent.RowState == DataRowState.Detached) continue;
                    if (item.Child.RowState == DataRowState.Deleted || item.Child.RowState == DataRowState.Detached) {
                        if (item.Parent.RowState != DataRowState.Deleted) item.Parent.Delete();
                        // AcceptChanges on a Deleted row removes it from the table, so a child
                        // that left its table leaves no pending delete in the parent either.
                        if (item.Child.RowState == DataRowState.Detached && item.Parent.RowState == DataRowState.Deleted) item.Parent.AcceptChanges();
                    } else {
                        // Values cannot be set on a Deleted row, so a deleted parent whose child
                        // is alive is restored first.
                        if (item.Parent.RowState == DataRowState.Deleted) item.Parent.RejectChanges();
                        item.Parent.ItemArray = item.Child.ItemArray;
                        // An Unchanged child makes the parent Unchanged too; otherwise the parent
                        // keeps the pending state the value copy gave it.
                        if (item.Child.RowState == DataRowState.Unchanged) item.Parent.AcceptChanges();
                    }
                }
            }
        }
    }
}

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
        public bool HasRow(DataRow row) {
            foreach (var item in this.Rows) {
                if (item.Child == row) return true;
                if (item.Parent == row) return true;
            }
            return false;
        }
        public void ApplyChangesToParent() {
            var changesTable = this.ChildTable.GetChanges();
            if ((this.ParentTable != this.ChildTable)
                && (changesTable != null && changesTable.Rows.Count > 0)) {
                // Any deleted or added rows from the child recordset

                foreach (DataRow row in this.ChildTable.Rows) {
                    switch (row.RowState) {
                        case DataRowState.Added:
                            if (!HasRow(row)) {
                                this.ParentTable.ImportRow(row);
                                Rows.Add(new RelationalDataRow() {
                                    Parent = ParentTable.Rows[ParentTable.Rows.Count - 1],
                                    Child = row
                                });
                            }
                            break;
                        case DataRowState.Deleted:
                        case DataRowState.Modified:
                            for (int i = 0; i < this.Rows.Count; i++) {
                                if (Rows[i].Child == row) {
                                    if (row.RowState == DataRowState.Modified) {
                                        Rows[i].Parent.ItemArray = Rows[i].Child.ItemArray;
                                        
                                    } else if (row.RowState == DataRowState.Deleted) {
                                        Rows[i].Parent.Delete();
                                    }
                                    break;
                                }
                            }
                            break;
                    }   
                }
            }
        }
    }
}

/*
 * Copies the rows visible through a DataView into a new table that has the view's schema and a
 * given name, and pairs each copy with its source row inside a RelationalDataTable.
 */
using System.Data;

namespace MigrationSupport.DataLib
{
	public static class DataViewExtensions
	{
		public static RelationalDataTable ToRelationalTable(this DataView dataView, string tableName)
		{
			var table = new RelationalDataTable();
			var childTable = dataView.Table.Clone();
			table.ParentTable = dataView.Table;
			table.ChildTable = childTable;

			childTable.TableName = tableName;
			foreach (DataRowView drv in dataView)
			{
				childTable.ImportRow(drv.Row);
				// ImportRow appends, so the copy is the last row of childTable; pairing it with
				// drv.Row keeps the link back to the source table.
				RelationalDataRow row = new RelationalDataRow { Child = childTable.Rows[childTable.Rows.Count - 1], Parent = drv.Row };
				table.Rows.Add(row);
			}
			return table;
		}
	}
}

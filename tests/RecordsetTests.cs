/*
 * Builds recordsets with no connection by appending fields and opening with a null source and
 * connection. It checks rows added in memory, an edit made under a filter, and fields appended or
 * deleted after the recordset is open.
 */
using System.Data;
using MigrationSupport.DataLib;
using Xunit;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;

namespace FMStocks.Tests
{
    public class RecordsetTests
    {
        // Built the way FMStocks_Bus.Ticker.GetFundamentals builds its result.
        [Fact]
        public void InMemoryRecordsetKeepsTheRowsAddedWithAddNew()
        {
            var rs = new Recordset();
            rs.CursorLocation = CursorLocationEnum.adUseClient;
            rs.Fields.Append("ShortDesc", SqlDbType.VarChar, 50, null);
            rs.Fields.Append("Value", SqlDbType.VarChar, 50, null);
            rs.Fields.Append("Status", SqlDbType.Int, 4, null);
            // A null source and connection give an empty in-memory recordset with the three
            // appended fields.
            rs.Open(null, null, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic);

            rs.AddNew(new object[] { "ShortDesc", "Value", "Status" }, new object[] { "MarketCap", "$400000M", 0 });
            rs.AddNew(new object[] { "ShortDesc", "Value", "Status" }, new object[] { "Price", "$30", -1 });
            rs.AddNew(new object[] { "ShortDesc", "Value", "Status" }, new object[] { "Sales", "$150000M", 0 });
            // With no connection, UpdateBatch only accepts the added rows, which then report
            // adRecUnmodified.
            rs.UpdateBatch(AffectEnum.adAffectAll);
            rs.MoveFirst();
            Assert.Equal(RecordStatusEnum.adRecUnmodified, rs.Status);
            // The filter puts the current record on the Price row, and the edit made there is
            // still visible after the filter is cleared, with no Update call.
            rs.Filter = "ShortDesc = 'Price'";
            rs.Fields["Value"].Value = "$31";
            rs.Filter = "";
            rs.MoveFirst();

            var read = new System.Collections.Generic.List<string>();
            while (!rs.EOF)
            {
                read.Add(rs.Fields["ShortDesc"].Value + "=" + rs.Fields["Value"].Value + "/" + rs.Fields["Status"].Value);
                rs.MoveNext();
            }
            // The -1 status and the row order of AddNew come back unchanged.
            Assert.Equal(new[] { "MarketCap=$400000M/0", "Price=$31/-1", "Sales=$150000M/0" }, read);
        }
        [Fact]
        public void FieldAppendedWithAValueOnAnOpenRecordsetHoldsItOnTheCurrentRow()
        {
            var rs = new Recordset();
            rs.Fields.Append("A", SqlDbType.Int, 4, null);
            rs.Open(null, null, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic);
            rs.AddNew(new object[] { "A" }, new object[] { 1 });

            // Appending with a value on an open recordset gives the current row 5 in the new
            // column and keeps the existing A value.
            rs.Fields.Append("B", SqlDbType.Int, 4, 5);

            Assert.Equal(1, rs.Fields["A"].Value);
            Assert.Equal(5, rs.Fields["B"].Value);

            // Deleting by index 0 removes A, and B keeps its value.
            rs.Fields.Delete(0);
            Assert.Single(rs.Fields);
            Assert.Equal(5, rs.Fields["B"].Value);
        }
    }
}

/*
 * Exercises the SqlClient-backed Recordset, Connection, Command and Database against the database
 * shared through DatabaseFixture. Each test opens its own connection with Open and builds static
 * recordsets with Query. Column reads results by walking a recordset to EOF and collecting one
 * field as strings. Writes are checked by running a separate Execute on the same connection. The
 * tests rely on seeded Products and Stocks rows such as SKU 1003005 and ticker GEER, and add their
 * own rows in SKU ranges of their own, such as 2000–2999 and 7000–7999, plus a Gadgets table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using MigrationSupport.DataLib;
using MigrationSupportUI;
using Xunit;
using Command = MigrationSupport.DataLib.SqlClient.Command;
using Connection = MigrationSupport.DataLib.SqlClient.Connection;
using Database = MigrationSupport.DataLib.SqlClient.Database;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;

namespace FMStocks.Tests
{
    /// <summary>
    /// Sharing the "database" collection keeps xunit from running these tests in parallel with the
    /// others of that collection, since they all change the same tables.
    /// </summary>
    [Collection("database")]
    public class RecordsetJobsTests
    {
        /// <summary>
        /// Supplies the ConnectionString that Open and the Database test use.
        /// </summary>
        private readonly DatabaseFixture _db;

        public RecordsetJobsTests(DatabaseFixture db)
        {
            _db = db;
        }

        /// <summary>
        /// The caller owns the returned open connection and disposes of it with using.
        /// </summary>
        private Connection Open()
        {
            var connection = new Connection(_db.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The default optimistic lock writes each edit when Update is called. Passing
        /// adLockBatchOptimistic holds edits, deletes and added rows until UpdateBatch.
        /// </summary>
        private Recordset Query(Connection connection, string sql, LockTypeEnum lockType = LockTypeEnum.adLockOptimistic)
        {
            var rs = new Recordset();
            rs.Open(sql, connection, CursorTypeEnum.adOpenStatic, lockType);
            return rs;
        }

        /// <summary>
        /// Reading starts at the current record rather than at MoveFirst, and it leaves the
        /// recordset at EOF. A null or DBNull value becomes "", so a NULL column reads as an empty
        /// string.
        /// </summary>
        private static List<string> Column(Recordset rs, string name)
        {
            var values = new List<string>();
            for (; !rs.EOF; rs.MoveNext()) values.Add(Convert.ToString(rs.Fields[name].Value));
            return values;
        }

        [Fact]
        public void NavigationKeepsBofEofPositionAndBookmarks()
        {
            using (var connection = Open())
            {
                // Three seeded products fall in this range, and the last of them is 1003005.
                // AbsolutePosition is 1-based, so a freshly opened recordset reports 1.
                var rs = Query(connection, "select SKU from Products where SKU between 1000000 and 1004000 order by SKU");
                Assert.Equal(3, rs.RecordCount);
                Assert.Equal(1, rs.AbsolutePosition);
                rs.MoveLast();
                Assert.False(rs.EOF);
                Assert.Equal(1003005, rs.Fields["SKU"].Value);
                int bookmark = rs.Bookmark;
                rs.MoveFirst();
                // MovePrevious from the first row gives BOF, and assigning the saved bookmark
                // jumps straight back to the last row from there.
                rs.MovePrevious();
                Assert.True(rs.BOF);
                rs.Bookmark = bookmark;
                Assert.Equal(1003005, rs.Fields["SKU"].Value);
                rs.MoveNext();
                Assert.True(rs.EOF);
                // A second MoveNext at EOF stays at EOF without throwing, and MovePrevious from
                // EOF returns to the last row.
                rs.MoveNext();
                Assert.True(rs.EOF);
                rs.MovePrevious();
                Assert.False(rs.EOF);
                Assert.Equal(1003005, rs.Fields["SKU"].Value);
                rs.MoveNext();
                // Setting the bookmark from EOF also clears EOF.
                rs.Bookmark = bookmark;
                Assert.False(rs.EOF);

                // All four rows have Price 1, so Find depends only on where it starts.
                connection.Execute("insert into Products values (8001, 'Mark One', 1); insert into Products values (8002, 'Mark Two', 1); insert into Products values (8003, 'Mark Three', 1); insert into Products values (8004, 'Mark Four', 1)");
                var marks = Query(connection, "select * from Products where SKU between 8000 and 8999 order by SKU");
                marks.MoveNext();
                // From 8002, a skip of 1 starts the search at 8003, which is the first match.
                marks.Find("Price = 1", 1);
                Assert.Equal(8003, marks.Fields["SKU"].Value);
                int third = marks.Bookmark;
                marks.MoveFirst();
                // After the first row is deleted, Move(3) from it lands on 8004. The bookmark
                // taken before the delete still finds 8003, so a bookmark follows its row, not a
                // position.
                marks.Delete();
                marks.Move(3);
                Assert.Equal(8004, marks.Fields["SKU"].Value);
                Assert.NotEqual(third, marks.Bookmark);
                marks.Bookmark = third;
                Assert.Equal(8003, marks.Fields["SKU"].Value);
            }
        }

        [Fact]
        public void GetRowsAndGetStringReadFromTheCurrentRecord()
        {
            using (var connection = Open())
            {
                var rs = Query(connection, "select SKU, Description from Products where SKU between 1000000 and 1004000 order by SKU");
                // A start of 2 begins at the second row and reads two rows of the one listed
                // field. The result is indexed [row, field], so its size is 2 by 1.
                var rows = rs.GetRows(2, 2, new object[] { "Description" });
                Assert.Equal(2, rows.GetLength(0));
                Assert.Equal(1, rows.GetLength(1));
                Assert.Equal("Wooden Train Set", rows[0, 0]);

                // GetRows leaves the current record on the first row, so this MoveNext reaches
                // 1002003. GetString with -1 then joins every row from there, ending each row,
                // including the last, with "|".
                rs.MoveNext();
                Assert.Equal("1002003;Wooden Train Set|1003005;Kite with Tail|", rs.GetString(-1, ";", "|"));
            }
        }

        [Fact]
        public void ImmediateUpdatesWriteEachChangeIncludingNullAndRaiseTheirEvents()
        {
            using (var connection = Open())
            {
                // ID is an identity column, so the server fills it in. Name and Qty accept NULL
                // for the null-write checks below.
                connection.Execute("create table Gadgets (ID int identity(1,1) primary key, Name varchar(20) null, Qty int null)");
                var gadgets = Query(connection, "select * from Gadgets");
                var events = new List<string>();
                // Logs the name of the first changed field and each record-change reason, so that
                // the order of events can be compared in one string below.
                gadgets.FieldChangeComplete += (s, e) => events.Add(((MigrationSupport.DataLib.SqlClient.Field[])e.fields)[0].Name);
                gadgets.RecordChangeComplete += (s, e) => events.Add(e.adReason.ToString());
                gadgets.AddNew();
                gadgets.Fields["Name"].Value = "Gear";
                gadgets.Update();
                // A positive ID shows that Update reads the server-generated identity back into
                // the record.
                Assert.True(Convert.ToInt32(gadgets.Fields["ID"].Value) > 0);
                // AddNew with values raises only adRsnAddNew, with no field event, as the logged
                // sequence below shows. The DBNull then written by Update leaves exactly one row
                // with a NULL name.
                gadgets.AddNew(new object[] { "Name", "Qty" }, new object[] { "Cog", 7 });
                gadgets.Fields["Name"].Value = DBNull.Value;
                gadgets.Update();
                Assert.Equal(DBNull.Value, gadgets.Fields["Name"].Value);
                Assert.Equal(new[] { "1" }, Column(connection.Execute("select count(*) as N from Gadgets where Name is null"), "N"));
                // Deleting inside a forward loop still reaches every row. Each delete logs one
                // adRsnDelete, and the loop ends at EOF.
                for (gadgets.MoveFirst(); !gadgets.EOF; gadgets.MoveNext()) gadgets.Delete();
                Assert.True(gadgets.EOF);
                Assert.Empty(Column(connection.Execute("select * from Gadgets"), "ID"));
                Assert.Equal("adRsnAddNew Name adRsnUpdate adRsnAddNew Name adRsnUpdate adRsnDelete adRsnDelete", string.Join(" ", events));
                foreach (var name in new[] { "Bk1", "Bk2", "Bk3" }) connection.Execute("insert into Gadgets (Name) values ('" + name + "')");
                gadgets = Query(connection, "select * from Gadgets order by Name");
                // Deleting backward from the last row to BOF also empties the table.
                for (gadgets.MoveLast(); !gadgets.BOF; gadgets.MovePrevious()) gadgets.Delete();
                Assert.Empty(Column(connection.Execute("select * from Gadgets"), "ID"));

                var rs = Query(connection, "select * from Stocks where Ticker = 'GEER'");
                // AddNew with field and value arrays writes the row at once, with no Update call.
                rs.AddNew(new object[] { "Ticker", "Company", "Exchange", "Price" }, new object[] { "ZZTOP", "Top Corp", "AMEX", 1.5m });
                Assert.Equal(new[] { "Top Corp" }, Column(connection.Execute("select Company from Stocks where Ticker = 'ZZTOP'"), "Company"));

                rs.MoveFirst();
                rs.Edit();
                // A C# null is written as SQL NULL, which Column reads back as "".
                rs.Fields["Sales"].Value = null;
                rs.Update();
                Assert.Equal(new[] { "" }, Column(connection.Execute("select Sales from Stocks where Ticker = 'GEER'"), "Sales"));

                // Update with arrays assigns and writes in one call. The price reads back as
                // "5.2500".
                rs.Update(new object[] { "Price" }, new object[] { 5.25m });
                Assert.Equal(new[] { "5.2500" }, Column(connection.Execute("select Price from Stocks where Ticker = 'GEER'"), "Price"));

                rs.Fields["Company"].Value = "Not written";
                // CancelUpdate drops the pending edit and restores the fetched value, and nothing
                // is written.
                rs.CancelUpdate();
                Assert.Equal("Geerlings & Wade Inc", rs.Fields["Company"].Value);

                // GE is already the ticker of another seeded row, so the server rejects the
                // change. CancelUpdate after the failure restores GEER and leaves the recordset
                // usable for the next edit.
                rs.Fields["Ticker"].Value = "GE";
                Assert.ThrowsAny<Exception>(() => rs.Update());
                rs.CancelUpdate();
                Assert.Equal("GEER", rs.Fields["Ticker"].Value);

                // A new row deleted before it is written is simply discarded. The price edit on
                // the first row after that still goes through.
                rs.AddNew();
                rs.Delete();
                rs.MoveFirst();
                rs.Fields["Price"].Value = 6.5m;
                rs.Update();
                Assert.Equal(new[] { "6.5000" }, Column(connection.Execute("select Price from Stocks where Ticker = 'GEER'"), "Price"));

                var added = Query(connection, "select * from Stocks where Ticker = 'ZZTOP'");
                // Cleans up the ZZTOP row. On an optimistic recordset the delete is written at
                // once.
                added.Delete();
                Assert.Empty(Column(connection.Execute("select * from Stocks where Ticker = 'ZZTOP'"), "Ticker"));
            }
        }

        [Fact]
        public void BatchUpdateSendsChangedAddedAndDeletedRowsAndResyncRereads()
        {
            using (var connection = Open())
            {
                connection.Execute("insert into Products values (2001, 'Batch One', 1)");
                connection.Execute("insert into Products values (2002, 'Batch Two', 2)");
                // In batch mode, nothing reaches the table until UpdateBatch, which the check just
                // before it confirms.
                var rs = Query(connection, "select * from Products where SKU between 2000 and 2999 order by SKU", LockTypeEnum.adLockBatchOptimistic);
                rs.Fields["Description"].Value = "Batch One Changed";
                rs.MoveNext();
                rs.Fields["Description"].Value = "Batch Two Cancelled";
                // CancelUpdate drops only the pending description of the second row. The Delete
                // after it marks that row for removal.
                rs.CancelUpdate();
                rs.Delete();
                rs.AddNew(new object[] { "SKU", "Description", "Price" }, new object[] { 2003, "Batch Three", 3m });
                Assert.Equal(new[] { "Batch One", "Batch Two" }, Column(connection.Execute("select Description from Products where SKU between 2000 and 2999 order by SKU"), "Description"));

                // One UpdateBatch sends the change to 2001, deletes 2002 and inserts 2003.
                rs.UpdateBatch();
                Assert.Equal(new[] { "Batch One Changed", "Batch Three" }, Column(connection.Execute("select Description from Products where SKU between 2000 and 2999 order by SKU"), "Description"));

                rs.MoveFirst();
                // 1001001 is a seeded SKU, so the batch fails. The pending change to 2003 survives
                // the failure: after the SKU is put back, the next UpdateBatch writes it.
                rs.Fields["SKU"].Value = 1001001;
                rs.MoveNext();
                rs.Fields["Description"].Value = "Batch Three Changed";
                Assert.ThrowsAny<Exception>(() => rs.UpdateBatch());
                rs.MoveFirst();
                rs.Fields["SKU"].Value = 2001;
                rs.UpdateBatch();
                Assert.Equal(new[] { "Batch One Changed", "Batch Three Changed" }, Column(connection.Execute("select Description from Products where SKU between 2000 and 2999 order by SKU"), "Description"));

                // This change is made behind the recordset's back. Resync rereads it and leaves
                // the row marked adRecUnmodified.
                connection.Execute("update Products set Price = 9 where SKU = 2001");
                rs.Resync();
                rs.MoveFirst();
                Assert.Equal(9m, rs.Fields["Price"].Value);
                Assert.Equal(RecordStatusEnum.adRecUnmodified, rs.Status);
            }
        }

        [Fact]
        public void FilterSortAndFindWorkOnTheFetchedRows()
        {
            using (var connection = Open())
            {
                var rs = Query(connection, "select Ticker, Exchange, Price from Stocks order by Ticker");
                // The filtered view starts at its first matching row, which is why Column needs no
                // MoveFirst here.
                rs.Filter = "Exchange = 'NYSE'";
                Assert.Equal(new[] { "GE", "GEC", "IBM" }, Column(rs, "Ticker"));
                rs.Filter = "";
                // Sorting by price in descending order puts IBM first among the seeded stocks.
                rs.Sort = "Price DESC";
                rs.MoveFirst();
                Assert.Equal("IBM", rs.Fields["Ticker"].Value);
                rs.Sort = "";
                rs.MoveFirst();
                rs.Find("Ticker = 'MSFT'");
                Assert.Equal("MSFT", rs.Fields["Ticker"].Value);
                // When Find finds no match, it leaves the recordset at EOF.
                rs.Find("Ticker = 'NONE'");
                Assert.True(rs.EOF);

                connection.Execute("insert into Products values (7001, 'Filter One', 1); insert into Products values (7002, 'Filter Two', 2); insert into Products values (7003, 'Filter Three', 3)");
                var live = Query(connection, "select * from Products where SKU between 7000 and 7999 order by SKU");
                // Only 7001 and 7002 are visible. The edit and the delete apply to those rows,
                // while the added 7004 lies outside the filter and still appears once the filter
                // is cleared.
                live.Filter = "SKU < 7003";
                live.Fields["Description"].Value = "Filter Edited";
                live.Update();
                live.MoveNext();
                live.Delete();
                live.AddNew(new object[] { "SKU", "Description", "Price" }, new object[] { 7004, "Filter Four", 4m });
                live.Filter = "";
                live.MoveFirst();
                Assert.Equal(new[] { "Filter Edited", "Filter Three", "Filter Four" }, Column(live, "Description"));
            }
        }

        [Fact]
        public void NextRecordsetReturnsEachResultSet()
        {
            using (var connection = Open())
            {
                // Two statements give two result sets. NextRecordset moves to the second and
                // returns null after the last.
                var rs = connection.Execute("select Ticker from Stocks where Ticker = 'GE'; select Description from Products where SKU = 1004007");
                Assert.Equal(new[] { "GE" }, Column(rs, "Ticker"));
                rs = rs.NextRecordset();
                Assert.Equal(new[] { "Stuffed Gorilla" }, Column(rs, "Description"));
                Assert.Null(rs.NextRecordset());
            }
        }

        [Fact]
        public void SavedXmlOpensAgainFromAFileAndAStream()
        {
            using (var connection = Open())
            {
                var rs = Query(connection, "select SKU, Description from Products where SKU between 1000000 and 1003000 order by SKU");
                // A Guid in the file name keeps each run's temporary file apart, and the file is
                // deleted after it is read.
                var file = Path.Combine(Path.GetTempPath(), "recordset-" + Guid.NewGuid() + ".xml");
                rs.Save(file, PersistFormatEnum.adPersistXML);
                var stream = new MigrationSupport.ADO.Stream();
                rs.Save(stream, PersistFormatEnum.adPersistXML);

                var fromFile = new Recordset();
                fromFile.Open(file);
                Assert.Equal(new[] { "Stuffed Teddy Bear", "Wooden Train Set" }, Column(fromFile, "Description"));
                File.Delete(file);

                var fromStream = new Recordset();
                // Saving leaves the stream at its end, so it is rewound before Open reads the XML
                // from it.
                stream.Position = 0;
                fromStream.Open(stream.DataStream);
                Assert.Equal(new[] { "1001001", "1002003" }, Column(fromStream, "SKU"));
            }
        }

        [Fact]
        public void TransactionsCommitAndRollBackTheirCommands()
        {
            using (var connection = Open())
            {
                connection.BeginTrans();
                connection.Execute("insert into Products values (3001, 'Rolled back', 1)");
                // Rolling back drops 3001, so only the committed 3002 is found in the 3000 range.
                connection.RollbackTrans();
                connection.BeginTrans();
                connection.Execute("insert into Products values (3002, 'Committed', 1)");
                connection.CommitTrans();
                Assert.Equal(new[] { "Committed" }, Column(connection.Execute("select Description from Products where SKU between 3000 and 3999"), "Description"));
                connection.CommitTrans();   // without BeginTrans: ignored
            }
        }

        [Fact]
        public void ErrorsHoldTheServerErrorsOfTheLastFailureAndTheNextUpdateStillWorks()
        {
            using (var connection = Open())
            {
                // After a failure, Errors holds the server's errors for that command.
                Assert.ThrowsAny<SqlException>(() => connection.Execute("select * from Nowhere"));
                Assert.Contains("Nowhere", connection.Errors[0].Description, StringComparison.OrdinalIgnoreCase);
                Assert.ThrowsAny<SqlException>(() => connection.Execute("insert into Products values (1001001, 'Duplicate', 1)"));
                // The second failure replaces the first failure's errors, leaving the single error
                // of the duplicate insert.
                Assert.Single(connection.Errors);
                Assert.Equal(2627, connection.Errors[0].NativeError);
                // The failing SqlException itself is rethrown, so its Number can be read directly.
                Assert.Equal(245, Assert.ThrowsAny<SqlException>(() => connection.Execute("update Products set Price = 'abc' where SKU = 1003005")).Number);

                var rs = Query(connection, "select * from Products where SKU = 1003005");
                rs.Fields["Description"].Value = "Kite with Long Tail";
                rs.Update();
                // A successful update leaves HasErrors false after the earlier failures.
                Assert.False(connection.HasErrors);
                Assert.Equal(new[] { "Kite with Long Tail" }, Column(connection.Execute("select Description from Products where SKU = 1003005"), "Description"));
            }
        }

        [Fact]
        public void StoredProcedureParametersComeFromRefreshAndOutputValuesComeBack()
        {
            using (var connection = Open())
            {
                var command = new Command { Connection = connection, CommandType = CommandType.StoredProcedure, CommandText = "Account_VerifyUser" };
                // The parameters come from the procedure definition when the collection is first
                // used, which is why @AccountID already has the InputOutput direction before any
                // value is set.
                Assert.Equal(ParameterDirection.InputOutput, command.Parameters["@AccountID"].Direction);
                command.Parameters["@Email"].Value = "ta1";
                command.Parameters["@Password"].Value = "ta";
                command.Execute();
                // After Execute, the output values are copied back into the parameters.
                Assert.Equal(1, command.Parameters["@AccountID"].Value);
                Assert.Equal("Test Account One", command.Parameters["@FullName"].Value);
            }
        }

        [Fact]
        public void ConnectionsCommandsAndDatabaseOpenRecordsets()
        {
            using (var connection = Open())
            {
                Assert.Equal(new[] { "AMZN", "PETS" }, Column(connection.Execute("select * from stocks where company like '%.com%'"), "Ticker"));

                var command = new Command { Connection = connection, CommandText = "select Ticker from Stocks where Exchange = @Exchange order by Ticker" };
                // A SqlParameter added by hand is sent with the command text.
                command.Parameters.Add(new SqlParameter("@Exchange", SqlDbType.VarChar, 10) { Value = "NASDAQ" });
                Assert.Equal(new[] { "AMZN", "GEER", "MSFT", "PETS" }, Column(command.Execute(), "Ticker"));

                var idle = new Command();
                // InitializeConnection accepts null and an empty string on an unconnected command
                // and on a closed recordset without throwing.
                idle.InitializeConnection((object)null);
                idle.InitializeConnection("");
                var closed = new Recordset();
                closed.InitializeConnection((object)null);
                closed.InitializeConnection("");
                Assert.Equal(typeof(DateTime), DbType.DateTime.ToSystemType());

                // Database opens its own connection from ConnectionString and returns the
                // recordset of the query.
                var database = new Database { ConnectionString = _db.ConnectionString };
                Assert.Equal(new[] { "Pets.com Inc" }, Column(database.OpenRecordset("select Company from Stocks where Ticker = 'PETS'"), "Company"));
            }
        }

        [Fact]
        public void MovesRaiseMoveCompleteAndBoundControlsFollowTheRecord()
        {
            using (var connection = Open())
            using (var form = new System.Windows.Forms.Form())
            {
                var rs = Query(connection, "select Ticker from Stocks order by Ticker");
                int moves = 0;
                rs.MoveComplete += (s, e) => moves++;
                var box = new TextBox();
                var other = new TextBox();
                form.Controls.Add(box);
                form.Controls.Add(other);
                var sourcer = new DataSourcer();
                // Both boxes are bound to the same Ticker field, and their Text is checked only
                // after form.Show.
                sourcer.SetDataSource(box, rs);
                sourcer.SetDataField(box, "Ticker");
                sourcer.SetDataSource(other, rs);
                sourcer.SetDataField(other, "Ticker");
                form.Show();
                Assert.Empty(sourcer.Errors);
                Assert.Equal("AMZN", box.Text);

                rs.MoveNext();
                Assert.Equal("GE", box.Text);
                // Each move raises MoveComplete, and the bound box follows the new record.
                Assert.True(moves >= 1);

                // An empty DataField unbinds the second box, while the first keeps following the
                // record.
                sourcer.SetDataField(other, "");
                rs.MoveNext();
                Assert.Equal("GEC", box.Text);
                // Clearing the data source and setting it again rebinds the box without errors.
                sourcer.SetDataSource(box, null);
                sourcer.SetDataSource(box, rs);
                rs.MoveNext();
                Assert.Equal("GEER", box.Text);
                Assert.Empty(sourcer.Errors);
                // The recordset exposes its rows as a DataView through IListSource. Row 1 is GE in
                // Ticker order, whatever the current position.
                Assert.Equal("GE", ((DataView)((System.ComponentModel.IListSource)rs).GetList())[1]["Ticker"]);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MigrationSupport.ADO;
using Xunit;
using AdoStream = MigrationSupport.ADO.Stream;

namespace FMStocks.Tests
{
    /// <summary>
    /// Joining the collection gives this class the single DatabaseFixture instance, and xUnit does
    /// not run it in parallel with the other classes in that collection.
    /// </summary>
    [Collection("database")]
    public class AdoTests
    {
        private readonly DatabaseFixture _db;

        public AdoTests(DatabaseFixture db)
        {
            _db = db;
        }

        private Sql_Connection Open()
        {
            var connection = new Sql_Connection();
            connection.Open(_db.ConnectionString);
            return connection;
        }

        private static List<string> Column(Recordset rs, string name)
        {
            var values = new List<string>();
            // Starting with MoveFirst makes the result independent of the current row, and the
            // loop leaves the recordset at EOF. Convert.ToString turns DBNull into an empty
            // string, which the null checks below rely on.
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext()) values.Add(Convert.ToString(rs.Fields[name].Value));
            return values;
        }

        private Recordset Query(Sql_Connection connection, string sql)
        {
            var rs = new Recordset();
            // A static cursor with batch-optimistic locking keeps edits pending in the recordset
            // until UpdateBatch, which the event and batch tests depend on.
            rs.Open(sql, connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic);
            return rs;
        }

        [Fact]
        public void SqlConnectionExecutesQueriesAndStatements()
        {
            var connection = Open();
            Assert.Equal(new[] { "AMZN", "PETS" }, Column(connection.Execute("select Ticker from Stocks where Company like '%.com%' order by Ticker"), "Ticker"));
            Assert.Equal(2, connection.ExecuteNonQuery("update Stocks set Exchange = Exchange where Company like '%.com%'"));
            var command = new Command { Connection = connection, CommandText = "update Stocks set Exchange = Exchange where Ticker = 'GE'" };
            Assert.Equal(1, command.ExecuteNonQuery());
            connection.Close();
        }

        [Fact]
        public void ARecordsetSavedToAFileOrStreamOpensAgain()
        {
            var connection = Open();
            var rs = Query(connection, "select SKU, Description from Products where SKU between 1000000 and 1003000 order by SKU");
            Events(rs);     // handlers of a subscriber that cannot be saved
            var file = Path.Combine(Path.GetTempPath(), "ado-" + Guid.NewGuid() + ".adtg");
            rs.Save(file, PersistFormatEnum.adPersistADTG);
            var stream = new AdoStream();
            rs.Save(stream);

            var saved = new AdoStream();
            saved.LoadFromFile(file);
            File.Delete(file);
            var fromFile = new Recordset();
            fromFile.Open(saved);
            Assert.Equal(new[] { "1001001", "1002003" }, Column(fromFile, "SKU"));
            var fromStream = new Recordset();
            fromStream.Open(stream);
            Assert.Equal(2, Column(fromStream, "Description").Count);

            // A hand-built recordset of 300 rows, with a null at row 280, checks that a larger
            // save keeps row order and nulls. The null comes back as an empty string through
            // Column.
            var many = new Recordset();
            many.Fields.Append("Name", typeof(string), FieldAttributeEnum.adFldIsNullable);
            many.Open();
            for (int i = 0; i < 300; i++)
                many.AddNew(new object[] { "Name" }, new object[] { i == 280 ? null : "n" + i });
            var manyStream = new AdoStream();
            many.Save(manyStream);
            var manyAgain = new Recordset();
            manyAgain.Open(manyStream);
            var names = Column(manyAgain, "Name");
            Assert.Equal("", names[280]);
            Assert.Equal("n24", names[24]);
            Assert.Equal("n299", names[299]);

            var other = new AdoStream();
            other.Open();
            var bytes = new MemoryStream();
            // The bytes are a valid BinaryFormatter payload of an ArrayList, so the assertion
            // expects Open to reject data that deserializes but is not a saved recordset.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(bytes, new System.Collections.ArrayList { "not a recordset" });
            other.Write(bytes.ToArray());
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new Recordset().Open(other));
        }

        [Fact]
        public void AdoStreamWritesBytesToAFileAndReadsThemBack()
        {
            var bytes = new AdoStream();
            bytes.Open();
            bytes.Write(new byte[] { 1, 2, 3, 4 });
            var file = Path.Combine(Path.GetTempPath(), "ado-stream-" + Guid.NewGuid());
            bytes.SaveToFile(file, SaveOptionsEnum.adSaveCreateOverWrite);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(file));

            var loaded = new AdoStream();
            loaded.LoadFromFile(file);
            File.Delete(file);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, (byte[])loaded.Read());
            // After skipping the first byte, CopyTo moves two bytes (2 and 3) and advances the
            // source to position 3, which is why the last Read returns only 4. The copy's position
            // sits at its end after the write, so it is rewound before reading.
            loaded.Position = 1;
            var copy = new AdoStream();
            loaded.CopyTo(copy, 2);
            copy.Position = 0;
            Assert.Equal(new byte[] { 2, 3 }, (byte[])copy.Read());
            Assert.Equal(new byte[] { 4 }, (byte[])loaded.Read());
        }

        private Recordset Products(Sql_Connection connection)
        {
            // Deleting the 6000 range first makes every run start from the same three rows, 6001
            // to 6003, whatever an earlier test left there.
            connection.ExecuteNonQuery("delete from Products where SKU between 6000 and 6999; insert into Products values (6001, 'Ado kite', 5); insert into Products values (6002, 'Ado ball', 3); insert into Products values (6003, 'Ado drum', 8)");
            return Query(connection, "select SKU, Description, Price from Products where SKU between 6000 and 6999 order by SKU");
        }

        private static List<string> Events(Recordset rs)
        {
            var log = new List<string>();
            rs.WillChangeField += (s, e) => log.Add("WillChangeField");
            rs.FieldChangeComplete += (s, e) => log.Add("FieldChangeComplete");
            rs.WillChangeRecord += (s, e) => log.Add("WillChangeRecord " + e.adReason);
            rs.RecordChangeComplete += (s, e) => log.Add("RecordChangeComplete " + e.adReason);
            return log;
        }

        /// <summary>
        /// On a freshly opened recordset this edits 6001, deletes 6002 and adds 6004, leaving one
        /// pending change of each kind.
        /// </summary>
        private static void EditDeleteAndAdd(Recordset rs)
        {
            rs.Fields["Description"].Value = "Ado red kite";
            rs.MoveNext();
            rs.Delete();
            rs.AddNew(new object[] { "SKU", "Description", "Price" }, new object[] { 6004, "Ado yo-yo", 2 });
        }

        [Fact]
        public void EditsRaiseTheirEventsAndGoBackThroughUpdateBatch()
        {
            var connection = Open();
            var rs = Products(connection);
            Assert.Equal(19, rs.Fields["Price"].Precision);
            var log = Events(rs);
            // Added after the logging handlers, this one cancels any field change while the
            // current row is SKU 6003, which the later edit of that row runs into.
            rs.WillChangeField += (s, e) => { if (rs.Fields["SKU"].Value.Equals(6003)) e.adStatus = EventStatusEnum.adStatusCancel; };
            EditDeleteAndAdd(rs);
            // Expected order: one field pair for the edit of 6001, a record pair with adRsnDelete
            // for 6002, then the AddNew record pair followed by a field pair for 6004.
            Assert.Equal(new[] { "WillChangeField", "FieldChangeComplete", "WillChangeRecord adRsnDelete", "RecordChangeComplete adRsnDelete",
                "WillChangeRecord adRsnAddNew", "RecordChangeComplete adRsnAddNew", "WillChangeField", "FieldChangeComplete" }, log);
            rs.MoveFirst();
            Assert.Equal(RecordStatusEnum.adRecModified, rs.Status);
            // Moving on from 6001 skips the deleted 6002 and lands on 6003. The cancelled
            // assignment below therefore leaves "Ado drum" in place without an exception.
            rs.MoveNext();
            Assert.Equal(RecordStatusEnum.adRecUnmodified, rs.Status);
            rs.Fields["Description"].Value = "cancelled by WillChangeField";
            Assert.Equal("Ado drum", rs.Fields["Description"].Value);

            rs.Filter = FilterType.adFilterPendingRecords;
            Assert.Equal(3, rs.RecordCount);
            rs.Filter = FilterType.None;
            rs.UpdateBatch();
            Assert.Equal(new[] { "Ado red kite", "Ado drum", "Ado yo-yo" }, Column(connection.Execute("select Description from Products where SKU between 6000 and 6999 order by SKU"), "Description"));

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma. Reading back 2.5 shows that the value
            // reaches the database independent of the thread culture, and the finally block
            // restores the culture for later code on this thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                rs.Fields["Price"].Value = 2.5m;
                rs.UpdateBatch();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(new[] { "2.5000" }, Column(connection.Execute("select Price from Products where SKU = 6001"), "Price"));

            var pessimistic = new Recordset();
            // With pessimistic locking a change is written without UpdateBatch; the check runs
            // after moving off the row.
            pessimistic.Open("select SKU, Description from Products where SKU between 6000 and 6999 order by SKU", connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockPessimistic);
            pessimistic.Update("Description", "Ado written on leaving");
            pessimistic.MoveNext();
            Assert.Equal(new[] { "Ado written on leaving" }, Column(connection.Execute("select Description from Products where SKU = 6001"), "Description"));
            pessimistic.Fields["Description"].Value = "Ado cancelled";
            // CancelUpdate drops the unsaved assignment on 6003, so moving on writes nothing and
            // the database keeps "Ado drum".
            pessimistic.CancelUpdate();
            pessimistic.MoveNext();
            Assert.Equal(new[] { "Ado drum" }, Column(connection.Execute("select Description from Products where SKU = 6003"), "Description"));
        }

        [Fact]
        public void CancelBatchUndoesEveryPendingEditWithItsReason()
        {
            var connection = Open();
            var rs = Products(connection);
            // The edits happen before the logging handlers are attached, so the log holds only
            // what CancelBatch raises.
            EditDeleteAndAdd(rs);
            var log = Events(rs);
            rs.CancelBatch();
            // Each undo carries its own reason, in row order: the update of 6001, the delete of
            // 6002, then the added 6004.
            Assert.Equal(new[] { "WillChangeRecord adRsnUndoUpdate", "RecordChangeComplete adRsnUndoUpdate", "WillChangeRecord adRsnUndoDelete",
                "RecordChangeComplete adRsnUndoDelete", "WillChangeRecord adRsnUndoAddNew", "RecordChangeComplete adRsnUndoAddNew" }, log);
            Assert.Equal(new[] { "Ado kite", "Ado ball", "Ado drum" }, Column(rs, "Description"));
            rs.UpdateBatch();
            Assert.Equal(3, Column(connection.Execute("select SKU from Products where SKU between 6000 and 6999"), "SKU").Count);

            // Delete, then CancelUpdate, then Delete again must still remove 6001 exactly once
            // when the batch is sent.
            rs.MoveFirst();
            rs.Delete();
            rs.CancelUpdate();
            rs.Delete();
            rs.UpdateBatch();
            Assert.Equal(new[] { "6002", "6003" }, Column(connection.Execute("select SKU from Products where SKU between 6000 and 6999 order by SKU"), "SKU"));
        }

        [Fact]
        public void ACommandWithParametersOpensARecordsetThatIsNavigatedAndFiltered()
        {
            var command = new Command { Connection = Open(), CommandType = CommandType.Text, CommandText = "select SKU, Description from Products where SKU between @First and 1999999 order by SKU" };
            command.Parameters.AddWithValue("@First", 1002000);
            var rs = new Recordset();
            rs.Open(command, null, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic);
            Assert.Equal(new[] { "1002003", "1003005", "1004007", "1005009", "1006011" }, Column(rs, "SKU"));
            Assert.Equal(5, rs.Clone().RecordCount);
            rs.Requery();
            Assert.Equal(5, rs.RecordCount);

            // MoveLast lands on 1006011, and Move(-2) steps back two rows to 1004007. That row's
            // bookmark is kept for the filter below.
            rs.MoveLast();
            rs.Move(-2);
            Assert.Equal(1004007, rs.Fields["SKU"].Value);
            var gorilla = rs.Bookmark;
            rs.MoveFirst();
            rs.MovePrevious();
            Assert.True(rs.BOF);
            rs.MoveFirst();
            // Find searches from the current row. AbsolutePosition counts from 1, so 4 is the
            // fourth of the five rows.
            rs.Find("Description = 'Gorilla Puppet'");
            Assert.Equal(4, rs.AbsolutePosition);

            // Filtering by an array of bookmarks keeps just those two rows, in recordset order.
            // Filter then reads back as adFilterFetchedRecords, not as the array.
            rs.Filter = new[] { gorilla, rs.Bookmark };
            Assert.Equal(FilterType.adFilterFetchedRecords, rs.Filter);
            Assert.Equal(new[] { "Stuffed Gorilla", "Gorilla Puppet" }, Column(rs, "Description"));
            // The criteria filter leaves the three rows above 1003005, and the sort orders them by
            // Description descending.
            rs.Filter = "SKU > 1003005";
            rs.Sort = "Description desc";
            Assert.Equal(new[] { "Stuffed Gorilla", "Gorilla Puppet", "Building Blocks" }, Column(rs, "Description"));
            rs.MoveFirst();
            Assert.Equal(1, rs.GetRows(new object[] { "SKU" }).GetLength(1));

            rs.Requery();
            // Requery has to pick up a change made on the same connection after the recordset was
            // opened; the filter is set again before reading.
            command.Connection.ExecuteNonQuery("update Products set Description = 'Gorilla Mask' where SKU = 1004007");
            rs.Requery();
            rs.Filter = "SKU > 1003005";
            Assert.Contains("Gorilla Mask", Column(rs, "Description"));
            // The original description is put back because the FMSTest run in BusinessTests
            // expects "Stuffed Gorilla" in the shared database.
            command.Connection.ExecuteNonQuery("update Products set Description = 'Stuffed Gorilla' where SKU = 1004007");
        }

        [Fact]
        public void AJoinedRecordsetWritesItsNewRowsToTheTableOfItsFirstColumn()
        {
            var connection = Open();
            var rs = Query(connection, "select c.AccountID, c.SKU, c.Quantity, p.Description from ShoppingCart c join Products p on p.SKU = c.SKU where c.AccountID = 77");
            // Only ShoppingCart columns get values, and UpdateBatch inserts the row into
            // ShoppingCart, the table of the first column.
            rs.AddNew(new object[] { "AccountID", "SKU", "Quantity" }, new object[] { 77, 1001001, 2 });
            rs.UpdateBatch();
            Assert.Equal(new[] { "2" }, Column(connection.Execute("select Quantity from ShoppingCart where AccountID = 77"), "Quantity"));

            // Wrapped is never assigned, so reading 0 back shows that the column default applied
            // to the new row.
            connection.ExecuteNonQuery("create table Gifts (Code int not null primary key, Name varchar(20) not null, Wrapped int not null default (0))");
            var gifts = Query(connection, "select Code, Name, Wrapped from Gifts");
            gifts.AddNew(new object[] { "Code", "Name" }, new object[] { 1, "Kite" });
            gifts.UpdateBatch();
            Assert.Equal(new[] { "0" }, Column(connection.Execute("select Wrapped from Gifts where Code = 1"), "Wrapped"));
        }

        [Fact]
        public void AdoStreamWritesTextAndReadsItBackByLine()
        {
            var text = new AdoStream();
            text.Open();
            // adWriteLine ends the text with a line separator, which the full read at the end
            // shows to be CR LF. The plain WriteText adds none.
            text.WriteText("first line", StreamWriteEnum.adWriteLine);
            text.WriteText("second");
            text.Position = 0;
            Assert.Equal("first line", text.ReadText((int)StreamReadEnum.adReadLine));
            Assert.Equal("second", text.ReadText((int)StreamReadEnum.adReadAll));
            text.Position = 0;
            Assert.Equal("first line\r\nsecond", text.ReadText(-1));
        }

        [Fact]
        public void AdoCallsThatCannotBeServedAreRefused()
        {
            // Each misuse has its own exception: a recordset query without a connection, a command
            // without a connection, and opening a connection that is already open.
            Assert.Throws<ArgumentException>(() => new Recordset().Open("select SKU from Products"));
            Assert.Throws<InvalidOperationException>(() => new Command { CommandText = "select 1" }.ExecuteNonQuery());
            var connection = Open();
            Assert.Throws<InvalidOperationException>(() => connection.Open(_db.ConnectionString));

            var readOnly = new Recordset();
            readOnly.Open("select SKU, Description from Products", connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockReadOnly);
            // An open recordset must be closed before it is opened again, and a read-only lock
            // refuses field assignments.
            Assert.Throws<InvalidOperationException>(() => readOnly.Open("select SKU from Products", connection));
            Assert.Throws<InvalidOperationException>(() => readOnly.Fields["Description"].Value = "read only");

            // A result without a key column can still be edited, but UpdateBatch fails because
            // there is no key to write the change back by.
            var noKey = Query(connection, "select Description from Products where SKU = 1001001");
            noKey.Fields["Description"].Value = "no key";
            Assert.Contains("no key fields", Assert.Throws<InvalidOperationException>(() => noKey.UpdateBatch()).Message);

            var stream = new AdoStream();
            stream.Open();
            // Write accepts bytes and rejects a string, and Read on a stream with nothing written
            // throws.
            Assert.Throws<ArgumentException>(() => stream.Write("text"));
            Assert.Throws<InvalidOperationException>(() => stream.Read());
        }

        [Fact]
        public void SqlConnectionWrapsAnOpenConnectionOrOpensItsConnectionString()
        {
            var sqlConnection = new System.Data.SqlClient.SqlConnection(_db.ConnectionString);
            sqlConnection.Open();
            var wrapped = new Sql_Connection(sqlConnection);
            Assert.Equal(ConnectionState.Open, wrapped.State);
            Assert.Equal(new[] { "GE" }, Column(wrapped.Execute("select Ticker from Stocks where Ticker = 'GE'"), "Ticker"));
            // Server Name starts with the loopback address followed by the comma of the host,port
            // form in the connection string.
            Assert.Equal("127.0.0.1,", wrapped.Properties["Server Name"].Substring(0, 10));

            var byString = new Sql_Connection(_db.ConnectionString);
            byString.Open();
            Assert.Equal(sqlConnection.DataSource, byString.Properties["Server Name"]);
        }

        [Fact]
        public void SqlConnectionTransactionsCommitAndRollBack()
        {
            var connection = Open();
            connection.BeginTrans();
            connection.ExecuteNonQuery("insert into Products values (5001, 'Ado rolled back', 1)");
            // The rolled-back 5001 leaves no row and the committed 5002 stays. CommitTrans with no
            // open transaction throws.
            connection.RollbackTrans();
            connection.BeginTrans();
            connection.ExecuteNonQuery("insert into Products values (5002, 'Ado committed', 1)");
            connection.CommitTrans();
            Assert.Equal(new[] { "Ado committed" }, Column(connection.Execute("select Description from Products where SKU between 5000 and 5999"), "Description"));
            Assert.Throws<InvalidOperationException>(() => connection.CommitTrans());
        }

        [Fact]
        public void AppendedFieldsKeepTheirAttributesAndValues()
        {
            var rs = new Recordset();
            // One field is declared by .NET type with a nullable attribute, the other by SqlDbType
            // with size 4. Open with no source then lets rows be added by hand, and a null given
            // to AddNew reads back as DBNull.Value.
            rs.Fields.Append("Name", typeof(string), FieldAttributeEnum.adFldIsNullable);
            rs.Fields.Append("Count", SqlDbType.Int, 4);
            rs.Open();
            rs.AddNew(new object[] { "Name", "Count" }, new object[] { null, 3 });
            Assert.Equal(DBNull.Value, rs.Fields["Name"].Value);
            Assert.Equal(3, rs.Fields["Count"].Value);
        }
    }
}

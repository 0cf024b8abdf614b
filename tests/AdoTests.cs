using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MigrationSupport.ADO;
using Xunit;
using AdoStream = MigrationSupport.ADO.Stream;

namespace FMStocks.Tests
{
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
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext()) values.Add(Convert.ToString(rs.Fields[name].Value));
            return values;
        }

        private Recordset Query(Sql_Connection connection, string sql)
        {
            var rs = new Recordset();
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
            loaded.Position = 0;
            Assert.Equal(new byte[] { 3, 4 }, ReadFrom(loaded, 2));
        }

        private static byte[] ReadFrom(AdoStream stream, int position)
        {
            stream.Position = position;
            return (byte[])stream.Read();
        }

        [Fact]
        public void SqlConnectionTransactionsCommitAndRollBack()
        {
            var connection = Open();
            connection.BeginTrans();
            connection.ExecuteNonQuery("insert into Products values (5001, 'Ado rolled back', 1)");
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
            rs.Fields.Append("Name", typeof(string), FieldAttributeEnum.adFldIsNullable);
            rs.Fields.Append("Count", SqlDbType.Int, 4);
            rs.Open();
            rs.AddNew(new object[] { "Name", "Count" }, new object[] { null, 3 });
            Assert.Equal(DBNull.Value, rs.Fields["Name"].Value);
            Assert.Equal(3, rs.Fields["Count"].Value);
        }
    }
}

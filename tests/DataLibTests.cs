using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MigrationSupport.DataLib;
using Xunit;
using Command = MigrationSupport.DataLib.SqlClient.Command;
using Connection = MigrationSupport.DataLib.SqlClient.Connection;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;

namespace FMStocks.Tests
{
    [Collection("database")]
    public class DataLibTests
    {
        private readonly DatabaseFixture _db;

        public DataLibTests(DatabaseFixture db)
        {
            _db = db;
        }

        private Connection Open()
        {
            var connection = new Connection(_db.ConnectionString);
            connection.Open();
            return connection;
        }

        private static List<string> Column(Recordset rs, string name)
        {
            var values = new List<string>();
            while (!rs.EOF)
            {
                values.Add(Convert.ToString(rs.Fields[name].Value));
                rs.MoveNext();
            }
            return values;
        }

        [Fact]
        public void ConnectionExecuteReturnsTheMatchingRows()
        {
            using (var connection = Open())
            {
                var rs = connection.Execute("select * from stocks where company like '%.com%'");
                Assert.Equal(new[] { "AMZN", "PETS" }, Column(rs, "Ticker"));
            }
        }

        [Fact]
        public void RecordsetOpensOnSqlTextWithAParameter()
        {
            using (var connection = Open())
            {
                var command = new Command { Connection = connection, CommandText = "select Ticker, Company from Stocks where Ticker = @Ticker" };
                command.Parameters.Add(new SqlParameter("@Ticker", SqlDbType.VarChar, 12) { Value = "GE" });
                var rs = new Recordset();
                rs.Open(command, connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockReadOnly);
                Assert.Equal(new[] { "General Electric Company" }, Column(rs, "Company"));
            }
        }

        [Fact]
        public void EditedRecordsetIsWrittenBackWithInsertUpdateAndDelete()
        {
            using (var connection = Open())
            {
                var rs = new Recordset();
                rs.Open("select * from Accounts", connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic);
                rs.AddNew();
                rs.Fields["FirstName"].Value = "Rita";
                rs.Fields["LastName"].Value = "Recordset";
                rs.Fields["Password"].Value = "pw";
                rs.Fields["Email"].Value = "rita@mail.example";
                rs.Fields["Balance"].Value = 10m;
                rs.Fields["DateOpened"].Value = DateTime.Now;
                rs.Update();
                int id = Convert.ToInt32(rs.Fields["AccountID"].Value);
                Assert.True(id > 2);

                rs.Fields["Balance"].Value = 25m;
                rs.Update();
                Assert.Equal(new[] { "25.0000" }, Column(connection.Execute("select Balance from Accounts where AccountID = " + id), "Balance"));

                var stock = new Recordset();
                stock.Open("select * from Stocks where Ticker = 'IBM'", connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic);
                stock.Fields["MarketCap"].Value = null;
                stock.Update();
                Assert.Equal(new[] { "" }, Column(connection.Execute("select MarketCap from Stocks where Ticker = 'IBM'"), "MarketCap"));

                rs.Delete();
                Assert.Empty(Column(connection.Execute("select * from Accounts where AccountID = " + id), "AccountID"));
            }
        }

        [Fact]
        public void StoredProcedureParametersComeFromRefreshAndOutputValuesComeBack()
        {
            using (var connection = Open())
            {
                var command = new Command { Connection = connection, CommandType = CommandType.StoredProcedure, CommandText = "Account_VerifyUser" };
                Assert.Equal(ParameterDirection.InputOutput, command.Parameters["@AccountID"].Direction);
                command.Parameters["@Email"].Value = "ta1";
                command.Parameters["@Password"].Value = "ta";
                command.Execute();
                Assert.Equal(1, command.Parameters["@AccountID"].Value);
                Assert.Equal("Test Account One", command.Parameters["@FullName"].Value);
            }
        }

        [Fact]
        public void ASqlErrorReachesConnectionErrorsAndTheNextUpdateStillWorks()
        {
            using (var connection = Open())
            {
                Assert.ThrowsAny<SqlException>(() => connection.Execute("select * from NoSuchTable"));
                Assert.True(connection.HasErrors);
                Assert.Contains("NoSuchTable", connection.Errors[0].Description, StringComparison.OrdinalIgnoreCase);

                var rs = new Recordset();
                rs.Open("select * from Products where SKU = 1003005", connection, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic);
                rs.Fields["Description"].Value = "Kite with Long Tail";
                rs.Update();
                Assert.False(connection.HasErrors);
                Assert.Equal(new[] { "Kite with Long Tail" }, Column(connection.Execute("select Description from Products where SKU = 1003005"), "Description"));
            }
        }
    }
}

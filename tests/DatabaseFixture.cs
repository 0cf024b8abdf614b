using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FMStocks.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) with a fresh database from database/FMStocks.sql,
    /// on the port of the tests' connection string (App.config), which the data layer reads too.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        private readonly Process _server;

        public DatabaseFixture()
        {
            // Walks up the parent folders until one holds FMStocks.sln. If none does,
            // GetDirectoryName eventually returns null and Path.Combine throws.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "FMStocks.sln"))) root = Path.GetDirectoryName(root);
            RepositoryRoot = root;
            var configuration = AppDomain.CurrentDomain.BaseDirectory.Contains("Release") ? "Release" : "Debug";
            var server = Path.Combine(root, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServerStandIn.dll");

            ConnectionString = ConfigurationManager.ConnectionStrings["FMStocks"].ConnectionString;
            Port = int.Parse(new SqlConnectionStringBuilder(ConnectionString).DataSource.Split(',')[1]);

            _server = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" " + Port + " \"" + Path.Combine(root, "database", "FMStocks.sql") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            var line = _server.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening")) throw new Exception("The SQL Server stand-in did not start: " + _server.StandardError.ReadToEnd());
        }

        public string RepositoryRoot { get; private set; }
        public int Port { get; private set; }
        public string ConnectionString { get; private set; }

        public void Dispose()
        {
            if (!_server.HasExited) _server.Kill();
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}

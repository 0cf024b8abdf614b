using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace FMStocks.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) with a fresh database from database/FMStocks.sql.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        private readonly Process _server;

        public DatabaseFixture()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "FMStocks.sln"))) root = Path.GetDirectoryName(root);
            RepositoryRoot = root;
            var configuration = AppDomain.CurrentDomain.BaseDirectory.Contains("Release") ? "Release" : "Debug";
            var server = Path.Combine(root, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServerStandIn.dll");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _server = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" " + Port + " \"" + Path.Combine(root, "database", "FMStocks.sql") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            var line = _server.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening")) throw new Exception("The SQL Server stand-in did not start: " + _server.StandardError.ReadToEnd());
            ConnectionString = "Data Source=127.0.0.1," + Port + ";Initial Catalog=FMStocks;User ID=fmstocks;Password=fmstocks;Encrypt=false;MultipleActiveResultSets=True";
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

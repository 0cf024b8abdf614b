// Stand-in for SQL Server: listens on 127.0.0.1, speaks the part of TDS that the project's
// SqlClient code sends, and runs the T-SQL in SQLite (see Engine.cs). Not a real SQL Server.
//
//   SqlServerStandIn <port> <script.sql>
//
// The script (database/FMStocks.sql) is loaded into a fresh database at every start.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: SqlServerStandIn <port> <script.sql>");
            return 2;
        }
        int port = int.Parse(args[0]);
        var databaseFile = Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Environment.ProcessId + ".db");
        var database = new Database(databaseFile);
        database.LoadScript(File.ReadAllText(args[1]));
        AppDomain.CurrentDomain.ProcessExit += (s, e) => database.Delete();

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            var thread = new Thread(() => new TdsConnection(client, database).Run()) { IsBackground = true };
            thread.Start();
        }
    }
}

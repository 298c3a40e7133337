// Stand-in for SQL Server holding the ASP.NET membership database: a TDS listener on loopback
// that answers the stored procedures the project and Mono's membership and profile providers call,
// on in-memory tables. Usage: SqlServer.exe <port> <path of the project's Login.sql>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var database = new Database(File.ReadAllText(args[1]));
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new TdsSession(client, database).Run()) { IsBackground = true }.Start();
            }
        }
    }
}

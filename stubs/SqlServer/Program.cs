// SQL Server stand-in (TDS endpoint over PostgreSQL): entry point; listens for SqlClient on 127.0.0.1 or runs T-SQL script files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string pg = "Host=127.0.0.1;Port=5433;Username=postgres", scriptDb = null;
            int port = 1433;
            var files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--pg") pg = args[++i];
                else if (args[i] == "--script") scriptDb = args[++i];
                else files.Add(args[i]);
            }
            if (scriptDb != null) return RunScripts(pg, scriptDb, files);
            // Listens only on the loopback addresses (IPv6 loopback only when it can be bound),
            // unlike SQL Server, which can also accept remote connections.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                // "localhost" may resolve to ::1 first
                var v6 = new TcpListener(IPAddress.IPv6Loopback, port);
                v6.Start();
                new Thread(() => Accept(v6, pg)) { IsBackground = true }.Start();
            }
            catch (SocketException) { }
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + " (PostgreSQL: " + pg + ")");
            Accept(listener, pg);
            return 0;
        }

        static void Accept(TcpListener listener, string pg)
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new TdsSession(client.GetStream(), pg).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>Script mode: runs T-SQL files split on GO lines; reports each failed batch; exit code 1 if any failed.</summary>
        static int RunScripts(string pg, string db, List<string> files)
        {
            var csb = new NpgsqlConnectionStringBuilder(pg) { Database = db.ToLowerInvariant() };
            using var conn = new NpgsqlConnection(csb.ConnectionString);
            conn.Open();
            var it = new Interpreter(conn, new ScriptSink());
            int errors = 0;
            foreach (var f in files)
            {
                var lines = File.ReadAllLines(f);
                var sb = new StringBuilder();
                int start = 1;
                for (int i = 0; i <= lines.Length; i++)
                {
                    // A GO line followed by a repeat count does not match here and ends up inside
                    // the batch text, unlike sqlcmd, which runs the batch that many times.
                    if (i < lines.Length && !Regex.IsMatch(lines[i], @"^\s*GO\s*(--.*)?$", RegexOptions.IgnoreCase)) { sb.AppendLine(lines[i]); continue; }
                    if (sb.ToString().Trim().Length > 0)
                        try { it.RunClientBatch(sb.ToString()); }
                        catch (Exception x)
                        {
                            errors++;
                            var e = x as TsqlException ?? new TsqlException(50000, x.Message);
                            Console.Error.WriteLine(f + ":" + (start + Math.Max(e.Line, 1) - 1) + ": Msg " + e.Number + ", Level " + e.Class
                                + (e.Proc != null ? ", Procedure " + e.Proc : "") + ": " + e.Message);
                        }
                    sb.Clear(); start = i + 2;
                }
            }
            return errors > 0 ? 1 : 0;
        }

        sealed class ScriptSink : IResultSink
        {
            /// <summary>
            /// Script mode throws result sets away, unlike sqlcmd, which prints them.
            /// </summary>
            public void Rows(List<string> names, List<Type> clrTypes, List<string> tsqlTypes, List<object[]> rows) { }
            public void Done(bool inProc, ushort curCmd, long count, bool hasCount) { }
            public void Message(int number, string text, int cls, int line, string proc, bool error) => Console.WriteLine(text);
            public void Transaction(bool begin, bool commit) { }
        }
    }
}

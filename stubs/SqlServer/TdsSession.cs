// SQL Server stand-in (TDS endpoint over PostgreSQL): one client connection speaking TDS 7.4 (PRELOGIN, LOGIN7, SQL batch, RPC, attention, transactions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServerStandIn
{
    sealed class TdsSession : IResultSink
    {
        const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        readonly Stream s;
        readonly string pgcs;
        readonly TdsWriter w = new TdsWriter();
        int packetSize = 4096;
        NpgsqlConnection conn;
        Interpreter it;
        static long lastTran;
        long tran;

        public TdsSession(Stream s, string pgcs) { this.s = s; this.pgcs = pgcs; }

        // blocking reads and requests run on threads of their own, not on the (small) thread pool
        Task<(bool ok, byte type, byte[] data, bool reset)> NextMessage() => Task.Factory.StartNew(() =>
        {
            bool ok = TdsReader.ReadMessage(s, out byte type, out byte[] data, out bool reset);
            return (ok, type, data, reset);
        }, TaskCreationOptions.LongRunning);

        public void Run()
        {
            try
            {
                Task<(bool ok, byte type, byte[] data, bool reset)> pending = null;
                while (true)
                {
                    var m = (pending ?? NextMessage()).Result;
                    pending = null;
                    if (!m.ok) break;
                    if (m.reset && it != null) it.Reset();
                    var r = new TdsReader(m.data);
                    Action work = null;
                    switch (m.type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(m.data)) return; break;
                        case 0x01: work = () => Request(r, () => { r.SkipAllHeaders(); it.RunClientBatch(r.Ucs2((m.data.Length - r.Pos) / 2)); }, true); break;
                        case 0x03: work = () => Rpc(r); break;
                        case 0x0E: work = () => Request(r, () => Tm(r), true); break;
                        case 0x06: Done(0xFD, DoneAttn, 0, 0); break;
                        default: Error(new TsqlException(50000, "TDS message type " + m.type + " is not supported by the stand-in")); Done(0xFD, DoneError, 0, 0); break;
                    }
                    if (work != null)
                    {
                        // while the request runs, an ATTENTION from the client cancels it
                        var running = Task.Factory.StartNew(work, TaskCreationOptions.LongRunning);
                        pending = NextMessage();
                        if (Task.WaitAny(running, pending) == 1 && pending.Result.ok && pending.Result.type == 0x06)
                        {
                            it.Cancel();
                            running.Wait();
                            pending = null;
                            Done(0xFD, DoneAttn, 0, 0);
                        }
                        else running.Wait();
                    }
                    w.Send(s, 0x04, packetSize);
                }
            }
            catch (Exception e) when (e is IOException || e.InnerException is IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { conn?.Dispose(); s.Dispose(); }
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            byte[][] opts = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0, 0, 0, 0 }, new byte[] { 0 } };
            int off = opts.Length * 5 + 1;
            for (int i = 0; i < opts.Length; i++)
            {
                w.Byte((byte)i); w.Byte((byte)(off >> 8)); w.Byte((byte)off); w.Byte(0); w.Byte((byte)opts[i].Length);
                off += opts[i].Length;
            }
            w.Byte(0xFF);
            foreach (var o in opts) w.Bytes(o);
        }

        bool Login(byte[] d)
        {
            packetSize = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
            string db = Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, 68), BitConverter.ToUInt16(d, 70) * 2);
            // An empty name or master opens PostgreSQL's postgres database here, whereas SQL
            // Server would open master itself.
            if (db == "" || db.Equals("master", StringComparison.OrdinalIgnoreCase)) db = "postgres";
            try
            {
                // The database name is lowercased before connecting, so names that differ only in
                // case reach the same PostgreSQL database.
                var csb = new NpgsqlConnectionStringBuilder(pgcs) { Database = db.ToLowerInvariant(), Pooling = false };
                conn = new NpgsqlConnection(csb.ConnectionString);
                conn.Open();
                it = new Interpreter(conn, this);
            }
            catch (Exception e)
            {
                Error(new TsqlException(4060, "Cannot open database \"" + db + "\" requested by the login. The login failed. (" + e.Message + ")") { Class = 11 });
                Done(0xFD, DoneError, 0, 0);
                w.Send(s, 0x04, packetSize);
                return false;
            }
            EnvChange(1, db, "master");
            w.Token(0xE3, () => { w.Byte(7); w.Byte(5); w.Bytes(TdsType.DefaultCollation); w.Byte(0); });
            EnvChange(2, "us_english", "");
            EnvChange(4, packetSize.ToString(), "4096");
            w.Token(0xAD, () =>
            {
                w.Byte(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 });
                // The LOGINACK always reports this fixed product name and version, not those of a
                // running SQL Server.
                w.BVarChar("Microsoft SQL Server"); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            Done(0xFD, 0, 0, 0);
            return true;
        }

        void EnvChange(byte type, string now, string old) => w.Token(0xE3, () => { w.Byte(type); w.BVarChar(now); w.BVarChar(old); });

        /// <summary>Runs a request; errors become an ERROR token and a DONE with the error bit.</summary>
        void Request(TdsReader r, Action a, bool final)
        {
            try { a(); if (final) Done(0xFD, 0, 0, 0); }
            catch (Exception e)
            {
                Error(e as TsqlException ?? new TsqlException(50000, e.Message));
                Done(0xFD, DoneError, 0, 0);
            }
        }

        void Rpc(TdsReader r)
        {
            r.SkipAllHeaders();
            while (!r.End)
            {
                ushort len = r.UShort();
                // Of the well-known procedure ids, only the one for sp_executesql is mapped.
                // Others that SQL Server accepts by id, such as sp_prepare or sp_execute, become
                // an unknown name here.
                string name = len == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "sp_unsupported") : r.Ucs2(len);
                r.UShort();
                var args = new List<Arg>(); var types = new List<TdsType>();
                Exception bad = null;
                try
                {
                    while (!r.End && r.Data[r.Pos] != 0x80 && r.Data[r.Pos] != 0xFF)
                    {
                        var pn = r.BVarChar(); byte st = r.Byte();
                        var t = TdsType.Read(r);
                        args.Add(new Arg { Name = pn, Output = (st & 1) != 0, Default = (st & 2) != 0, Value = t.ReadValue(r) });
                        types.Add(t);
                    }
                }
                catch (Exception e) { bad = e; r.Pos = r.Data.Length; }
                bool last = r.End;
                if (!last) r.Pos++;
                ushort more = last ? (ushort)0 : DoneMore;
                try
                {
                    if (bad != null) throw bad;
                    it.EnsureOpen();
                    int ret = it.Call(name, args);
                    w.Byte(0x79); w.Int(ret);
                    for (int i = 0; i < args.Count; i++)
                        if (args[i].Output)
                        {
                            var t = types[i].ForOutput();
                            w.Byte(0xAC); w.UShort(i); w.BVarChar(args[i].Name); w.Byte(1); w.UInt(0); w.UShort(1);
                            t.WriteInfo(w); t.WriteValue(w, args[i].Result);
                        }
                    Done(0xFE, more, 0, 0);
                }
                catch (Exception e)
                {
                    Error(e as TsqlException ?? new TsqlException(50000, e.Message));
                    Done(0xFE, (ushort)(DoneError | more), 0, 0);
                }
            }
        }

        void Tm(TdsReader r)
        {
            r.SkipAllHeaders();
            switch (r.UShort())
            {
                case 5: it.Begin(); break;
                case 7: it.Commit(); if (!r.End) { TmName(r); if (!r.End && (r.Byte() & 1) != 0) it.Begin(); } break;
                case 8:
                    {
                        var name = r.End ? "" : TmName(r);
                        it.Rollback(name == "" ? null : name);
                        if (!r.End && (r.Byte() & 1) != 0) it.Begin();
                        break;
                    }
                case 9: it.Save(TmName(r)); break;
                default: throw new TsqlException(50000, "Distributed transactions are not supported by the stand-in.");
            }
        }

        // names in transaction manager requests carry their length in bytes
        static string TmName(TdsReader r) => r.Ucs2(r.Byte() / 2);

        void Done(byte token, ushort status, ushort curCmd, long count)
        {
            w.Byte(token); w.UShort(status); w.UShort(curCmd); w.Long(count);
        }

        void Error(TsqlException e) => Message(e.Number, e.Message, e.Class, e.Line, e.Proc, true);

        // ---- IResultSink ----

        public void Rows(List<string> names, List<Type> clrTypes, List<string> tsqlTypes, List<object[]> rows)
        {
            var types = new List<TdsType>();
            w.Byte(0x81); w.UShort(names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                var t = TdsType.ForColumn(clrTypes[i], tsqlTypes != null && i < tsqlTypes.Count ? tsqlTypes[i] : null, rows, i);
                types.Add(t);
                w.UInt(0); w.UShort(0x0009); t.WriteInfo(w);
                w.BVarChar(names[i].Length > 128 ? names[i].Substring(0, 128) : names[i]);
            }
            foreach (var row in rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < types.Count; i++) types[i].WriteValue(w, row[i]);
            }
        }

        public void Done(bool inProc, ushort curCmd, long count, bool hasCount) =>
            Done(inProc ? (byte)0xFF : (byte)0xFD, (ushort)(DoneMore | (hasCount ? DoneCount : 0)), curCmd, count);

        public void Message(int number, string text, int cls, int line, string proc, bool error)
        {
            if (text.Length > 4000) text = text.Substring(0, 4000);
            w.Token(error ? (byte)0xAA : (byte)0xAB, () =>
            {
                // The state byte is always 1, while SQL Server varies it from error to error.
                w.Int(number); w.Byte(1); w.Byte((byte)cls); w.USVarChar(text);
                // Every message carries this fixed server name, where SQL Server sends its own
                // instance name.
                w.BVarChar("SQLSTANDIN"); w.BVarChar(proc ?? ""); w.Int(line);
            });
        }

        public void Transaction(bool begin, bool commit)
        {
            if (begin) tran = System.Threading.Interlocked.Increment(ref lastTran);
            var id = BitConverter.GetBytes(tran);
            w.Token(0xE3, () =>
            {
                w.Byte(begin ? (byte)8 : commit ? (byte)9 : (byte)10);
                if (begin) { w.Byte(8); w.Bytes(id); w.Byte(0); }
                else { w.Byte(0); w.Byte(8); w.Bytes(id); }
            });
        }
    }
}

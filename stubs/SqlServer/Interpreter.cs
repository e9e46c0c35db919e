// SQL Server stand-in (TDS endpoint over PostgreSQL): runs T-SQL batches, control flow and procedures; each statement goes to PostgreSQL through the Translator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>An error the way SQL Server reports it.</summary>
    public sealed class TsqlException : Exception
    {
        public int Number, Class = 16, Line; public string Proc;
        public TsqlException(int number, string message, int line = 0) : base(message) { Number = number; Line = line; }
    }

    /// <summary>Where results, counts and messages go (the TDS session or the script runner).</summary>
    interface IResultSink
    {
        void Rows(List<string> names, List<Type> clrTypes, List<string> tsqlTypes, List<object[]> rows);
        void Done(bool inProc, ushort curCmd, long count, bool hasCount);
        void Message(int number, string text, int cls, int line, string proc, bool error);
        void Transaction(bool begin, bool commit);
    }

    sealed class Var { public string Type; public object Value; }

    /// <summary>Argument of a procedure call (EXEC or RPC); Result receives the output value.</summary>
    sealed class Arg { public string Name; public object Value; public bool Output, Default; public object Result; }

    enum Flow { Normal, Break, Continue, Return }

    sealed class Scope : IVariableScope
    {
        public readonly Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public int? Return; public string Proc; public HashSet<string> TempBefore;
        public string GetVariableType(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@ROWCOUNT": case "@@ERROR": case "@@TRANCOUNT": case "@@FETCH_STATUS": case "@@SPID": return "int";
                case "@@IDENTITY": return "numeric(38,0)";
            }
            return Vars.TryGetValue(name, out var v) ? v.Type : null;
        }
    }

    sealed partial class Interpreter
    {
        readonly NpgsqlConnection conn;
        readonly Translator tr;
        public IResultSink Sink;
        public int TranCount;
        public bool NoCount;
        int rowCount, depth;
        object identity;
        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Interpreter(NpgsqlConnection conn, IResultSink sink)
        {
            this.conn = conn; Sink = sink;
            tr = new Translator(new TranslatorCatalog(conn));
            EnsureCatalog();
        }

        // ---- batches ----

        public static TSqlScript Parse(string text)
        {
            var parser = new TSql150Parser(true);
            var frag = parser.Parse(new StringReader(text), out IList<ParseError> errors);
            if (errors.Count > 0) throw new TsqlException(102, errors[0].Message, errors[0].Line);
            return (TSqlScript)frag;
        }

        /// <summary>Runs one batch (text without GO) in the given variable scope.</summary>
        public void RunBatch(string text, Scope sc)
        {
            foreach (var b in Parse(text).Batches)
                foreach (var s in b.Statements)
                    if (Exec(s, sc) == Flow.Return) return;
        }

        /// <summary>Runs a batch that a client sent: a new variable scope at top level.</summary>
        public void RunClientBatch(string text) { EnsureOpen(); RunBatch(text, new Scope()); }

        /// <summary>A pooled client connection taken again: session state back to a fresh login's.</summary>
        public void Reset()
        {
            EnsureOpen();
            if (TranCount > 0) { TranCount = 0; savepoints.Clear(); Raw("ROLLBACK"); }
            NoCount = false;
            Raw("DISCARD TEMP");
        }

        /// <summary>A PostgreSQL connection broken by a failed statement is opened again for the next request.</summary>
        public void EnsureOpen()
        {
            depth = 0; cancelled = false;
            if (conn.State == System.Data.ConnectionState.Open) return;
            conn.Close(); conn.Open();
            TranCount = 0; savepoints.Clear(); seqCache.Clear();
        }

        volatile bool cancelled;
        volatile NpgsqlCommand current;

        /// <summary>The client sent ATTENTION: stop the running statement and the rest of the request.</summary>
        public void Cancel()
        {
            cancelled = true;
            try { current?.Cancel(); } catch (Exception) { }
        }

        Flow Exec(TSqlStatement s, Scope sc)
        {
            if (cancelled) throw new TsqlException(3621, "The statement has been terminated.");
            try { return ExecInner(s, sc); }
            catch (TsqlException e) { if (e.Line == 0) e.Line = s.StartLine; e.Proc ??= sc.Proc; throw; }
            catch (PostgresException e) { throw new TsqlException(Translator.ErrorNumber(e), e.MessageText, s.StartLine) { Proc = sc.Proc }; }
            catch (Exception e) { throw new TsqlException(50000, e.Message, s.StartLine) { Proc = sc.Proc }; }
        }

        Flow ExecInner(TSqlStatement s, Scope sc)
        {
            switch (s)
            {
                case BeginEndBlockStatement b:
                    foreach (var st in b.StatementList.Statements) { var f = Exec(st, sc); if (f != Flow.Normal) return f; }
                    return Flow.Normal;
                case IfStatement i:
                    if (Cond(i.Predicate, sc)) return Exec(i.ThenStatement, sc);
                    return i.ElseStatement != null ? Exec(i.ElseStatement, sc) : Flow.Normal;
                case WhileStatement w:
                    while (Cond(w.Predicate, sc))
                    {
                        var f = Exec(w.Statement, sc);
                        if (f == Flow.Break) break;
                        if (f == Flow.Return) return f;
                    }
                    return Flow.Normal;
                case BreakStatement _: return Flow.Break;
                case ContinueStatement _: return Flow.Continue;
                case ReturnStatement r:
                    if (r.Expression != null) sc.Return = (int)Conv.ToLong(Eval(r.Expression, sc) ?? 0);
                    return Flow.Return;
                case DeclareVariableStatement d:
                    foreach (var el in d.Declarations)
                    {
                        var type = TypeText(el.DataType);
                        // a DECLARE without a value met again (in a loop) keeps the variable's value, as on SQL Server
                        if (el.Value == null && sc.Vars.TryGetValue(el.VariableName.Value, out var old) && old.Type == type) continue;
                        sc.Vars[el.VariableName.Value] = new Var { Type = type, Value = el.Value != null ? ToVar(Eval(el.Value, sc), type) : null };
                    }
                    return Flow.Normal;
                case SetVariableStatement v:
                    {
                        var var = GetVar(v.Variable.Name, sc);
                        object val;
                        if (v.AssignmentKind == AssignmentKind.Equals) val = Eval(v.Expression, sc);
                        else val = EvalText(v.Variable.Name + " " + Op(v.AssignmentKind) + " (" + Text(v.Expression) + ")", sc);
                        var.Value = ToVar(val, var.Type);
                        return Flow.Normal;
                    }
                case PredicateSetStatement p:
                    // Only NOCOUNT is taken from the SET options here. SQL Server also applies the
                    // other options of the statement, which this stub ignores.
                    if ((p.Options & SetOptions.NoCount) != 0) NoCount = p.IsOn;
                    return Flow.Normal;
                case SetIdentityInsertStatement ii:
                    if (!ii.IsOn) ResyncIdentity(ii.Table.BaseIdentifier.Value);
                    return Flow.Normal;
                // These statements are accepted and ignored in this stub. SQL Server applies them:
                // for example, SET ROWCOUNT caps the rows a statement affects and USE switches the
                // current database.
                case SetTransactionIsolationLevelStatement _: case UseStatement _: case SetStatisticsStatement _:
                case SetRowCountStatement _: case SetCommandStatement _: case SetErrorLevelStatement _:
                    return Flow.Normal;
                case PrintStatement pr:
                    Sink.Message(0, Conv.ToStr(Eval(pr.Expression, sc) ?? ""), 0, pr.StartLine, sc.Proc, false);
                    return Flow.Normal;
                case RaiseErrorStatement re:
                    {
                        var msg = Conv.ToStr(Eval(re.FirstParameter, sc) ?? "");
                        foreach (var o in re.OptionalParameters)
                        {
                            int k = msg.IndexOf('%');
                            if (k < 0) break;
                            // Each % specifier is replaced whole by the next argument's text, so
                            // width, precision and flags (as in %5d) are dropped, and %% is not an
                            // escape here. SQL Server formats with them.
                            int e = k + 1; while (e < msg.Length && !char.IsLetter(msg[e])) e++;
                            msg = msg.Substring(0, k) + Conv.ToStr(Eval(o, sc) ?? "(null)") + msg.Substring(Math.Min(e + 1, msg.Length));
                        }
                        int sev = (int)Conv.ToLong(Eval(re.SecondParameter, sc));
                        if (sev <= 10) { Sink.Message(50000, msg, sev, re.StartLine, sc.Proc, false); return Flow.Normal; }
                        throw new TsqlException(50000, msg) { Class = sev };
                    }
                case ThrowStatement th:
                    // THROW without arguments rethrows the last caught error wherever it appears,
                    // or a default error when none was caught. SQL Server allows it only inside a
                    // CATCH block.
                    if (th.ErrorNumber == null) throw lastError ?? new TsqlException(50000, "THROW without error");
                    // No check is made that the number is at least 50000, as SQL Server requires,
                    // and the state argument is not read.
                    throw new TsqlException((int)Conv.ToLong(Eval(th.ErrorNumber, sc)), Conv.ToStr(Eval(th.Message, sc)));
                case TryCatchStatement tc:
                    try
                    {
                        foreach (var st in tc.TryStatements.Statements) { var f = Exec(st, sc); if (f != Flow.Normal) return f; }
                    }
                    catch (TsqlException e)
                    {
                        lastError = e;
                        foreach (var st in tc.CatchStatements.Statements) { var f = Exec(st, sc); if (f != Flow.Normal) return f; }
                    }
                    return Flow.Normal;
                case BeginTransactionStatement _: Begin(); return Flow.Normal;
                case CommitTransactionStatement _: Commit(); return Flow.Normal;
                case RollbackTransactionStatement rb: Rollback(rb.Name?.Value); return Flow.Normal;
                case SaveTransactionStatement sv: Save(sv.Name.Value); return Flow.Normal;
                case ProcedureStatementBody pb: StoreProcedure(pb); return Flow.Normal;
                case DropProcedureStatement dp: DropProcedures(dp); return Flow.Normal;
                case ExecuteStatement ex: ExecStatement(ex, sc); return Flow.Normal;
                default: RunSql(s, sc); return Flow.Normal;
            }
        }

        TsqlException lastError;

        static string Op(AssignmentKind k) => k switch
        {
            AssignmentKind.AddEquals => "+", AssignmentKind.SubtractEquals => "-", AssignmentKind.MultiplyEquals => "*",
            AssignmentKind.DivideEquals => "/", AssignmentKind.ModEquals => "%", AssignmentKind.BitwiseAndEquals => "&",
            AssignmentKind.BitwiseOrEquals => "|", _ => "^"
        };

        // ---- expressions ----

        /// <summary>Source text of a fragment, as written.</summary>
        public static string Text(TSqlFragment f)
        {
            var sb = new StringBuilder();
            for (int i = f.FirstTokenIndex; i <= f.LastTokenIndex; i++) sb.Append(f.ScriptTokenStream[i].Text);
            return sb.ToString();
        }

        static string TypeText(DataTypeReference t) =>
            new string(Text(t).Where(c => c != '[' && c != ']' && !char.IsWhiteSpace(c)).ToArray()).ToLowerInvariant();

        Var GetVar(string name, Scope sc)
        {
            if (sc.Vars.TryGetValue(name, out var v)) return v;
            throw new TsqlException(137, "Must declare the scalar variable \"" + name + "\".");
        }

        object Value(string name, Scope sc)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@ROWCOUNT": return rowCount;
                case "@@IDENTITY": return identity;
                // @@ERROR and @@FETCH_STATUS always read 0 in this stub. On SQL Server, @@ERROR
                // gives the error number of the previous statement and @@FETCH_STATUS the result
                // of the last cursor FETCH.
                case "@@ERROR": case "@@FETCH_STATUS": return 0;
                case "@@TRANCOUNT": return TranCount;
                // A fixed session id, where SQL Server returns the id of the current session.
                case "@@SPID": return 51;
            }
            return GetVar(name, sc).Value;
        }

        static object ToVar(object v, string type) => v == null || v is DBNull ? null : Translator.ToPgValue(v, type);

        object Eval(ScalarExpression e, Scope sc)
        {
            switch (e)
            {
                case NullLiteral _: return null;
                case StringLiteral s: return s.Value;
                // Integer literals outside the int range become long here, while SQL Server types
                // them as numeric.
                case IntegerLiteral i: return long.TryParse(i.Value, out var l) ? (l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l) : (object)decimal.Parse(i.Value);
                case NumericLiteral n: return decimal.Parse(n.Value, System.Globalization.CultureInfo.InvariantCulture);
                case VariableReference v: return Value(v.Name, sc);
                case GlobalVariableExpression g: return Value(g.Name, sc);
                case ParenthesisExpression p: return Eval(p.Expression, sc);
                default: return EvalText(Text(e), sc);
            }
        }

        /// <summary>Evaluates a T-SQL expression by running SELECT expr on PostgreSQL.</summary>
        object EvalText(string expr, Scope sc)
        {
            var st = Parse("SELECT " + expr).Batches[0].Statements[0];
            var t = tr.Translate(st, sc);
            object r = null;
            Guarded(() =>
            {
                using var cmd = Cmd(t.Sql, t.ParameterNames, sc);
                r = cmd.ExecuteScalar();
            });
            return r is DBNull ? null : r;
        }

        bool Cond(BooleanExpression b, Scope sc)
        {
            var g = ObjectGuard(b);
            if (g.HasValue) return g.Value;
            return Conv.ToLong(EvalText("CASE WHEN " + Text(b) + " THEN 1 ELSE 0 END", sc) ?? 0) == 1;
        }

        /// <summary>IF OBJECT_ID('x') IS [NOT] NULL and IF [NOT] EXISTS (... OBJECT_ID('x') ...) answered from the catalogs.</summary>
        bool? ObjectGuard(BooleanExpression b)
        {
            switch (b)
            {
                case BooleanNotExpression n: return !ObjectGuard(n.Expression);
                case BooleanParenthesisExpression p: return ObjectGuard(p.Expression);
                case BooleanIsNullExpression isn when isn.Expression is FunctionCall f && IsObjectId(f):
                    return isn.IsNot == ObjectExists(f);
                case ExistsPredicate ex:
                    var finder = new ObjectIdFinder(); ex.Accept(finder);
                    return finder.Found != null ? ObjectExists(finder.Found) : (bool?)null;
            }
            return null;
        }

        static bool IsObjectId(FunctionCall f) => f.FunctionName.Value.Equals("OBJECT_ID", StringComparison.OrdinalIgnoreCase) && f.Parameters.Count > 0 && f.Parameters[0] is StringLiteral;

        sealed class ObjectIdFinder : TSqlFragmentVisitor
        {
            public FunctionCall Found;
            public override void Visit(FunctionCall f) { if (Found == null && IsObjectId(f)) Found = f; }
        }

        bool ObjectExists(FunctionCall f)
        {
            // Only the last name part is kept and a second OBJECT_ID argument (the object type) is
            // ignored, so a table, view, function, procedure or constraint of that name all count.
            // SQL Server resolves the schema and filters by the type.
            var n = ((StringLiteral)f.Parameters[0]).Value.Replace("[", "").Replace("]", "").Split('.').Last();
            if (n.StartsWith("#"))
                return Conv.ToLong(Scalar("SELECT count(*) FROM pg_class WHERE relnamespace = pg_my_temp_schema() AND relname IN (lower($1), lower($2))", n, n.TrimStart('#'))) > 0;
            return Conv.ToLong(Scalar("SELECT (SELECT count(*) FROM _tsql_procs WHERE name = $1::text) + (SELECT count(*) FROM pg_class WHERE relname = lower($1) AND relnamespace = 'public'::regnamespace)"
                + " + (SELECT count(*) FROM pg_proc WHERE proname = lower($1) AND pronamespace = 'public'::regnamespace) + (SELECT count(*) FROM pg_constraint WHERE conname = lower($1))", n)) > 0;
        }

        // ---- statements run on PostgreSQL ----

        NpgsqlCommand Cmd(string sql, List<string> names, Scope sc)
        {
            var cmd = new NpgsqlCommand(sql.Replace("information_schema.parameters", "_tsql_parameters", StringComparison.OrdinalIgnoreCase), conn);
            foreach (var n in names ?? new List<string>()) cmd.Parameters.Add(new NpgsqlParameter { Value = Value(n, sc) ?? DBNull.Value });
            return current = cmd;
        }

        /// <summary>Inside a transaction a failed statement must not doom it (as on SQL Server): run it under a savepoint.</summary>
        void Guarded(Action a)
        {
            if (TranCount == 0) { a(); return; }
            Raw("SAVEPOINT _tsql_stmt");
            try { a(); }
            catch { Raw("ROLLBACK TO SAVEPOINT _tsql_stmt"); throw; }
            Raw("RELEASE SAVEPOINT _tsql_stmt");
        }

        void Raw(string sql) { using var c = new NpgsqlCommand(sql, conn); c.ExecuteNonQuery(); }

        object Scalar(string sql, params object[] args)
        {
            object r = null;
            Guarded(() =>
            {
                using var c = new NpgsqlCommand(sql, conn);
                foreach (var a in args) c.Parameters.Add(new NpgsqlParameter { Value = a ?? DBNull.Value });
                r = c.ExecuteScalar();
            });
            return r is DBNull ? null : r;
        }

        void NonQuery(string sql, params object[] args)
        {
            Guarded(() =>
            {
                using var c = new NpgsqlCommand(sql, conn);
                foreach (var a in args) c.Parameters.Add(new NpgsqlParameter { Value = a ?? DBNull.Value });
                c.ExecuteNonQuery();
            });
        }

        static string Ident(string n) => "\"" + n.ToLowerInvariant().Replace("\"", "") + "\"";

        static bool CreatesTemp(TSqlStatement s) =>
            (s is CreateTableStatement ct && ct.SchemaObjectName.BaseIdentifier.Value.StartsWith("#"))
            || (s is SelectStatement ss && ss.Into != null && ss.Into.BaseIdentifier.Value.StartsWith("#"));

        void RunSql(TSqlStatement s, Scope sc)
        {
            if (depth > 0 && CreatesTemp(s) && sc.TempBefore == null) sc.TempBefore = TempTables();
            TranslatedStatement t;
            try { t = tr.Translate(s, sc); }
            catch (NotSupportedException) when (s is DropObjectsStatement d) { DropObjects(d); return; }
            bool dml = s is InsertStatement || s is UpdateStatement || s is DeleteStatement || s is MergeStatement
                || (s is SelectStatement sel && sel.Into != null);
            ushort curCmd = s is InsertStatement ? (ushort)0xC3 : s is UpdateStatement ? (ushort)0xC5 : s is DeleteStatement ? (ushort)0xC4 : (ushort)0xC1;
            if (dml && curCmd == 0xC1) curCmd = 0xC3;
            Guarded(() =>
            {
                using var cmd = Cmd(t.Sql, t.ParameterNames, sc);
                if (t.AssignTo != null && t.AssignTo.Count > 0)
                {
                    object[] last = null; int n = 0;
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) { last = new object[r.FieldCount]; r.GetValues(last); n++; }
                    if (last != null)
                        for (int i = 0; i < t.AssignTo.Count && i < last.Length; i++)
                        {
                            var v = GetVar(t.AssignTo[i], sc);
                            v.Value = ToVar(last[i], v.Type);
                        }
                    rowCount = n;
                }
                else if (t.ReturnsRows)
                {
                    var rows = new List<object[]>(); var names = new List<string>(); var types = new List<Type>();
                    using (var r = cmd.ExecuteReader())
                    {
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            var n = t.ColumnNames != null && i < t.ColumnNames.Count ? t.ColumnNames[i] : r.GetName(i);
                            names.Add(n == "?column?" ? "" : n);
                            types.Add(r.GetFieldType(i));
                        }
                        while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
                    }
                    Sink.Rows(names, types, t.ColumnTypes, rows);
                    rowCount = rows.Count;
                    // The row count is sent for SELECT results even under SET NOCOUNT ON, which
                    // SQL Server leaves out then.
                    Sink.Done(depth > 0, 0xC1, rows.Count, true);
                }
                else
                {
                    int n = cmd.ExecuteNonQuery();
                    if (dml) { rowCount = Math.Max(n, 0); Sink.Done(depth > 0, curCmd, rowCount, !NoCount); }
                }
            });
            if (s is InsertStatement ins && rowCount > 0 && ins.InsertSpecification.Target is NamedTableReference nt)
            {
                var seq = IdentitySeq(nt.SchemaObject.BaseIdentifier.Value);
                if (seq != null)
                    try { identity = Conv.ToDecimal(Scalar("SELECT currval($1::regclass)", seq.Item1)); }
                    catch (PostgresException) { /* explicit values only (IDENTITY_INSERT): no value drawn in this session */ }
            }
        }

        readonly Dictionary<string, Tuple<string, string>> seqCache = new Dictionary<string, Tuple<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The sequence behind a table's identity column, and the column.</summary>
        Tuple<string, string> IdentitySeq(string table)
        {
            if (table.StartsWith("#")) return null;
            if (seqCache.TryGetValue(table, out var c)) return c;
            Tuple<string, string> res = null;
            Guarded(() =>
            {
                using var cmd = new NpgsqlCommand("SELECT pg_get_serial_sequence(a.attrelid::regclass::text, a.attname), a.attname FROM pg_attribute a"
                    + " WHERE a.attrelid = to_regclass(quote_ident(lower($1))) AND a.attnum > 0 AND NOT a.attisdropped"
                    + " AND pg_get_serial_sequence(a.attrelid::regclass::text, a.attname) IS NOT NULL LIMIT 1", conn);
                cmd.Parameters.Add(new NpgsqlParameter { Value = table });
                using var r = cmd.ExecuteReader();
                if (r.Read()) res = Tuple.Create(r.GetString(0), r.GetString(1));
            });
            return seqCache[table] = res;
        }

        /// <summary>After SET IDENTITY_INSERT t OFF the next identity follows the highest value inserted.</summary>
        void ResyncIdentity(string table)
        {
            var seq = IdentitySeq(table);
            if (seq != null)
                Scalar("SELECT setval($1::regclass, COALESCE((SELECT max(" + Ident(seq.Item2) + ") FROM " + Ident(table) + "), 0) + 1, false)", seq.Item1);
        }

        HashSet<string> TempTables()
        {
            var set = new HashSet<string>();
            Guarded(() =>
            {
                using var c = new NpgsqlCommand("SELECT relname FROM pg_class WHERE relnamespace = pg_my_temp_schema() AND relkind = 'r'", conn);
                using var r = c.ExecuteReader();
                while (r.Read()) set.Add(r.GetString(0));
            });
            return set;
        }

        void DropObjects(DropObjectsStatement d)
        {
            // Only tables, views and functions are dropped here. Other DROP kinds fail as
            // unsupported, where SQL Server would drop them.
            string kind = d is DropTableStatement ? "TABLE" : d is DropViewStatement ? "VIEW" : d is DropFunctionStatement ? "FUNCTION" : null;
            if (kind == null) throw new NotSupportedException("Statement not supported: " + d.GetType().Name);
            foreach (var o in d.Objects)
                NonQuery("DROP " + kind + (d.IsIfExists ? " IF EXISTS " : " ") + Ident(o.BaseIdentifier.Value));
        }

        // ---- transactions ----

        public void Begin()
        {
            if (TranCount++ == 0) { Raw("BEGIN"); Sink.Transaction(true, false); }
        }

        public void Commit()
        {
            if (TranCount == 0) throw new TsqlException(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--TranCount == 0) { Raw("COMMIT"); savepoints.Clear(); Sink.Transaction(false, true); }
        }

        public void Save(string name)
        {
            if (TranCount == 0) throw new TsqlException(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
            Raw("SAVEPOINT " + Ident(name)); savepoints.Add(name);
        }

        public void Rollback(string savepoint)
        {
            if (TranCount == 0) throw new TsqlException(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            // A name that is no known savepoint rolls back the whole transaction here. SQL Server
            // does so only for the name of the outer BEGIN TRANSACTION and raises an error for
            // other names.
            if (savepoint != null && savepoints.Contains(savepoint)) { Raw("ROLLBACK TO SAVEPOINT " + Ident(savepoint)); return; }
            TranCount = 0; savepoints.Clear();
            Raw("ROLLBACK");
            Sink.Transaction(false, false);
        }
    }
}

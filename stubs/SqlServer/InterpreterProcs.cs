// SQL Server stand-in (TDS endpoint over PostgreSQL): stored procedures (kept as T-SQL in the database, interpreted on call), EXEC and sp_executesql.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    sealed partial class Interpreter
    {
        static readonly ConcurrentDictionary<string, ProcedureStatementBody> parsed = new ConcurrentDictionary<string, ProcedureStatementBody>();

        /// <summary>Procedure texts and the parameter view that INFORMATION_SCHEMA.PARAMETERS is answered from.</summary>
        void EnsureCatalog()
        {
            if (Scalar("SELECT to_regclass('_tsql_procs')::text") != null) return;
            try
            {
                Raw("CREATE COLLATION IF NOT EXISTS tsql_ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);"
                    + "CREATE TABLE IF NOT EXISTS _tsql_procs (name text COLLATE tsql_ci PRIMARY KEY, body text NOT NULL);"
                    + "CREATE TABLE IF NOT EXISTS _tsql_parameters (specific_catalog text, specific_schema text DEFAULT 'dbo', specific_name text COLLATE tsql_ci,"
                    + " ordinal_position int, parameter_mode text, is_result text DEFAULT 'NO', as_locator text DEFAULT 'NO', parameter_name text COLLATE tsql_ci,"
                    + " data_type text, character_maximum_length int, character_octet_length int, numeric_precision smallint, numeric_precision_radix smallint,"
                    + " numeric_scale int, datetime_precision smallint);"
                    + string.Concat(new[] { "SPECIFIC_CATALOG|nvarchar(128)", "SPECIFIC_SCHEMA|nvarchar(128)", "SPECIFIC_NAME|nvarchar(128)",
                        "ORDINAL_POSITION|int", "PARAMETER_MODE|nvarchar(10)", "IS_RESULT|nvarchar(10)", "AS_LOCATOR|nvarchar(10)",
                        "PARAMETER_NAME|nvarchar(128)", "DATA_TYPE|nvarchar(128)", "CHARACTER_MAXIMUM_LENGTH|int", "CHARACTER_OCTET_LENGTH|int",
                        "NUMERIC_PRECISION|tinyint", "NUMERIC_PRECISION_RADIX|smallint", "NUMERIC_SCALE|int", "DATETIME_PRECISION|smallint" }
                        .Select(c => "COMMENT ON COLUMN _tsql_parameters." + c.Split('|')[0].ToLowerInvariant() + " IS '" + c + "';")));
            }
            catch (PostgresException) { /* created meanwhile by another session */ }
        }

        static string ProcName(SchemaObjectName n) => n.BaseIdentifier.Value;

        static string BareName(string n) => n.Replace("[", "").Replace("]", "").Split('.').Last();

        void StoreProcedure(ProcedureStatementBody p)
        {
            var name = ProcName(p.ProcedureReference.Name);
            bool exists = Conv.ToLong(Scalar("SELECT count(*) FROM _tsql_procs WHERE name = $1::text", name)) > 0;
            if (p is CreateProcedureStatement && exists)
                throw new TsqlException(2714, "There is already an object named '" + name + "' in the database.");
            if (p is AlterProcedureStatement && !exists)
                throw new TsqlException(208, "Invalid object name '" + name + "'.");
            NonQuery("DELETE FROM _tsql_procs WHERE name = $1::text", name);
            NonQuery("DELETE FROM _tsql_parameters WHERE specific_name = $1::text", name);
            NonQuery("INSERT INTO _tsql_procs(name, body) VALUES ($1, $2)", name, Text(p));
            int ord = 0;
            foreach (var pp in p.Parameters)
            {
                string baseType = pp.DataType.Name.BaseIdentifier.Value.ToLowerInvariant(), len = null;
                var parms = (pp.DataType as ParameterizedDataTypeReference)?.Parameters;
                int? maxLen = null, prec = null, scale = null;
                if (parms != null && parms.Count > 0) len = parms[0].Value;
                switch (baseType)
                {
                    case "char": case "varchar": case "nchar": case "nvarchar": case "binary": case "varbinary":
                        maxLen = parms?.FirstOrDefault() is MaxLiteral ? -1 : len != null ? int.Parse(len) : 1; break;
                    case "text": case "image": maxLen = 2147483647; break;
                    case "ntext": maxLen = 1073741823; break;
                    case "tinyint": prec = 3; scale = 0; break;
                    case "smallint": prec = 5; scale = 0; break;
                    case "int": prec = 10; scale = 0; break;
                    case "bigint": prec = 19; scale = 0; break;
                    case "real": prec = 24; break;
                    case "float": prec = len != null && int.Parse(len) <= 24 ? 24 : 53; break;
                    case "money": prec = 19; scale = 4; break;
                    case "smallmoney": prec = 10; scale = 4; break;
                    case "decimal": case "numeric":
                        prec = len != null ? int.Parse(len) : 18; scale = parms != null && parms.Count > 1 ? int.Parse(parms[1].Value) : 0; break;
                }
                if (baseType == "float" && prec == 24) baseType = "real";
                int? octets = maxLen == null ? null : maxLen < 0 ? -1 : baseType.StartsWith("n") ? maxLen * 2 : maxLen;
                // datetime_precision is never filled, so date and time parameters show NULL there,
                // where SQL Server fills it for datetime types.
                NonQuery("INSERT INTO _tsql_parameters(specific_catalog, specific_name, ordinal_position, parameter_mode, parameter_name, data_type,"
                    + " character_maximum_length, character_octet_length, numeric_precision, numeric_precision_radix, numeric_scale)"
                    + " VALUES (current_database(), $1, $2, $3, $4, $5, $6, $7, $8::smallint, $9::smallint, $10)",
                    name, ++ord, pp.Modifier == ParameterModifier.Output ? "INOUT" : "IN", pp.VariableName.Value, baseType,
                    maxLen, octets, prec, prec == null ? null : (object)(baseType == "float" || baseType == "real" ? 2 : 10), scale);
            }
        }

        void DropProcedures(DropProcedureStatement d)
        {
            foreach (var o in d.Objects)
            {
                var name = ProcName(o);
                if (Conv.ToLong(Scalar("SELECT count(*) FROM _tsql_procs WHERE name = $1::text", name)) == 0)
                {
                    if (d.IsIfExists) continue;
                    throw new TsqlException(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
                }
                NonQuery("DELETE FROM _tsql_procs WHERE name = $1::text", name);
                NonQuery("DELETE FROM _tsql_parameters WHERE specific_name = $1::text", name);
            }
        }

        void ExecStatement(ExecuteStatement es, Scope sc)
        {
            var spec = es.ExecuteSpecification;
            if (spec.ExecutableEntity is ExecutableStringList sl)
            {
                var sql = string.Concat(sl.Strings.Select(x => Conv.ToStr(Eval(x, sc) ?? "")));
                depth++;
                try { RunBatch(sql, new Scope { Proc = sc.Proc }); }
                finally { depth--; }
                return;
            }
            var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
            var name = pr.ProcedureReference.ProcedureReference != null ? ProcName(pr.ProcedureReference.ProcedureReference.Name)
                : Conv.ToStr(Value(pr.ProcedureReference.ProcedureVariable.Name, sc));
            var args = pr.Parameters.Select(p => new Arg
            {
                Name = p.Variable?.Name,
                Default = p.ParameterValue is DefaultLiteral,
                Value = p.ParameterValue is DefaultLiteral ? null : p.ParameterValue is ColumnReferenceExpression c ? Text(c) : Eval(p.ParameterValue, sc),
                Output = p.IsOutput
            }).ToList();
            int ret = Call(name, args);
            for (int i = 0; i < args.Count; i++)
                if (args[i].Output && pr.Parameters[i].ParameterValue is VariableReference vr)
                {
                    var v = GetVar(vr.Name, sc);
                    v.Value = ToVar(args[i].Result, v.Type);
                }
            if (spec.Variable != null) GetVar(spec.Variable.Name, sc).Value = ret;
        }

        /// <summary>Calls a procedure (or sp_executesql) with arguments by position or by name; returns the return status.</summary>
        public int Call(string name, List<Arg> args)
        {
            name = BareName(name);
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) return ExecuteSql(args);
            var body = (string)Scalar("SELECT body FROM _tsql_procs WHERE name = $1::text", name);
            if (body == null) throw new TsqlException(2812, "Could not find stored procedure '" + name + "'.");
            var p = parsed.GetOrAdd(body, b => (ProcedureStatementBody)Parse(b).Batches[0].Statements[0]);
            var realName = ProcName(p.ProcedureReference.Name);
            var sc = new Scope { Proc = realName };
            var bound = new Dictionary<Arg, string>();
            if (args.Count > p.Parameters.Count)
                throw new TsqlException(8144, "Procedure or function " + realName + " has too many arguments specified.");
            for (int i = 0; i < p.Parameters.Count; i++)
            {
                var pp = p.Parameters[i];
                var pn = pp.VariableName.Value;
                var type = TypeText(pp.DataType);
                // A positional argument after a named one is still taken by position here, which
                // SQL Server rejects.
                var a = args.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && SameName(x.Name, pn))
                    ?? (i < args.Count && string.IsNullOrEmpty(args[i].Name) ? args[i] : null);
                object v;
                if (a != null && !a.Default) v = a.Value;
                else if (pp.Value != null) v = Eval(pp.Value, sc);
                else throw new TsqlException(201, "Procedure or function '" + realName + "' expects parameter '" + pn + "', which was not supplied.");
                sc.Vars[pn] = new Var { Type = type, Value = ToVar(v, type) };
                if (a != null) bound[a] = pn;
            }
            foreach (var a in args)
                if (!string.IsNullOrEmpty(a.Name) && !bound.ContainsKey(a))
                    throw new TsqlException(8145, a.Name + " is not a parameter for procedure " + realName + ".");
            RunBody(p.StatementList.Statements, sc);
            // OUTPUT passed for a parameter not declared OUTPUT is not rejected here, as it is on
            // SQL Server, and ExecStatement still copies the final value back.
            foreach (var kv in bound) kv.Key.Result = sc.Vars[kv.Value].Value;
            return sc.Return ?? 0;
        }

        static bool SameName(string a, string b) => string.Equals(a.TrimStart('@'), b.TrimStart('@'), StringComparison.OrdinalIgnoreCase);

        void RunBody(IList<TSqlStatement> statements, Scope sc)
        {
            depth++;
            bool noCount = NoCount;
            try
            {
                foreach (var s in statements) if (Exec(s, sc) == Flow.Return) break;
            }
            finally
            {
                depth--;
                NoCount = noCount;
                if (sc.TempBefore != null)
                    foreach (var t in TempTables().Except(sc.TempBefore))
                        try { NonQuery("DROP TABLE IF EXISTS pg_temp." + Ident(t)); } catch (Exception) { }
            }
        }

        /// <summary>sp_executesql @stmt, @params, @p1 = v1 ...</summary>
        int ExecuteSql(List<Arg> args)
        {
            if (args.Count == 0 || args[0].Value == null) throw new TsqlException(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            var sc = new Scope();
            var decl = args.Count > 1 ? Conv.ToStr(args[1].Value ?? "") : "";
            var bound = new Dictionary<Arg, string>();
            int pos = 2;
            foreach (var item in SplitTop(decl))
            {
                var m = Regex.Match(item.Trim(), @"^(@[\w@#$]+)\s+(.*?)(?:\s*=\s*(\S+))?(\s+(out|output|readonly))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (!m.Success) throw new TsqlException(102, "Incorrect syntax near '" + item + "'.");
                var pn = m.Groups[1].Value;
                var type = new string(m.Groups[2].Value.Where(c => c != '[' && c != ']' && !char.IsWhiteSpace(c)).ToArray()).ToLowerInvariant();
                var a = args.Skip(2).FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && SameName(x.Name, pn))
                    ?? (pos < args.Count && string.IsNullOrEmpty(args[pos].Name) ? args[pos] : null);
                pos++;
                // A declared parameter with no matching argument is NULL here, and a default
                // written in the declaration is ignored. SQL Server uses that default, and raises
                // an error when neither is given.
                sc.Vars[pn] = new Var { Type = type, Value = a == null ? null : ToVar(a.Value, type) };
                if (a != null) bound[a] = pn;
            }
            depth++;
            try { RunBatch(Conv.ToStr(args[0].Value), sc); }
            finally { depth--; }
            foreach (var kv in bound) kv.Key.Result = sc.Vars[kv.Value].Value;
            return 0;
        }

        /// <summary>Splits "a int, b decimal(10,2)" on commas outside parentheses.</summary>
        static IEnumerable<string> SplitTop(string s)
        {
            int level = 0, start = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i == s.Length || (s[i] == ',' && level == 0))
                {
                    var part = s.Substring(start, i - start);
                    if (part.Trim().Length > 0) yield return part;
                    start = i + 1;
                }
                else if (s[i] == '(') level++;
                else if (s[i] == ')') level--;
            }
        }
    }
}

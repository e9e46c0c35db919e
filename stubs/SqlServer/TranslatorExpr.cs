// SQL Server stand-in (TDS endpoint over PostgreSQL): T-SQL expressions, conditions and types in PostgreSQL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    public sealed partial class Translator
    {
        const string Base1900 = "timestamp '1900-01-01'";

        // ---------- types ----------

        static string BaseType(string t)
        {
            if (t == null) return null;
            t = t.Trim().ToLowerInvariant();
            int i = t.IndexOfAny(new[] { '(', ' ' });
            return i < 0 ? t : t.Substring(0, i);
        }

        static bool IsStr(string t) { switch (BaseType(t)) { case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname": case "xml": return true; } return false; }
        static bool IsDate(string t) { switch (BaseType(t)) { case "datetime": case "smalldatetime": case "datetime2": case "date": case "datetimeoffset": return true; } return false; }
        static bool IsInt(string t) { switch (BaseType(t)) { case "int": case "bigint": case "smallint": case "tinyint": case "bit": return true; } return false; }
        static bool IsNum(string t) { switch (BaseType(t)) { case "float": case "real": case "decimal": case "numeric": case "money": case "smallmoney": return true; } return IsInt(t); }
        static bool IsBit(string t) { return BaseType(t) == "bit"; }
        static bool IsIdentity(string t) { return t != null && t.ToLowerInvariant().Contains(" identity"); }
        static string NoId(string t) { return IsIdentity(t) ? t.Substring(0, t.ToLowerInvariant().IndexOf(" identity")) : t; }
        static bool Eq(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        static int Rank(string t)
        {
            switch (BaseType(t))
            {
                case "datetime": case "smalldatetime": case "datetime2": case "date": return 10;
                case "float": return 9;
                case "real": return 8;
                case "decimal": case "numeric": case "money": case "smallmoney": return 7;
                case "bigint": return 6;
                case "int": return 5;
                case "smallint": return 4;
                case "tinyint": return 3;
                case "bit": return 2;
                case null: return 0;
            }
            return 1;
        }

        static string Higher(string a, string b) { return Rank(b) > Rank(a) ? b : a; }

        /// <summary>PostgreSQL type for a T-SQL type text ("nvarchar(50)", "decimal(18,2)", "bit" ...).</summary>
        public static string PgType(string tsql)
        {
            string b = BaseType(tsql);
            if (b == null) return null;
            string args = tsql.Contains("(") ? tsql.Substring(tsql.IndexOf('('), tsql.IndexOf(')') - tsql.IndexOf('(') + 1).Replace(" ", "") : "";
            bool max = args.ToLowerInvariant() == "(max)" || args == "";
            switch (b)
            {
                case "int": return "integer";
                case "bigint": return "bigint";
                // Because bit and tinyint share smallint, neither range is enforced: an integer
                // literal 2 assigned to a bit column is stored as 2, where SQL Server stores any
                // nonzero value as 1, and tinyint accepts -1, which SQL Server rejects.
                case "smallint": case "tinyint": case "bit": return "smallint";
                case "float": return args == "" || args == "(53)" ? "double precision" : int.Parse(args.Trim('(', ')')) > 24 ? "double precision" : "real";
                case "real": return "real";
                case "decimal": case "numeric": return "numeric" + args;
                case "money": return "numeric(19,4)";
                case "smallmoney": return "numeric(10,4)";
                // datetimeoffset becomes a plain timestamp, so the offset is lost (ToPgValue keeps
                // only DateTimeOffset.DateTime), while SQL Server stores and returns it.
                case "datetime": case "smalldatetime": case "datetime2": case "datetimeoffset": return "timestamp";
                case "date": return "date";
                case "time": return "time";
                case "char": case "nchar": return "char" + (args == "" ? "(1)" : args);
                case "varchar": case "nvarchar": return max ? (args == "" ? "varchar" : "text") : "varchar" + args;
                case "text": case "ntext": case "xml": case "sql_variant": return "text";
                case "sysname": return "varchar(128)";
                // timestamp and rowversion become ordinary bytea columns, and nothing fills them
                // on insert or update, unlike SQL Server, which generates a new value for each
                // changed row.
                case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": return "bytea";
                case "uniqueidentifier": return "uuid";
            }
            throw new NotSupportedException("T-SQL type " + tsql);
        }

        static string TypeText(DataTypeReference d)
        {
            string n = d.Name.BaseIdentifier.Value.ToLowerInvariant();
            var p = d as ParameterizedDataTypeReference;
            if (p != null && p.Parameters.Count > 0) n += "(" + string.Join(",", p.Parameters.Select(x => x.Value)) + ")";
            return n;
        }

        /// <summary>A value from a client or the interpreter, as Npgsql must bind it for the PostgreSQL type of tsqlType.</summary>
        public static object ToPgValue(object v, string tsqlType)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            var ci = CultureInfo.InvariantCulture;
            string b = BaseType(tsqlType);
            if (b == null) return v is DateTime dt0 ? DateTime.SpecifyKind(dt0, DateTimeKind.Unspecified) : v;
            if (IsBit(b))
            {
                if (v is bool bo) return (short)(bo ? 1 : 0);
                if (v is string s) return (short)(Eq(s.Trim(), "true") ? 1 : Eq(s.Trim(), "false") ? 0 : Convert.ToDecimal(s, ci) != 0 ? 1 : 0);
                return (short)(Convert.ToDecimal(v, ci) != 0 ? 1 : 0);
            }
            if (IsDate(b))
            {
                DateTime d;
                if (v is DateTime x) d = x;
                else if (v is DateTimeOffset o) d = o.DateTime;
                else if (v is string s) d = DateTime.Parse(s, ci);
                else d = new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v, ci));
                d = DateTime.SpecifyKind(d, DateTimeKind.Unspecified);
                return b == "date" ? d.Date : d;
            }
            if (IsNum(b))
            {
                if (v is DateTime d) v = (d - new DateTime(1900, 1, 1)).TotalDays;
                if (v is bool bo) v = bo ? 1 : 0;
                switch (b)
                {
                    case "int": return Convert.ToInt32(v is double || v is float ? Math.Truncate(Convert.ToDouble(v, ci)) : v, ci);
                    case "bigint": return Convert.ToInt64(v is double || v is float ? Math.Truncate(Convert.ToDouble(v, ci)) : v, ci);
                    case "smallint": case "tinyint": return Convert.ToInt16(v is double || v is float ? Math.Truncate(Convert.ToDouble(v, ci)) : v, ci);
                    case "float": return PgType(tsqlType) == "real" ? (object)Convert.ToSingle(v, ci) : Convert.ToDouble(v, ci);
                    case "real": return Convert.ToSingle(v, ci);
                    default: return Convert.ToDecimal(v, ci);
                }
            }
            if (IsStr(b))
            {
                if (v is string) return v;
                if (v is DateTime d) return d.ToString("MMM dd yyyy  h:mmtt", ci);
                if (v is bool bo) return bo ? "1" : "0";
                if (v is byte[] bytes) return Encoding.UTF8.GetString(bytes);
                return Convert.ToString(v, ci);
            }
            if (b == "uniqueidentifier") return v is Guid ? v : new Guid(v.ToString());
            return v;
        }

        // ---------- conversions ----------

        static string DateToFloat(string x) { return "CAST(extract(epoch from (" + x + ") - " + Base1900 + ") / 86400.0 AS double precision)"; }
        static string FloatToDate(string x) { return "(" + Base1900 + " + CAST(" + x + " AS double precision) * interval '1 day')"; }

        static readonly Dictionary<int, string> DateStyles = new Dictionary<int, string>
        {
            { 0, "Mon DD YYYY FMHH12:MIAM" }, { 100, "Mon DD YYYY FMHH12:MIAM" }, { 1, "MM/DD/YY" }, { 101, "MM/DD/YYYY" }, { 2, "YY.MM.DD" }, { 102, "YYYY.MM.DD" },
            { 3, "DD/MM/YY" }, { 103, "DD/MM/YYYY" }, { 4, "DD.MM.YY" }, { 104, "DD.MM.YYYY" }, { 5, "DD-MM-YY" }, { 105, "DD-MM-YYYY" },
            { 8, "HH24:MI:SS" }, { 108, "HH24:MI:SS" }, { 10, "MM-DD-YY" }, { 110, "MM-DD-YYYY" }, { 11, "YY/MM/DD" }, { 111, "YYYY/MM/DD" },
            { 12, "YYMMDD" }, { 112, "YYYYMMDD" }, { 14, "HH24:MI:SS:MS" }, { 114, "HH24:MI:SS:MS" }, { 20, "YYYY-MM-DD HH24:MI:SS" }, { 120, "YYYY-MM-DD HH24:MI:SS" },
            { 21, "YYYY-MM-DD HH24:MI:SS.MS" }, { 121, "YYYY-MM-DD HH24:MI:SS.MS" }, { 23, "YYYY-MM-DD" }, { 126, "YYYY-MM-DD\"T\"HH24:MI:SS.MS" }, { 127, "YYYY-MM-DD\"T\"HH24:MI:SS.MS" },
        };

        // x of T-SQL type 'from' converted to T-SQL type 'to' as CAST/CONVERT do (style: CONVERT's third argument)
        static string Conv(string x, string from, string to, int style = -1)
        {
            string pg = PgType(to), tb = BaseType(to);
            if (IsDate(to))
            {
                string r;
                if (IsNum(from)) r = FloatToDate(x);
                else if (IsStr(from) && (style == 103 || style == 101 || style == 104 || style == 105 || style == 3 || style == 1))
                    r = "CAST(to_timestamp(" + x + ", " + Lit(DateStyles[style]) + ") AS timestamp)";
                else return "CAST(" + x + " AS " + pg + ")";
                return tb == "date" ? "CAST(" + r + " AS date)" : r;
            }
            if (IsBit(to))
            {
                if (IsStr(from)) return "CAST(CASE lower(" + x + ") WHEN 'true' THEN 1 WHEN 'false' THEN 0 ELSE sign(abs(CAST(" + x + " AS numeric))) END AS smallint)";
                if (IsNum(from) && !IsBit(from)) return "CAST(sign(abs(" + x + ")) AS smallint)";
                return "CAST(" + x + " AS smallint)";
            }
            if (IsInt(to))
            {
                if (IsDate(from)) return "CAST(round(" + DateToFloat(x) + ") AS " + pg + ")";
                if (IsNum(from) && !IsInt(from)) return "CAST(trunc(" + x + ") AS " + pg + ")";
                return "CAST(" + x + " AS " + pg + ")";
            }
            if (IsNum(to))
            {
                if (IsDate(from)) return "CAST(" + DateToFloat(x) + " AS " + pg + ")";
                return "CAST(" + x + " AS " + pg + ")";
            }
            if (IsStr(to))
            {
                if (IsDate(from))
                {
                    string f;
                    // Styles missing from DateStyles, such as 109 or 113, fall back to style 0
                    // text here, where SQL Server formats each in its own layout.
                    if (!DateStyles.TryGetValue(style < 0 ? 0 : style, out f)) f = DateStyles[0];
                    x = "to_char(" + x + ", " + Lit(f) + ")";
                    return pg == "text" || pg == "varchar" ? x : "CAST(" + x + " AS " + pg + ")";
                }
                if (pg.StartsWith("char")) pg = "varchar" + pg.Substring(4);
                return "CAST(" + x + " AS " + pg + ")";
            }
            return "CAST(" + x + " AS " + pg + ")";
        }

        static bool IsStrLit(ScalarExpression e)
        {
            while (e is ParenthesisExpression p) e = p.Expression;
            return e is StringLiteral;
        }

        static bool IsNullLit(ScalarExpression e)
        {
            while (e is ParenthesisExpression p) e = p.Expression;
            return e is NullLiteral;
        }

        // value of type t stored into a column/parameter of T-SQL type 'target' (implicit conversion)
        static string Assign(string x, string t, string target, ScalarExpression e)
        {
            if (target == null || t == null || e is NullLiteral || e is DefaultLiteral) return x;
            if (x == "''" && IsStrLit(e) && (IsInt(target) || BaseType(target) == "float" || BaseType(target) == "real")) return "0";   // '' converts to 0
            if (x == "''" && IsStrLit(e) && IsDate(target)) return Base1900;
            if (IsBit(target))
            {
                if (IsStrLit(e)) return Eq(x, "'true'") ? "1" : Eq(x, "'false'") ? "0" : x;
                return IsBit(t) || e is IntegerLiteral ? x : Conv(x, t, target);
            }
            if (IsDate(target) && (IsNum(t) || IsStr(t) && !IsStrLit(e))) return Conv(x, t, target);
            if (IsNum(target) && (IsDate(t) || IsStr(t) && !IsStrLit(e))) return Conv(x, t, target);
            if (IsInt(target) && IsNum(t) && !IsInt(t)) return Conv(x, t, target);
            if (IsStr(target) && IsDate(t)) return Conv(x, t, target);
            return x;
        }

        // operands of a comparison brought to one type the way SQL Server converts them
        static void Coerce(ref string a, ref string ta, ScalarExpression ea, ref string b, ref string tb, ScalarExpression eb)
        {
            if (ta == null || tb == null) return;
            if (IsDate(ta) && !IsDate(tb)) { if (IsNum(tb) || !IsStrLit(eb)) { b = Conv(b, tb, ta); tb = ta; } return; }
            if (IsDate(tb) && !IsDate(ta)) { if (IsNum(ta) || !IsStrLit(ea)) { a = Conv(a, ta, tb); ta = tb; } return; }
            if (IsBit(ta) && IsStrLit(eb)) { b = Assign(b, tb, ta, eb); return; }
            if (IsBit(tb) && IsStrLit(ea)) { a = Assign(a, ta, tb, ea); return; }
            if (IsNum(ta) && IsStr(tb) && !IsStrLit(eb)) { b = Conv(b, tb, ta); tb = ta; return; }
            if (IsNum(tb) && IsStr(ta) && !IsStrLit(ea)) { a = Conv(a, ta, tb); ta = tb; }
        }

        // ---------- scalar expressions ----------

        string Var(string name, out string t)
        {
            if (fnVars != null)
            {
                fnVars.TryGetValue(name.ToLowerInvariant(), out t);
                return Q(name);
            }
            t = name.StartsWith("@@") ? (Eq(name, "@@IDENTITY") ? "numeric(38,0)" : "int") : vars == null ? null : vars.GetVariableType(name);
            int i = prm.FindIndex(p => Eq(p, name));
            if (i < 0) { prm.Add(name); i = prm.Count - 1; }
            string pg = t == null ? null : PgType(t);
            if (pg != null && pg.StartsWith("varchar")) pg = "varchar";
            if (pg != null && pg.StartsWith("char")) pg = "text";
            return "$" + (i + 1) + (pg == null ? "" : "::" + pg);
        }

        string Column(ColumnReferenceExpression c, out string t)
        {
            t = null;
            if (c.ColumnType == ColumnType.Wildcard) return "*";
            var ids = c.MultiPartIdentifier.Identifiers;
            string name = ids[ids.Count - 1].Value, qual = ids.Count > 1 ? ids[ids.Count - 2].Value.ToLowerInvariant() : null;
            for (var s = sc; s != null; s = s.Up)
            {
                foreach (var src in s.Srcs)
                {
                    if (qual != null && src.Alias != qual && src.Table != qual) continue;
                    var col = src.Cols == null ? null : src.Cols.FirstOrDefault(x => Eq(x.Name, name));
                    if (col != null)
                    {
                        t = NoId(col.Type);
                        if (qual == null && qualify) qual = src.Alias;   // UPDATE/DELETE ... FROM: the target table stands twice
                        goto found;
                    }
                }
            }
            if (qual == null && selectCols != null)
            {
                var col = selectCols.FirstOrDefault(x => Eq(x.Name, name));
                if (col != null) t = col.Type;
            }
        found:
            return (qual != null ? Q(qual) + "." : "") + Q(name);
        }

        string Expr(ScalarExpression e, out string t)
        {
            t = null;
            switch (e)
            {
                case NullLiteral _: return "NULL";
                case DefaultLiteral _: return "DEFAULT";
                case IdentifierLiteral il0: t = "varchar"; return Lit(il0.Value);
                case StringLiteral s: t = s.IsNational ? "nvarchar" : "varchar"; return Lit(s.Value);
                // An integer literal above int.MaxValue is typed bigint here, while SQL Server
                // types such a constant as decimal; for example, 2147483648 is numeric(10,0)
                // there.
                case IntegerLiteral i: t = long.Parse(i.Value, CultureInfo.InvariantCulture) > int.MaxValue ? "bigint" : "int"; return i.Value;
                case NumericLiteral n: t = "decimal"; return n.Value;
                case RealLiteral r: t = "float"; return r.Value;
                case MoneyLiteral m: t = "money"; return m.Value.TrimStart('$');
                case BinaryLiteral bl: t = "varbinary"; return "'\\x" + bl.Value.Substring(2) + "'::bytea";
                case VariableReference v: return Var(v.Name, out t);
                case GlobalVariableExpression g: return Var(g.Name.ToUpperInvariant(), out t);
                case ColumnReferenceExpression c: return Column(c, out t);
                case ParenthesisExpression p: return "(" + Expr(p.Expression, out t) + ")";
                case ScalarSubquery sq: { List<Col> cols; string q = Query(sq.QueryExpression, out cols, null); t = cols != null && cols.Count > 0 ? cols[0].Type : null; return "(" + q + ")"; }
                case UnaryExpression u:
                    {
                        string x = Expr(u.Expression, out t);
                        if (u.UnaryExpressionType == UnaryExpressionType.Negative) return "(-" + x + ")";
                        if (u.UnaryExpressionType == UnaryExpressionType.Positive) return x;
                        return IsBit(t) ? "(1 - " + x + ")" : "~" + x;
                    }
                case BinaryExpression b:
                    {
                        string ta, tb;
                        string a = Expr(b.FirstExpression, out ta), c = Expr(b.SecondExpression, out tb);
                        return Arith(a, ta, c, tb, b.BinaryExpressionType, out t, b.FirstExpression, b.SecondExpression);
                    }
                case CastCall cc: { string ft; string x = Expr(cc.Parameter, out ft); t = TypeText(cc.DataType); return Conv(x, ft, t); }
                case TryCastCall tc: { string ft; string x = Expr(tc.Parameter, out ft); t = TypeText(tc.DataType); return Conv(x, ft, t); }
                case ConvertCall cv:
                    {
                        string ft; string x = Expr(cv.Parameter, out ft); t = TypeText(cv.DataType);
                        int style = cv.Style is IntegerLiteral il ? int.Parse(il.Value, CultureInfo.InvariantCulture) : -1;
                        return Conv(x, ft, t, style);
                    }
                case SearchedCaseExpression s:
                    {
                        var whens = s.WhenClauses.Select(w => Bool(w.WhenExpression)).ToList();
                        return Case(null, whens, s.WhenClauses.Select(w => w.ThenExpression).ToList(), s.ElseExpression, out t);
                    }
                case SimpleCaseExpression s:
                    {
                        string ti; string input = Expr(s.InputExpression, out ti);
                        var whens = s.WhenClauses.Select(w =>
                        {
                            string tw, a = input, ta = ti; string x = Expr(w.WhenExpression, out tw);
                            Coerce(ref a, ref ta, s.InputExpression, ref x, ref tw, w.WhenExpression);
                            return x;
                        }).ToList();
                        return Case(input, whens, s.WhenClauses.Select(w => w.ThenExpression).ToList(), s.ElseExpression, out t);
                    }
                case IIfCall ii: return Case(null, new List<string> { Bool(ii.Predicate) }, new List<ScalarExpression> { ii.ThenExpression }, ii.ElseExpression, out t);
                case CoalesceExpression co: return Coalesce(co.Expressions, out t);
                case NullIfExpression ni: { string t2; string a = Expr(ni.FirstExpression, out t), b = Expr(ni.SecondExpression, out t2); Coerce(ref a, ref t, ni.FirstExpression, ref b, ref t2, ni.SecondExpression); return "NULLIF(" + a + ", " + b + ")"; }
                case LeftFunctionCall l: return Call("left", l.Parameters, null, out t);
                case RightFunctionCall r: return Call("right", r.Parameters, null, out t);
                case ParameterlessCall pc:
                    if (pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp) { t = "datetime"; return "localtimestamp"; }
                    // Every parameterless call other than CURRENT_TIMESTAMP, such as CURRENT_USER
                    // or SYSTEM_USER, gives the fixed text 'dbo', where SQL Server returns the
                    // actual user or login name.
                    t = "nvarchar"; return "'dbo'";
                case FunctionCall f: return Function(f, out t);
            }
            throw new NotSupportedException("T-SQL expression not supported by the stand-in: " + e.GetType().Name);
        }

        string Arith(string a, string ta, string b, string tb, BinaryExpressionType op, out string t, ScalarExpression ea = null, ScalarExpression eb = null)
        {
            t = Higher(ta, tb);
            switch (op)
            {
                case BinaryExpressionType.Add:
                    if ((IsStr(ta) || ta == null) && (IsStr(tb) || tb == null) && (ta != null || tb != null))
                    {
                        t = Rank(ta) == 1 && Rank(tb) == 1 && (ta.StartsWith("n") || tb.StartsWith("n")) ? "nvarchar" : ta ?? tb;
                        return "(" + a + " || " + b + ")";
                    }
                    if (IsDate(ta) && !IsDate(tb)) { t = ta; return "(" + a + " + CAST(" + b + " AS double precision) * interval '1 day')"; }
                    if (IsDate(tb) && !IsDate(ta)) { t = tb; return "(" + b + " + CAST(" + a + " AS double precision) * interval '1 day')"; }
                    if (IsDate(ta)) { t = ta; return "(" + a + " + (" + b + " - " + Base1900 + "))"; }
                    NumOperands(ref a, ta, ref b, tb, ea, eb);
                    return "(" + a + " + " + b + ")";
                case BinaryExpressionType.Subtract:
                    if (IsDate(ta) && IsDate(tb)) { t = ta; return "(" + Base1900 + " + (" + a + " - " + b + "))"; }
                    if (IsDate(ta)) { t = ta; return "(" + a + " - CAST(" + b + " AS double precision) * interval '1 day')"; }
                    if (IsDate(tb)) { t = "float"; return "(" + a + " - " + DateToFloat(b) + ")"; }
                    NumOperands(ref a, ta, ref b, tb, ea, eb);
                    return "(" + a + " - " + b + ")";
                case BinaryExpressionType.Multiply: NumOperands(ref a, ta, ref b, tb, ea, eb); return "(" + a + " * " + b + ")";
                case BinaryExpressionType.Divide: NumOperands(ref a, ta, ref b, tb, ea, eb); return "(" + a + " / " + b + ")";
                case BinaryExpressionType.Modulo:
                    if (BaseType(t) == "float" || BaseType(t) == "real") return "CAST(mod(CAST(" + a + " AS numeric), CAST(" + b + " AS numeric)) AS double precision)";
                    return "(" + a + " % " + b + ")";
                case BinaryExpressionType.BitwiseAnd: return "(" + a + " & " + b + ")";
                case BinaryExpressionType.BitwiseOr: return "(" + a + " | " + b + ")";
                case BinaryExpressionType.BitwiseXor: return "(" + a + " # " + b + ")";
            }
            throw new NotSupportedException("operator " + op);
        }

        static void NumOperands(ref string a, string ta, ref string b, string tb, ScalarExpression ea, ScalarExpression eb)
        {
            if (IsStr(ta) && IsNum(tb) && (ea == null || !IsStrLit(ea))) a = Conv(a, ta, tb);
            if (IsStr(tb) && IsNum(ta) && (eb == null || !IsStrLit(eb))) b = Conv(b, tb, ta);
        }

        string Case(string input, List<string> whens, List<ScalarExpression> thens, ScalarExpression els, out string t)
        {
            var ts = new List<string>(); var xs = new List<string>();
            foreach (var th in thens.Concat(els == null ? new ScalarExpression[0] : new[] { els }))
            {
                string tt; xs.Add(Expr(th, out tt)); ts.Add(tt);
            }
            t = null;
            foreach (var tt in ts) t = Higher(t, tt);
            var all = thens.Concat(els == null ? new ScalarExpression[0] : new[] { els }).ToList();
            for (int i = 0; i < xs.Count; i++)
                if (ts[i] != null && BaseType(ts[i]) != BaseType(t) && Rank(ts[i]) != Rank(t)) xs[i] = Assign(xs[i], ts[i], t, all[i]);
            var sb = new StringBuilder("CASE");
            if (input != null) sb.Append(" ").Append(input);
            for (int i = 0; i < whens.Count; i++) sb.Append(" WHEN ").Append(whens[i]).Append(" THEN ").Append(xs[i]);
            if (els != null) sb.Append(" ELSE ").Append(xs[xs.Count - 1]);
            return sb.Append(" END").ToString();
        }

        string Coalesce(IList<ScalarExpression> args, out string t, bool first = false)
        {
            var xs = new List<string>(); var ts = new List<string>();
            foreach (var a in args) { string tt; xs.Add(Expr(a, out tt)); ts.Add(tt); }
            t = first ? ts[0] ?? ts.FirstOrDefault(x => x != null) : null;
            if (!first) foreach (var tt in ts) t = Higher(t, tt);
            for (int i = 0; i < xs.Count; i++)
                if (ts[i] != null && t != null && Rank(ts[i]) != Rank(t)) xs[i] = Rank(t) == 1 && !IsStr(ts[i]) ? Conv(xs[i], ts[i], t) : Assign(xs[i], ts[i], t, args[i]);
            return "coalesce(" + string.Join(", ", xs) + ")";
        }

        static string DatePartName(ScalarExpression e)
        {
            var c = e as ColumnReferenceExpression;
            string p = c != null ? c.MultiPartIdentifier.Identifiers[0].Value : e is Literal s ? s.Value : null;
            switch ((p ?? "").ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "doy";
                case "day": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": case "w": return "dow";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                case "millisecond": case "ms": return "millisecond";
            }
            throw new NotSupportedException("date part " + p);
        }

        string DateArg(ScalarExpression e)
        {
            string t; string x = Expr(e, out t);
            return IsNum(t) ? FloatToDate(x) : IsStr(t) || t == null && IsStrLit(e) ? "CAST(" + x + " AS timestamp)" : x;
        }

        static string TextArg(string x, string t) { return IsStr(t) || t == null ? x : "CAST(" + x + " AS text)"; }

        string Function(FunctionCall f, out string t)
        {
            string name = f.FunctionName.Value.ToLowerInvariant();
            var target = f.CallTarget as MultiPartIdentifierCallTarget;
            if (target != null)
            {
                // dbo.Function(...): a user function, arguments converted to its parameter types
                var tcat = cat as TranslatorCatalog;
                var ptypes = tcat == null ? null : tcat.GetFunctionParameterTypes(name);
                t = cat == null ? null : cat.GetFunctionType(name);
                var args = f.Parameters.Select((p, i) =>
                {
                    string ta; string x = Expr(p, out ta);
                    if (ptypes == null || i >= ptypes.Count || ptypes[i] == null) return x;
                    if (ta != null && BaseType(ta) == BaseType(ptypes[i])) return x;
                    if (ta == null) return "CAST(" + x + " AS " + PgType(ptypes[i]) + ")";
                    string y = Assign(x, ta, ptypes[i], p);
                    return y == x ? "CAST(" + x + " AS " + PgType(ptypes[i]) + ")" : y;
                });
                return Q(name) + "(" + string.Join(", ", args) + ")";
            }
            return Call(name, f.Parameters, f, out t);
        }

        string Call(string name, IList<ScalarExpression> ps, FunctionCall f, out string t)
        {
            t = null;
            var ts = new string[ps.Count];
            Func<int, string> A = i => Expr(ps[i], out ts[i]);
            string over = f != null && f.OverClause != null ? Over(f.OverClause) : "";
            string distinct = f != null && f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
            switch (name)
            {
                case "isnull": return Coalesce(ps, out t, true);
                case "getdate": case "sysdatetime": t = "datetime"; return "localtimestamp";
                case "getutcdate": case "sysutcdatetime": t = "datetime"; return "(now() at time zone 'utc')";
                case "len": { string x = A(0); t = "int"; return "length(rtrim(" + TextArg(x, ts[0]) + "))"; }
                // DATALENGTH counts UTF-8 bytes here, so N'abc' gives 3, while SQL Server stores
                // nvarchar as UTF-16 and gives 6.
                case "datalength": { string x = A(0); t = "int"; return "octet_length(" + TextArg(x, ts[0]) + ")"; }
                case "ltrim": case "rtrim": case "upper": case "lower": case "reverse":
                    { string x = A(0); t = IsStr(ts[0]) ? ts[0] : "varchar"; return name + "(" + TextArg(x, ts[0]) + ")"; }
                case "trim": { string x = A(0); t = "varchar"; return "btrim(" + TextArg(x, ts[0]) + ")"; }
                case "str":
                    {
                        // lpad cuts a result that is too long down to len characters, so
                        // STR(123456, 3) gives '123' here, where SQL Server returns '***'.
                        string x = A(0), len = ps.Count > 1 ? A(1) : "10", dec = ps.Count > 2 ? A(2) : "0";
                        t = "varchar";
                        return "lpad(CAST(round(CAST(" + x + " AS numeric), " + dec + ") AS text), " + len + ")";
                    }
                case "substring": { string x = A(0); t = IsStr(ts[0]) ? ts[0] : "varchar"; return "substr(" + TextArg(x, ts[0]) + ", " + A(1) + ", " + A(2) + ")"; }
                case "left": case "right": { string x = A(0); t = IsStr(ts[0]) ? ts[0] : "varchar"; return name + "(" + TextArg(x, ts[0]) + ", " + A(1) + ")"; }
                case "replace": { string x = A(0), a = A(1), b = A(2); t = IsStr(ts[0]) ? ts[0] : "varchar"; return "replace(" + TextArg(x, ts[0]) + ", " + TextArg(a, ts[1]) + ", " + TextArg(b, ts[2]) + ")"; }
                case "replicate": { string x = A(0); t = "varchar"; return "repeat(" + TextArg(x, ts[0]) + ", " + A(1) + ")"; }
                case "space": t = "varchar"; return "repeat(' ', " + A(0) + ")";
                case "charindex":
                    {
                        string a = TextArg(A(0), ts[0]), b = TextArg(A(1), ts[1]);
                        t = "int";
                        a = "lower(" + a + ")"; b = "lower(" + b + ")";   // case-insensitive, as under SQL Server's default collation
                        if (ps.Count < 3) return "strpos(" + b + ", " + a + ")";
                        string s = "greatest(" + A(2) + ", 1)";
                        return "(CASE WHEN strpos(substr(" + b + ", " + s + "), " + a + ") = 0 THEN 0 ELSE strpos(substr(" + b + ", " + s + "), " + a + ") + " + s + " - 1 END)";
                    }
                case "patindex": { string a = TextArg(A(0), ts[0]), b = TextArg(A(1), ts[1]); t = "int"; return "coalesce(strpos(" + b + ", substring(" + b + " similar " + a + " escape '\\')), 0)"; }
                case "concat": t = "nvarchar"; return "concat(" + string.Join(", ", ps.Select((p, i) => A(i))) + ")";
                case "char": case "nchar": t = "varchar"; return "chr(" + A(0) + ")";
                case "ascii": case "unicode": t = "int"; return "ascii(" + A(0) + ")";
                case "newid": t = "uniqueidentifier"; return "gen_random_uuid()";
                case "abs": case "floor": case "ceiling": case "sign":
                    { string x = A(0); t = ts[0]; return (name == "ceiling" ? "ceil" : name) + "(" + x + ")"; }
                case "round":
                    {
                        string x = A(0), n = A(1); t = ts[0];
                        string r = (ps.Count > 2 && !(ps[2] is IntegerLiteral z && z.Value == "0") ? "trunc" : "round") + "(CAST(" + x + " AS numeric), " + n + ")";
                        return BaseType(t) == "float" || BaseType(t) == "real" ? "CAST(" + r + " AS double precision)" : IsInt(t) ? "CAST(" + r + " AS " + PgType(t) + ")" : r;
                    }
                // A decimal first argument gives a float result here, whereas SQL Server's POWER
                // keeps the decimal type of its first argument.
                case "power": { string x = A(0); t = IsInt(ts[0]) ? ts[0] : "float"; string r = "power(" + x + ", " + A(1) + ")"; return IsInt(t) ? "CAST(" + r + " AS " + PgType(t) + ")" : r; }
                case "sqrt": case "exp": case "log": case "log10": case "pi": case "sin": case "cos": case "tan":
                    t = "float"; return (name == "log" ? "ln" : name) + "(" + string.Join(", ", ps.Select((p, i) => "CAST(" + A(i) + " AS double precision)")) + ")";
                // Any seed argument is ignored, so RAND(5) does not start a repeatable sequence as
                // it does in SQL Server.
                case "rand": t = "float"; return "random()";
                case "year": case "month": case "day":
                    t = "int"; return "CAST(extract(" + name + " from " + DateArg(ps[0]) + ") AS integer)";
                case "datepart":
                    {
                        // weekday always numbers Sunday as 1, whatever SET DATEFIRST says in SQL
                        // Server, and week uses PostgreSQL's ISO week, so for 2021-01-01 it gives
                        // 53 where SQL Server gives 1.
                        string p = DatePartName(ps[0]), d = DateArg(ps[1]);
                        t = "int";
                        return p == "dow" ? "(CAST(extract(dow from " + d + ") AS integer) + 1)" : p == "millisecond" ? "(CAST(extract(milliseconds from " + d + ") AS integer) % 1000)" : "CAST(extract(" + p + " from " + d + ") AS integer)";
                    }
                case "datename":
                    {
                        string p = DatePartName(ps[0]), d = DateArg(ps[1]);
                        t = "nvarchar";
                        return p == "month" ? "to_char(" + d + ", 'FMMonth')" : p == "dow" ? "to_char(" + d + ", 'FMDay')" : "CAST(CAST(extract(" + p + " from " + d + ") AS integer) AS text)";
                    }
                case "dateadd":
                    {
                        string p = DatePartName(ps[0]), n = A(1), d = DateArg(ps[2]);
                        // The result is always typed datetime, whereas SQL Server's DATEADD
                        // returns the type of its date argument, so a date input there stays a
                        // date.
                        t = "datetime";
                        string unit = p == "quarter" ? "3 month" : p == "week" ? "7 day" : p == "doy" || p == "dow" ? "1 day" : "1 " + p;
                        if (p == "year" || p == "month" || p == "quarter") n = "trunc(" + n + ")";
                        return "(" + d + " + CAST(" + n + " AS double precision) * interval '" + unit + "')";
                    }
                case "datediff":
                    {
                        string p = DatePartName(ps[0]), a = DateArg(ps[1]), b = DateArg(ps[2]);
                        t = "int";
                        switch (p)
                        {
                            case "year": return "CAST(extract(year from " + b + ") - extract(year from " + a + ") AS integer)";
                            case "quarter": return "CAST((extract(year from " + b + ") * 4 + extract(quarter from " + b + ")) - (extract(year from " + a + ") * 4 + extract(quarter from " + a + ")) AS integer)";
                            case "month": return "CAST((extract(year from " + b + ") * 12 + extract(month from " + b + ")) - (extract(year from " + a + ") * 12 + extract(month from " + a + ")) AS integer)";
                            case "day": case "doy": case "dow": return "(CAST(" + b + " AS date) - CAST(" + a + " AS date))";
                            case "week": return "((CAST(" + b + " AS date) - CAST(extract(dow from " + b + ") AS integer)) - (CAST(" + a + " AS date) - CAST(extract(dow from " + a + ") AS integer))) / 7";
                            case "hour": return "CAST(extract(epoch from date_trunc('hour', " + b + ") - date_trunc('hour', " + a + ")) / 3600 AS integer)";
                            case "minute": return "CAST(extract(epoch from date_trunc('minute', " + b + ") - date_trunc('minute', " + a + ")) / 60 AS integer)";
                            case "second": return "CAST(extract(epoch from date_trunc('second', " + b + ") - date_trunc('second', " + a + ")) AS integer)";
                            default: return "CAST(extract(epoch from " + b + " - " + a + ") * 1000 AS integer)";
                        }
                    }
                // EOMONTH's optional second argument, the number of months to add, is ignored
                // here.
                case "eomonth": t = "date"; return "CAST(date_trunc('month', " + DateArg(ps[0]) + ") + interval '1 month' - interval '1 day' AS date)";
                // ISDATE only checks that the text starts with year, month and day digits, so
                // '2020-13-45' gives 1 here, while SQL Server checks the date and gives 0; other
                // formats that SQL Server accepts, such as 'Jan 1 2020', give 0 here.
                case "isdate": { string x = A(0); t = "int"; return "(CASE WHEN " + TextArg(x, ts[0]) + " ~ '^\\s*\\d{4}[-/.]?\\d{1,2}[-/.]?\\d{1,2}' THEN 1 ELSE 0 END)"; }
                // Only signed decimal or exponent numbers pass this test, so currency text such as
                // '$5' gives 0 here, where SQL Server's ISNUMERIC gives 1.
                case "isnumeric": { string x = A(0); t = "int"; return "(CASE WHEN " + TextArg(x, ts[0]) + " ~ '^\\s*[-+]?(\\d+\\.?\\d*|\\.\\d+)([eE][-+]?\\d+)?\\s*$' THEN 1 ELSE 0 END)"; }
                // SCOPE_IDENTITY and IDENT_CURRENT both read @@IDENTITY, so IDENT_CURRENT's
                // table-name argument is ignored, and neither the scope nor the table is told
                // apart as SQL Server does.
                case "scope_identity": case "ident_current": return Var("@@IDENTITY", out t);
                case "object_id": t = "int"; return "CAST(CAST(to_regclass(quote_ident(lower(" + A(0) + "))) AS oid) AS integer)";
                // DB_NAME ignores any database id argument and always names the current database.
                case "db_name": t = "nvarchar"; return "current_database()";
                // These always give 'dbo' rather than SQL Server's actual user or login name, and
                // any argument is ignored.
                case "user_name": case "suser_sname": case "suser_name": t = "nvarchar"; return "'dbo'";
                case "count":
                    if (f.Parameters.Count == 1 && f.Parameters[0] is ColumnReferenceExpression cw && cw.ColumnType == ColumnType.Wildcard) { t = "int"; return "CAST(count(*)" + over + " AS integer)"; }
                    { string x = A(0); t = "int"; return "CAST(count(" + distinct + x + ")" + over + " AS integer)"; }
                case "count_big": t = "bigint"; return "count(" + distinct + (ps[0] is ColumnReferenceExpression cb && cb.ColumnType == ColumnType.Wildcard ? "*" : A(0)) + ")" + over;
                case "sum":
                    {
                        string x = A(0); t = ts[0];
                        if (IsInt(t)) { t = BaseType(t) == "bigint" ? "bigint" : "int"; return "CAST(sum(" + distinct + x + ")" + over + " AS " + PgType(t) + ")"; }
                        if (IsStr(t)) { t = "float"; return "sum(" + distinct + "CAST(" + x + " AS double precision))" + over; }
                        return "sum(" + distinct + x + ")" + over;
                    }
                case "avg":
                    {
                        string x = A(0); t = ts[0];
                        if (IsInt(t)) { t = "int"; return "CAST(trunc(avg(" + distinct + x + ")" + over + ") AS integer)"; }
                        return "avg(" + distinct + x + ")" + over;
                    }
                case "min": case "max": { string x = A(0); t = ts[0]; return name + "(" + distinct + x + ")" + over; }
                case "stdev": case "stdevp": case "var": case "varp":
                    t = "float"; return (name == "stdev" ? "stddev_samp" : name == "stdevp" ? "stddev_pop" : name == "var" ? "var_samp" : "var_pop") + "(" + A(0) + ")" + over;
                case "row_number": case "rank": case "dense_rank": t = "bigint"; return name + "()" + over;
                case "ntile": t = "bigint"; return "ntile(" + A(0) + ")" + over;
            }
            // anything else keeps its name (PostgreSQL has it or reports it)
            return name + "(" + string.Join(", ", ps.Select((p, i) => A(i))) + ")" + over;
        }

        string Over(OverClause o)
        {
            var parts = new List<string>();
            if (o.Partitions.Count > 0) parts.Add("PARTITION BY " + string.Join(", ", o.Partitions.Select(p => { string t; return Expr(p, out t); })));
            if (o.OrderByClause != null) parts.Add("ORDER BY " + Order(o.OrderByClause));
            return " OVER (" + string.Join(" ", parts) + ")";
        }

        // ---------- conditions ----------

        string Bool(BooleanExpression e)
        {
            switch (e)
            {
                case BooleanComparisonExpression c:
                    {
                        string ta, tb;
                        string a = Expr(c.FirstExpression, out ta), b = Expr(c.SecondExpression, out tb);
                        // For varchar and text values, trailing spaces stay significant in the
                        // comparison built below, so 'a' = 'a ' is false here, while SQL Server
                        // pads the shorter string and finds the two equal.
                        Coerce(ref a, ref ta, c.FirstExpression, ref b, ref tb, c.SecondExpression);
                        string op;
                        switch (c.ComparisonType)
                        {
                            case BooleanComparisonType.Equals: op = "="; break;
                            case BooleanComparisonType.GreaterThan: op = ">"; break;
                            case BooleanComparisonType.LessThan: op = "<"; break;
                            case BooleanComparisonType.GreaterThanOrEqualTo: case BooleanComparisonType.NotLessThan: op = ">="; break;
                            case BooleanComparisonType.LessThanOrEqualTo: case BooleanComparisonType.NotGreaterThan: op = "<="; break;
                            default: op = "<>"; break;
                        }
                        // strings compare without regard to case, as under SQL Server's default collation
                        if (IsStr(ta) && IsStr(tb) && !(IsStrLit(c.FirstExpression) && IsStrLit(c.SecondExpression)))
                            return "lower(" + a + ") " + op + " lower(" + b + ")";
                        return a + " " + op + " " + b;
                    }
                case BooleanBinaryExpression bb:
                    return Bool(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Bool(bb.SecondExpression);
                case BooleanNotExpression n: return "NOT (" + Bool(n.Expression) + ")";
                case BooleanParenthesisExpression p: return "(" + Bool(p.Expression) + ")";
                case BooleanIsNullExpression isn: { string t; return Expr(isn.Expression, out t) + (isn.IsNot ? " IS NOT NULL" : " IS NULL"); }
                case LikePredicate l:
                    {
                        string ta, tb;
                        string a = Expr(l.FirstExpression, out ta), b = Expr(l.SecondExpression, out tb);
                        // ILIKE understands only % and _, so a T-SQL bracket pattern such as
                        // '[a-c]%' is matched as literal brackets here rather than as a character
                        // range.
                        string s = TextArg(a, ta) + (l.NotDefined ? " NOT ILIKE " : " ILIKE ") + TextArg(b, tb);
                        if (l.EscapeExpression != null) { string te; s += " ESCAPE " + Expr(l.EscapeExpression, out te); }
                        return s;
                    }
                case InPredicate ip:
                    {
                        string ta; string a = Expr(ip.Expression, out ta);
                        string list;
                        if (ip.Subquery != null) { string ts; list = Expr(ip.Subquery, out ts); }
                        else
                            list = "(" + string.Join(", ", ip.Values.Select(v =>
                            {
                                string tv, x = Expr(v, out tv), aa = a, tta = ta;
                                Coerce(ref aa, ref tta, ip.Expression, ref x, ref tv, v);
                                return x;
                            })) + ")";
                        return a + (ip.NotDefined ? " NOT IN " : " IN ") + list;
                    }
                case ExistsPredicate ex: { string t; return "EXISTS " + Expr(ex.Subquery, out t); }
                case BooleanTernaryExpression bt:
                    {
                        string ta, tb, tc;
                        string a = Expr(bt.FirstExpression, out ta), b = Expr(bt.SecondExpression, out tb), c = Expr(bt.ThirdExpression, out tc);
                        string a1 = a, ta1 = ta;
                        Coerce(ref a1, ref ta1, bt.FirstExpression, ref b, ref tb, bt.SecondExpression);
                        string a2 = a, ta2 = ta;
                        Coerce(ref a2, ref ta2, bt.FirstExpression, ref c, ref tc, bt.ThirdExpression);
                        if (a1 != a) a = a1; else if (a2 != a) a = a2;
                        return a + (bt.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ") + b + " AND " + c;
                    }
            }
            throw new NotSupportedException("T-SQL condition not supported by the stand-in: " + e.GetType().Name);
        }
    }
}

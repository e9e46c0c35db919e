// SQL Server stand-in (TDS endpoint over PostgreSQL): turns one T-SQL statement (ScriptDom) into PostgreSQL SQL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    public sealed class TranslatedStatement
    {
        public string Sql;
        public List<string> ParameterNames = new List<string>();   // @names in $n order
        public bool ReturnsRows;
        public List<string> ColumnNames;   // result names as SQL Server returns them; null = take PostgreSQL's
        public List<string> ColumnTypes;   // T-SQL type per result column ("bit", "tinyint" ...); null entry = PostgreSQL's
        public List<string> AssignTo;      // SELECT @a = x, @b = y: variables assigned from the row
    }

    public sealed partial class Translator
    {
        sealed class Col { public string Name, Type; public Col(string n, string t) { Name = n; Type = t; } }
        sealed class Src { public string Alias, Table; public List<Col> Cols; }
        sealed class Scope { public Scope Up; public List<Src> Srcs = new List<Src>(); }

        readonly ICatalog cat;
        IVariableScope vars;
        List<string> prm;
        Scope sc;
        Dictionary<string, string> fnVars;   // inside a function body: @name -> type, rendered as plpgsql variables
        List<string> assign;

        public List<string> LastParameterNames { get { return prm; } }

        public Translator(ICatalog catalog) { cat = catalog; }

        void Begin(IVariableScope v) { vars = v; prm = new List<string>(); sc = null; fnVars = null; assign = null; qualify = false; ctes = new Dictionary<string, List<Col>>(); folds = null; }

        bool qualify;
        Dictionary<string, List<Col>> ctes;

        public string TranslateExpression(ScalarExpression e, IVariableScope v) { Begin(v); string t; return Expr(e, out t); }

        public string TranslateBoolean(BooleanExpression e, IVariableScope v) { Begin(v); return Bool(e); }

        public TranslatedStatement Translate(TSqlStatement stmt, IVariableScope v)
        {
            Begin(v);
            var r = new TranslatedStatement { ParameterNames = prm };
            switch (stmt)
            {
                case SelectStatement s: Select(s, r); break;
                case InsertStatement i: { string w = With(i.WithCtesAndXmlNamespaces); r.Sql = w + Insert(i.InsertSpecification, r); break; }
                case UpdateStatement u: { string w = With(u.WithCtesAndXmlNamespaces); r.Sql = w + Update(u.UpdateSpecification, r); break; }
                case DeleteStatement d: { string w = With(d.WithCtesAndXmlNamespaces); r.Sql = w + Delete(d.DeleteSpecification, r); break; }
                case CreateTableStatement c: r.Sql = CreateTable(c); break;
                case ViewStatementBody vw: r.Sql = View(vw); break;
                case CreateIndexStatement ci: r.Sql = CreateIndex(ci); break;
                case AlterTableAddTableElementStatement a: r.Sql = AlterAdd(a); break;
                case AlterTableAlterColumnStatement ac: r.Sql = AlterColumn(ac); break;
                case AlterTableDropTableElementStatement ad: r.Sql = AlterDrop(ad); break;
                case DropFunctionStatement df: r.Sql = Drop("FUNCTION", df); break;
                case DropViewStatement dv: r.Sql = Drop("VIEW", dv); break;
                case DropTableStatement dt: r.Sql = Drop("TABLE", dt); break;
                case DropIndexStatement di: r.Sql = DropIndex(di); break;
                case TruncateTableStatement tt: Forget(); r.Sql = "TRUNCATE TABLE " + TName(tt.TableName) + " RESTART IDENTITY"; break;
                case FunctionStatementBody f: r.Sql = Function(f); break;
                case SetIdentityInsertStatement si: r.Sql = IdentityInsert(si); break;
                default: throw new NotSupportedException("T-SQL statement not supported by the stand-in: " + stmt.GetType().Name);
            }
            return r;
        }

        // ---------- names ----------

        internal static string Q(string id) { return "\"" + id.ToLowerInvariant().Replace("\"", "\"\"") + "\""; }

        static string Lit(string s) { return "'" + s.Replace("'", "''") + "'"; }

        /// <summary>
        /// Only the base name is used, so any schema prefix is dropped and dbo.T and another
        /// schema's T reach the same PostgreSQL table, unlike in SQL Server.
        /// </summary>
        static string TName(SchemaObjectName n) { return Q(n.BaseIdentifier.Value); }

        /// <summary>
        /// Both #local and ##global names count as temporary and become session-local PostgreSQL
        /// temp tables. A ## table is therefore not visible to other connections, as it would be in
        /// SQL Server.
        /// </summary>
        static bool Temp(SchemaObjectName n) { return n.BaseIdentifier.Value.StartsWith("#"); }

        List<Col> Cat(string table)
        {
            var l = cat == null ? null : cat.GetColumns(table);
            return l == null ? null : l.Select(p => new Col(p.Key, p.Value)).ToList();
        }

        void Forget() { var c = cat as TranslatorCatalog; if (c != null) c.Clear(); }

        // ---------- SELECT ----------

        void Select(SelectStatement s, TranslatedStatement r)
        {
            string with = With(s.WithCtesAndXmlNamespaces);
            assign = new List<string>();
            List<Col> cols;
            string q = with + Query(s.QueryExpression, out cols, null);
            if (s.Into != null)
            {
                Forget();
                r.Sql = "CREATE " + (Temp(s.Into) ? "TEMP " : "") + "TABLE " + TName(s.Into) + " AS " + q;
                var tc = cat as TranslatorCatalog;
                if (tc != null && cols != null) tc.SetColumns(s.Into.BaseIdentifier.Value, cols.Select(c => new KeyValuePair<string, string>(c.Name, c.Type)).ToList());
                return;
            }
            r.Sql = q;
            if (folds != null)
            {
                var outer = folds.Select((f, i) =>
                {
                    string vt, v = Var(f.Name, out vt), c = "\"_c" + i + "\"";
                    return "CASE WHEN count(*) = count(" + c + ") THEN " + (IsStr(vt) || IsStr(f.Type) ? v + " || string_agg(" + TextArg(c, f.Type) + ", '')" : v + " + sum(" + c + ")") + " END";
                });
                r.Sql = "SELECT " + string.Join(", ", outer) + " FROM (" + q + ") AS \"_q\" (" + string.Join(", ", folds.Select((f, i) => "\"_c" + i + "\"")) + ") HAVING count(*) > 0";
            }
            if (assign.Count > 0) { r.AssignTo = assign; return; }
            r.ReturnsRows = true;
            if (cols != null) { r.ColumnNames = cols.Select(c => c.Name).ToList(); r.ColumnTypes = cols.Select(c => c.Type).ToList(); }
        }

        // WITH name (cols) AS (query), ...; RECURSIVE when a query names its own expression
        string With(WithCtesAndXmlNamespaces w)
        {
            if (w == null || w.CommonTableExpressions.Count == 0) return "";
            bool rec = false;
            var parts = w.CommonTableExpressions.Select(c =>
            {
                string name = c.ExpressionName.Value.ToLowerInvariant();
                ctes[name] = c.Columns.Count > 0 ? c.Columns.Select(x => new Col(x.Value, null)).ToList() : null;
                List<Col> cols;
                string q = Query(c.QueryExpression, out cols, null);
                if (q.Contains(Q(name))) rec = true;
                if (c.Columns.Count > 0) cols = c.Columns.Select((x, i) => new Col(x.Value, cols != null && i < cols.Count ? cols[i].Type : null)).ToList();
                ctes[name] = cols;
                return Q(name) + (c.Columns.Count > 0 ? " (" + string.Join(", ", c.Columns.Select(x => Q(x.Value))) + ")" : "") + " AS (" + q + ")";
            }).ToList();
            return "WITH " + (rec ? "RECURSIVE " : "") + string.Join(", ", parts) + " ";
        }

        string Query(QueryExpression q, out List<Col> cols, List<string> target)
        {
            switch (q)
            {
                case QuerySpecification qs:
                    if (qs.ForClause != null) throw new NotSupportedException("SELECT ... FOR XML/BROWSE is not supported by the stand-in");
                    return Spec(qs, out cols, target);
                case QueryParenthesisExpression p:
                    return "(" + Query(p.QueryExpression, out cols, target) + ")" + OrderLimit(p, null, cols);
                case BinaryQueryExpression b:
                    {
                        List<Col> c2;
                        string a = Query(b.FirstQueryExpression, out cols, target), c = Query(b.SecondQueryExpression, out c2, target);
                        string op = b.BinaryQueryExpressionType == BinaryQueryExpressionType.Union ? " UNION " :
                            b.BinaryQueryExpressionType == BinaryQueryExpressionType.Except ? " EXCEPT " : " INTERSECT ";
                        if (cols != null && c2 != null)
                            for (int i = 0; i < cols.Count && i < c2.Count; i++)
                                if (cols[i].Type == null) cols[i].Type = c2[i].Type;
                        return Wrap(b.FirstQueryExpression, a) + op + (b.All ? "ALL " : "") + Wrap(b.SecondQueryExpression, c) + OrderLimit(b, null, cols);
                    }
            }
            throw new NotSupportedException("query " + q.GetType().Name);
        }

        static string Wrap(QueryExpression q, string s)
        {
            var qs = q as QuerySpecification;
            return q.OrderByClause != null || q.OffsetClause != null || (qs != null && qs.TopRowFilter != null) ? "(" + s + ")" : s;
        }

        /// <summary>
        /// TOP n PERCENT adds no limit here and returns every row, and WITH TIES is not honoured.
        /// SQL Server applies both.
        /// </summary>
        string OrderLimit(QueryExpression q, TopRowFilter top, List<Col> cols)
        {
            var sb = new StringBuilder();
            if (q.OrderByClause != null) sb.Append(" ORDER BY ").Append(Order(q.OrderByClause));
            if (q.OffsetClause != null)
            {
                string t;
                sb.Append(" OFFSET ").Append(Expr(q.OffsetClause.OffsetExpression, out t));
                if (q.OffsetClause.FetchExpression != null) sb.Append(" LIMIT ").Append(Expr(q.OffsetClause.FetchExpression, out t));
            }
            else if (top != null && !top.Percent)
            {
                string t;
                sb.Append(" LIMIT ").Append(Expr(top.Expression, out t));
            }
            return sb.ToString();
        }

        string Order(OrderByClause o)
        {
            return string.Join(", ", o.OrderByElements.Select(x =>
            {
                string t;
                string e = Expr(x.Expression, out t);
                return e + (x.SortOrder == SortOrder.Descending ? " DESC NULLS LAST" : " NULLS FIRST");
            }));
        }

        string Spec(QuerySpecification qs, out List<Col> cols, List<string> target)
        {
            var outer = sc;
            sc = new Scope { Up = outer };
            try
            {
                var sb = new StringBuilder("SELECT ");
                if (qs.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
                string from = qs.FromClause == null ? "" : " FROM " + string.Join(", ", qs.FromClause.TableReferences.Select(TableRef));
                cols = new List<Col>();
                bool known = true;
                var items = new List<string>();
                var myAssign = assign;
                assign = null;   // only the outermost select list assigns variables
                // SELECT @s = @s + x FROM ...: T-SQL adds every row's x; done as one aggregate over the rows
                bool fold = myAssign != null && qs.FromClause != null && qs.SelectElements.All(e => e is SelectSetVariable v && Strip(v, v.Expression) != null);
                if (fold) folds = new List<Col>();
                foreach (var el in qs.SelectElements)
                {
                    string t;
                    switch (el)
                    {
                        case SelectStarExpression st:
                            {
                                string qual = st.Qualifier == null ? null : st.Qualifier.Identifiers.Last().Value.ToLowerInvariant();
                                foreach (var s in sc.Srcs)
                                {
                                    if (qual != null && s.Alias != qual) continue;
                                    if (s.Cols == null) known = false; else cols.AddRange(s.Cols.Select(c => new Col(c.Name, NoId(c.Type))));
                                }
                                items.Add(qual == null ? "*" : Q(qual) + ".*");
                                break;
                            }
                        case SelectScalarExpression se:
                            {
                                string x = Expr(se.Expression, out t);
                                string name = se.ColumnName != null ? se.ColumnName.Value :
                                    se.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier != null ? cr.MultiPartIdentifier.Identifiers.Last().Value : "";
                                if (target != null && items.Count < target.Count) { x = Assign(x, t, target[items.Count], se.Expression); t = target[items.Count]; }
                                items.Add(se.ColumnName != null ? x + " AS " + Q(name) : x);
                                cols.Add(new Col(name, t));
                                break;
                            }
                        case SelectSetVariable sv:
                            {
                                if (fold) { items.Add(Expr(Strip(sv, sv.Expression), out t)); folds.Add(new Col(sv.Variable.Name, t)); myAssign.Add(sv.Variable.Name); cols.Add(new Col("", t)); break; }
                                string x = Expr(sv.Expression, out t);
                                if (sv.AssignmentKind != AssignmentKind.Equals)
                                {
                                    string vt; string cur = Expr(sv.Variable, out vt);
                                    x = Arith(cur, vt, x, t, sv.AssignmentKind == AssignmentKind.AddEquals ? BinaryExpressionType.Add :
                                        sv.AssignmentKind == AssignmentKind.SubtractEquals ? BinaryExpressionType.Subtract :
                                        sv.AssignmentKind == AssignmentKind.MultiplyEquals ? BinaryExpressionType.Multiply : BinaryExpressionType.Divide, out t);
                                }
                                if (myAssign != null) myAssign.Add(sv.Variable.Name);
                                items.Add(x);
                                cols.Add(new Col("", t));
                                break;
                            }
                    }
                }
                assign = myAssign;
                sb.Append(string.Join(", ", items)).Append(from);
                if (qs.WhereClause != null) sb.Append(" WHERE ").Append(Bool(qs.WhereClause.SearchCondition));
                if (qs.GroupByClause != null)
                    sb.Append(" GROUP BY ").Append(string.Join(", ", qs.GroupByClause.GroupingSpecifications.Select(g =>
                    {
                        string t;
                        var eg = g as ExpressionGroupingSpecification;
                        // Only plain expressions can be grouped here; ROLLUP, CUBE and GROUPING
                        // SETS, which SQL Server supports, are rejected.
                        if (eg == null) throw new NotSupportedException("GROUP BY " + g.GetType().Name);
                        return Expr(eg.Expression, out t);
                    })));
                if (qs.HavingClause != null) sb.Append(" HAVING ").Append(Bool(qs.HavingClause.SearchCondition));
                selectCols = cols;
                sb.Append(OrderLimit(qs, qs.TopRowFilter, cols));
                if (!known) cols = null;
                return sb.ToString();
            }
            finally { sc = outer; selectCols = null; }
        }

        List<Col> selectCols, folds;

        // the part of @v = @v + a + b (or @v += x) that each row adds; null when the form is another
        static ScalarExpression Strip(SelectSetVariable sv, ScalarExpression e)
        {
            if (sv.AssignmentKind == AssignmentKind.AddEquals) return e == sv.Expression ? e : null;
            if (sv.AssignmentKind != AssignmentKind.Equals) return null;
            var b = e as BinaryExpression;
            if (b == null || b.BinaryExpressionType != BinaryExpressionType.Add) return null;
            var l = b.FirstExpression;
            while (l is ParenthesisExpression p) l = p.Expression;
            if (l is VariableReference vr && Eq(vr.Name, sv.Variable.Name)) return b.SecondExpression;
            var rest = Strip(sv, l);
            return rest == null ? null : new BinaryExpression { BinaryExpressionType = BinaryExpressionType.Add, FirstExpression = rest, SecondExpression = b.SecondExpression };
        }

        static readonly List<Col> ParamCols = new[] { "SPECIFIC_NAME|nvarchar(128)", "ORDINAL_POSITION|int", "PARAMETER_NAME|nvarchar(128)", "DATA_TYPE|nvarchar(128)",
            "PARAMETER_MODE|nvarchar(10)", "CHARACTER_MAXIMUM_LENGTH|int", "NUMERIC_PRECISION|int", "NUMERIC_SCALE|int" }.Select(x => new Col(x.Split('|')[0], x.Split('|')[1])).ToList();   // for ORDER BY names that are select-list aliases

        string TableRef(TableReference t)
        {
            switch (t)
            {
                case NamedTableReference n:
                    {
                        string name = n.SchemaObject.BaseIdentifier.Value, alias = n.Alias == null ? null : n.Alias.Value;
                        var schema = n.SchemaObject.SchemaIdentifier;
                        if (schema != null && Eq(schema.Value, "INFORMATION_SCHEMA") && Eq(name, "PARAMETERS"))
                        {
                            // the interpreter keeps procedure parameters in _tsql_parameters
                            sc.Srcs.Add(new Src { Alias = (alias ?? name).ToLowerInvariant(), Table = name.ToLowerInvariant(), Cols = ParamCols });
                            // This view offers only these eight columns, fewer than SQL Server's
                            // INFORMATION_SCHEMA.PARAMETERS.
                            return "\"_tsql_parameters\" AS " + Q(alias ?? name);
                        }
                        if (schema != null && Eq(schema.Value, "sys") && Eq(name, "databases"))
                        {
                            sc.Srcs.Add(new Src { Alias = (alias ?? name).ToLowerInvariant(), Table = "databases", Cols = new List<Col> { new Col("name", "nvarchar(128)"), new Col("database_id", "int") } });
                            // Here sys.databases has only name and database_id, with template
                            // databases left out; SQL Server's view has many more columns.
                            return "(SELECT CAST(datname AS varchar) AS \"name\", CAST(oid AS integer) AS \"database_id\" FROM pg_database WHERE NOT datistemplate) AS " + Q(alias ?? name);
                        }
                        List<Col> cc;
                        sc.Srcs.Add(new Src { Alias = (alias ?? name).ToLowerInvariant(), Table = name.ToLowerInvariant(), Cols = ctes.TryGetValue(name.ToLowerInvariant(), out cc) ? cc : Cat(name) });
                        return TName(n.SchemaObject) + (alias != null ? " AS " + Q(alias) : "");
                    }
                case QueryDerivedTable d:
                    {
                        List<Col> dc;
                        string inner = Query(d.QueryExpression, out dc, null);
                        if (d.Columns.Count > 0)
                            dc = d.Columns.Select((c, i) => new Col(c.Value, dc != null && i < dc.Count ? dc[i].Type : null)).ToList();
                        sc.Srcs.Add(new Src { Alias = d.Alias.Value.ToLowerInvariant(), Cols = dc });
                        return "(" + inner + ") AS " + Q(d.Alias.Value) + (d.Columns.Count > 0 ? "(" + string.Join(", ", d.Columns.Select(c => Q(c.Value))) + ")" : "");
                    }
                case QualifiedJoin j:
                    {
                        string a = TableRef(j.FirstTableReference), b = TableRef(j.SecondTableReference);
                        string k = j.QualifiedJoinType == QualifiedJoinType.LeftOuter ? " LEFT JOIN " : j.QualifiedJoinType == QualifiedJoinType.RightOuter ? " RIGHT JOIN " :
                            j.QualifiedJoinType == QualifiedJoinType.FullOuter ? " FULL JOIN " : " JOIN ";
                        return a + k + b + " ON " + Bool(j.SearchCondition);
                    }
                case UnqualifiedJoin u:
                    {
                        string a = TableRef(u.FirstTableReference), b = TableRef(u.SecondTableReference);
                        if (u.UnqualifiedJoinType == UnqualifiedJoinType.CrossApply) return a + " CROSS JOIN LATERAL " + b;
                        if (u.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply) return a + " LEFT JOIN LATERAL " + b + " ON true";
                        return a + " CROSS JOIN " + b;
                    }
                case JoinParenthesisTableReference p: return "(" + TableRef(p.Join) + ")";
            }
            throw new NotSupportedException("table reference " + t.GetType().Name);
        }

        // ---------- INSERT / UPDATE / DELETE ----------

        string Output(OutputClause o, TranslatedStatement r, TableReference target)
        {
            if (o == null) return "";
            var names = new List<string>();
            var items = o.SelectColumns.Select(el =>
            {
                var se = el as SelectScalarExpression;
                var cr = se == null ? null : se.Expression as ColumnReferenceExpression;
                if (cr == null) throw new NotSupportedException("OUTPUT item");
                // Only the last part of the name is used. In an UPDATE, inserted.c and deleted.c
                // therefore both give the value RETURNING yields for c (the new one), whereas SQL
                // Server gives the old value for deleted.c.
                string c = cr.MultiPartIdentifier.Identifiers.Last().Value;
                names.Add(se.ColumnName != null ? se.ColumnName.Value : c);
                return Q(c) + (se.ColumnName != null ? " AS " + Q(se.ColumnName.Value) : "");
            }).ToList();
            r.ReturnsRows = true;
            r.ColumnNames = names;
            var tcols = Cat(((NamedTableReference)target).SchemaObject.BaseIdentifier.Value);
            r.ColumnTypes = o.SelectColumns.Select(el => tcols == null ? null : tcols.Where(c => Eq(c.Name, ((ColumnReferenceExpression)((SelectScalarExpression)el).Expression).MultiPartIdentifier.Identifiers.Last().Value)).Select(c => NoId(c.Type)).FirstOrDefault()).ToList();
            return " RETURNING " + string.Join(", ", items);
        }

        string Insert(InsertSpecification ins, TranslatedStatement r)
        {
            var nt = ins.Target as NamedTableReference;
            if (nt == null) throw new NotSupportedException("INSERT target");
            var tcols = Cat(nt.SchemaObject.BaseIdentifier.Value);
            List<string> names = ins.Columns.Count > 0 ? ins.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList()
                : tcols == null ? null : tcols.Where(c => !IsIdentity(c.Type)).Select(c => c.Name).ToList();
            var types = names == null ? null : names.Select(n => tcols == null ? null : tcols.Where(c => Eq(c.Name, n)).Select(c => c.Type).FirstOrDefault()).ToList();
            var sb = new StringBuilder("INSERT INTO ").Append(TName(nt.SchemaObject));
            var vs = ins.InsertSource as ValuesInsertSource;
            if (vs != null && vs.IsDefaultValues) sb.Append(" DEFAULT VALUES");
            else
            {
                if (names != null) sb.Append(" (").Append(string.Join(", ", names.Select(Q))).Append(")");
                if (vs != null)
                    sb.Append(" VALUES ").Append(string.Join(", ", vs.RowValues.Select(rv => "(" + string.Join(", ", rv.ColumnValues.Select((e, i) =>
                    {
                        string t; string x = Expr(e, out t);
                        return types != null && i < types.Count ? Assign(x, t, types[i], e) : x;
                    })) + ")")));
                else if (ins.InsertSource is SelectInsertSource ss) { List<Col> c; sb.Append(" ").Append(Query(ss.Select, out c, types)); }
                else throw new NotSupportedException("INSERT source " + ins.InsertSource.GetType().Name);
            }
            sb.Append(Output(ins.OutputClause, r, ins.Target));
            return sb.ToString();
        }

        // UPDATE/DELETE with a FROM clause: the target row is matched to its alias in FROM by ctid.
        string Target(UpdateDeleteSpecificationBase u, out string table, out string alias)
        {
            var nt = u.Target as NamedTableReference;
            if (nt == null) throw new NotSupportedException("UPDATE/DELETE target");
            string name = nt.SchemaObject.BaseIdentifier.Value;
            table = name; alias = null;
            if (u.FromClause == null)
            {
                sc = new Scope();
                sc.Srcs.Add(new Src { Alias = (nt.Alias != null ? nt.Alias.Value : name).ToLowerInvariant(), Table = name.ToLowerInvariant(), Cols = Cat(name) });
                return null;
            }
            sc = new Scope();
            qualify = true;
            string from = string.Join(", ", u.FromClause.TableReferences.Select(TableRef));
            var src = sc.Srcs.FirstOrDefault(s => s.Alias == name.ToLowerInvariant()) ?? sc.Srcs.FirstOrDefault(s => s.Table == name.ToLowerInvariant());
            if (src == null) throw new NotSupportedException("UPDATE/DELETE target not in FROM");
            table = src.Table; alias = src.Alias;
            return from;
        }

        string Update(UpdateSpecification u, TranslatedStatement r)
        {
            string table, alias;
            string from = Target(u, out table, out alias);
            var tcols = sc.Srcs.First(s => s.Table == table.ToLowerInvariant()).Cols;
            var sets = u.SetClauses.Select(s =>
            {
                var a = s as AssignmentSetClause;
                if (a == null || a.Column == null) throw new NotSupportedException("UPDATE SET form");
                string col = a.Column.MultiPartIdentifier.Identifiers.Last().Value, t;
                string ct = tcols == null ? null : tcols.Where(c => Eq(c.Name, col)).Select(c => c.Type).FirstOrDefault();
                string x = Expr(a.NewValue, out t);
                if (a.AssignmentKind != AssignmentKind.Equals)
                {
                    string cur;
                    x = Arith(Expr(a.Column, out cur), cur, x, t, a.AssignmentKind == AssignmentKind.AddEquals ? BinaryExpressionType.Add :
                        a.AssignmentKind == AssignmentKind.SubtractEquals ? BinaryExpressionType.Subtract :
                        a.AssignmentKind == AssignmentKind.MultiplyEquals ? BinaryExpressionType.Multiply : BinaryExpressionType.Divide, out t);
                }
                return Q(col) + " = " + Assign(x, t, ct, a.NewValue);
            }).ToList();
            string where = u.WhereClause == null ? null : Bool(u.WhereClause.SearchCondition);
            var sb = new StringBuilder("UPDATE ").Append(Q(table));
            if (from != null) sb.Append(" AS \"_t\"");
            sb.Append(" SET ").Append(string.Join(", ", sets));
            if (from != null) sb.Append(" FROM ").Append(from).Append(" WHERE \"_t\".ctid = ").Append(Q(alias)).Append(".ctid").Append(where != null ? " AND (" + where + ")" : "");
            else if (where != null) sb.Append(" WHERE ").Append(where);
            sb.Append(Output(u.OutputClause, r, u.Target));
            return sb.ToString();
        }

        string Delete(DeleteSpecification d, TranslatedStatement r)
        {
            string table, alias;
            string from = Target(d, out table, out alias);
            string where = d.WhereClause == null ? null : Bool(d.WhereClause.SearchCondition);
            var sb = new StringBuilder("DELETE FROM ").Append(Q(table));
            if (from != null) sb.Append(" AS \"_t\" USING ").Append(from).Append(" WHERE \"_t\".ctid = ").Append(Q(alias)).Append(".ctid").Append(where != null ? " AND (" + where + ")" : "");
            else if (where != null) sb.Append(" WHERE ").Append(where);
            sb.Append(Output(d.OutputClause, r, d.Target));
            return sb.ToString();
        }

        string IdentityInsert(SetIdentityInsertStatement si)
        {
            var cols = Cat(si.Table.BaseIdentifier.Value);
            var id = cols == null ? null : cols.FirstOrDefault(c => IsIdentity(c.Type));
            // Turning IDENTITY_INSERT ON emits a query with no rows and changes nothing, unlike in
            // SQL Server. Turning it OFF resets the column's sequence to one past the largest
            // stored value: with a maximum of 41, setval(..., 42, false) makes the next generated
            // value 42.
            if (si.IsOn || id == null) return "SELECT 1 WHERE false";
            string t = TName(si.Table), c = Q(id.Name);
            return "SELECT setval(pg_get_serial_sequence(" + Lit(t) + ", " + Lit(id.Name.ToLowerInvariant()) + "), coalesce(max(" + c + "), 0) + 1, false) FROM " + t;
        }

        // ---------- error numbers ----------

        public static int ErrorNumber(PostgresException e)
        {
            switch (e.SqlState)
            {
                case "23505": return e.ConstraintName != null && e.ConstraintName.Contains("__") ? 2601 : 2627;
                case "23503": case "23514": return 547;
                case "23502": return 515;
                case "22003": return 8115;
                case "22001": return 8152;
                case "22012": return 8134;
                case "22007": case "22008": return 241;
                case "22P02": return 245;
                case "42P01": return 208;
                case "42703": return 207;
                case "42883": return 4121;
                case "42601": return 102;
                case "42P07": case "42710": return 2714;
                case "40P01": return 1205;
                case "P0001": return 50000;
            }
            // Any state not listed above falls back to 50000, where SQL Server would report a
            // specific system error number.
            return 50000;
        }
    }
}

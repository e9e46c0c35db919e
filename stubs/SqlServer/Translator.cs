// SQL Server stand-in (TDS endpoint over PostgreSQL): placeholder translator (pass-through) until helper sqltr's Translator lands.
using System.Collections.Generic;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    public sealed class TranslatedStatement
    {
        public string Sql;
        public List<string> ParameterNames = new List<string>();
        public bool ReturnsRows;
        public List<string> ColumnNames;
        public List<string> AssignTo;
        public List<string> ColumnTypes;
    }

    public sealed class Translator
    {
        readonly ICatalog catalog;
        public Translator(ICatalog catalog) { this.catalog = catalog; }

        public TranslatedStatement Translate(TSqlStatement stmt, IVariableScope vars)
        {
            var t = new TranslatedStatement();
            t.Sql = Text(stmt, t.ParameterNames);
            t.ReturnsRows = stmt is SelectStatement;
            return t;
        }

        public static string PgType(string tsqlType) { return "text"; }
        public static object ToPgValue(object v, string tsqlType) { return v; }
        public static int ErrorNumber(Npgsql.PostgresException e) { return 50000; }

        public string TranslateExpression(ScalarExpression e, IVariableScope vars) { return Text(e, null); }
        public string TranslateBoolean(BooleanExpression e, IVariableScope vars) { return Text(e, null); }

        static string Text(TSqlFragment f, List<string> names)
        {
            var sb = new StringBuilder();
            for (int i = f.FirstTokenIndex; i <= f.LastTokenIndex; i++)
            {
                var tok = f.ScriptTokenStream[i];
                if (tok.TokenType == TSqlTokenType.Variable && names != null)
                {
                    int n = names.IndexOf(tok.Text);
                    if (n < 0) { names.Add(tok.Text); n = names.Count - 1; }
                    sb.Append('$').Append(n + 1);
                }
                else sb.Append(tok.Text);
            }
            return sb.ToString();
        }
    }
}

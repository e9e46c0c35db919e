// SQL Server stand-in (TDS endpoint over PostgreSQL): column names/types and function signatures read back from PostgreSQL.
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;

namespace SqlServerStandIn
{
    // Original-case names and T-SQL types come from the comments that translated CREATE TABLE/VIEW/FUNCTION leave
    // ("Name|type"); objects without them get PostgreSQL's names and types mapped back. One per connection.
    public sealed class TranslatorCatalog : ICatalog
    {
        readonly NpgsqlConnection conn;
        readonly Dictionary<string, IList<KeyValuePair<string, string>>> tables = new Dictionary<string, IList<KeyValuePair<string, string>>>();
        readonly Dictionary<string, IList<KeyValuePair<string, string>>> temps = new Dictionary<string, IList<KeyValuePair<string, string>>>();
        readonly Dictionary<string, string[]> functions = new Dictionary<string, string[]>();

        public TranslatorCatalog(NpgsqlConnection connection) { conn = connection; }

        static string Key(string name) { return name.ToLowerInvariant(); }

        public void Clear() { tables.Clear(); functions.Clear(); }

        // SELECT ... INTO: columns known from the query (PostgreSQL keeps no comment for them)
        public void SetColumns(string table, IList<KeyValuePair<string, string>> cols) { temps[Key(table)] = cols; tables.Remove(Key(table)); }

        public IList<KeyValuePair<string, string>> GetColumns(string table)
        {
            string k = Key(table);
            IList<KeyValuePair<string, string>> r;
            if (tables.TryGetValue(k, out r)) return r;
            var list = new List<KeyValuePair<string, string>>();
            using (var cmd = new NpgsqlCommand(@"SELECT a.attname, col_description(a.attrelid, a.attnum), format_type(a.atttypid, a.atttypmod), a.attidentity
FROM pg_attribute a WHERE a.attrelid = to_regclass(quote_ident($1)) AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum", conn))
            {
                cmd.Parameters.Add(new NpgsqlParameter { Value = k });
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        // Without a "Name|type" comment the column name comes back as PostgreSQL
                        // stored it, which is lower case for unquoted names, whereas SQL Server
                        // reports the case written in CREATE TABLE.
                        string name = rd.GetString(0), type = FromPg(rd.GetString(2));
                        if (!rd.IsDBNull(1) && rd.GetString(1).Contains("|"))
                        {
                            var p = rd.GetString(1).Split('|');
                            if (Key(p[0]) == name) { name = p[0]; if (p[1] != "") type = p[1]; }
                        }
                        if (rd.GetChar(3) != '\0' && !type.Contains(" identity")) type += " identity";
                        list.Add(new KeyValuePair<string, string>(name, type));
                    }
            }
            if (list.Count == 0) temps.TryGetValue(k, out r);
            else
            {
                IList<KeyValuePair<string, string>> known;
                if (temps.TryGetValue(k, out known) && known.Count == list.Count)
                    r = list.Select((c, i) => Key(known[i].Key) == Key(c.Key) ? new KeyValuePair<string, string>(known[i].Key, known[i].Value ?? c.Value) : c).ToList();
                else r = list;
            }
            if (r != null) tables[k] = r;
            return r;
        }

        string[] Fn(string name)
        {
            string k = Key(name);
            string[] r;
            if (functions.TryGetValue(k, out r)) return r;
            using (var cmd = new NpgsqlCommand(@"SELECT obj_description(p.oid, 'pg_proc'), format_type(p.prorettype, NULL),
  (SELECT string_agg(format_type(t, NULL), ',' ORDER BY i) FROM unnest(p.proargtypes) WITH ORDINALITY AS x(t, i))
FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE p.proname = $1 AND n.nspname = 'public' LIMIT 1", conn))
            {
                cmd.Parameters.Add(new NpgsqlParameter { Value = k });
                using (var rd = cmd.ExecuteReader())
                    if (rd.Read())
                    {
                        if (!rd.IsDBNull(0) && rd.GetString(0).Contains("|"))
                        {
                            var p = rd.GetString(0).Split('|');
                            r = new[] { p[0] }.Concat(p[1] == "" ? new string[0] : p[1].Split(',')).ToArray();
                        }
                        else r = new[] { FromPg(rd.GetString(1)) }.Concat(rd.IsDBNull(2) ? new string[0] : rd.GetString(2).Split(',').Select(FromPg)).ToArray();
                    }
            }
            functions[k] = r;
            return r;
        }

        public string GetFunctionType(string name) { var f = Fn(name); return f == null ? null : f[0]; }

        public IList<string> GetFunctionParameterTypes(string name) { var f = Fn(name); return f == null ? null : f.Skip(1).ToList(); }

        static string FromPg(string t)
        {
            string b = t.Contains("(") ? t.Substring(0, t.IndexOf('(')) : t, args = t.Contains("(") ? t.Substring(t.IndexOf('(')) : "";
            switch (b)
            {
                case "integer": return "int";
                case "bigint": return "bigint";
                // A bit or tinyint column that lacks the type comment reads back as smallint,
                // because PgType stores all three as smallint, whereas SQL Server reports bit or
                // tinyint.
                case "smallint": return "smallint";
                case "double precision": return "float";
                case "real": return "real";
                case "numeric": return "decimal" + args;
                case "timestamp without time zone": case "timestamp with time zone": return "datetime";
                case "date": return "date";
                case "time without time zone": return "time";
                case "character varying": return "nvarchar" + (args == "" ? "(max)" : args);
                case "character": return "nchar" + args;
                case "text": return "nvarchar(max)";
                case "bytea": return "varbinary(max)";
                case "boolean": return "bit";
                case "uuid": return "uniqueidentifier";
            }
            return null;
        }
    }
}

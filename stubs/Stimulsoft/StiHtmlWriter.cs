// Stand-in for the report engine's renderer: writes the title variables and the registered data as an HTML table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Stimulsoft.Report.Chart;
using Stimulsoft.Report.CodeDom;
using Stimulsoft.Report.Components;

namespace Stimulsoft.Report
{
    internal class StiHtmlWriter
    {
        private static readonly string[] TitleVariables = { "Title", "SubTitle", "ReportDate", "ReportTime" };
        private readonly StiReport _report;
        private readonly Dictionary<string, MethodInfo> _functions = new Dictionary<string, MethodInfo>();

        private StiHtmlWriter(StiReport report)
        {
            _report = report;
        }

        public static string ToHtml(StiReport report)
        {
            return new StiHtmlWriter(report).Write();
        }

        public static void Write(StiReport report, Stream stream)
        {
            var bytes = Encoding.UTF8.GetBytes(ToHtml(report));
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Unlike Stimulsoft, which lays bands out on pages, this stub writes one div: the
        /// non-empty title variables, each page's own texts, one table per data band and per chart,
        /// and, when no page holds either, every column of the registered data.
        /// </summary>
        private string Write()
        {
            var html = new StringBuilder();
            var rtl = _report.Pages.Any(p => p.RightToLeft);
            html.Append("<div class=\"stiReport\"").Append(rtl ? " dir=\"rtl\"" : "").Append(">\n");
            foreach (var name in TitleVariables)
            {
                var variable = _report.Dictionary.Variables[name];
                if (variable != null && !string.IsNullOrEmpty(variable.Value))
                    html.AppendFormat("<div class=\"{0}\">{1}</div>\n", name, Encode(variable.Value));
            }
            foreach (var page in _report.Pages)
            {
                // texts placed on the page itself (not in a band), such as an error message
                foreach (var text in page.Components.OfType<StiText>())
                    html.AppendFormat("<div class=\"{0}\">{1}</div>\n", text.Name, Encode(Expand(text.Text?.Value, null, 0)));
                foreach (var band in Descendants(page).OfType<StiDataBand>())
                    WriteDataBand(html, band);
                foreach (var chart in Descendants(page).OfType<StiChart>())
                    WriteChart(html, chart);
            }
            // a template without a data band or chart: the registered data with all its columns
            if (!_report.Pages.Any(p => Descendants(p).Any(c => c is StiDataBand || c is StiChart)))
                WriteData(html, FindData(null, null));
            html.Append("</div>\n");
            return html.ToString();
        }

        private void WriteDataBand(StringBuilder html, StiDataBand band)
        {
            var source = band.DataSourceName;
            if (!string.IsNullOrEmpty(band.BusinessObjectGuid))
                source = _report.Dictionary.BusinessObjects.Where(b => b.Guid == band.BusinessObjectGuid).Select(b => b.Name).FirstOrDefault();
            var view = FindData(source, band.Sort);
            var cells = band.Components.OfType<StiText>().ToList();
            var all = _report.GetComponents();
            html.Append("<table border=\"1\">\n<tr>");
            foreach (var cell in cells)
            {
                // Stimulsoft prints header bands where they are placed; here a data cell's column
                // header is the text named like it with headerItem in place of dataItem, so
                // dataItem3 takes headerItem3's text, else the cell's own expression.
                var header = cell.Name != null && cell.Name.StartsWith("dataItem")
                    ? all["headerItem" + cell.Name.Substring("dataItem".Length)] as StiText : null;
                html.Append("<th>").Append(Encode(header != null ? header.Text?.Value : cell.Text?.Value)).Append("</th>");
            }
            html.Append("</tr>\n");
            for (var i = 0; view != null && i < view.Count; i++)
            {
                html.Append("<tr>");
                foreach (var cell in cells)
                    html.Append("<td>").Append(Encode(Expand(cell.Text?.Value, view[i], i + 1, cell.HideZeros))).Append("</td>");
                html.Append("</tr>\n");
            }
            html.Append("</table>\n");
        }

        /// <summary>
        /// Stimulsoft draws the chart; this stub writes a table of its series columns instead,
        /// reading the data named before the first dot, so Sales.Amount reads data Sales under the
        /// header Amount.
        /// </summary>
        private void WriteChart(StringBuilder html, StiChart chart)
        {
            var columns = chart.Series.SelectMany(s => new[] { s.ArgumentDataColumn, s.ValueDataColumn, s.AutoSeriesKeyDataColumn, s.AutoSeriesTitleDataColumn })
                .Where(c => !string.IsNullOrEmpty(c)).Distinct().ToList();
            if (columns.Count == 0) return;
            var view = FindData(columns[0].Substring(0, Math.Max(0, columns[0].IndexOf('.'))), chart.Sort);
            html.Append("<table border=\"1\" class=\"chart\">\n<tr>");
            foreach (var column in columns)
                html.Append("<th>").Append(Encode(column.Substring(column.IndexOf('.') + 1))).Append("</th>");
            html.Append("</tr>\n");
            for (var i = 0; view != null && i < view.Count; i++)
            {
                html.Append("<tr>");
                foreach (var column in columns)
                    html.Append("<td>").Append(Encode(Format(Eval(column, view[i], i + 1)))).Append("</td>");
                html.Append("</tr>\n");
            }
            html.Append("</table>\n");
        }

        private void WriteData(StringBuilder html, DataView view)
        {
            if (view == null) return;
            var columns = view.Table.Columns.Cast<DataColumn>().ToList();
            html.Append("<table border=\"1\">\n<tr>");
            foreach (var column in columns)
                html.Append("<th>").Append(Encode(column.ColumnName)).Append("</th>");
            html.Append("</tr>\n");
            foreach (DataRowView row in view)
            {
                html.Append("<tr>");
                foreach (var column in columns)
                    html.Append("<td>").Append(Encode(Format(row[column.ColumnName] == DBNull.Value ? null : row[column.ColumnName]))).Append("</td>");
                html.Append("</tr>\n");
            }
            html.Append("</table>\n");
        }

        private static IEnumerable<StiComponent> Descendants(StiContainer container)
        {
            foreach (var c in container.Components)
            {
                yield return c;
                var inner = c as StiContainer;
                if (inner != null)
                    foreach (var d in Descendants(inner)) yield return d;
            }
        }

        /// <summary>The registered data whose name (with its table's name after it) matches, else the first; sorted by the direction/column pairs.</summary>
        private DataView FindData(string name, string[] sort)
        {
            StiData found = null;
            foreach (var data in _report.DataStore)
            {
                var table = AsTable(data.Data);
                var names = new[] { data.Name, (data.Name ?? "") + table.TableName, table.TableName };
                if (names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                {
                    found = data;
                    break;
                }
            }
            found = found ?? _report.DataStore.FirstOrDefault();
            if (found == null) return null;
            var view = found.Data as DataView;
            var result = view != null
                ? new DataView(view.Table, view.RowFilter, view.Sort, DataViewRowState.CurrentRows)
                : new DataView(AsTable(found.Data));
            var order = new List<string>();
            for (var i = 0; sort != null && i + 1 < sort.Length; i += 2)
            {
                var column = sort[i + 1].Substring(sort[i + 1].IndexOf('.') + 1);
                if (result.Table.Columns.Contains(column))
                    order.Add("[" + column + "] " + (sort[i].ToUpperInvariant() == "DESC" ? "DESC" : "ASC"));
            }
            if (order.Count > 0)
                result.Sort = string.Join(", ", order);
            return result;
        }

        /// <summary>A DataTable as is; a list of objects as a table of its item type's properties.</summary>
        private static DataTable AsTable(object data)
        {
            if (data is DataTable) return (DataTable)data;
            if (data is DataView) return ((DataView)data).Table;
            var table = new DataTable();
            var items = data as IEnumerable;
            if (items == null) return table;
            var type = data.GetType().IsGenericType ? data.GetType().GetGenericArguments()[0] : items.Cast<object>().FirstOrDefault()?.GetType();
            if (type == null) return table;
            var properties = TypeDescriptor.GetProperties(type);
            foreach (PropertyDescriptor p in properties)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (var item in items)
                table.Rows.Add(properties.Cast<PropertyDescriptor>().Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            return table;
        }

        /// <summary>Replaces each {expression} of the text by its value for the row.</summary>
        private string Expand(string text, DataRowView row, int line, bool hideZeros = false)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            var sb = new StringBuilder();
            var i = 0;
            while (i < text.Length)
            {
                var open = text.IndexOf('{', i);
                var close = open < 0 ? -1 : text.IndexOf('}', open);
                if (close < 0)
                {
                    sb.Append(text, i, text.Length - i);
                    break;
                }
                sb.Append(text, i, open - i);
                var value = Eval(text.Substring(open + 1, close - open - 1), row, line);
                if (!(hideZeros && IsZero(value)))
                    sb.Append(Format(value));
                i = close + 1;
            }
            return sb.ToString();
        }

        /// <summary>Line, a variable, Source.Column, or Function(arguments) found in the referenced assemblies.</summary>
        private object Eval(string expression, DataRowView row, int line)
        {
            // Stimulsoft compiles each expression as C# code; this stub only reads
            // Name(arguments), Line, a variable's text and Source.Column, and any other text, such
            // as 1 + 2, comes back unchanged. A function is the first public static method with
            // that name and argument count in the referenced assemblies outside the global
            // assembly cache.
            expression = expression.Trim();
            var paren = expression.IndexOf('(');
            if (paren > 0 && expression.EndsWith(")"))
            {
                var args = SplitArguments(expression.Substring(paren + 1, expression.Length - paren - 2))
                    .Select(a => Eval(a, row, line)).ToArray();
                return Call(expression.Substring(0, paren).Trim(), args);
            }
            if (expression == "Line") return line;
            var variable = _report.Dictionary.Variables[expression];
            if (variable != null) return variable.Value;
            var dot = expression.IndexOf('.');
            if (dot > 0)
            {
                if (row == null) return null;
                var name = expression.Substring(dot + 1);
                foreach (DataColumn column in row.Row.Table.Columns)
                    if (column.ColumnName == name || StiCodeDomSerializator.ReplaceSymbols(column.ColumnName) == name)
                        return row[column.ColumnName] == DBNull.Value ? null : row[column.ColumnName];
                return null;
            }
            return expression;
        }

        private static IEnumerable<string> SplitArguments(string text)
        {
            var depth = 0;
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (text[i] == ',' && depth == 0)
                {
                    yield return text.Substring(start, i - start);
                    start = i + 1;
                }
            }
            if (text.Trim().Length > 0) yield return text.Substring(start);
        }

        private object Call(string name, object[] args)
        {
            var key = name + "/" + args.Length;
            MethodInfo method;
            if (!_functions.TryGetValue(key, out method))
            {
                method = ReferencedAssemblies().SelectMany(a => a.GetExportedTypes())
                    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                _functions[key] = method;
            }
            if (method == null) return null;
            var parameters = method.GetParameters();
            var values = new object[args.Length];
            for (var i = 0; i < args.Length; i++)
            {
                var type = parameters[i].ParameterType;
                values[i] = args[i] == null || type.IsInstanceOfType(args[i])
                    ? args[i]
                    : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
            }
            return method.Invoke(null, values);
        }

        /// <summary>The report's referenced assemblies that are not framework assemblies.</summary>
        private IEnumerable<Assembly> ReferencedAssemblies()
        {
            foreach (var reference in _report.ReferencedAssemblies)
            {
                var name = reference.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? reference.Substring(0, reference.Length - 4) : reference;
                var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
                if (assembly == null)
                {
                    try { assembly = Assembly.Load(name); }
                    catch (IOException) { }
                }
                if (assembly != null && !assembly.GlobalAssemblyCache)
                    yield return assembly;
            }
        }

        private static bool IsZero(object value)
        {
            var code = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
            return code >= TypeCode.SByte && code <= TypeCode.Decimal &&
                   Convert.ToDecimal(value, CultureInfo.InvariantCulture) == 0;
        }

        private static string Format(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private static string Encode(string text)
        {
            return (text ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;")
                .Replace("\r\n", "<br/>").Replace("\n", "<br/>");
        }
    }
}

// Stand-in for the report engine's code-dom helper and engine version setting.
using System.Text;

namespace Stimulsoft.Report.CodeDom
{
    public static class StiCodeDomSerializator
    {
        /// <summary>Turns a column name into an identifier usable in an expression: other characters become '_'.</summary>
        public static string ReplaceSymbols(string name)
        {
            var sb = new StringBuilder(name.Length + 1);
            if (name.Length > 0 && char.IsDigit(name[0]))
                sb.Append('_');
            foreach (var c in name)
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            return sb.ToString();
        }
    }
}

namespace Stimulsoft.Report.Engine
{
    public enum StiEngineVersion { EngineV1, EngineV2 }
}

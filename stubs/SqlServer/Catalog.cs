// SQL Server stand-in (TDS endpoint over PostgreSQL): what the translator may ask about the database and the batch.
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>Objects of the current database as T-SQL sees them (names case-insensitive).</summary>
    public interface ICatalog
    {
        /// <summary>Columns of a table or view ("#t" for temp tables) in PostgreSQL attribute order:
        /// Key = original-case name, Value = T-SQL type; null when the relation is unknown.</summary>
        IList<KeyValuePair<string, string>> GetColumns(string table);
        /// <summary>T-SQL return type of a scalar function, null if unknown.</summary>
        string GetFunctionType(string name);
    }

    /// <summary>Variables declared in the running batch or procedure.</summary>
    public interface IVariableScope
    {
        /// <summary>"@x" -> declared T-SQL type text, null if undeclared.</summary>
        string GetVariableType(string name);
    }
}

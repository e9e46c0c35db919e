// SQL Server stand-in (TDS endpoint over PostgreSQL): what the translator may ask about the database and the batch.
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>Objects of the current database as T-SQL sees them (names case-insensitive).</summary>
    public interface ICatalog
    {
        /// <summary>Column names of a table or view in the case they were created with; null when unknown.</summary>
        IList<string> TableColumns(string table);
        /// <summary>Records a table's columns (CREATE TABLE / ALTER TABLE ADD / CREATE VIEW); kept in the database.</summary>
        void SetTableColumns(string table, IList<string> columns);
        /// <summary>The column's name in its original case from any known table; null when unknown.</summary>
        string ColumnCase(string column);
        bool ProcedureExists(string name);
        bool FunctionExists(string name);
    }

    /// <summary>Variables declared in the running batch or procedure.</summary>
    public interface IVariableScope
    {
        /// <summary>T-SQL type text of a declared variable (e.g. "int", "nvarchar(50)"), name with its @; null if not declared.</summary>
        string TypeOf(string name);
    }
}

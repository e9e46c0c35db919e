// Stand-in for the report engine's dictionary: variables, business objects and their columns.
using System.Collections.Generic;
using System.Linq;
using Stimulsoft.Report.Components;

namespace Stimulsoft.Report.Dictionary
{
    /// <summary>A named report variable; its Value is the expression text the report shows for it.</summary>
    public class StiVariable : StiExpression
    {
        public StiVariable(string name, string value) : base(value)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    public class StiVariablesCollection : List<StiVariable>
    {
        /// <summary>The variable of that name, or null.</summary>
        public StiVariable this[string name]
        {
            get { return this.FirstOrDefault(v => v.Name == name); }
        }

        public void Add(string name, string value)
        {
            Add(new StiVariable(name, value));
        }
    }

    public class StiDataColumn
    {
        public StiDataColumn(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    public class StiBusinessObject
    {
        public StiBusinessObject(string category, string name, string alias, string guid)
        {
            Category = category;
            Name = name;
            Alias = alias;
            Guid = guid;
            Columns = new List<StiDataColumn>();
        }

        public string Category { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Guid { get; set; }
        public List<StiDataColumn> Columns { get; private set; }
    }

    public class StiDictionary
    {
        public StiDictionary()
        {
            Variables = new StiVariablesCollection();
            BusinessObjects = new List<StiBusinessObject>();
        }

        public StiVariablesCollection Variables { get; private set; }
        public List<StiBusinessObject> BusinessObjects { get; private set; }

        /// <summary>The stand-in resolves data sources from the report's data store when the report is written.</summary>
        public void Synchronize()
        {
        }

        public void SynchronizeBusinessObjects()
        {
        }
    }
}

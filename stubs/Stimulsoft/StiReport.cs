// Stand-in for the report engine's report: template and style loading, data registration, styles; rendering is not rebuilt.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Engine;

namespace Stimulsoft.Report
{
    public enum StiReportLanguageType { CSharp, VB }

    public enum StiReportUnitType { Centimeters, Inches }

    public interface IStiGlobalizationManager
    {
        string GetString(string name);
        object GetObject(string name);
    }

    public interface IStiGlobalizationManagerList
    {
        string[] GetTextGlobalizedNames();
        string[] GetImageGlobalizedNames();
    }

    public class StiPagesCollection : List<StiPage>
    {
        public List<StiPage> Items
        {
            get { return this; }
        }
    }

    /// <summary>Data registered with the report under a name: a DataTable, a DataView or a list of objects.</summary>
    public class StiData
    {
        public StiData(string name, object data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; private set; }
        public object Data { get; private set; }
    }

    public class StiStyle
    {
        public string Name { get; set; }
        public StiBrush Brush { get; set; }
    }

    public class StiStylesCollection : List<StiStyle>
    {
        /// <summary>Reads the Style elements (Name, optional Brush colour) of a style or template file.</summary>
        public void Load(string path)
        {
            Read(XDocument.Load(path).Root);
        }

        internal void Read(XElement root)
        {
            foreach (var element in root.Descendants("Style"))
            {
                var brush = (string)element.Attribute("Brush");
                Add(new StiStyle
                {
                    Name = (string)element.Attribute("Name"),
                    Brush = brush == null ? null : new StiSolidBrush(ColorTranslator.FromHtml(brush))
                });
            }
        }
    }

    public class StiReport
    {
        public StiReport()
        {
            Dictionary = new StiDictionary();
            Pages = new StiPagesCollection();
            RenderedPages = new StiPagesCollection();
            DataStore = new List<StiData>();
            Styles = new StiStylesCollection();
            ReferencedAssemblies = new string[0];
        }

        public StiReportLanguageType ScriptLanguage { get; set; }
        public StiEngineVersion EngineVersion { get; set; }
        public bool AutoLocalizeReportOnRun { get; set; }
        public string ReportGuid { get; set; }
        public string ReportName { get; set; }
        public string ReportAlias { get; set; }
        public StiReportUnitType ReportUnit { get; set; }
        public int GroupLine { get; set; }
        public string[] ReferencedAssemblies { get; set; }
        public StiDictionary Dictionary { get; private set; }
        public StiPagesCollection Pages { get; private set; }
        public StiPagesCollection RenderedPages { get; private set; }
        public List<StiData> DataStore { get; private set; }
        public StiStylesCollection Styles { get; private set; }

        /// <summary>
        /// Reads a template: ReferencedAssemblies/value, Variables/Variable (Name, Value), Style elements and
        /// Page elements holding PageHeaderBand, Panel, Text (its content is the expression) and Image elements.
        /// </summary>
        public void Load(string path)
        {
            var root = XDocument.Load(path).Root;
            ReportName = (string)root.Attribute("ReportName") ?? ReportName;
            ReferencedAssemblies = root.Elements("ReferencedAssemblies").Elements("value").Select(e => e.Value).ToArray();
            Dictionary.Variables.Clear();
            foreach (var v in root.Elements("Variables").Elements("Variable"))
                Dictionary.Variables.Add((string)v.Attribute("Name"), (string)v.Attribute("Value") ?? "");
            Styles.Clear();
            Styles.Read(root);
            Pages.Clear();
            foreach (var element in root.Elements("Page"))
            {
                var page = (StiPage)ReadComponent(element, null, null);
                page.Orientation = (string)element.Attribute("Orientation") == "Landscape"
                    ? StiPageOrientation.Landscape : StiPageOrientation.Portrait;
                Pages.Add(page);
            }
        }

        private static StiComponent ReadComponent(XElement element, StiPage page, StiContainer parent)
        {
            StiComponent component;
            switch (element.Name.LocalName)
            {
                case "Page": component = new StiPage(); break;
                case "PageHeaderBand": component = new StiPageHeaderBand(); break;
                case "Panel": component = new StiPanel(); break;
                case "Text": component = new StiText { Text = element.Value }; break;
                case "Image": component = new StiImage(); break;
                // Any element of another kind is dropped here, together with everything inside it.
                // The library's loader reads every component type it defines.
                default: return null;
            }
            component.Name = (string)element.Attribute("Name");
            component.Height = (double?)element.Attribute("Height") ?? 0;
            component.Page = page ?? component as StiPage;
            component.Parent = parent;
            var container = component as StiContainer;
            if (container != null)
                foreach (var child in element.Elements())
                {
                    var c = ReadComponent(child, component.Page, container);
                    if (c != null) container.Components.Add(c);
                }
            return component;
        }

        public void RegData(object data)
        {
            RegData(null, data);
        }

        /// <summary>A DataTable or DataView is registered under name + its table name.</summary>
        public void RegData(string name, object data)
        {
            DataStore.Add(new StiData(name, data));
        }

        public void RegBusinessObject(string name, object data)
        {
            DataStore.Add(new StiData(name, data));
        }

        /// <summary>Every component of every page, at every depth.</summary>
        public StiComponentsCollection GetComponents()
        {
            var all = new StiComponentsCollection();
            var stack = new Stack<StiComponent>(Enumerable.Reverse(Pages));
            while (stack.Count > 0)
            {
                var component = stack.Pop();
                all.Add(component);
                var container = component as StiContainer;
                if (container != null)
                    foreach (var c in Enumerable.Reverse(container.Components)) stack.Push(c);
            }
            return all;
        }

        public StiComponent GetComponentByName(string name)
        {
            return GetComponents()[name];
        }

        /// <summary>Gives each component whose ComponentStyle names a loaded style that style's brush.</summary>
        public void ApplyStyles()
        {
            foreach (var component in GetComponents())
            {
                // This stub copies only the brush. The library's style also gives components its
                // font, border and text brush.
                var style = Styles.FirstOrDefault(s => s.Name == component.ComponentStyle);
                if (style != null && style.Brush != null)
                    component.Brush = style.Brush;
            }
        }

        /// <summary>Nothing is compiled: expressions are evaluated when the report is written.</summary>
        public void Compile()
        {
        }

        /// <summary>Rendering is not rebuilt: the rendered pages are the report's pages as the code built them.</summary>
        public void Render(bool showProgress)
        {
            RenderedPages.Clear();
            RenderedPages.AddRange(Pages);
        }

        public object Clone()
        {
            var copy = (StiReport)MemberwiseClone();
            copy.DataStore = new List<StiData>(DataStore);
            copy.RenderedPages = new StiPagesCollection();
            return copy;
        }
    }
}

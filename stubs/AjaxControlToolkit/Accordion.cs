// AjaxControlToolkit replacement: Accordion and AccordionPane (panes with a header and a foldable content).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// A list of panes of which one (SelectedIndex, counted over the visible panes) is open; a click on a
    /// header opens its pane in the browser and closes the others.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class Accordion : WebControl
    {
        private AccordionPaneCollection _panes;

        public Accordion() : base(HtmlTextWriterTag.Div)
        {
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AccordionPaneCollection Panes
        {
            get { return _panes ?? (_panes = new AccordionPaneCollection(this)); }
        }

        public int SelectedIndex
        {
            get { return (int?)ViewState["SelectedIndex"] ?? 0; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public string HeaderCssClass { get; set; }

        public string HeaderSelectedCssClass { get; set; }

        public string ContentCssClass { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var visible = Panes.Where(p => p.Visible).ToList();
            for (int i = 0; i < visible.Count; i++)
                visible[i].RenderPane(writer, i == SelectedIndex, ClientID);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute("data-accordion", "1");
        }
    }

    /// <summary>Panes of an Accordion; each added pane becomes a child control of the accordion.</summary>
    public class AccordionPaneCollection : Collection<AccordionPane>
    {
        private readonly Accordion _owner;

        public AccordionPaneCollection(Accordion owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, AccordionPane item)
        {
            base.InsertItem(index, item);
            _owner.Controls.Add(item);
        }
    }

    /// <summary>Holds the instantiated Header or Content template of a pane.</summary>
    public class AccordionContentPanel : WebControl, INamingContainer
    {
        public AccordionContentPanel() : base(HtmlTextWriterTag.Div)
        {
        }
    }

    /// <summary>One pane: Header and Content templates, instantiated once so their controls are page fields.</summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class AccordionPane : WebControl
    {
        private readonly AccordionContentPanel _header = new AccordionContentPanel();
        private readonly AccordionContentPanel _content = new AccordionContentPanel();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(AccordionContentPanel))]
        [TemplateInstance(TemplateInstance.Single)]
        [Browsable(false)]
        public ITemplate Header { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(AccordionContentPanel))]
        [TemplateInstance(TemplateInstance.Single)]
        [Browsable(false)]
        public ITemplate Content { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            if (Header != null)
                Header.InstantiateIn(_header);
            if (Content != null)
                Content.InstantiateIn(_content);
            Controls.Add(_header);
            Controls.Add(_content);
        }

        internal void RenderPane(HtmlTextWriter writer, bool open, string accordionId)
        {
            EnsureChildControls();
            var owner = Parent as Accordion;
            string headerClass = owner == null ? null : (open && !string.IsNullOrEmpty(owner.HeaderSelectedCssClass) ? owner.HeaderSelectedCssClass : owner.HeaderCssClass);
            if (!string.IsNullOrEmpty(headerClass))
                _header.CssClass = headerClass;
            if (owner != null && !string.IsNullOrEmpty(owner.ContentCssClass))
                _content.CssClass = owner.ContentCssClass;
            _header.Style["cursor"] = "pointer";
            // A click only toggles display in the browser. The clicked pane can be closed, header
            // classes stay as rendered, and SelectedIndex is not posted back. The toolkit
            // Accordion by default keeps one pane open, switches the selected header class and
            // keeps the new index across postbacks.
            _header.Attributes["onclick"] = "var a=document.getElementById('" + accordionId + "'),c=this.nextElementSibling;"
                + "for(var p=a.firstElementChild;p;p=p.nextElementSibling){var x=p.children[1];if(x&&x!=c)x.style.display='none';}"
                + "c.style.display=(c.style.display=='none'?'block':'none');";
            _content.Style["display"] = open ? "block" : "none";
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (!string.IsNullOrEmpty(CssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            _header.RenderControl(writer);
            _content.RenderControl(writer);
            writer.RenderEndTag();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Drawn by the owning Accordion (RenderPane), which knows which pane is open.
            if (!(Parent is Accordion))
                RenderPane(writer, true, ClientID);
        }
    }
}

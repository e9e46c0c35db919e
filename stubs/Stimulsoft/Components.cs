// Stand-in for the report engine's components: pages, panels, bands, text and image components, expressions and conditions.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Stimulsoft.Base.Drawing;

namespace Stimulsoft.Report.Components
{
    public enum StiDockStyle { None, Left, Right, Top, Bottom, Fill }

    public enum StiPrintOnType { AllPages, OnlyFirstPage }

    public enum StiGroupSortDirection { None, Ascending, Descending }

    public enum StiSystemTextType { None, DataColumn }

    public enum StiFilterItem { Value, Expression }

    public enum StiPageOrientation { Portrait, Landscape }

    public class StiMargins
    {
        public StiMargins()
        {
        }

        public StiMargins(double left, double right, double top, double bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
    }

    /// <summary>An expression text: literal text with {expression} parts, evaluated when the report is written.</summary>
    public class StiExpression
    {
        public StiExpression()
        {
        }

        public StiExpression(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public static implicit operator StiExpression(string value)
        {
            return new StiExpression(value);
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public class StiGroupConditionExpression : StiExpression
    {
        public StiGroupConditionExpression(string value) : base(value)
        {
        }
    }

    public class StiCondition
    {
        public StiExpression Expression { get; set; }
        public StiFilterItem Item { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class StiConditionsCollection : List<StiCondition>
    {
    }

    /// <summary>
    /// Empty in this stub; Stimulsoft's interaction holds settings such as sorting and drill-down.
    /// </summary>
    public class StiInteraction
    {
    }

    public abstract class StiComponent
    {
        public string Name { get; set; }
        public RectangleD ClientRectangle { get; set; }

        public double Width
        {
            get { return ClientRectangle.Width; }
            set { var r = ClientRectangle; r.Width = value; ClientRectangle = r; }
        }

        public double Height
        {
            get { return ClientRectangle.Height; }
            set { var r = ClientRectangle; r.Height = value; ClientRectangle = r; }
        }

        public StiDockStyle DockStyle { get; set; }
        public StiBrush Brush { get; set; }
        public StiBorder Border { get; set; }
        public string ComponentStyle { get; set; }
        public string Guid { get; set; }
        public StiInteraction Interaction { get; set; }
        public StiPage Page { get; set; }
        public StiContainer Parent { get; set; }
        public StiPrintOnType PrintOn { get; set; }
        public bool GrowToHeight { get; set; }

        public object Clone()
        {
            return Clone(false);
        }

        /// <summary>A copy of the component; with cloneComponents a container copies its children too.</summary>
        public virtual object Clone(bool cloneComponents)
        {
            return MemberwiseClone();
        }
    }

    public class StiComponentsCollection : List<StiComponent>
    {
        /// <summary>The first component of that name, or null.</summary>
        public StiComponent this[string name]
        {
            get { return this.FirstOrDefault(c => c.Name == name); }
        }
    }

    public class StiContainer : StiComponent
    {
        public StiContainer()
        {
            Components = new StiComponentsCollection();
        }

        public StiComponentsCollection Components { get; private set; }

        /// <summary>The number of components inside, at every depth.</summary>
        public int GetComponentsCount()
        {
            return Components.Sum(c => 1 + ((c as StiContainer)?.GetComponentsCount() ?? 0));
        }

        public override object Clone(bool cloneComponents)
        {
            var copy = (StiContainer)base.Clone(cloneComponents);
            copy.Components = new StiComponentsCollection();
            if (cloneComponents)
                copy.Components.AddRange(Components.Select(c => (StiComponent)c.Clone(true)));
            else
                copy.Components.AddRange(Components);
            return copy;
        }
    }

    public class StiPage : StiContainer
    {
        public StiPage()
        {
            Margins = new StiMargins();
            PaperSize = PaperKind.A4;
        }

        public PaperKind PaperSize { get; set; }
        public bool CanBreak { get; set; }
        public StiMargins Margins { get; set; }
        public bool RightToLeft { get; set; }
        public StiPageOrientation Orientation { get; set; }
        public string ExcelSheetValue { get; set; }

        /// <summary>Printable width in centimetres: the A4 width for the orientation less the side margins.</summary>
        public new double Width
        {
            // This stub uses fixed A4 sizes in centimetres and ignores PaperSize, unlike
            // Stimulsoft, where the paper size sets the page size; landscape with 1 cm side
            // margins gives 29.7 - 1 - 1 = 27.7. Being a new property, it applies only where the
            // page is typed as StiPage; through StiComponent, Width still reads the
            // ClientRectangle.
            get { return (Orientation == StiPageOrientation.Landscape ? 29.7 : 21.0) - Margins.Left - Margins.Right; }
        }
    }

    public class StiPanel : StiContainer
    {
        public StiPanel()
        {
        }

        public StiPanel(RectangleD rect)
        {
            ClientRectangle = rect;
        }
    }

    public abstract class StiBand : StiContainer
    {
    }

    public class StiPageHeaderBand : StiBand
    {
    }

    public class StiHeaderBand : StiBand
    {
        public bool PrintOnAllPages { get; set; } = true;
    }

    public class StiFooterBand : StiBand
    {
    }

    public class StiDataBand : StiBand
    {
        public string DataSourceName { get; set; }
        public string BusinessObjectGuid { get; set; }

        /// <summary>Pairs of direction and column, e.g. {"ASC", "Emp_No"}.</summary>
        public string[] Sort { get; set; } = new string[0];

        public string EvenStyle { get; set; }
        public string OddStyle { get; set; }
    }

    public class StiGroupHeaderBand : StiBand
    {
        public StiGroupConditionExpression Condition { get; set; }
        public bool NewPageBefore { get; set; }
        public StiGroupSortDirection SortDirection { get; set; }
        public bool PrintOnAllPages { get; set; } = true;
    }

    public class StiGroupFooterBand : StiBand
    {
        public StiGroupFooterBand()
        {
        }

        public StiGroupFooterBand(RectangleD rect)
        {
            ClientRectangle = rect;
        }
    }

    public class StiText : StiComponent
    {
        public StiText()
        {
            Text = new StiExpression();
            Margins = new StiMargins();
        }

        public StiExpression Text { get; set; }
        public StiVertAlignment VertAlignment { get; set; }
        public StiTextHorAlignment HorAlignment { get; set; }
        public Font Font { get; set; }
        public bool AutoWidth { get; set; }
        public StiTextOptions TextOptions { get; set; }
        public bool WordWrap { get; set; }
        public StiSystemTextType Type { get; set; }

        /// <summary>A value of zero is written as an empty cell.</summary>
        public bool HideZeros { get; set; }

        public bool ShrinkFontToFit { get; set; }
        public StiConditionsCollection Conditions { get; set; }
        public StiMargins Margins { get; set; }
        public StiBrush TextBrush { get; set; }

        public override object Clone(bool cloneComponents)
        {
            var copy = (StiText)base.Clone(cloneComponents);
            copy.Text = new StiExpression(Text?.Value);
            copy.Margins = new StiMargins(Margins.Left, Margins.Right, Margins.Top, Margins.Bottom);
            return copy;
        }
    }

    public class StiImage : StiComponent
    {
        public Image Image { get; set; }
    }
}

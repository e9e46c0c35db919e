// Stand-in for the report engine's charts: chart component, legend, area, series and series labels.
using System.Collections.Generic;
using System.Drawing;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report.Components;

namespace Stimulsoft.Report.Chart
{
    public enum StiLegendDirection { LeftToRight, TopToBottom }

    public enum StiLegendVertAlignment { Top, TopOutside, Bottom }

    public enum StiSeriesLabelsValueType { Value, Argument }

    public class StiTitleExpression : StiExpression
    {
        public StiTitleExpression(string value) : base(value)
        {
        }
    }

    public class StiChart : StiComponent
    {
        /// <summary>
        /// This stub's constructor sets only Series (an empty collection) and Sort (an empty
        /// array), so Legend, Area and SeriesLabels stay null until code assigns them, unlike the
        /// library's chart constructor, which gives each of them a default object.
        /// </summary>
        public StiChart()
        {
            Series = new StiSeriesCollection();
            Sort = new string[0];
        }

        public bool AllowApplyStyle { get; set; }
        public string[] Sort { get; set; }
        public string CustomStyleName { get; set; }
        public StiSeriesCollection Series { get; private set; }
        public StiComponent MasterComponent { get; set; }
        public StiLegend Legend { get; set; }
        public bool IsAnimation { get; set; }
        public StiArea Area { get; set; }
        public StiSeriesLabels SeriesLabels { get; set; }
    }

    public class StiLegend
    {
        public StiChart Chart { get; set; }
        public Size MarkerSize { get; set; }
        public Font Font { get; set; }
        public Font TitleFont { get; set; }
        public StiLegendDirection Direction { get; set; }
        public int Columns { get; set; }
        public int HorSpacing { get; set; }
        public int VertSpacing { get; set; }
        public bool ShowShadow { get; set; }
        public StiLegendVertAlignment VertAlignment { get; set; }
    }

    public abstract class StiArea
    {
        public StiChart Chart { get; set; }
    }

    public class StiPieArea : StiArea
    {
    }

    public interface IStiSeries
    {
        /// <summary>"Table.Column" of the argument.</summary>
        string ArgumentDataColumn { get; set; }

        /// <summary>"Table.Column" of the value.</summary>
        string ValueDataColumn { get; set; }

        string AutoSeriesKeyDataColumn { get; set; }
        string AutoSeriesTitleDataColumn { get; set; }
    }

    public class StiSeriesCollection : List<IStiSeries>
    {
    }

    public abstract class StiSeries : IStiSeries
    {
        public string ArgumentDataColumn { get; set; }
        public string ValueDataColumn { get; set; }
        public string AutoSeriesKeyDataColumn { get; set; }
        public string AutoSeriesTitleDataColumn { get; set; }
        public string TitleValue { get; set; }
        public bool ShowZeros { get; set; }
        public StiChart Chart { get; set; }
        public StiTitleExpression Title { get; set; }
        public StiSeriesLabels SeriesLabels { get; set; }
        public string DrillDownPageGuid { get; set; }
    }

    public class StiClusteredColumnSeries : StiSeries
    {
    }

    public class StiPieSeries : StiSeries
    {
    }

    public abstract class StiSeriesLabels
    {
        public StiChart Chart { get; set; }
        public StiBrush Brush { get; set; }
        public Font Font { get; set; }
        public string ValueTypeSeparator { get; set; }
    }

    public class StiCenterAxisLabels : StiSeriesLabels
    {
        public Color BorderColor { get; set; }
        public Color LabelColor { get; set; }
        public Size MarkerSize { get; set; }
        public double Width { get; set; }
    }

    public class StiOutsidePieLabels : StiSeriesLabels
    {
        public StiSeriesLabelsValueType LegendValueType { get; set; }
        public StiSeriesLabelsValueType ValueType { get; set; }
    }
}

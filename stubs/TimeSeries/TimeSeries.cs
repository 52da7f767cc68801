// Stand-in for the time-series chart library (LANNOLOR.Chart.TimeSeries): the series data and
// styles, and a chart view that holds one line per series on the chart control stand-in (TChart.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TOC.GUI;
using LANNOLOR.Chart.TOC.Interface;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using Steema.TeeChart;
using Steema.TeeChart.Styles;

namespace LANNOLOR.Chart.TimeSeries
{
    public class TimeSeriesData
    {
        public double[] XValues { get; set; }
        public double[] YValues { get; set; }
        /// <summary>Y values equal to it are missing points.</summary>
        public double NullValue { get; set; }
        /// <summary>When set, the X values are OLE Automation dates.</summary>
        public bool XisTime { get; set; }
        public string XUnit { get; set; }
        public string FilePath { get; set; }
        public string Group { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public int Index { get; set; }
        public DataValueType TsType { get; set; }
        public TimeValueType TsType1D { get; set; }
    }

    public class TimeSeriesStyle : IStyleAppearance
    {
        public string Name { get; set; }
        public string TitleText { get; set; }
        public string Target { get; set; }
        public int TargetIndex { get; set; }
        /// <summary>The position of the style's line among the chart's lines.</summary>
        public int DrawingIndex { get; set; }

        string IStyleAppearance.Title
        {
            get { return TitleText; }
            set { TitleText = value; }
        }

        public void Assign(IStyleAppearance other)
        {
            Name = other.Name;
            TitleText = other.Title;
            DrawingIndex = other.DrawingIndex;
        }
    }

    public static class StyleAppearanceExtensions
    {
        public static TimeSeriesStyle AsTimeSeriesStyle(this IStyleAppearance appearance)
        {
            var style = new TimeSeriesStyle();
            style.Assign(appearance);
            return style;
        }
    }

    public class TimeSeriesStyleCollection : Collection<TimeSeriesStyle>
    {
    }

    public class TimeSeriesXAxis
    {
        public DateTime IntervalFrom { get; set; }
        public DateTime IntervalTo { get; set; }
    }

    public class ChartStyle
    {
    }

    public class TimeSeriesChartStyle : ChartStyle
    {
        public TimeSeriesChartStyle()
        {
            TimeSeriesStyleCollection = new TimeSeriesStyleCollection();
            TimeSeriesXAxis = new TimeSeriesXAxis();
        }

        /// <summary>The table of contents that lists the chart's items.</summary>
        public TableOfContent TableOfContent { get; set; }
        public TimeSeriesStyleCollection TimeSeriesStyleCollection { get; private set; }
        public TimeSeriesXAxis TimeSeriesXAxis { get; private set; }

        public IDictionary<string, object> AsPropertyDictionary()
        {
            return new Dictionary<string, object>
            {
                { "IntervalFrom", TimeSeriesXAxis.IntervalFrom },
                { "IntervalTo", TimeSeriesXAxis.IntervalTo },
                { "TimeSeriesStyles", TimeSeriesStyleCollection.Select(s => s.Name).ToArray() },
            };
        }
    }

    public class TimeSeriesLine : Line
    {
        public TimeSeriesStyle Style { get; set; }
    }

    /// <summary>
    /// The axis ranges of a chart, min then max of each axis: bottom [0, 1], top [2, 3],
    /// left [4, 5], right [6, 7].
    /// </summary>
    public class DataMinMaxSnapshot
    {
        public DataMinMaxSnapshot(double[] axesMinMax)
        {
            AxesMinMax = axesMinMax;
        }

        public double[] AxesMinMax { get; private set; }
    }

    public class ChartTimeSeries
    {
        private readonly TimeSeriesChartView _view;

        public ChartTimeSeries(TimeSeriesChartView view)
        {
            _view = view;
            TsChart = new TChart { Dock = DockStyle.Fill };
            TimeSeriesChartStyle = new TimeSeriesChartStyle();
        }

        public TChart TsChart { get; private set; }
        public TimeSeriesChartStyle TimeSeriesChartStyle { get; private set; }

        public ChartStyle ChartStyle
        {
            get { return TimeSeriesChartStyle; }
        }

        /// <summary>When set, SynchronizeOtherChartBottomAxis of a neighbour chart reaches this one.</summary>
        public bool DoesSynchronizeNeighbor { get; set; }

        /// <summary>
        /// Adds a line for the data, or replaces the points and style of its line when the data is
        /// plotted already. Points whose Y is the data's NullValue are left out.
        /// </summary>
        public void PlotTimeSeries(TimeSeriesData data, TimeSeriesStyle style)
        {
            var line = FindLine(data);
            if (line == null)
            {
                line = new TimeSeriesLine { Tag = data };
                TsChart.Series.Add(line);
            }
            else
                TimeSeriesChartStyle.TimeSeriesStyleCollection.Remove(line.Style);
            line.Style = style ?? new TimeSeriesStyle { Name = data.Name, TitleText = data.Name };
            line.Title = string.IsNullOrEmpty(line.Style.TitleText) ? line.Style.Name : line.Style.TitleText;
            TimeSeriesChartStyle.TimeSeriesStyleCollection.Add(line.Style);
            line.Clear();
            for (int i = 0; i < Math.Min(data.XValues.Length, data.YValues.Length); i++)
                if (data.YValues[i] != data.NullValue)
                    line.Add(data.XValues[i], data.YValues[i]);
            Refresh();
        }

        public void RemoveTimeSeries(TimeSeriesData data)
        {
            var line = FindLine(data);
            if (line == null)
                return;
            TsChart.Series.Remove(line);
            TimeSeriesChartStyle.TimeSeriesStyleCollection.Remove(line.Style);
            Refresh();
        }

        /// <summary>The style of the data's line, or null when it is not plotted.</summary>
        public TimeSeriesStyle GetTimeSeriesStyle(TimeSeriesData data)
        {
            var line = FindLine(data);
            return line == null ? null : line.Style;
        }

        public void Clear()
        {
            TsChart.Series.Clear();
            TimeSeriesChartStyle.TimeSeriesStyleCollection.Clear();
            Refresh();
        }

        /// <summary>The ranges of the plotted points; the top and right axes follow the bottom and left ones.</summary>
        public DataMinMaxSnapshot GetDataMinMaxSnapshot()
        {
            var xs = TsChart.Series.SelectMany(s => s.XValues).ToList();
            var ys = TsChart.Series.SelectMany(s => s.YValues).ToList();
            double xMin = xs.Count > 0 ? xs.Min() : double.NaN, xMax = xs.Count > 0 ? xs.Max() : double.NaN;
            double yMin = ys.Count > 0 ? ys.Min() : double.NaN, yMax = ys.Count > 0 ? ys.Max() : double.NaN;
            return new DataMinMaxSnapshot(new[] { xMin, xMax, xMin, xMax, yMin, yMax, yMin, yMax });
        }

        /// <summary>Sets the axis ranges from the snapshot, and redraws when refresh is set.</summary>
        public void ResumeSnapShot(DataMinMaxSnapshot snapshot, bool refresh)
        {
            var m = snapshot.AxesMinMax;
            TsChart.Axes.Bottom.SetMinMax(m[0], m[1]);
            TsChart.Axes.Top.SetMinMax(m[2], m[3]);
            TsChart.Axes.Left.SetMinMax(m[4], m[5]);
            TsChart.Axes.Right.SetMinMax(m[6], m[7]);
            if (refresh)
                TsChart.Invalidate();
        }

        /// <summary>Gives this chart's bottom-axis range to the other charts of the same parent that synchronize.</summary>
        public void SynchronizeOtherChartBottomAxis()
        {
            if (_view.Parent == null)
                return;
            var bottom = TsChart.Axes.Bottom;
            foreach (var other in _view.Parent.Controls.OfType<TimeSeriesChartView>().Where(v => v != _view && v.ChartTimeSeries.DoesSynchronizeNeighbor))
            {
                other.ChartTimeSeries.TsChart.Axes.Bottom.SetMinMax(bottom.Minimum, bottom.Maximum);
                other.ChartTimeSeries.TsChart.Invalidate();
            }
        }

        /// <summary>Places the cursor at x; NaN removes it.</summary>
        public void CenterAt(double x)
        {
            TsChart.CursorX = x;
            TsChart.Invalidate();
        }

        public void UpdateChartStyle(TimeSeriesChartStyle chartStyle)
        {
            TimeSeriesChartStyle.TimeSeriesXAxis.IntervalFrom = chartStyle.TimeSeriesXAxis.IntervalFrom;
            TimeSeriesChartStyle.TimeSeriesXAxis.IntervalTo = chartStyle.TimeSeriesXAxis.IntervalTo;
            TsChart.Invalidate();
        }

        private TimeSeriesLine FindLine(TimeSeriesData data)
        {
            return TsChart.Series.OfType<TimeSeriesLine>().FirstOrDefault(l => l.Tag == data);
        }

        /// <summary>Numbers the styles by their lines' order and fits the axes to the points.</summary>
        private void Refresh()
        {
            var lines = TsChart.Series.OfType<TimeSeriesLine>().ToList();
            for (int i = 0; i < lines.Count; i++)
                lines[i].Style.DrawingIndex = i;
            ResumeSnapShot(GetDataMinMaxSnapshot(), true);
        }
    }

    public class TimeSeriesChartView : UserControl
    {
        public TimeSeriesChartView()
        {
            ChartTimeSeries = new ChartTimeSeries(this);
            Controls.Add(ChartTimeSeries.TsChart);
        }

        public ChartTimeSeries ChartTimeSeries { get; private set; }
    }
}

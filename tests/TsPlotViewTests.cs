/*
 * Tests TsPlotView, which draws one stacked chart per Target of the plotted TimeSeriesDataEx
 * objects. It also lists each series in a table of contents and shows the selected values in a
 * TsTabularView. xUnit builds a new instance for each test, so the constructor hosts a fresh view
 * and plots a and c one at a time, then b through the dictionary overload. Every TsPlotItemsChange
 * action is recorded in order. The TOC's select, move, redraw, add and drop calls check that they
 * reach the view and raise its events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using LANNOLOR.Chart.TOC;
using LANNOLOR.Chart.TOC.GUI;
using Xunit;
using static LANNOLOR.Chart.TSPlot.Tests.Helpers;

namespace LANNOLOR.Chart.TSPlot.Tests
{
    public class TsPlotViewTests
    {
        private readonly TsPlotView _view = new TsPlotView();
        private readonly List<TsPlotItemsChangeArg.Action> _changes = new List<TsPlotItemsChangeArg.Action>();
        /// <summary>
        /// Series a and b share target G1 and overlap at X = 2; c alone uses G2, so two charts are
        /// expected.
        /// </summary>
        private readonly TimeSeriesDataEx _a = Ts("a", "G1", new[] { 1.0, 2.0 }, new[] { 10.0, 20.0 });
        private readonly TimeSeriesDataEx _b = Ts("b", "G1", new[] { 2.0, 3.0 }, new[] { 5.0, 6.0 });
        private readonly TimeSeriesDataEx _c = Ts("c", "G2", new[] { 4.0, 5.0 }, new[] { 1.0, 2.0 });

        public TsPlotViewTests()
        {
            Host(_view);
            _view.TsPlotItemsChange += (s, e) => _changes.Add(e.Act);
            _view.PlotTimeSeries(_a, new TimeSeriesStyle { Name = "a" });
            _view.PlotTimeSeries(_c, new TimeSeriesStyle { Name = "c" });
            _view.PlotTimeSeries(new Dictionary<TimeSeriesData, TimeSeriesStyle> { { _b, new TimeSeriesStyle { Name = "b" } } });
        }

        private static TimeSeriesDataEx Ts(string id, string target, double[] x, double[] y)
        {
            // NullValue is -1 so that no sample here counts as missing.
            return new TimeSeriesDataEx { Id = id, Target = target, Name = id, Unit = "m", ItemTypeInfo = "Level", XValues = x, YValues = y, NullValue = -1 };
        }

        private TableOfContent Toc
        {
            get { return Find<TableOfContent>(_view); }
        }

        private TsPlotItem Item(TimeSeriesData tsData)
        {
            return Toc.StyleAppeareanceList.OfType<TsPlotItem>().Single(i => i.TSData == tsData);
        }

        private Dictionary<string, ChartTimeSeries> Charts()
        {
            // Charts are keyed by the Target of their first series and ordered from top to bottom.
            return FindAll<TimeSeriesChartView>(_view).OrderBy(c => c.Top).ToDictionary(c => ((TimeSeriesDataEx)c.ChartTimeSeries.TsChart.Series[0].Tag).Target, c => c.ChartTimeSeries);
        }

        private static object[] Tags(ChartTimeSeries chart)
        {
            return chart.TsChart.Series.Select(s => s.Tag).ToArray();
        }

        /// <summary>The values of the table's series columns, row by row.</summary>
        private string[] Table()
        {
            var cells = Cells(Find<TsTabularView>(_view));
            // Column 0 is the X column, so only columns 1 and up are joined for each row.
            return Enumerable.Range(0, cells.GetLength(0)).Select(r => string.Join(",", Enumerable.Range(1, cells.GetLength(1) - 1).Select(c => cells[r, c]))).ToArray();
        }

        [Fact]
        public void PlotTimeSeriesMakesOneChartPerTargetAndListsTheItems()
        {
            var charts = Charts();
            Assert.Equal(new[] { "G1", "G2" }, charts.Keys);
            Assert.Equal(new object[] { _a, _b }, Tags(charts["G1"]));
            Assert.Equal(new object[] { _c }, Tags(charts["G2"]));
            var views = FindAll<TimeSeriesChartView>(_view).OrderBy(c => c.Top).ToList();
            // The charts are stacked with no gap between them.
            Assert.Equal(views[0].Bottom, views[1].Top);
            Assert.Equal(Enumerable.Repeat(TsPlotItemsChangeArg.Action.Add, 3).ToList(), _changes);

            // The TOC groups items by target, so b follows a even though c was plotted before b.
            Assert.Equal(new[] { "G1", "G1", "G2" }, Toc.StyleAppeareanceList.Select(i => i.Target));
            // Titles are built from ItemTypeInfo and Unit and end in a space.
            Assert.Equal(new[] { "Level [m] ", "Level [m] " }, Toc.StyleAppeareanceList.Take(2).Select(i => i.Title));
            // Columns follow plotting order a, c, b, and rows cover X from 1 to 5: at X = 2, a
            // gives 20, c is blank and b gives 5.
            Assert.Equal(new[] { "10,,", "20,,5", ",,6", ",1,", ",2," }, Table());

            // with two charts, a dictionary gives each chart the extent of both
            Assert.All(charts.Values.Select(c => c.TsChart.Axes), axes =>
                Assert.Equal(new[] { 1.0, 5.0, 1.0, 20.0 }, new[] { axes.Bottom.Minimum, axes.Bottom.Maximum, axes.Left.Minimum, axes.Left.Maximum }));
        }

        [Fact]
        public void SeriesAreRemovedByIdFromTheTocAndAllAtOnce()
        {
            // The returned count equals the series still plotted: two after removing a, and still
            // two for an unknown id.
            Assert.Equal(2, _view.RemoveTs("a"));
            Assert.Equal(2, _view.RemoveTs("unknown"));
            Assert.Equal(TsPlotItemsChangeArg.Action.Remove, _changes.Last());
            Assert.Equal(new object[] { _b }, Tags(Charts()["G1"]));
            Assert.Equal(new[] { _b, _c }, Toc.StyleAppeareanceList.OfType<TsPlotItem>().Select(i => i.TSData));
            // With a gone, the columns are c then b.
            Assert.Equal(new[] { ",5", ",6", "1,", "2," }, Table());

            // an empty chart goes away
            Toc.SelectItem(Item(_c));
            // RemoveCurrent drops the selected c, which leaves G2 without series.
            Toc.RemoveCurrent();
            Assert.Equal(new[] { "G1" }, Charts().Keys);
            Assert.Equal(new[] { "b" }, _view.AllPlottedItems);
            Assert.Equal(new[] { "5", "6" }, Table());

            _view.ClearAll();
            Assert.Equal(TsPlotItemsChangeArg.Action.Clear, _changes.Last());
            Assert.Empty(FindAll<TimeSeriesChartView>(_view));
            Assert.Empty(Toc.StyleAppeareanceList);
            // ClearAll also empties the style dictionary, not just the charts and the TOC.
            Assert.Empty(_view.TSDict);
        }

        [Fact]
        public void TocActionsReachTheView()
        {
            Toc.SelectItem(Item(_a));
            // Selecting one TOC item limits the table to that series.
            Assert.Equal(new[] { "10", "20" }, Table());

            // moving a above b replots G1 with a drawn last
            Toc.MoveCurrent(true);
            // The series drawn last is last in the chart's list.
            Assert.Equal(new object[] { _b, _a }, Tags(Charts()["G1"]));
            Assert.Equal(new[] { "b", "a" }, _view.OrderDataIds["G1"]);

            _a.YValues = new[] { 11.0, 21.0 };
            // Redrawing replots from the series objects, so the changed Y values show in a's line,
            // now the second one.
            Toc.ChangeAppearance(Trigger.Draw);
            Assert.Equal(new[] { 11.0, 21.0 }, Charts()["G1"].TsChart.Series[1].YValues);

            string added = null;
            _view.OnAddItem += (s, target) => added = target;
            // AddItem reports the target of the selected item.
            Toc.AddItem();
            Assert.Equal("G1", added);

            DragEventArgs dropped = null;
            _view.OnDroppedObject += (s, e) => dropped = e;
            // The event hands on the same DragEventArgs object that the TOC received.
            var drop = new DragEventArgs(new DataObject("x"), 0, 1, 2, DragDropEffects.Copy, DragDropEffects.Copy);
            Toc.DropObject(drop);
            Assert.Same(drop, dropped);
        }

        [Fact]
        public void EveryTargetOfADictionaryKeepsItsChart()
        {
            var left = Ts("l", "Left", new[] { 1.0, 2.0 }, new[] { 3.0, 4.0 });
            var right = Ts("r", "Right", new[] { 1.0, 2.0 }, new[] { 7.0, 8.0 });
            // A null style is accepted for each entry, and each new target gets a chart after the
            // existing ones.
            _view.PlotTimeSeries(new Dictionary<TimeSeriesData, TimeSeriesStyle> { { left, null }, { right, null } });
            Assert.Equal(new[] { "G1", "G2", "Left", "Right" }, _view.OrderedTargets);
            Assert.Same(right, Toc.StyleAppeareanceList.OfType<TsPlotItem>().Last().TSData);

            // Shrinking the form makes the view lay out again, and all four charts must survive
            // it.
            _view.FindForm().Width -= 100;
            Assert.Equal(new[] { "G1", "G2", "Left", "Right" }, Charts().Keys);
            Toc.SelectItem(Item(right));
            Toc.ChangeAppearance(Trigger.Draw);
            // Redrawing the Right item replots only its own chart, which still holds just right.
            Assert.Equal(new object[] { right }, Tags(Charts()["Right"]));

            // styles made in one call keep apart through a replot
            var more = Enumerable.Range(0, 3).Select(i => (TimeSeriesData)Ts("m" + i, "Left", new[] { 1.0 }, new[] { 1.0 })).ToList();
            _view.PlotTimeSeries(more.ToDictionary(m => m, m => (TimeSeriesStyle)null));
            Toc.ChangeAppearance(Trigger.Draw);
            // Each line's style is the very object TSDict holds for that line's series.
            Assert.All(Charts()["Left"].TsChart.Series.Cast<TimeSeriesLine>(), l => Assert.Same(_view.TSDict[(TimeSeriesData)l.Tag], l.Style));
        }

        [Fact]
        public void TheTableFollowsTheTocAfterAPlainSeries()
        {
            // A plain TimeSeriesData has no Target or Id, and selecting c afterwards must still
            // show c's values.
            _view.PlotTimeSeries(new TimeSeriesData { Name = "plain", XValues = new[] { 1.0 }, YValues = new[] { 9.0 } }, null);
            Toc.SelectItem(Item(_c));
            Assert.Equal(new[] { "1", "2" }, Table());
        }

        [Fact]
        public void QueriesAndUpdatesFollowThePlottedSeries()
        {
            Assert.Equal(new[] { "G1", "G2" }, _view.OrderedTargets);
            Assert.Equal(new[] { "a", "b" }, _view.OrderDataIds["G1"]);
            Assert.Equal(new[] { "c" }, _view.OrderDataIds["G2"]);
            Assert.Equal(new[] { _a, _c, _b }, _view.GetTsData());
            Assert.Equal(new[] { "a", "c", "b" }, _view.AllPlottedItems);
            // Style names are the series names followed by their units.
            Assert.Equal(new[] { "a [m]", "b [m]" }, (string[])_view.GetChartStyle("G1")["TimeSeriesStyles"]);

            var chartStyle = new TimeSeriesChartStyle();
            chartStyle.TimeSeriesXAxis.IntervalFrom = new DateTime(2020, 1, 1);
            // The unknown target "none" is ignored.
            _view.UpdateChartStyles(new Dictionary<string, TimeSeriesChartStyle> { { "G2", chartStyle }, { "none", chartStyle } });
            Assert.Equal(new DateTime(2020, 1, 1), _view.GetChartStyle("G2")["IntervalFrom"]);

            // The update is matched by Id and copies the new values into the existing _c object.
            _view.UpdateTsData(new[] { Ts("c", "G2", new[] { 4.0, 6.0 }, new[] { 3.0, 4.0 }) });
            Assert.Equal(new[] { 6.0 }, Charts()["G2"].TsChart.Series.Select(s => s.XValues.Max()));
            Assert.Equal(new[] { 3.0, 4.0 }, _c.YValues);

            var now = new DateTime(2024, 5, 1);
            _view.UpdateAnimationStep(now);
            Assert.All(Charts().Values, c => Assert.Equal(now.ToOADate(), c.TsChart.CursorX));
            // The default DateTime clears the cursor, which then reads as NaN.
            _view.UpdateAnimationStep(default(DateTime));
            Assert.All(Charts().Values, c => Assert.True(double.IsNaN(c.TsChart.CursorX)));
        }
    }
}

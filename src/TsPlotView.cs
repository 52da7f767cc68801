/*
 * Hosts a stack of time-series charts, one per target group, with a table-of-contents (TOC) panel
 * on the left listing each plotted series and a value grid on the right. TSDict records every
 * plotted series with its style, and _tsPlotCharts maps each target key to its chart, created on
 * first plot and disposed when its last series is removed. Plotting goes through
 * PlotTimeSeriesCore, after which SynchronizeChartStyles rebuilds that target's TOC entries from
 * the chart's series. TOC appearance and sequence events call RePlotTs, which clears and replots
 * everything in TOC order. RearrangeChartControls splits the panel height among the charts, and
 * ToFullExtent merges data ranges across charts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using LANNOLOR.Chart.TOC;
using LANNOLOR.Chart.TOC.Interface;
using LANNOLOR.Chart.TSPlot.Properties;
using Steema.TeeChart;
using Steema.TeeChart.Styles;

namespace LANNOLOR.Chart.TSPlot
{
    public sealed class TsPlotView : UserControl
    {
        /// <summary>
        /// True only while SynchronizeChartStyles rebuilds the TOC list; while it is set,
        /// toc_OnCurrentItemChanged leaves the value grid alone.
        /// </summary>
        private bool _inTsGridSetting;
        /// <summary>
        /// Running counter appended to generated style names; it only grows, so each default name
        /// made by one view ends with a distinct number.
        /// </summary>
        private int _styleCount;

        /// <summary>
        /// The plotted time series and their styles.
        /// </summary>
        public readonly IDictionary<TimeSeriesData, TimeSeriesStyle> TSDict;

        /// <summary>
        /// Chart per target key, as returned by TimeSeriesData.Target(). An entry is added when a
        /// series of a new target is first plotted, and removed with its control once that chart
        /// holds no series.
        /// </summary>
        private readonly IDictionary<string, TimeSeriesChartView> _tsPlotCharts;

        private IContainer components;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelTOC;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelGrid;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private LANNOLOR.Chart.TOC.GUI.TableOfContent toc;
        private TsTabularView gridTS;
        private DevExpress.XtraBars.Docking.AutoHideContainer hideContainerLeft;
        private Panel panelTSChart;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

        /// <summary>
        /// Initializes a new instance of the <see cref="TsPlotView"/> class.
        /// </summary>
        public TsPlotView()
        {
            InitializeComponent();
            TSDict = new Dictionary<TimeSeriesData, TimeSeriesStyle>();
            _tsPlotCharts = new Dictionary<string, TimeSeriesChartView>();
            // These assignments override the designer values set in InitializeComponent
            // (AllowMultipleTargets false, title "Target"), so they must come after it.
            toc.TargetItemTitle = Resources.TargetItemTitle;
            toc.AllowMultipleTargets = true;
            toc.OnAppearanceChanged += toc_OnAppearanceChanged;
            toc.OnSequenceChanged += toc_OnSequenceChanged;
            toc.OnCurrentItemChanged += toc_OnCurrentItemChanged;
            toc.OnStyleRemoved += toc_OnStyleRemoved;
            toc.OnDroppedObject += toc_OnDroppedObject;
            toc.OnAddItem += toc_OnAddItem;
            // Charts are re-laid out on every panel resize so each keeps an equal share of the
            // height.
            panelTSChart.Resize += (sender, args) => RearrangeChartControls();
            dockManager1.StartDocking += DockManager1_StartDocking;
        }

        internal TabPage Tab { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// This event is fired when an object is dropped in the TsPlotView control.
        /// </summary>
        public event DragEventHandler OnDroppedObject;

        /// <summary>
        /// This event is fired when add an item.
        /// </summary>
        public event EventHandler<string> OnAddItem;

        /// <summary>
        /// Occurs when [ts plot items change].
        /// </summary>
        public event EventHandler<TsPlotItemsChangeArg> TsPlotItemsChange;

        /// <summary>
        /// Gets the ordered targets.
        /// </summary>
        /// <value>The ordered targets.</value>
        public IList<string> OrderedTargets
        {
            get
            {
                // Sorting is by target index, then drawing index; non-series TOC entries are
                // dropped only after sorting, so the result follows TOC position.
                var orderedTsData = toc.StyleAppeareanceList.OrderBy(s => s.TargetIndex).ThenBy(s => s.DrawingIndex).OfType<TsPlotItem>().Select(i => i.TSData);
                // Each target appears once, at its first position, and targets with no chart are
                // skipped; series in groups A, B, A give [A, B].
                var orderedGroups = orderedTsData.Select(t => t.Target()).Distinct().Where(t => _tsPlotCharts.ContainsKey(t));
                return orderedGroups.ToList();
            }
        }
        /// <summary>
        /// Gets the order data ids.
        /// </summary>
        /// <value>The order data ids.</value>
        public IDictionary<string, IList<string>> OrderDataIds
        {
            get
            {
                var result = new Dictionary<string, IList<string>>();
                foreach (var target in OrderedTargets)
                {
                    // The indexer cannot miss here because OrderedTargets already keeps only
                    // targets present in _tsPlotCharts.
                    var tsChart = _tsPlotCharts[target];
                    // A series that is not a TimeSeriesDataEx gives an empty id.
                    result.Add(target, tsChart.ChartTimeSeries.TsChart.Series.OfType<TimeSeriesLine>().Select(l => l.Tag as TimeSeriesData).Select(tsd => tsd.Id()).ToArray());
                }

                return result;
            }
        }

        public IList<TimeSeriesDataEx> GetTsData()
        {
            // Only keys that are TimeSeriesDataEx are returned; other TimeSeriesData entries in
            // TSDict are skipped.
            return TSDict.Keys.OfType<TimeSeriesDataEx>().ToList();
        }

        /// <summary>
        /// Gets the chart style.
        /// </summary>
        /// <param name="targetChart">The target chart.</param>
        /// <returns>IDictionary&lt;System.String, System.Object&gt;.</returns>
        public IDictionary<string, object> GetChartStyle(string targetChart)
        {
            // Throws KeyNotFoundException when no chart exists for the given target.
            var chart = _tsPlotCharts[targetChart];
            // The cast throws at run time if the returned object is not a Dictionary<string,
            // object>.
            return (Dictionary<string, object>)chart.ChartTimeSeries.TimeSeriesChartStyle.AsPropertyDictionary();
        }

        /// <summary>
        /// Gets the plotted ts ids.
        /// </summary>
        /// <value>
        /// The plotted ts ids.
        /// </value>
        public IEnumerable<string> AllPlottedItems
        {
            get
            {
                // The sequence is evaluated lazily, so it reflects TSDict at the moment it is
                // enumerated, not when the property is read.
                return TSDict.Keys.Select(tsd => tsd.Id());
            }
        }

        /// <summary>
        /// Updates the animation step.
        /// </summary>
        /// <param name="currentDateTime">The current date time.</param>
        public void UpdateAnimationStep(DateTime currentDateTime)
        {
            // default(DateTime) serves as a "no current time" marker: every chart then receives
            // NaN instead of an OLE Automation date.
            var isDefault = currentDateTime.Equals(default(DateTime));
            foreach (var c in _tsPlotCharts.Values)
            {
                c.ChartTimeSeries.CenterAt(isDefault ? Double.NaN : currentDateTime.ToOADate());
            }
        }

        /// <summary>
        /// Called when [ts plot items changed].
        /// </summary>
        /// <param name="act">The act.</param>
        private void OnTsPlotItemsChanged(TsPlotItemsChangeArg.Action act)
        {
            // With no subscribers nothing is raised.
            if (TsPlotItemsChange != null)
            {
                TsPlotItemsChange(this, new TsPlotItemsChangeArg() { Act = act });
            }
        }

        /// <summary>
        /// Updates the ts data.
        /// </summary>
        /// <param name="updatedTsData">The updated ts data.</param>
        public void UpdateTsData(IList<TimeSeriesDataEx> updatedTsData)
        {
            // A null or empty list leaves data and charts untouched; no replot happens.
            if (updatedTsData == null || updatedTsData.Count < 1)
            {
                return;
            }
            foreach (var tsData in TSDict.Keys)
            {
                // Matching compares the TimeSeriesDataEx Id property with each plotted key's Id();
                // the first match wins, and plotted series without a match keep their values.
                var tsDataEx = updatedTsData.FirstOrDefault(tsd => tsd.Id == tsData.Id());
                if (tsDataEx == null)
                {
                    continue;
                }
                // The plotted object keeps its identity, so TSDict and the TOC still refer to it;
                // only its X and Y values are replaced.
                tsData.XValues = tsDataEx.XValues;
                tsData.YValues = tsDataEx.YValues;
            }
            // The replot runs even when no id matched.
            RePlotTs();
        }

        /// <summary>
        /// Handles the OnAppearanceChanged event of the toc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TocEventArgs"/> instance containing the event data.</param>
        private void toc_OnAppearanceChanged(object sender, TocEventArgs e)
        {
            // Only draw and chart triggers cause a replot; other appearance triggers are ignored
            // here.
            if (e.Trigger == Trigger.Draw || e.Trigger == Trigger.Chart)
            {
                RePlotTs();
            }
        }

        private void toc_OnSequenceChanged(object sender, EventArgs e)
        {
            RePlotTs();
        }

        /// <summary>
        /// Handles the OnAddItem event of the toc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toc_OnAddItem(object sender, EventArgs e)
        {
            if (OnAddItem != null)
            {
                // The event carries the current TOC item's target, or null when no item is
                // current.
                var curr = toc.StyleAppeareanceCurrent;
                var currTarget = curr != null ? curr.Target : null;
                OnAddItem(sender, currTarget);
            }
        }

        private void toc_OnDroppedObject(object sender, DragEventArgs e)
        {
            if (OnDroppedObject != null)
            {

                OnDroppedObject(sender, e);
            }
        }

        /// <summary>
        /// Handles the OnCurrentItemChanged event of the toc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toc_OnCurrentItemChanged(object sender, EventArgs e)
        {
            var currentAppearance = toc.StyleAppeareanceCurrent as TsPlotItem;
            // Skipped while SynchronizeChartStyles rebuilds the list, and when the current item is
            // not a time-series item.
            if (currentAppearance == null || _inTsGridSetting)
            {
                return;
            }
            gridTS.FillTSGrid(currentAppearance.TSData, true);
        }

        /// <summary>
        /// Updates the chart styles.
        /// </summary>
        /// <param name="cStyles">The c styles.</param>
        public void UpdateChartStyles(IDictionary<string, TimeSeriesChartStyle> cStyles)
        {
            // Styles for targets with no chart are ignored; a null dictionary throws.
            foreach (var cs in cStyles.Where(cs => _tsPlotCharts.ContainsKey(cs.Key)))
            {
                _tsPlotCharts[cs.Key].ChartTimeSeries.UpdateChartStyle(cs.Value);
            }
        }

        /// <summary>
        /// Removes every plotted series from its chart, then replots from the TOC list so the
        /// charts follow the TOC order, refills the grid, re-lays out the panel and resets the
        /// extent. TSDict is read here but not changed.
        /// </summary>
        private void RePlotTs()
        {
            //remove all time series
            foreach (var tsk in TSDict)
            {
                // The indexer needs a chart for every TSDict key's target; clearing the style
                // collection once per series is harmless when several series share a target.
                var target = tsk.Key.Target();
                _tsPlotCharts[target].ChartTimeSeries.RemoveTimeSeries(tsk.Key);
                _tsPlotCharts[target].ChartTimeSeries.TimeSeriesChartStyle.TimeSeriesStyleCollection.Clear();
            }

            gridTS.Rows.Clear();
            // Keeps only the first column, the read-only Time column from the designer.
            gridTS.ColumnCount = 1;
            var orderedToc = toc.StyleAppeareanceList.OrderBy(s => s.TargetIndex).ThenBy(s => s.DrawingIndex);
            var sortedTsToc = orderedToc.Select(st => st as TsPlotItem).Where(st => st != null).ToList();
            // Reversed so the first TOC entry is plotted last.
            sortedTsToc.Reverse();

            //plot ts
            gridTS.Reset();
            foreach (var tStyle in sortedTsToc)
            {
                // A style already stored in TSDict under the same name is reused, so its stored
                // settings survive the replot; otherwise the TOC item builds a new style.
                var tsStyles = TSDict.Values.Where(s => s.Name == tStyle.Name).ToList();
                var ts = tsStyles.Any() ? tsStyles[0] : tStyle.AsTimeSeriesStyle();
                ts.Name = tStyle.Name;
                var target = tStyle.Target;
                // A target can lack a chart here, for example after RearrangeChartControls dropped
                // it; the public overload then creates the chart and rebuilds that TOC group.
                if (_tsPlotCharts.ContainsKey(target))
                {
                    _tsPlotCharts[target].ChartTimeSeries.PlotTimeSeries(tStyle.TSData, ts);
                }
                else
                {
                    PlotTimeSeries(tStyle.TSData, ts);
                }

                // Each later series on the same target overwrites this interval, so the series
                // plotted last (the first in the TOC) sets it. Min and Max throw on an empty
                // XValues array.
                _tsPlotCharts[target].ChartTimeSeries.TimeSeriesChartStyle.TimeSeriesXAxis.IntervalFrom = DateTime.FromOADate(tStyle.TSData.XValues.Min());
                _tsPlotCharts[target].ChartTimeSeries.TimeSeriesChartStyle.TimeSeriesXAxis.IntervalTo = DateTime.FromOADate(tStyle.TSData.XValues.Max());
                gridTS.FillTSGrid(tStyle.TSData,false);
            }

            //refresh chart pannel
            RearrangeChartControls();
            // The merged extent goes to the first chart and is pushed to the others through
            // bottom-axis synchronization.
            ToFullExtent();
        }

        /// <summary>
        /// Shows the full data extent in the charts.
        /// </summary>
        /// <param name="syn">if set to <c>true</c> [syn].</param>
        private void ToFullExtent(bool syn = true)
        {
            // min and max value
            var snapshots = _tsPlotCharts.Select(c => c.Value.ChartTimeSeries.GetDataMinMaxSnapshot()).ToList();
            // The first chart's snapshot is the accumulator and is widened in place. Indices 0, 4
            // and 6 keep the minimum and 1, 5 and 7 the maximum; for example, ranges [0, 10] and
            // [-5, 8] at indices 0 and 1 give [-5, 10]. Indices 2 and 3 keep the first chart's
            // values. With no charts the loop is skipped and the method returns below.
            var maxFakeSnapshot = snapshots.FirstOrDefault();
            foreach (var snapshot in snapshots)
            {
                if (maxFakeSnapshot.AxesMinMax[0] > snapshot.AxesMinMax[0]) { maxFakeSnapshot.AxesMinMax[0] = snapshot.AxesMinMax[0]; }
                if (maxFakeSnapshot.AxesMinMax[1] < snapshot.AxesMinMax[1]) { maxFakeSnapshot.AxesMinMax[1] = snapshot.AxesMinMax[1]; }
                if (maxFakeSnapshot.AxesMinMax[4] > snapshot.AxesMinMax[4]) { maxFakeSnapshot.AxesMinMax[4] = snapshot.AxesMinMax[4]; }
                if (maxFakeSnapshot.AxesMinMax[5] < snapshot.AxesMinMax[5]) { maxFakeSnapshot.AxesMinMax[5] = snapshot.AxesMinMax[5]; }
                if (maxFakeSnapshot.AxesMinMax[6] > snapshot.AxesMinMax[6]) { maxFakeSnapshot.AxesMinMax[6] = snapshot.AxesMinMax[6]; }
                if (maxFakeSnapshot.AxesMinMax[7] < snapshot.AxesMinMax[7]) { maxFakeSnapshot.AxesMinMax[7] = snapshot.AxesMinMax[7]; }
            }
            var firstChart = _tsPlotCharts.Values.FirstOrDefault();
            if (firstChart == null)
            {
                return;
            }
            // With syn, only the first chart takes the merged snapshot and its bottom axis is
            // synchronized to the others; otherwise every chart takes the merged snapshot.
            if (syn)
            {
                firstChart.ChartTimeSeries.ResumeSnapShot(maxFakeSnapshot, true);
                firstChart.ChartTimeSeries.SynchronizeOtherChartBottomAxis();
            }
            else
            {
                foreach (var dChart in _tsPlotCharts.Values)
                {
                    dChart.ChartTimeSeries.ResumeSnapShot(maxFakeSnapshot, true);
                }
            }
        }

        /// <summary>
        /// Handles the OnStyleRemoved event of the toc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toc_OnStyleRemoved(object sender, EventArgs e)
        {
            // The sender is the removed TOC item, not the TOC control; senders of other types are
            // ignored.
            var tsStyle = sender as TsPlotItem;
            if (tsStyle == null)
            {
                return;
            }
            // The style is not synchronized back, because the TOC has already dropped the item.
            RemoveTs(tsStyle.TSData);
        }

        /// <summary>
        /// Removes the ts data.
        /// </summary>
        /// <param name="tsData">The ts data.</param>
        /// <param name="synchronizeStyleBack">if set to <c>true</c> [synchronize style back].</param>
        private void RemoveTs(TimeSeriesData tsData, bool synchronizeStyleBack = false)
        {
            // Null or unplotted data is a no-op, and no event is raised.
            if (tsData == null || !TSDict.ContainsKey(tsData))
            {
                return;
            }

            var target = tsData.Target();
            _tsPlotCharts[target].ChartTimeSeries.RemoveTimeSeries(tsData);
            // The stored style is removed from the chart's style collection by reference, so this
            // must run before TSDict.Remove.
            _tsPlotCharts[target].ChartTimeSeries.TimeSeriesChartStyle.TimeSeriesStyleCollection.Remove(TSDict[tsData]);
            if (synchronizeStyleBack)
            {
                SynchronizeChartStyles(target);
            }
            // The grid column tagged with this data is removed. If only the Time column then
            // remains, the rows are cleared and the grid is refilled from the current TOC item.
            // The loop breaks right after the removal, so the column collection is not enumerated
            // after it changes.
            foreach (DataGridViewColumn col in gridTS.Columns)
            {
                if (tsData.Equals(col.Tag))
                {
                    gridTS.Columns.Remove(col);
                    if (gridTS.Columns.Count != 1)
                    {
                        break;
                    }
                    gridTS.Rows.Clear();
                    toc_OnCurrentItemChanged(null, null);
                    break;
                }
            }
            gridTS.Remove(tsData);
            TSDict.Remove(tsData);
            OnTsPlotItemsChanged(TsPlotItemsChangeArg.Action.Remove);
            // The chart stays while it holds other series. The last removal takes the chart out of
            // the panel, disposes it and unregisters it, and the remaining charts then share the
            // height.
            if (_tsPlotCharts[target].ChartTimeSeries.TsChart.Series.Count != 0)
            {
                return;
            }
            panelTSChart.Controls.Remove(_tsPlotCharts[target]);
            _tsPlotCharts[target].Dispose();
            _tsPlotCharts.Remove(target);
            RearrangeChartControls();
        }

        /// <summary>
        /// Clears the TS plot view. 
        /// <remarks>All time series in the view will be removed.</remarks>
        /// </summary>
        public void ClearAll()
        {
            // Each chart is cleared and disposed before the maps are emptied. The TOC gets a new
            // empty list, the grid is reset, and a single Clear event is raised rather than one
            // event per series.
            foreach (var c in _tsPlotCharts)
            {
                c.Value.ChartTimeSeries.Clear();
                c.Value.Dispose();
            }
            TSDict.Clear();
            _tsPlotCharts.Clear();
            panelTSChart.Controls.Clear();
            toc.StyleAppeareanceList = new List<IStyleAppearance>();
            gridTS.Reset();
            OnTsPlotItemsChanged(TsPlotItemsChangeArg.Action.Clear);
        }

        /// <summary>
        /// Removes the ts.
        /// </summary>
        /// <param name="tsId">The ts unique identifier.</param>
        /// <returns>System.Int32.</returns>
        public int RemoveTs(string tsId)
        {
            // Takes the first key whose Id() equals tsId. The return value is the count of series
            // still plotted, which an unknown id leaves unchanged.
            var tsData = TSDict.Keys.FirstOrDefault(tsDataId => tsDataId.Id().Equals(tsId));

            // True here because this removal does not come from the TOC, so the target's TOC group
            // must be rebuilt from the chart.
            if (tsData != null) { RemoveTs(tsData, true); }
            return TSDict.Count;
        }

        /// <summary>
        /// Plots the time series.
        /// </summary>
        /// <param name="tsDataList">The ts data list.</param>
        public void PlotTimeSeries(IDictionary<TimeSeriesData, TimeSeriesStyle> tsDataList)
        {
            // An empty dictionary returns at once; a null one throws.
            if (tsDataList.Count < 1)
            {
                return;
            }
            foreach (var pair in tsDataList)
            {
                // All pairs are plotted before any TOC sync, so each target's group is rebuilt
                // only once below.
                PlotTimeSeriesCore(pair.Key, pair.Value);
            }
            // Every group plotted in this call is synced with the panel.
            foreach (var target in tsDataList.Keys.Select(ts => ts.Target()).Distinct())
            {
                SynchronizeChartStyles(target);
            }

            // With more than one chart, every chart receives the merged data extent; a single
            // chart keeps its own.
            if (_tsPlotCharts.Count > 1) { ToFullExtent(false); }
        }

        /// <summary>
        /// Plots the time series.
        /// </summary>
        /// <param name="tsData">The TsData.</param>
        /// <param name="tsStyle">The TsStyle.</param>
        public void PlotTimeSeries(TimeSeriesData tsData, TimeSeriesStyle tsStyle)
        {
            PlotTimeSeriesCore(tsData, tsStyle);
            // Only this series' target is synced, and the extent is not reset.
            SynchronizeChartStyles(tsData.Target());
        }


        /// <summary>
        /// Plots the time series.
        /// </summary>
        /// <param name="tsData">The TsData.</param>
        /// <param name="tsStyle">The TsStyle.</param>
        private void PlotTimeSeriesCore(TimeSeriesData tsData, TimeSeriesStyle tsStyle)
        {
            // For data already in TSDict the stored style is not replaced, but the style passed in
            // is still used for the title, name and chart call below. The Add event is raised only
            // for new data.
            var tsDataExist = TSDict.ContainsKey(tsData);
            if (!tsDataExist)
            {
                if (tsStyle == null)
                {
                    // The default name comes from the clock's minute, second and millisecond and a
                    // running count, so two styles made in the same millisecond differ too.
                    tsStyle = new TimeSeriesStyle
                    {
                        Name = string.Format("TSS{0}{1}{2}-{3}", DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, ++_styleCount)
                    };
                }
                TSDict.Add(tsData, tsStyle);
                OnTsPlotItemsChanged(TsPlotItemsChangeArg.Action.Add);
            }
            if (string.IsNullOrEmpty(tsStyle.TitleText))
            {
                // An empty title is filled from the data's full title.
                tsStyle.TitleText = tsData.GetFullTitle();
            }
            // With name "Flow" and unit "m3/s" the name becomes "Flow [m3/s]", and a later call
            // sees the suffix and leaves it. A null name gives " [m3/s]", because string.Format
            // writes null as empty.
            if (!string.IsNullOrEmpty(tsData.Unit) && (tsStyle.Name == null || !tsStyle.Name.EndsWith(string.Format(" [{0}]", tsData.Unit))))
            {
                // The unit is added once; a name that already ends with it is kept.
                tsStyle.Name = string.Format("{0} [{1}]", tsStyle.Name, tsData.Unit);
            }
            var target = tsData.Target();
            if (!_tsPlotCharts.ContainsKey(target))
            {
                panelTSChart.SuspendLayout();
                // Every new chart synchronizes its neighbors and shares this view's TOC.
                var newChart = new TimeSeriesChartView { ChartTimeSeries = { DoesSynchronizeNeighbor = true } };
                newChart.ChartTimeSeries.TimeSeriesChartStyle.TableOfContent = toc;
                _tsPlotCharts.Add(target, newChart);
                // The new target has no TOC entry yet, so newAdded must be true. Without it,
                // RearrangeChartControls would treat the chart as orphaned and drop it from
                // _tsPlotCharts before it is ever added to the panel.
                RearrangeChartControls(true);
                panelTSChart.Controls.Add(newChart);
                panelTSChart.ResumeLayout();
            }
            _tsPlotCharts[target].ChartTimeSeries.PlotTimeSeries(tsData, tsStyle);
            gridTS.FillTSGrid(tsData, false);
        }

        private void RearrangeChartControls(bool newAdded = false)
        {
            int chartCount = _tsPlotCharts.Count;
            if (chartCount == 0)
            {
                return;
            }

            panelTSChart.SuspendLayout();
            // Charts are ordered as in the TOC; with newAdded, charts whose target is not yet in
            // the TOC are appended at the bottom.
            var oTargets = OrderedTargets.ToList();
            if (newAdded)
            {
                oTargets.AddRange(_tsPlotCharts.Keys.Where(t => !oTargets.Contains(t)));
            }
            if (oTargets.Count <= 0)
            {
                panelTSChart.ResumeLayout();
                return;
            }
            // Integer division: with a 464 px panel and 3 charts each gets 154 px, placed at 0,
            // 154 and 308, and 2 px stay empty.
            var cHeight = panelTSChart.ClientSize.Height / oTargets.Count;
            for (var i = 0; i < oTargets.Count; i++)
            {
                var chart = _tsPlotCharts[oTargets[i]];
                chart.Location = new Point(0, i * cHeight);
                chart.Size = new Size(panelTSChart.ClientSize.Width, cHeight);
            }
            // Charts whose target has no TOC entry are removed from the map and from the panel.
            if (chartCount > oTargets.Count)
            {
                var removeItems = _tsPlotCharts.Where(chart => !oTargets.Contains(chart.Key)).ToList();
                foreach (var toRemove in removeItems)
                {
                    _tsPlotCharts.Remove(toRemove.Key);
                    panelTSChart.Controls.Remove(toRemove.Value);
                }
            }
            panelTSChart.ResumeLayout();
        }

        /// <summary>
        /// 设置ToC中的TOC styleAppearance的顺序与 TS ToC到 styleDic的存储列表同步
        /// Set the sync order between TS ToC and TsPlot.TSDict.
        /// </summary>
        private void SynchronizeChartStyles(string target)
        {
            if (string.IsNullOrEmpty(target) || !_tsPlotCharts.ContainsKey(target))
            {
                return;
            }
            // Set before the TOC list is replaced, because that replacement and UpdateContent can
            // raise OnCurrentItemChanged.
            _inTsGridSetting = true;
            TimeSeriesChartView tsPlotTarget = _tsPlotCharts[target];
            // Each chart series must be a TimeSeriesLine whose Tag is a TSDict key; otherwise the
            // cast or the TSDict indexer throws.
            var tsLines = tsPlotTarget.ChartTimeSeries.TsChart.Series.Cast<TimeSeriesLine>();
            // 当后添加的TS（weak）比中第一个股增加的（strong）先出现，那么排到前面去。即后添加TS放在列表最前
            var items = tsLines.Select(tsLine => new TsPlotItem(TSDict[tsLine.Tag as TimeSeriesData], tsLine.Tag as TimeSeriesData)).ToList();
            // After reversing, DrawingIndex is remapped as Count - DrawingIndex + 1; with 3 items,
            // an index of 1 becomes 3 and an index of 3 becomes 1.
            items.Reverse();
            foreach (var item in items)
            {
                item.DrawingIndex = items.Count - item.DrawingIndex + 1;
            }

            toc.StyleAppeareanceList = ReplaceByGroup(toc.StyleAppeareanceList, items, target);

            toc.UpdateContent();
            // The flag suppresses grid refills that UpdateContent raises through
            // OnCurrentItemChanged while the list is rebuilt.
            _inTsGridSetting = false;
        }

        /// <summary>
        /// Handles the StartDocking event of the dockManager1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.Docking.DockPanelCancelEventArgs"/> instance containing the event data.</param>
        private void DockManager1_StartDocking(object sender, DevExpress.XtraBars.Docking.DockPanelCancelEventArgs e)
        {
            // Cancelling every docking drag keeps both panels at the sides the designer gave them.
            e.Cancel = true;
        }

        /// <summary>
        /// Replaces the by group.
        /// </summary>
        /// <param name="wholeSource">The whole source.</param>
        /// <param name="toBeMerged">To be merged.</param>
        /// <param name="targetGroup">The target group.</param>
        /// <returns>System.Collections.Generic.IEnumerable&lt;LANNOLOR.Chart.TOC.Interface.IStyleAppearance&gt;.</returns>
        private static IEnumerable<IStyleAppearance> ReplaceByGroup(IEnumerable<IStyleAppearance> wholeSource, IList<TsPlotItem> toBeMerged, string targetGroup)
        {
            // A null group returns the source unchanged. Otherwise entries of other targets keep
            // their positions, all old entries of the target are dropped, and the whole new group
            // is inserted where the target's first entry stood, or appended if it had none. For
            // example, [A1, B1, A2] merged with [A3, A4] for A gives [A3, A4, B1]. A null Target
            // counts as the empty string.
            if (toBeMerged == null)
            {
                return wholeSource;
            }
            var merged = new List<IStyleAppearance>();
            var added = false;
            if (wholeSource != null)
            {
                foreach (var item in wholeSource)
                {
                    var group = item.Target ?? string.Empty;
                    if (group != targetGroup)
                    {
                        merged.Add(item);
                    }
                    else if (!added)
                    {
                        merged.AddRange(toBeMerged);
                        added = true;
                    }
                }
            }

            if (!added)
            {
                merged.AddRange(toBeMerged);
            }
            return merged;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the TOC is docked left, the value grid is docked right with one
        /// read-only, unsortable Time column, and the chart panel fills the rest. Both dock panels
        /// have floating, closing, maximizing and docking on other sides turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.dockPanelGrid = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.gridTS = new TsTabularView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dockPanelTOC = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.toc = new LANNOLOR.Chart.TOC.GUI.TableOfContent();
            this.hideContainerLeft = new DevExpress.XtraBars.Docking.AutoHideContainer();
            this.panelTSChart = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            this.dockPanelGrid.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTS)).BeginInit();
            this.dockPanelTOC.SuspendLayout();
            this.controlContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelGrid,
            this.dockPanelTOC});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.barAndDockingController1.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // dockPanelGrid
            // 
            this.dockPanelGrid.Controls.Add(this.dockPanel1_Container);
            this.dockPanelGrid.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelGrid.ID = new System.Guid("02869e8a-2809-4271-81cf-cf21fabcf7c6");
            this.dockPanelGrid.Location = new System.Drawing.Point(685, 0);
            this.dockPanelGrid.Name = "dockPanelGrid";
            this.dockPanelGrid.Options.AllowDockAsTabbedDocument = false;
            this.dockPanelGrid.Options.AllowDockBottom = false;
            this.dockPanelGrid.Options.AllowDockFill = false;
            this.dockPanelGrid.Options.AllowDockLeft = false;
            this.dockPanelGrid.Options.AllowDockTop = false;
            this.dockPanelGrid.Options.AllowFloating = false;
            this.dockPanelGrid.Options.FloatOnDblClick = false;
            this.dockPanelGrid.Options.ShowCloseButton = false;
            this.dockPanelGrid.Options.ShowMaximizeButton = false;
            this.dockPanelGrid.OriginalSize = new System.Drawing.Size(258, 200);
            this.dockPanelGrid.Size = new System.Drawing.Size(258, 464);
            this.dockPanelGrid.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Right;
            this.dockPanelGrid.Text = "Table";
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.gridTS);
            this.dockPanel1_Container.Location = new System.Drawing.Point(4, 23);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(250, 437);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // gridTS
            // 
            this.gridTS.AllowUserToAddRows = false;
            this.gridTS.AllowUserToDeleteRows = false;
            this.gridTS.AllowUserToResizeRows = false;
            this.gridTS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTS.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1});
            this.gridTS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTS.Location = new System.Drawing.Point(0, 0);
            this.gridTS.Name = "gridTS";
            this.gridTS.Size = new System.Drawing.Size(250, 437);
            this.gridTS.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "Time";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dockPanelTOC
            // 
            this.dockPanelTOC.Controls.Add(this.controlContainer1);
            this.dockPanelTOC.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelTOC.ID = new System.Guid("7e64550e-793a-4528-b999-eaa56395cab9");
            this.dockPanelTOC.Location = new System.Drawing.Point(0, 0);
            this.dockPanelTOC.Name = "dockPanelTOC";
            this.dockPanelTOC.Options.AllowDockAsTabbedDocument = false;
            this.dockPanelTOC.Options.AllowDockBottom = false;
            this.dockPanelTOC.Options.AllowDockFill = false;
            this.dockPanelTOC.Options.AllowDockRight = false;
            this.dockPanelTOC.Options.AllowDockTop = false;
            this.dockPanelTOC.Options.AllowFloating = false;
            this.dockPanelTOC.Options.FloatOnDblClick = false;
            this.dockPanelTOC.Options.ShowCloseButton = false;
            this.dockPanelTOC.Options.ShowMaximizeButton = false;
            this.dockPanelTOC.OriginalSize = new System.Drawing.Size(214, 200);
            this.dockPanelTOC.Size = new System.Drawing.Size(214, 464);
            this.dockPanelTOC.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Left;
            this.dockPanelTOC.Text = "TOC";
            // 
            // controlContainer1
            // 
            this.controlContainer1.Controls.Add(this.toc);
            this.controlContainer1.Location = new System.Drawing.Point(4, 23);
            this.controlContainer1.Name = "controlContainer1";
            this.controlContainer1.Size = new System.Drawing.Size(206, 437);
            this.controlContainer1.TabIndex = 0;
            // 
            // toc
            // 
            this.toc.AllowMultipleTargets = false;
            this.toc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toc.Location = new System.Drawing.Point(0, 0);
            this.toc.Name = "toc";
            this.toc.Size = new System.Drawing.Size(206, 437);
            this.toc.TabIndex = 3;
            this.toc.TargetItemTitle = "Target";
            // 
            // hideContainerLeft
            // 
            this.hideContainerLeft.BackColor = System.Drawing.SystemColors.Control;
            this.hideContainerLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.hideContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.hideContainerLeft.Name = "hideContainerLeft";
            this.hideContainerLeft.Size = new System.Drawing.Size(19, 464);
            // 
            // panelTSChart
            // 
            this.panelTSChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTSChart.Location = new System.Drawing.Point(214, 0);
            this.panelTSChart.Name = "panelTSChart";
            this.panelTSChart.Size = new System.Drawing.Size(471, 464);
            this.panelTSChart.TabIndex = 4;
            // 
            // TsPlotView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTSChart);
            this.Controls.Add(this.dockPanelTOC);
            this.Controls.Add(this.dockPanelGrid);
            this.Name = "TsPlotView";
            this.Size = new System.Drawing.Size(943, 464);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            this.dockPanelGrid.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTS)).EndInit();
            this.dockPanelTOC.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Drives TSPlotCtrl on a shown form through its public members and its private context-menu items.
 * Pages are added, selected, renamed, found from a screen point and closed. Series are plotted
 * into the tree, the grid and the chart, then removed again. RenameForm is answered by OnDialog,
 * which is set up before the menu item is clicked. Private members are reached through
 * Helpers.Field and Helpers.Invoke, so the names used must match the control's fields and
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using Xunit;
using static LANNOLOR.Chart.TSPlot.Tests.Helpers;

namespace LANNOLOR.Chart.TSPlot.Tests
{
    public class TSPlotCtrlTests
    {
        [Fact]
        public void PagesAreAddedSelectedRenamedAndClosed()
        {
            var ctrl = new TSPlotCtrl();
            using (Host(ctrl))
            {
                var selections = 0;
                var removed = new List<List<TimeSeriesData>>();
                ctrl.SelectedPageChanged += (s, e) => selections++;
                ctrl.PageRemoved += (s, e) => removed.Add(e.TSList);

                // Each new page gets a numbered default title and becomes the selected page.
                var first = ctrl.AddPage();
                var second = ctrl.AddPage();
                Assert.Equal(new[] { "TSPlot-1", "TSPlot-2" }, ctrl.Pages.Select(p => p.Title));
                Assert.Same(second, ctrl.SelectedPage);
                ctrl.SelectedPage = first;
                Assert.Same(first, ctrl.SelectedPage);
                // Three selection changes: one for each added page and one for setting first.
                Assert.Equal(3, selections);

                // the tab context menu's Rename opens RenameForm, and its new title shows on the tab
                OnDialog<RenameForm>(dialog =>
                {
                    Assert.Equal("TSPlot-1", dialog.PageTitle);
                    dialog.PageTitle = "Levels";
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                // The rename acts on the selected page, which is first at this point.
                Field<ToolStripMenuItem>(ctrl, "MenuItemRename").PerformClick();
                Assert.Equal("Levels", first.Title);
                var tabs = (TabControl)ctrl.Controls[0];
                Assert.Equal("Levels", tabs.TabPages[0].Text);

                // Lets pending window messages run so the tab strip has its final layout before
                // its rectangles are read.
                Application.DoEvents();
                var tab = tabs.RectangleToScreen(tabs.GetTabRect(1));
                // A point finds a page either through its tab header or through the page body; a
                // point outside both gives null.
                Assert.Same(second, ctrl.GetPageAt(tab.X + tab.Width / 2, tab.Y + tab.Height / 2));
                var body = first.RectangleToScreen(first.ClientRectangle);
                Assert.Same(first, ctrl.GetPageAt(body.X + 5, body.Y + 5));
                Assert.Null(ctrl.GetPageAt(body.Right + 50, body.Bottom + 50));

                // One series is plotted so that the closed page's list is not empty when
                // PageRemoved reports it.
                first.PlotTimeSeries(ctrl.CreatePlotData(Data("relative.dfs0"), 1, false), null);
                var firstSeries = first.TSList;
                Field<ToolStripMenuItem>(ctrl, "MenuItemClose").PerformClick();
                // PageRemoved hands over the closed page's own TSList object.
                Assert.Same(firstSeries, removed.Single());
                Assert.Equal(new[] { second }, ctrl.Pages);
                Assert.Same(second, ctrl.SelectedPage);
                // Closing the selected page selects the remaining one, which adds one selection
                // change.
                Assert.Equal(4, selections);
                Assert.Equal(1, tabs.TabCount);

                ctrl.AddPage();
                Field<ToolStripMenuItem>(ctrl, "MenuItemCloseAll").PerformClick();
                // The page added just before holds no series, so its PageRemoved event carries a
                // null list.
                Assert.Null(removed.Last());
                Assert.Empty(ctrl.Pages);
                Assert.Null(ctrl.SelectedPage);
                Assert.Equal(0, tabs.TabCount);
            }
        }

        [Fact]
        public void APageRenamedToAnotherPagesTitleIsStillTheOneSelectedAndClosed()
        {
            var ctrl = new TSPlotCtrl();
            using (Host(ctrl))
            {
                var first = ctrl.AddPage();
                var second = ctrl.AddPage();
                OnDialog<RenameForm>(dialog =>
                {
                    // Gives the second page the first page's title, so a lookup by title would
                    // find the wrong page.
                    dialog.PageTitle = "TSPlot-1";
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                Field<ToolStripMenuItem>(ctrl, "MenuItemRename").PerformClick();
                Assert.Equal("TSPlot-1", second.Title);

                var tabs = (TabControl)ctrl.Controls[0];
                // Switching away and back raises a tab change, and SelectedPage must follow the
                // tab itself rather than its text.
                tabs.SelectedIndex = 0;
                tabs.SelectedIndex = 1;
                Assert.Same(second, ctrl.SelectedPage);
                var level = ctrl.CreatePlotData(Data("relative.dfs0"), 1, false);
                ctrl.PlotTimeSeries(level, null, false);
                Assert.Equal(new[] { level }, second.TSList);

                // Close removes the selected second page and leaves first, even though both carry
                // the same title.
                Field<ToolStripMenuItem>(ctrl, "MenuItemClose").PerformClick();
                Assert.Equal(new[] { first }, ctrl.Pages);
                Assert.Same(first.Tab, tabs.SelectedTab);
            }
        }

        [Fact]
        public void RemovingAPageThatIsNotInPagesChangesNothing()
        {
            var ctrl = new TSPlotCtrl();
            var other = new TSPlotCtrl();
            ctrl.AddPage();
            other.AddPage();
            var foreign = other.AddPage();
            var raised = false;
            ctrl.PageRemoved += (s, e) => raised = true;

            // The page belongs to another control, so this control has nothing to remove.
            ctrl.RemovePage(foreign);
            ctrl.RemovePage(null);

            Assert.False(raised);
            Assert.Single(ctrl.Pages);
            // The foreign page keeps its tab, so it was left alone.
            Assert.NotNull(foreign.Tab);
        }

        [Fact]
        public void PlotTimeSeriesFillsTheTreeTheGridAndTheChart()
        {
            var ctrl = new TSPlotCtrl();
            Host(ctrl);
            var level = ctrl.CreatePlotData(Data("calendar.dfs0"), 1, false);
            var level2 = ctrl.CreatePlotData(Data("calendar.dfs0"), 2, false);
            var flow = ctrl.CreatePlotData(Data("calendar.dfs0"), 3, false);

            // With false, the series goes to the selected page, and a page is made only when there
            // is none.
            ctrl.PlotTimeSeries(level, null, false); // no page yet: one is made
            ctrl.PlotTimeSeries(level2, null, false);
            var page = ctrl.SelectedPage;
            // With true, the series goes to a new page, which then becomes selected.
            ctrl.PlotTimeSeries(flow, null, true);
            Assert.Equal(2, ctrl.Pages.Count);
            Assert.Equal(new[] { level, level2 }, page.TSList);

            var tree = Field<TreeView>(page, "treeTS");
            var file = tree.Nodes.Cast<TreeNode>().Single();
            // The file node shows the file name without its extension, with one child per group
            // and one grandchild per series.
            Assert.Equal("calendar", file.Text);
            Assert.Equal("Water Level", file.Nodes[0].Text);
            Assert.Equal(new[] { "Level", "Level2" }, file.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            // selecting the group shows both of its series beside one X column; a null value is blank
            tree.SelectedNode = file.Nodes[0];
            var grid = Find<DataGridView>(page);
            // One X column plus one column per series in the selected group.
            Assert.Equal(3, grid.ColumnCount);
            Assert.Equal(3, grid.RowCount);
            // On a time axis the X column holds DateTime values; row 1 is the start plus 1.5
            // hours.
            Assert.Equal(new DateTime(2024, 1, 1, 1, 30, 0), grid[0, 1].Value);
            Assert.Equal(new object[] { 10.0, null, 20.0 }, Enumerable.Range(0, 3).Select(r => grid[1, r].Value));
            // Column 2 belongs to Level2, whose second value is 2.0.
            Assert.Equal(2.0, grid[2, 1].Value);

            var chart = Find<TimeSeriesChartView>(page).ChartTimeSeries.TsChart;
            Assert.Equal(new object[] { level, level2 }, chart.Series.Select(s => s.Tag));
            // The chart leaves out the null sample, so Level's three values give two points.
            Assert.Equal(new[] { 10.0, 20.0 }, chart.Series[0].YValues);

            // a later series with more values than the first adds rows
            var longer = new TimeSeriesData { FilePath = level.FilePath, Group = level.Group, Name = "Longer", XValues = new[] { 1.0, 2.0, 3.0, 4.0 }, YValues = new[] { 1.0, 2.0, 3.0, 4.0 } };
            // Plotting flow selected the new page, so the first page is selected again before
            // adding.
            ctrl.SelectedPage = page;
            ctrl.PlotTimeSeries(longer, null, false);
            tree.SelectedNode = file;
            // Selecting the file node lists all its series, and the longer series' four X values
            // add a fourth row; its column sits at index 3, after X, Level and Level2.
            Assert.Equal(4, grid.RowCount);
            Assert.Equal(4.0, grid[3, 3].Value);
        }

        [Fact]
        public void TheTreeMenuRemovesSeriesAndGroupsAndTheGridCopiesCells()
        {
            var ctrl = new TSPlotCtrl();
            Host(ctrl);
            var series = Enumerable.Range(1, 3).Select(i => ctrl.CreatePlotData(Data("calendar.dfs0"), i, false)).ToList();
            // Each series gets its own style named after it, so it can be traced through
            // GetTimeSeriesStyle.
            series.ForEach(s => ctrl.PlotTimeSeries(s, new TimeSeriesStyle { Name = s.Name }, false));
            var page = ctrl.SelectedPage;
            var removed = new List<List<TimeSeriesData>>();
            ctrl.TimeSeriesRemoved += (s, e) => removed.Add(e.TSList);
            var tree = Field<TreeView>(page, "treeTS");
            var grid = Find<DataGridView>(page);
            var chart = Find<TimeSeriesChartView>(page).ChartTimeSeries;
            var levels = tree.Nodes[0].Nodes[0];
            Assert.Equal("Level", page.GetTimeSeriesStyle(series[0]).Name);

            tree.SelectedNode = levels;
            tree.SelectedNode = levels.Nodes[0];
            // The handler is called directly with a null sender and acts on the tree's selected
            // node.
            Invoke(page, "OnRemoveTSNode", null, EventArgs.Empty);
            // TimeSeriesRemoved carries the series left on the page, not the removed one.
            Assert.Equal(new[] { series[1], series[2] }, removed.Single());
            Assert.Null(page.GetTimeSeriesStyle(series[0]));
            Assert.Equal(new object[] { series[1], series[2] }, chart.TsChart.Series.Select(s => s.Tag));
            // The selection stays on the group's first child, now Level2's node, and the grid's
            // first series column follows it.
            Assert.Same(levels.Nodes[0], tree.SelectedNode);
            Assert.Same(series[1], grid.Columns[1].Tag);

            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            // Removes the second group under the file together with its series.
            Invoke(page, "OnRemoveTSGroup", null, EventArgs.Empty);
            Assert.Equal(new[] { series[1] }, page.TSList);
            Assert.Equal(new object[] { series[1] }, chart.TsChart.Series.Select(s => s.Tag));
            Assert.Equal(new[] { "Water Level" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            tree.SelectedNode = levels.Nodes[0];
            grid.SelectAll();
            grid.ContextMenuStrip.Items[0].PerformClick();
            // Keeps the last tab-separated field of each copied line, which is the one series
            // column.
            var copied = Clipboard.GetText().Replace("\r", "").Split('\n').Select(l => l.Split('\t').Last()).ToArray();
            Assert.Equal(new[] { "1", "2", "3" }, copied.Take(3));

            page.ShowChartOnly = true;
            // ShowChartOnly is applied by collapsing the split container's first panel.
            Assert.True(Find<SplitContainer>(page).Panel1Collapsed);
        }
    }
}

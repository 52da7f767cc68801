/*
 * Tests TsTabularView, which joins series into one row per distinct X value. Each series gets a
 * header, the context menu offers Copy, and columns can be removed or reset. TimeSeriesDataEx
 * tests check that a description saved without data parses back, and how titles, targets and ids
 * are derived.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using Xunit;
using static LANNOLOR.Chart.TSPlot.Tests.Helpers;

namespace LANNOLOR.Chart.TSPlot.Tests
{
    public class TsTabularViewTests
    {
        /// <summary>
        /// Without the new-row line, RowCount counts only data rows.
        /// </summary>
        private readonly TsTabularView _grid = new TsTabularView { AllowUserToAddRows = false }; // as TsPlotView sets it
        /// <summary>
        /// The -1 in YValues equals NullValue, so that cell is shown blank.
        /// </summary>
        private readonly TimeSeriesData _first = new TimeSeriesData { Name = "first", Unit = "m", XUnit = "sec", XValues = new[] { 1.0, 2.0, 3.0 }, YValues = new[] { 10.0, -1, 30.0 }, NullValue = -1 };
        /// <summary>
        /// The X values are out of order and overlap first's at X = 2.
        /// </summary>
        private readonly TimeSeriesData _second = new TimeSeriesData { Name = "second", Unit = "m", XValues = new[] { 4.0, 2.0 }, YValues = new[] { 40.0, 20.0 }, NullValue = -1 };

        private string[] Rows()
        {
            var cells = Cells(_grid);
            return Enumerable.Range(0, cells.GetLength(0)).Select(r => string.Join("|", Enumerable.Range(0, cells.GetLength(1)).Select(c => cells[r, c]))).ToArray();
        }

        [Fact]
        public void SeriesAreJoinedOnTheirXValues()
        {
            Host(_grid);
            // With true the grid starts afresh with this series; the next call adds a column to
            // it.
            _grid.FillTSGrid(_first, true);
            _grid.FillTSGrid(_second);

            Assert.Equal("X\r\n[sec]", _grid.Columns[0].HeaderText);
            Assert.Equal(new[] { "first\r\n[m]", "second\r\n[m]" }, _grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));
            // Rows are sorted by X across both series, from 1 to 4; first's null at X = 2 stays
            // blank, and second's 20 and 40 land at X = 2 and 4.
            Assert.Equal(new[] { "1|10|", "2||20", "3|30|", "4||40" }, Rows());

            _grid.SelectAll();
            _grid.ContextMenuStrip.Items[0].PerformClick();
            Assert.Equal("Copy", _grid.ContextMenuStrip.Items[0].Text);
            // Copied cells are tab-separated, so the blank second column leaves a trailing tab.
            Assert.Equal("1\t10\t", Clipboard.GetText().Replace("\r", "").Split('\n')[0]);

            _grid.Remove(_first);
            // Rows that held only first's values go away with it.
            Assert.Equal(new[] { "2|20", "4|40" }, Rows());

            _grid.Reset();
            // Reset keeps the X column and no rows.
            Assert.Equal(1, _grid.ColumnCount);
            Assert.Equal(0, _grid.RowCount);
        }

        [Fact]
        public void ATimeAxisShowsDatesUnderTime()
        {
            var start = new DateTime(2024, 1, 1, 6, 0, 0);
            _grid.FillTSGrid(_first, true);
            // Passing true again replaces the first series, so only X and t remain.
            _grid.FillTSGrid(new TimeSeriesData { Name = "t", XisTime = true, XValues = new[] { start.ToOADate() }, YValues = new[] { 1.0 } }, true);

            Assert.Equal("Time", _grid.Columns[0].HeaderText);
            Assert.Equal(2, _grid.ColumnCount);
            // On a time axis X is shown as a date in general format, using the current culture.
            Assert.Equal(new[] { string.Format("{0:G}|1", start) }, Rows());
        }
    }

    public class TimeSeriesDataExTests
    {
        [Fact]
        public void SavedDescriptionsParseBackAndTitlesAreBuilt()
        {
            var tsData = new TimeSeriesDataEx { Id = "f/Flow", Group = "Q", Target = "T", ItemTypeInfo = "Flow", ElementId = "N1", FilePath = "f", Name = "Flow", Unit = "m3/s", XValues = new[] { 1.0 } };

            // SaveWithoutData gives a keyed collection that Parse reads back; X and Y values are
            // not part of it.
            var parsed = TimeSeriesDataEx.Parse(tsData.SaveWithoutData());

            Assert.Equal(new[] { "f/Flow", "Q", "T", "Flow", "f", "Flow", "m3/s" }, new[] { parsed.Id, parsed.Group, parsed.Target, parsed.ItemTypeInfo, parsed.FilePath, parsed.Name, parsed.Unit });
            Assert.Null(parsed.XValues);
            // With an ElementId the title reads the type, a newline, the element and the unit in
            // brackets; the parsed copy shows no element line.
            Assert.Equal("Flow\nN1 [m3/s] ", tsData.GetFullTitle());
            Assert.Equal("Flow [m3/s] ", parsed.GetFullTitle());
            Assert.Equal("T", tsData.Target());
            Assert.Equal("f/Flow", tsData.Id());
            // An Ex object without a target reports a default target name.
            Assert.Equal("TS Graph 1", new TimeSeriesDataEx().Target());

            var plain = new TimeSeriesData();
            Assert.Null(plain.GetFullTitle());
            // A plain TimeSeriesData gives empty strings for Target and Id and a null title.
            Assert.Equal("", plain.Target());
            Assert.Equal("", plain.Id());
            Assert.Equal("", new TimeSeriesDataEx { Target = null }.Target());
        }

        [Fact]
        public void ParsingADescriptionWithoutAKeyThrows()
        {
            var saved = new TimeSeriesDataEx { Id = "x" }.SaveWithoutData();
            saved.Remove("Unit");

            // Parse reads keys directly, so a missing key throws KeyNotFoundException instead of
            // leaving a default.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => TimeSeriesDataEx.Parse(saved));
        }
    }
}

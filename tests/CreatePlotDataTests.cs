/*
 * Checks how TSPlotCtrl.CreatePlotData turns a dfs0 item or a res1d result into a TimeSeriesData.
 * The source can be an open file object, a loaded result set or a path. The dfs0 tests cover item
 * lookup by number and by name, the time axis, the null value and optional unit conversion. The
 * res1d tests cover lookup by indices and by reach name plus chainage. Every case that matches
 * nothing is expected to give null rather than throw.
 */
using System;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.ResultDataAccess;
using Xunit;
using static LANNOLOR.Chart.TSPlot.Tests.Helpers;

namespace LANNOLOR.Chart.TSPlot.Tests
{
    public class CreatePlotDataTests
    {
        private readonly TSPlotCtrl _ctrl = new TSPlotCtrl();

        [Fact]
        public void Dfs0ItemsGiveSeriesByNumberAndName()
        {
            // The file is opened once and shared by both lookups; leaving the block disposes it.
            using (var file = DfsFileFactory.DfsGenericOpen(Data("calendar.dfs0")))
            {
                // Item numbers start at 1: item 1 is "Level", while 0 and 4 give null in
                // UnknownDfs0ItemsGiveNull.
                var byNumber = _ctrl.CreatePlotData(file, 1);
                var byName = _ctrl.CreatePlotData(file, "Flow");

                var start = new DateTime(2024, 1, 1);
                Assert.True(byNumber.XisTime);
                Assert.Equal("", byNumber.XUnit);
                // X values are OLE automation dates, so samples at 0, 1.5 and 3 hours become
                // start.ToOADate() plus 0, 0.0625 and 0.125 days.
                Assert.Equal(new[] { start, start.AddHours(1.5), start.AddHours(3) }.Select(t => t.ToOADate()), byNumber.XValues);
                // The middle sample keeps the series' own NullValue instead of being dropped, so X
                // and Y stay the same length.
                Assert.Equal(new[] { 10.0, byNumber.NullValue, 20.0 }, byNumber.YValues);
                Assert.Equal(new[] { "Level", "Water Level", "ft" }, new[] { byNumber.Name, byNumber.Group, byNumber.Unit });
                Assert.Equal(Data("calendar.dfs0"), byNumber.FilePath);
                Assert.Equal(new[] { 5.0, 6.0, 7.0 }, byName.YValues);
                Assert.Equal(DataValueType.Accumulated, byName.TsType);
            }

            // the user's unit: feet become metres, the null value stays
            var converted = _ctrl.CreatePlotData(Data("calendar.dfs0"), "Level", true);
            Assert.Equal("m", converted.Unit);
            // With conversion on, 10 ft becomes 10 × 0.3048 = 3.048 m, compared to five decimals.
            Assert.Equal(3.048, converted.YValues[0], 5);
            Assert.Equal(converted.NullValue, converted.YValues[1]);
            // Passing false keeps the file's own unit.
            Assert.Equal("ft", _ctrl.CreatePlotData(Data("calendar.dfs0"), "Level", false).Unit);
        }

        [Fact]
        public void ARelativeTimeAxisGivesSecondsInTheUsersTimeUnit()
        {
            // This overload opens the file from its path; relative.dfs0 has a relative time axis,
            // so X holds plain numbers rather than dates.
            var tsData = _ctrl.CreatePlotData(Data("relative.dfs0"), 1, true);

            Assert.False(tsData.XisTime);
            Assert.Equal("sec", tsData.XUnit);
            Assert.Equal(new[] { 0.0, 120.0 }, tsData.XValues);
            // A non-equidistant axis gives its own offsets of 0, 60 and 240 seconds instead of a
            // fixed step.
            Assert.Equal(new[] { 0.0, 60.0, 240.0 }, _ctrl.CreatePlotData(Data("nonequidistant.dfs0"), 1, true).XValues);
        }

        [Fact]
        public void UnknownDfs0ItemsGiveNull()
        {
            using (var file = DfsFileFactory.DfsGenericOpen(Data("calendar.dfs0")))
            {
                Assert.Null(_ctrl.CreatePlotData(file, 0));
                Assert.Null(_ctrl.CreatePlotData(file, 4));
                // Item names are matched case-sensitively here: "Level" exists but "level" gives
                // null.
                Assert.Null(_ctrl.CreatePlotData(file, "level"));
                Assert.Null(_ctrl.CreatePlotData(file, ""));
                // The cast selects the IDfsFile overload so that null reaches it.
                Assert.Null(_ctrl.CreatePlotData((IDfsFile)null, 1));
            }
            Assert.Null(_ctrl.CreatePlotData(Data("calendar.dfs0"), 4, true));
        }

        /// <summary>
        /// Builds a result set from a file in the data folder; the connection's path and bridge are
        /// set before Load reads the file.
        /// </summary>
        private static IResultData Load(string name)
        {
            var data = new ResultData();
            data.Connection.FilePath = new FilePath(Data(name));
            data.Connection.BridgeName = "res1d";
            data.Load(new Diagnostics());
            return data;
        }

        [Fact]
        public void ResultsGiveSeriesByIndicesAndByReachNameAndChainage()
        {
            var results = Load("network.res1d");

            var byIndex = _ctrl.CreatePlotData(results, 0, 1, 0);
            Assert.Equal("A, 200", byIndex.Name);
            Assert.Equal(1, byIndex.Index); // the second reach named A that holds chainage 200
            Assert.Equal(new[] { 5.0, 7.0 }, byIndex.YValues);
            Assert.Equal(new[] { new DateTime(2024, 1, 1).ToOADate(), new DateTime(2024, 1, 1, 1, 0, 0).ToOADate() }, byIndex.XValues);
            Assert.Equal(new[] { "Water Level", "ft" }, new[] { byIndex.Group, byIndex.Unit });
            Assert.Equal(Path.GetFullPath(Data("network.res1d")), byIndex.FilePath);

            // The reach name matches regardless of case here, and 299.995 still finds the grid
            // point at chainage 300.
            var byName = _ctrl.CreatePlotData(results, 0, "a", 299.995, 1);
            Assert.Equal(new[] { 6.0, 8.0 }, byName.YValues);
            Assert.Equal(new[] { 2.0, 4.0 }, _ctrl.CreatePlotData(results, 0, "A", 200, 0).YValues);
            Assert.Equal(TimeValueType.MeanStepBackward, _ctrl.CreatePlotData(results, 1, "A", 300, 5).TsType1D);

            // The expected 0.6096 and 1.2192 m equal 2 and 4 ft times 0.3048, rounded to four
            // decimals before comparing.
            var converted = _ctrl.CreatePlotData(Data("network.res1d"), 0, 0, 1, true);
            Assert.Equal("m", converted.Unit);
            Assert.Equal(new[] { 0.6096, 1.2192 }, converted.YValues.Select(v => Math.Round(v, 4)));
        }

        [Fact]
        public void ResultsOutOfRangeOrWithoutAMatchGiveNull()
        {
            var results = Load("network.res1d");

            // Each of the three indices is pushed past its range on its own.
            Assert.Null(_ctrl.CreatePlotData(results, 2, 0, 0));
            Assert.Null(_ctrl.CreatePlotData(results, 0, 2, 0));
            Assert.Null(_ctrl.CreatePlotData(results, 0, 0, 2));
            Assert.Null(_ctrl.CreatePlotData(results, 1, 0, 0)); // the reach holds no discharge
            Assert.Null(_ctrl.CreatePlotData(results, 0, "B", 100, 0));
            Assert.Null(_ctrl.CreatePlotData(results, 0, "A", 250, 0)); // no grid point there
            Assert.Null(_ctrl.CreatePlotData(results, 0, "A", 100, 0)); // no element at that grid point
            // A negative first index also gives null.
            Assert.Null(_ctrl.CreatePlotData(results, -1, "A", 100, 0));
        }
    }
}

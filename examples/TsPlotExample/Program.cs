/*
 * Opens one window that shows the series of a dfs0 file and a res1d file twice: the upper half of
 * a horizontal split holds a TSPlotCtrl, and the lower half holds a TsPlotView. Main requires
 * exactly two arguments. It then asks the control for series by increasing item or element number
 * until it returns null, plots each one on the control and collects it. PlotOnView then copies
 * each collected series into a TimeSeriesDataEx for the view. The window appears only after all
 * series are loaded, because Application.Run comes last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using LANNOLOR.Chart.TSPlot;

namespace TsPlotExample
{
    /// <summary>
    /// TsPlotExample &lt;file.dfs0&gt; &lt;file.res1d&gt;: one window with a TSPlotCtrl and a TsPlotView
    /// holding the series of both files.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Any other argument count prints the usage line and exits with code 1 before any
            // control is created.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: TsPlotExample <file.dfs0> <file.res1d>");
                return 1;
            }
            var form = new Form { Text = "TsPlotExample", Size = new Size(1200, 800) };
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 380 };
            var plotCtrl = new TSPlotCtrl { Dock = DockStyle.Fill };
            var plotView = new TsPlotView { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(plotCtrl);
            split.Panel2.Controls.Add(plotView);
            form.Controls.Add(split);

            // every item of the dfs0 file on one page
            var dfs0Series = new List<TimeSeriesData>();
            // The loop has no upper bound: it ends only when CreatePlotData returns null, so the
            // null return is what stops the loop after the last item.
            for (int itemNo = 1; ; itemNo++)
            {
                var tsData = plotCtrl.CreatePlotData(args[0], itemNo, false);
                if (tsData == null)
                    break;
                // Passes true only for the first series, which starts the page that the rest of
                // this file's series share.
                plotCtrl.PlotTimeSeries(tsData, null, itemNo == 1);
                dfs0Series.Add(tsData);
            }

            // the first quantity at each element of the first reach on a second page
            var res1dSeries = new List<TimeSeriesData>();
            for (int element = 0; ; element++)
            {
                // Reach and quantity are both fixed at index 0; unlike dfs0 item numbers, which
                // start at 1, element numbers start at 0.
                var tsData = plotCtrl.CreatePlotData(args[1], 0, 0, element, false);
                if (tsData == null)
                    break;
                plotCtrl.PlotTimeSeries(tsData, null, element == 0);
                res1dSeries.Add(tsData);
            }

            // the same series on the TsPlotView, one chart per file
            PlotOnView(plotView, args[0], dfs0Series);
            PlotOnView(plotView, args[1], res1dSeries);

            // Blocks until the window is closed, and only then returns 0.
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// Puts all of one file's series into a single PlotTimeSeries call. Each series is paired
        /// with a style that carries only its name.
        /// </summary>
        private static void PlotOnView(TsPlotView plotView, string path, IEnumerable<TimeSeriesData> series)
        {
            var tsDict = new Dictionary<TimeSeriesData, TimeSeriesStyle>();
            foreach (var tsData in series)
            {
                // Id joins the full path and the series name, so for a series Level in run.dfs0 it
                // ends in "run.dfs0/Level"; Target is just the file name.
                var tsDataEx = new TimeSeriesDataEx
                {
                    Id = path + "/" + tsData.Name,
                    Target = Path.GetFileName(path),
                    ItemTypeInfo = tsData.Group,
                    XValues = tsData.XValues,
                    YValues = tsData.YValues,
                    NullValue = tsData.NullValue,
                    XisTime = tsData.XisTime,
                    XUnit = tsData.XUnit,
                    FilePath = tsData.FilePath,
                    Group = tsData.Group,
                    Name = tsData.Name,
                    Unit = tsData.Unit,
                    Index = tsData.Index,
                };
                tsDict.Add(tsDataEx, new TimeSeriesStyle { Name = tsData.Name });
            }
            plotView.PlotTimeSeries(tsDict);
        }
    }
}

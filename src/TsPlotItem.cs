/*
 * Wraps a time series and its style as a table-of-contents entry. The constructor copies the style
 * and, for TimeSeriesDataEx, the target and group; the TSData getter writes the entry's current
 * Target and TocGroupName back into such data before returning it.
 */
using LANNOLOR.Chart.TOC;
using LANNOLOR.Chart.TimeSeries;
using LANNOLOR.Chart.TOC.Interface;

namespace LANNOLOR.Chart.TSPlot
{
    internal class TsPlotItem : StyleAppearance
    {
        #region Public Members

        private readonly TimeSeriesData _tsData;
        public TimeSeriesData TSData {
            get
            {
                var tsDataEx = _tsData as TimeSeriesDataEx;
                if (tsDataEx != null)
                {
                    tsDataEx.Target = Target;
                    tsDataEx.Group = TocGroupName;
                }
                return _tsData;
            }
        }
        #endregion Public Members

        public TsPlotItem(TimeSeriesStyle tsStyle, TimeSeriesData tsData)
        {
            MarkerSupport = true;
            AllowRemoveFromToc = true;
            ((IStyleAppearance)this).Assign(tsStyle);
            DrawingIndex = tsStyle.DrawingIndex + 1;

            // With null data only the style is applied, and TSData returns null.
            if (tsData == null) return;

            _tsData = tsData;

            Name = tsStyle.Name;
            TocSource = tsData.FilePath;

            var data = tsData as TimeSeriesDataEx;
            if (data == null) return;

            Target = data.Target;
            TocGroupName = data.Group;
            Title = tsStyle.TitleText;
        }
    }
}

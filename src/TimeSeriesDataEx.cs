using System;
using LANNOLOR.Chart.TimeSeries;
using System.Collections.Generic;

namespace LANNOLOR.Chart.TSPlot
{
    /// <summary>
    /// This class is a new API comparing to TimeSeriesData. This is introduced to
    /// resolve the problem that several time series with same elementID (from different files)
    /// are considered identical when compared. I.e. two time series can be added to the same table. 
    /// </summary>
    public class TimeSeriesDataEx : TimeSeriesData
    {
        /// <summary>
        /// Unique Id for the time series, typically composed by full filepath + ElementId
        /// </summary>
        public string Id;

        /// <summary>
        /// The TS graph it should be drawn on
        /// </summary>
        public string Target;

        /// <summary>
        /// Type of time series. This will show up in the legend after which the element ID will be added
        /// below.
        /// </summary>
        public string ItemTypeInfo;

        /// <summary>
        /// Referring to an element in a network / domain, e.g. an ID of a node or a start/end ID of a branch.
        /// </summary>
        public string ElementId;

        /// <summary>
        /// New instances start on the default graph until Target is set.
        /// </summary>
        public TimeSeriesDataEx()
        {
            Target = "TS Graph 1";
        }

        /// <summary>
        /// Every key must be present or the indexer throws; a value that is not a string becomes
        /// null. Data arrays and ElementId are not restored.
        /// </summary>
        public static TimeSeriesDataEx Parse(IDictionary<string, object> persistentTs)
        {
            return new TimeSeriesDataEx
            {
                Id = persistentTs["Id"] as string,
                Group = persistentTs["Group"] as string,
                Target = persistentTs["Target"] as string,
                ItemTypeInfo = persistentTs["ItemTypeInfo"] as string,
                FilePath = persistentTs["FilePath"] as string,
                Name = persistentTs["Name"] as string,
                Unit = persistentTs["Unit"] as string,
            };
        }

        /// <summary>
        /// Only descriptive fields are saved; X and Y values, ElementId and Index are left out, so
        /// the data must be loaded again from FilePath.
        /// </summary>
        public IDictionary<string, object> SaveWithoutData()
        {
            return new Dictionary<string, object>
            {
                {"Id", Id},
                {"Group", Group},
                {"Target", Target},
                {"ItemTypeInfo", ItemTypeInfo},
                {"FilePath", FilePath},
                {"Name", Name},
                {"Unit", Unit},
            };
        }
    }

    internal static class TsItemExtension
    {
        /// <summary>
        /// Plain TimeSeriesData and a null Target both give an empty string, so callers never get
        /// null.
        /// </summary>
        public static string Target(this TimeSeriesData td)
        {
            var tsd = td as TimeSeriesDataEx;
            return tsd == null ? string.Empty : tsd.Target ?? string.Empty;
        }

        public static string Id(this TimeSeriesData td)
        {
            var tsd = td as TimeSeriesDataEx;
            return tsd == null ? string.Empty : tsd.Id ?? string.Empty;
        }

        /// <summary>
        /// Returns null for plain TimeSeriesData. For example, ItemTypeInfo "Flow", ElementId "N1"
        /// and unit "m3/s" give "Flow\nN1 [m3/s] ", with a trailing space.
        /// </summary>
        public static string GetFullTitle(this TimeSeriesData td)
        {
            var data = td as TimeSeriesDataEx;
            if (data == null) return null;

            var title = data.ItemTypeInfo;
            if (!string.IsNullOrEmpty(data.ElementId)) title += "\n" + data.ElementId;
            if (!string.IsNullOrEmpty(data.Unit)) title = string.Format("{0} [{1}] ", title, data.Unit);
            return title;
        }
    }
}

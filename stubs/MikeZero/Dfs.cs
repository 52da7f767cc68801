// Stand-in for the dfs file library (LANNOLOR.Generic.MikeZero.DFS and .DFS.Converters). It reads a
// plain text form of a dfs0 file instead of the binary one; fields are separated by ';', blank
// lines and lines starting with '#' are skipped:
//   TimeAxis; <CalendarEquidistant|CalendarNonEquidistant|TimeEquidistant|TimeNonEquidistant>; <start>; <time unit>; <delete value>
//   Item; <name>; <quantity description>; <unit abbreviation>; <value type>      (one line per item)
//   <time>; <value of item 1>; ...; <value of item n>                             (one line per time step)
// <start> is a date-time (yyyy-MM-dd HH:mm:ss) on calendar axes and a number on a relative axis;
// <time> is the step's offset from the start in the axis' time unit (sec, min, hour or day).
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Generic.MikeZero.DFS.Converters;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public enum TimeAxisType { CalendarEquidistant, CalendarNonEquidistant, TimeEquidistant, TimeNonEquidistant }

    public enum DataValueType { Instantaneous, Accumulated, StepAccumulated, MeanStepBackward, MeanStepForward }

    public interface IDfsTemporalAxis
    {
        TimeAxisType TimeAxisType { get; }
        eumUnit TimeUnit { get; }
        int NumberOfTimeSteps { get; }
    }

    public interface IDfsEqCalendarAxis : IDfsTemporalAxis
    {
        DateTime StartDateTime { get; }
    }

    public interface IDfsNonEqCalendarAxis : IDfsTemporalAxis
    {
        DateTime StartDateTime { get; }
    }

    /// <summary>A relative time axis.</summary>
    public class DfsTemporalAxis : IDfsTemporalAxis
    {
        public TimeAxisType TimeAxisType { get; internal set; }
        public eumUnit TimeUnit { get; internal set; }
        public int NumberOfTimeSteps { get; internal set; }
    }

    public class DfsEqCalendarAxis : DfsTemporalAxis, IDfsEqCalendarAxis
    {
        public DateTime StartDateTime { get; internal set; }
    }

    public class DfsNonEqCalendarAxis : DfsTemporalAxis, IDfsNonEqCalendarAxis
    {
        public DateTime StartDateTime { get; internal set; }
    }

    public class DfsFileInfo
    {
        public string FileName { get; internal set; }
        public float DeleteValueFloat { get; internal set; }
        public IDfsTemporalAxis TimeAxis { get; internal set; }
    }

    public class DfsDynamicItemInfo
    {
        public string Name { get; internal set; }
        public DataValueType ValueType { get; internal set; }
        public eumQuantity Quantity { get; internal set; }
        internal eumUnit Unit;
    }

    public interface IDfsItemData
    {
        /// <summary>The step's offset from the start, in the axis' time unit.</summary>
        double Time { get; }

        /// <summary>The step's offset from the start in seconds.</summary>
        double TimeInSeconds(IDfsTemporalAxis timeAxis);
    }

    public interface IDfsItemData<T> : IDfsItemData
    {
        T[] Data { get; }
    }

    internal class DfsItemData : IDfsItemData<float>
    {
        public double Time { get; internal set; }
        public float[] Data { get; internal set; }

        public double TimeInSeconds(IDfsTemporalAxis timeAxis)
        {
            double seconds;
            EUMWrapper.eumConvertUnit((int)timeAxis.TimeUnit, Time, (int)eumUnit.eumUsec, out seconds);
            return seconds;
        }
    }

    public interface IDfsFile : IDisposable
    {
        DfsFileInfo FileInfo { get; }
        IList<DfsDynamicItemInfo> ItemInfo { get; }

        /// <summary>Item numbers count from 1, time steps from 0.</summary>
        IDfsItemData ReadItemTimeStep(int itemNumber, int timestepIndex);
    }

    internal class DfsFile : IDfsFile
    {
        public DfsFileInfo FileInfo { get; internal set; }
        public IList<DfsDynamicItemInfo> ItemInfo { get; internal set; }
        internal double[] Times;
        internal float[][] Values; // [item][step]

        public IDfsItemData ReadItemTimeStep(int itemNumber, int timestepIndex)
        {
            if (itemNumber < 1 || itemNumber > ItemInfo.Count)
                throw new ArgumentOutOfRangeException("itemNumber");
            if (timestepIndex < 0 || timestepIndex >= Times.Length)
                throw new ArgumentOutOfRangeException("timestepIndex");
            return new DfsItemData { Time = Times[timestepIndex], Data = new[] { Values[itemNumber - 1][timestepIndex] } };
        }

        public void Dispose()
        {
        }
    }

    public class DfsParameters
    {
        public List<DfsConverter> Converters { get; private set; }

        public DfsParameters()
        {
            Converters = new List<DfsConverter>();
        }
    }

    public static class DfsFileFactory
    {
        public static DfsParameters CreateDefaultParameters()
        {
            return new DfsParameters();
        }

        public static IDfsFile DfsGenericOpen(string filename)
        {
            return DfsGenericOpen(filename, CreateDefaultParameters());
        }

        public static IDfsFile DfsGenericOpen(string filename, DfsParameters parameters)
        {
            var lines = TextLine.Read(filename);
            if (lines.Count == 0)
                throw new FormatException(string.Format("{0}: no TimeAxis line", filename));

            var header = lines[0].Expect("TimeAxis", 5);
            var axisType = header.Enum<TimeAxisType>(1);
            DfsTemporalAxis axis;
            if (axisType == TimeAxisType.TimeEquidistant || axisType == TimeAxisType.TimeNonEquidistant)
            {
                header.Number(2);
                axis = new DfsTemporalAxis();
            }
            else if (axisType == TimeAxisType.CalendarEquidistant)
                axis = new DfsEqCalendarAxis { StartDateTime = header.Date(2) };
            else
                axis = new DfsNonEqCalendarAxis { StartDateTime = header.Date(2) };
            axis.TimeAxisType = axisType;
            axis.TimeUnit = header.Unit(3);
            if (EUMWrapper.GetUserUnit(axis.TimeUnit) != eumUnit.eumUsec)
                throw header.Error(string.Format("'{0}' is not a time unit", header.Fields[3]));

            var items = lines.Skip(1).TakeWhile(l => l.Fields[0] == "Item").Select(l => l.Expect("Item", 5)).Select(l => new DfsDynamicItemInfo
            {
                Name = l.Fields[1],
                Quantity = new eumQuantity { ItemDescription = l.Fields[2], UnitAbbreviation = l.Fields[3] },
                Unit = l.Unit(3),
                ValueType = l.Enum<DataValueType>(4),
            }).ToList();

            var steps = lines.Skip(1 + items.Count).ToList();
            var file = new DfsFile
            {
                FileInfo = new DfsFileInfo { FileName = filename, DeleteValueFloat = (float)header.Number(4), TimeAxis = axis },
                ItemInfo = items,
                Times = new double[steps.Count],
                Values = items.Select(i => new float[steps.Count]).ToArray(),
            };
            for (int s = 0; s < steps.Count; s++)
            {
                var line = steps[s];
                if (line.Fields.Length != items.Count + 1)
                    throw line.Error(string.Format("a time and {0} values expected", items.Count));
                file.Times[s] = line.Number(0);
                for (int i = 0; i < items.Count; i++)
                    file.Values[i][s] = (float)line.Number(i + 1);
            }
            axis.NumberOfTimeSteps = steps.Count;

            for (int i = 0; i < items.Count; i++)
                foreach (var converter in parameters.Converters)
                    converter.Convert(items[i], file.Values[i], file.FileInfo.DeleteValueFloat);
            return file;
        }
    }
}

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>Changes an item's values and unit as the file is opened.</summary>
    public abstract class DfsConverter
    {
        internal abstract void Convert(DfsDynamicItemInfo item, float[] values, float deleteValue);
    }

    /// <summary>Gives each item in the user's unit for its quantity; delete values stay as they are.</summary>
    public class DfsConvertToUbg : DfsConverter
    {
        internal override void Convert(DfsDynamicItemInfo item, float[] values, float deleteValue)
        {
            item.Quantity.UnitAbbreviation = EUMWrapper.ToUserUnit(item.Unit, values, deleteValue);
            item.Unit = EUMWrapper.GetUserUnit(item.Unit);
        }
    }
}

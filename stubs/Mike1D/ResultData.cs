// Stand-in for the 1D result library (LANNOLOR.Mike1D.ResultDataAccess). ResultData.Load reads a
// plain text form of a res1d file instead of the binary one; fields are separated by ';', blank
// lines and lines starting with '#' are skipped:
//   DeleteValue; <value>
//   Time; <yyyy-MM-dd HH:mm:ss>                                   (one line per time step)
//   Quantity; <id>; <description>; <unit abbreviation>; <time value type>   (one line per quantity)
//   Reach; <name>; <chainage of grid point 0>; ...; <chainage of grid point n-1>
//   Data; <quantity id>; <grid point index of element 0>; ...   (a quantity that the reach holds)
//   Values; <value of element 0>; ...                           (one line per time step)
// Each Reach line is followed by its Data lines, each Data line by its Values lines.
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public interface IRes1DGridPoint
    {
        double Chainage { get; }
    }

    public interface IDataItem
    {
        /// <summary>The grid point index of each element.</summary>
        int[] IndexList { get; }
        IQuantity Quantity { get; }

        /// <summary>The element's values over time.</summary>
        float[] CreateTimeSeriesData(int elementIndex);
    }

    public interface IRes1DReach
    {
        string Name { get; }
        IList<IRes1DGridPoint> GridPoints { get; }

        /// <summary>The reach's data item for the quantity, or null when it holds none.</summary>
        IDataItem GetDataItem(IQuantity quantity);
    }

    public class ResultDataConnection
    {
        public FilePath FilePath { get; set; }
        public string BridgeName { get; set; }
    }

    public class ResultDataParameters
    {
        public bool UseUbgUnits { get; set; }
    }

    public interface IResultData
    {
        ResultDataConnection Connection { get; }
        IList<IQuantity> Quantities { get; }
        IList<IRes1DReach> Reaches { get; }
        IList<DateTime> TimesList { get; }
        double DeleteValue { get; }
    }

    /// <summary>The span of chainages that a reach covers.</summary>
    public class LocationSpan
    {
        public double StartChainage { get; internal set; }
        public double EndChainage { get; internal set; }

        public bool ContainsChainage(double chainage)
        {
            return chainage >= StartChainage && chainage <= EndChainage;
        }
    }

    public static class Res1DReachExtensions
    {
        public static LocationSpan LocationSpan(this IRes1DReach reach)
        {
            return new LocationSpan { StartChainage = reach.StartChaiange(), EndChainage = reach.GridPoints[reach.GridPoints.Count - 1].Chainage };
        }

        public static double StartChaiange(this IRes1DReach reach)
        {
            return reach.GridPoints[0].Chainage;
        }

        public static double[] ToDoubleArray(this float[] values)
        {
            return values.Select(v => (double)v).ToArray();
        }
    }

    internal class Res1DGridPoint : IRes1DGridPoint
    {
        public double Chainage { get; internal set; }
    }

    internal class DataItem : IDataItem
    {
        public int[] IndexList { get; internal set; }
        public IQuantity Quantity { get; internal set; }
        internal List<float[]> Steps = new List<float[]>(); // [step][element]

        public float[] CreateTimeSeriesData(int elementIndex)
        {
            return Steps.Select(s => s[elementIndex]).ToArray();
        }
    }

    internal class Res1DReach : IRes1DReach
    {
        public string Name { get; internal set; }
        public IList<IRes1DGridPoint> GridPoints { get; internal set; }
        internal List<DataItem> DataItems = new List<DataItem>();

        public IDataItem GetDataItem(IQuantity quantity)
        {
            return DataItems.FirstOrDefault(d => d.Quantity == quantity);
        }
    }

    public class ResultData : IResultData
    {
        public ResultData()
        {
            Connection = new ResultDataConnection();
            Parameters = new ResultDataParameters();
            Quantities = new List<IQuantity>();
            Reaches = new List<IRes1DReach>();
            TimesList = new List<DateTime>();
        }

        public ResultDataConnection Connection { get; private set; }
        public ResultDataParameters Parameters { get; private set; }
        public IList<IQuantity> Quantities { get; private set; }
        public IList<IRes1DReach> Reaches { get; private set; }
        public IList<DateTime> TimesList { get; private set; }
        public double DeleteValue { get; private set; }

        public void Load(Diagnostics diagnostics)
        {
            // Only the res1d bridge is read here, and only in the text form described above. The
            // library also has readers for other result file kinds, which this stub rejects with
            // NotSupportedException.
            if (Connection.BridgeName != "res1d")
                throw new NotSupportedException(string.Format("No reader for bridge '{0}'", Connection.BridgeName));
            var units = new Dictionary<IQuantity, eumUnit>();
            Res1DReach reach = null;
            DataItem item = null;
            foreach (var line in TextLine.Read(Connection.FilePath.FullFilePath))
            {
                switch (line.Fields[0])
                {
                    case "DeleteValue":
                        DeleteValue = (float)line.Expect(null, 2).Number(1); // values are stored as float
                        break;
                    case "Time":
                        TimesList.Add(line.Expect(null, 2).Date(1));
                        break;
                    case "Quantity":
                        line.Expect(null, 5);
                        var quantity = new Quantity
                        {
                            Id = line.Fields[1],
                            Description = line.Fields[2],
                            EumQuantity = new eumQuantity { ItemDescription = line.Fields[2], UnitAbbreviation = line.Fields[3] },
                            TimeValueType = line.Enum<TimeValueType>(4),
                        };
                        units.Add(quantity, line.Unit(3));
                        Quantities.Add(quantity);
                        break;
                    case "Reach":
                        line.Expect(null, 3);
                        reach = new Res1DReach { Name = line.Fields[1], GridPoints = new List<IRes1DGridPoint>() };
                        for (int i = 2; i < line.Fields.Length; i++)
                            reach.GridPoints.Add(new Res1DGridPoint { Chainage = line.Number(i) });
                        Reaches.Add(reach);
                        item = null;
                        break;
                    case "Data":
                        line.Expect(null, 3);
                        if (reach == null)
                            throw line.Error("Data before any Reach");
                        item = new DataItem { Quantity = Quantities.FirstOrDefault(q => q.Id == line.Fields[1]) };
                        if (item.Quantity == null)
                            throw line.Error(string.Format("unknown quantity '{0}'", line.Fields[1]));
                        item.IndexList = Enumerable.Range(2, line.Fields.Length - 2).Select(i => (int)line.Number(i)).ToArray();
                        if (item.IndexList.Any(i => i < 0 || i >= reach.GridPoints.Count))
                            throw line.Error("grid point index out of range");
                        reach.DataItems.Add(item);
                        break;
                    case "Values":
                        if (item == null)
                            throw line.Error("Values before any Data");
                        if (line.Fields.Length != item.IndexList.Length + 1)
                            throw line.Error(string.Format("{0} values expected", item.IndexList.Length));
                        item.Steps.Add(Enumerable.Range(1, item.IndexList.Length).Select(i => (float)line.Number(i)).ToArray());
                        break;
                    default:
                        throw line.Error(string.Format("unknown line '{0}'", line.Fields[0]));
                }
            }
            foreach (var data in Reaches.Cast<Res1DReach>().SelectMany(r => r.DataItems))
            {
                if (data.Steps.Count != TimesList.Count)
                    throw new FormatException(string.Format("{0}: {1} Values lines expected for each Data line", Connection.FilePath.FullFilePath, TimesList.Count));
                if (Parameters.UseUbgUnits)
                    data.Steps.ForEach(step => EUMWrapper.ToUserUnit(units[data.Quantity], step, (float)DeleteValue));
            }
            if (Parameters.UseUbgUnits)
                foreach (var quantity in Quantities)
                    quantity.EumQuantity.UnitAbbreviation = EUMWrapper.GetUserUnitAbbreviation(units[quantity]);
        }
    }
}

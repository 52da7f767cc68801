// Stand-in for the 1D generic library (LANNOLOR.Mike1D.Generic): file paths, diagnostics and
// quantities, as the stand-in result reader (ResultData.cs) uses them.
using System.IO;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public enum TimeValueType { Instantaneous, Accumulated, StepAccumulated, MeanStepBackward, MeanStepForward }

    public class FilePath
    {
        public FilePath(string path)
        {
            FullFilePath = Path.GetFullPath(path);
        }

        public string FullFilePath { get; private set; }
    }

    /// <summary>Collects nothing: the stand-in reader throws on its first error.</summary>
    public class Diagnostics
    {
    }

    public interface IQuantity
    {
        string Id { get; }
        string Description { get; }
        eumQuantity EumQuantity { get; }
        TimeValueType TimeValueType { get; }
    }

    public class Quantity : IQuantity
    {
        public string Id { get; internal set; }
        public string Description { get; internal set; }
        public eumQuantity EumQuantity { get; internal set; }
        public TimeValueType TimeValueType { get; internal set; }
    }
}

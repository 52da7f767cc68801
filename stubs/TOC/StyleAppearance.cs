// Stand-in for the table-of-contents library (LANNOLOR.Chart.TOC, LANNOLOR.Chart.TOC.Interface):
// the appearance of one listed item and the event arguments of the table of contents.
using System;
using LANNOLOR.Chart.TOC.Interface;

namespace LANNOLOR.Chart.TOC.Interface
{
    public interface IStyleAppearance
    {
        string Name { get; set; }
        string Title { get; set; }
        /// <summary>The chart that the item is drawn on; items are grouped by it.</summary>
        string Target { get; set; }
        /// <summary>The position of the item's Target among the listed targets.</summary>
        int TargetIndex { get; set; }
        /// <summary>The item's position inside its target.</summary>
        int DrawingIndex { get; set; }
        /// <summary>Copies Name, Title and DrawingIndex from the other appearance.</summary>
        void Assign(IStyleAppearance other);
    }
}

namespace LANNOLOR.Chart.TOC
{
    public enum Trigger { Draw, Chart }

    public class TocEventArgs : EventArgs
    {
        public TocEventArgs(Trigger trigger)
        {
            Trigger = trigger;
        }

        public Trigger Trigger { get; private set; }
    }

    public class StyleAppearance : IStyleAppearance
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Target { get; set; }
        public int TargetIndex { get; set; }
        public int DrawingIndex { get; set; }
        public bool MarkerSupport { get; set; }
        public bool AllowRemoveFromToc { get; set; }
        public string TocSource { get; set; }
        public string TocGroupName { get; set; }

        void IStyleAppearance.Assign(IStyleAppearance other)
        {
            Name = other.Name;
            Title = other.Title;
            DrawingIndex = other.DrawingIndex;
        }
    }
}

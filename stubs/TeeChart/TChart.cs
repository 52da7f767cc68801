// Stand-in for the chart control library (Steema.TeeChart, Steema.TeeChart.Styles): a control that
// holds its series and the ranges of its four axes, and draws each series as a plain polyline.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Styles
{
    public class Series
    {
        public Series()
        {
            XValues = new List<double>();
            YValues = new List<double>();
        }

        public object Tag { get; set; }
        public string Title { get; set; }
        public List<double> XValues { get; private set; }
        public List<double> YValues { get; private set; }

        /// <summary>
        /// Returns nothing here, unlike TeeChart, where Add returns the index of the new point.
        /// </summary>
        public void Add(double x, double y)
        {
            XValues.Add(x);
            YValues.Add(y);
        }

        public void Clear()
        {
            XValues.Clear();
            YValues.Clear();
        }
    }

    public class Line : Series
    {
    }
}

namespace Steema.TeeChart
{
    public class Axis
    {
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }

        /// <summary>
        /// Only stores the range here; in TeeChart SetMinMax also switches the axis's automatic
        /// scaling off.
        /// </summary>
        public void SetMinMax(double min, double max)
        {
            Minimum = min;
            Maximum = max;
        }
    }

    public class Axes
    {
        public Axes()
        {
            Bottom = new Axis();
            Top = new Axis();
            Left = new Axis();
            Right = new Axis();
        }

        public Axis Bottom { get; private set; }
        public Axis Top { get; private set; }
        public Axis Left { get; private set; }
        public Axis Right { get; private set; }
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    public class TChart : Control
    {
        private static readonly Color[] Colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };

        public TChart()
        {
            Series = new SeriesCollection();
            Axes = new Axes();
            CursorX = double.NaN;
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public SeriesCollection Series { get; private set; }
        public Axes Axes { get; private set; }

        /// <summary>The X of the vertical cursor; NaN for none.</summary>
        public double CursorX { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var plot = new Rectangle(30, 10, Width - 40, Height - 30);
            e.Graphics.DrawRectangle(Pens.Gray, plot);
            double x0 = Axes.Bottom.Minimum, x1 = Axes.Bottom.Maximum, y0 = Axes.Left.Minimum, y1 = Axes.Left.Maximum;
            // Draws no lines until the bottom range is set, as the stub has no automatic scaling,
            // unlike TeeChart's axes, which fit the data by default.
            if (plot.Width <= 0 || plot.Height <= 0 || !(x1 > x0) || double.IsNaN(y0) || double.IsNaN(y1))
                return;
            if (y1 <= y0) { y0 -= 1; y1 += 1; }
            Func<double, double, PointF> map = (x, y) => new PointF(
                plot.Left + (float)((x - x0) / (x1 - x0) * plot.Width),
                plot.Bottom - (float)((y - y0) / (y1 - y0) * plot.Height));
            for (int i = 0; i < Series.Count; i++)
            {
                var points = Series[i].XValues.Select((x, j) => map(x, Series[i].YValues[j])).ToArray();
                using (var pen = new Pen(Colors[i % Colors.Length]))
                {
                    if (points.Length > 1)
                        e.Graphics.DrawLines(pen, points);
                    e.Graphics.DrawString(Series[i].Title ?? string.Empty, Font, pen.Brush, plot.Left + 4, plot.Top + 4 + i * Font.Height);
                }
            }
            if (CursorX >= x0 && CursorX <= x1)
            {
                var x = map(CursorX, y0).X;
                e.Graphics.DrawLine(Pens.Black, x, plot.Top, x, plot.Bottom);
            }
        }
    }
}

/*
 * Shows one or more time series side by side in a read-only virtual grid, with one row per
 * distinct X value and one column per series after a shared X column. FillTSGrid and Remove
 * rebuild a sorted join of the listed series into _jointData, keyed by X, and keep its keys in
 * _xValues so that a row index maps to an X value. CellValueNeeded then reads cells from these on
 * demand. Column order must follow the order of _tsDataList, because a data column at index c
 * reads slot c - 1 of each joined row. Row headers get painted row numbers, and a context menu
 * copies the selected cells to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using LANNOLOR.Chart.TSPlot.Properties;

namespace LANNOLOR.Chart.TSPlot
{
    /// <summary>
    /// Presents the data for time series in a tabular view.
    /// </summary>
    public sealed class TsTabularView : DataGridView
    {
        #region Fields
        /// <summary>
        /// The shared X column, kept at index 0; setting ColumnCount = 1 trims the grid back to
        /// just this column.
        /// </summary>
        private readonly DataGridViewTextBoxColumn _colX;
        private readonly IList<TimeSeriesData> _tsDataList;
        /// <summary>
        /// Maps each X value to one value per series, in series order, with NaN where a series has
        /// no point at that X.
        /// </summary>
        private IDictionary<double, IList<double>> _jointData;

        /// <summary>
        /// Taken from the most recently filled series and applied to every data column; cells equal
        /// to it show empty.
        /// </summary>
        private double _nullValue;
        /// <summary>
        /// Sorted keys of _jointData; row index r shows X value _xValues[r].
        /// </summary>
        private IList<double> _xValues;
        /// <summary>
        /// Also taken from the last filled series; decides whether column 0 shows dates or numbers.
        /// </summary>
        private bool _isTimeX;
        #endregion

        #region Constructor
        /// <summary>
        /// Initialize a new instance of the <see cref="TsTabularView"/> class.
        /// </summary>
        public TsTabularView()
        {
            var menu = new ContextMenuStrip();
            var miCopyData = new ToolStripMenuItem();
            menu.SuspendLayout();
            // 
            // menu
            // 
            menu.Items.AddRange(new ToolStripItem[] {
                miCopyData,
            });
            menu.Name = "menu";
            menu.Size = new System.Drawing.Size(103, 26);
            // 
            // miCopyData
            // 
            miCopyData.Name = "miCopyData";
            miCopyData.Size = new System.Drawing.Size(102, 22);
            miCopyData.Text = Resources.TsTabularView_Menu_Copy;

            menu.ResumeLayout(false);
            ContextMenuStrip = menu;

            _colX = new DataGridViewTextBoxColumn();
            _colX.DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };
            _colX.HeaderText = Resources.TsTabularView_Column_Time;
            _colX.Name = "colX";
            _colX.ReadOnly = true;
            _colX.SortMode = DataGridViewColumnSortMode.NotSortable;

            Columns.AddRange(_colX);

            _tsDataList = new List<TimeSeriesData>();

            DefaultCellStyle.FormatProvider = CultureInfo.CurrentCulture;

            // In virtual mode the grid stores no cell values; each visible cell asks
            // TsTabularView_CellValueNeeded, which reads _xValues and _jointData.
            VirtualMode = true;
            CellValueNeeded += TsTabularView_CellValueNeeded;

            RowPostPaint += TsTabularView_RowPostPaint;
            miCopyData.Click += miCopyData_Click;
        }
        #endregion

        #region Private methods

        #region Static methods
        /// <summary>
        /// Merges all series on their X values into a dictionary sorted ascending by X. For series
        /// A with X {1, 2} and series B with X {2, 3}, the result is 1 → [A1, NaN], 2 → [A2, B2], 3
        /// → [NaN, B3]. If one series repeats an X, its later Y overwrites the earlier one. An
        /// empty list gives an empty dictionary.
        /// </summary>
        private static SortedDictionary<double, IList<double>> JoinTsData(IList<TimeSeriesData> tsDataList)
        {
            var dict = new SortedDictionary<double, IList<double>>();
            for (int seriesIndex = 0; seriesIndex < tsDataList.Count; seriesIndex++)
            {
                var tsData = tsDataList[seriesIndex];
                
                // Join
                int dataCount = tsData.XValues.Length;
                for (int i = 0; i < dataCount; i++)
                {
                    double x = tsData.XValues[i];
                    double y = tsData.YValues[i];

                    // add the time step to full list
                    if (!dict.ContainsKey(x))
                    {
                        // Each row array has a slot for every series and starts as NaN, so a
                        // series without a point at this X reads as unassigned.
                        var values = new double[tsDataList.Count];
                        for (int j = 0; j < tsDataList.Count; j++)
                        {
                            values[j] = double.NaN;
                        }
                        dict.Add(x, values);
                    }
                    // seriesIndex is the slot this series owns in every row, which equals its
                    // column index minus one.
                    dict[x][seriesIndex] = y;
                }
            }
            return dict;
        }
        #endregion
        #endregion

        #region Public methods
        /// <summary>
        /// Reset the grid
        /// </summary>
        public void Reset()
        {
            _tsDataList.Clear();
            // Drops every series column but keeps the X column.
            ColumnCount = 1;
            Rows.Clear();
        }

        /// <summary>
        /// Remove the specified time series.
        /// </summary>
        /// <param name="tsData">Time series data to remove</param>
        public void Remove(TimeSeriesData tsData)
        {
            // The series' column goes too, and the join is rebuilt, so each remaining column keeps
            // reading its own slot.
            _tsDataList.Remove(tsData);
            // Series columns are found through their Tag, which FillTSGrid sets to the series.
            var column = Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => Equals(c.Tag, tsData));
            if (column != null)
                Columns.Remove(column);
            _jointData = JoinTsData(_tsDataList);
            _xValues = _jointData.Keys.ToList();
            // RowCount can't be set below 1 while AllowUserToAddRows is set.
            if (_xValues.Count > 0)
                RowCount = _xValues.Count;
            else
                Rows.Clear();
        }

        /// <summary>
        /// Fill with data.
        /// </summary>
        /// <param name="tsData">Time series data to fill with.</param>
        /// <param name="reset"><c>true</c> to reset before filling.</param>
        public void FillTSGrid(TimeSeriesData tsData, bool reset = false)
        {
            if (tsData == null)
                return;

            _isTimeX = tsData.XisTime;
            _nullValue = tsData.NullValue;

            // Clearing only the list is enough for the columns too: after the add below the count
            // is 1, so the columns are cut back to the X column.
            if (reset)
                _tsDataList.Clear();

            _tsDataList.Add(tsData);

            var jointData = JoinTsData(_tsDataList);

            // add columns
            if (_tsDataList.Count == 1)
            {
                // First series in the list: old data columns go and the X header is relabelled,
                // e.g. "X\r\n[m]" for a numeric X in unit m, or the bare caption when XUnit is
                // empty.
                ColumnCount = 1; // Reset
                var unitText = string.IsNullOrEmpty(tsData.XUnit) ? "" : string.Format("\r\n[{0}]", tsData.XUnit);
                var colText = tsData.XisTime ? Resources.TsTabularView_Column_Time : "X";
                _colX.HeaderText = string.Format("{0}{1}", colText, unitText);
            }
            
            var tsDataColumn = new DataGridViewTextBoxColumn
            {
                DefaultCellStyle = {Alignment = DataGridViewContentAlignment.MiddleCenter},
                HeaderText = string.Format("{0}\r\n[{1}]", tsData.Name, tsData.Unit),
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            // Shows up to six significant digits, so 3.14159265 appears as 3.14159.
            tsDataColumn.DefaultCellStyle.Format = "g6";
            tsDataColumn.Tag = tsData;

            // Appended last, so its index minus one equals this series' position in _tsDataList.
            Columns.Add(tsDataColumn);

            // add rows           
            RowCount = jointData.Count;
            _xValues = jointData.Keys.ToList();
            _jointData = jointData;
        }
        #endregion

        #region Event handlers
        private void TsTabularView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Fill Column values
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            // Negative indices belong to header cells and were skipped above.
            if (e.ColumnIndex == 0)
            {
                // X column
                if (_isTimeX)
                {
                    // Date time format
                    var time = DateTime.FromOADate(_xValues[e.RowIndex]);

                    // Time X values are OLE Automation dates, so FromOADate turns 1.5 into noon on
                    // 31 December 1899; "G" uses the current culture's general date and long time
                    // pattern.
                    e.Value = string.Format("{0:G}", time);
                }
                else
                {
                    // Numeric format -- only for XY plots (not for Time)
                    e.Value = string.Format("{0:g6}", _xValues[e.RowIndex]);
                }
            }
            else
            {
                // not the X column
                var value = _jointData[_xValues[e.RowIndex]][e.ColumnIndex - 1];

                // Leaving e.Value unset shows an empty cell, both for NaN gaps from the join and
                // for the null marker.
                if (double.IsNaN(value) || Equals(value, _nullValue))
                    return; // Value is unassigned - leave cell empty.
                
                // The raw double is returned so the column's "g6" format and the grid's
                // current-culture FormatProvider do the formatting.
                e.Value = value;
            }
        }

        private void TsTabularView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The text box spans the row header less 4 pixels, so right-aligned numbers keep clear
            // of the header's right edge.
            var position = new Rectangle(e.RowBounds.Location.X, e.RowBounds.Y, RowHeadersWidth - 4, e.RowBounds.Height);

            // RowIndex is zero-based, so the first row is labelled 1.
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(CultureInfo.InvariantCulture),RowHeadersDefaultCellStyle.Font, position, RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        private void miCopyData_Click(object sender, EventArgs e)
        {
            //ensures that the column header is ignored during copy to clipboard
            ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

            // Nothing is copied when no cells are selected.
            if (GetCellCount(DataGridViewElementStates.Selected) > 0)
            {
                var d = GetClipboardContent();
                if (d != null)
                {
                    Clipboard.SetDataObject(d);
                }
            }
        }
        #endregion

    }
}

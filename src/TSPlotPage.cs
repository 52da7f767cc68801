using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TimeSeries;
using System.IO;
using System.Drawing;

namespace LANNOLOR.Chart.TSPlot
{
    /// <summary>
    /// Class TSPlotPage
    /// </summary>
    public partial class TSPlotPage : UserControl
    {
        #region Private Variables

        private TSPlotCtrl _Owner;
        #endregion Private Variables

        #region Public Properties

        /// <summary>
        /// Gets or sets the Tab page.
        /// </summary>
        /// <value>The Tab page.</value>
        internal System.Windows.Forms.TabPage Tab { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets the TS list.
        /// </summary>
        /// <value>The TS list.</value>
        public List<TimeSeriesData> TSList { get; private set; }

        /// <summary>
        /// Gets the style of the chart page.
        /// </summary>
        /// <value>The style of the chart.</value>
        public ChartStyle ChartStyle
        {
            get { return tsPlotChart.ChartTimeSeries.ChartStyle; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show chart only].
        /// </summary>
        /// <value><c>true</c> if [show chart only]; otherwise, <c>false</c>.</value>
        public bool ShowChartOnly
        {
            get { return splitPage.Panel1Collapsed; }
            set { splitPage.Panel1Collapsed = value; }

        }

        #endregion Public Properties

        #region CTor

        /// <summary>
        /// Initializes a new instance of the <see cref="TSPlotPage"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="title">The title.</param>
        internal TSPlotPage(TSPlotCtrl owner, string title)
        {
            InitializeComponent();

            _Owner = owner;
            Title = title;
            Dock = DockStyle.Fill;
            TSList = new List<TimeSeriesData>();
            ShowChartOnly = false;
        }
        #endregion CTor
        /// <summary>
        /// Adds a TS to the chart
        /// </summary>
        /// <param name="tsData">TimeSeriesData</param>
        /// <param name="tsStyle">TimeSeriesStyle</param>
        public void PlotTimeSeries(TimeSeriesData tsData, TimeSeriesStyle tsStyle)
        {
            if (!TSList.Contains(tsData))
                TSList.Add(tsData);

            // File nodes are keyed by full path, so two files with the same name in different
            // folders get separate nodes even though both show the same text.
            TreeNode fileNode = treeTS.Nodes[tsData.FilePath];
            if (fileNode == null)
                fileNode = treeTS.Nodes.Add(tsData.FilePath, Path.GetFileNameWithoutExtension(tsData.FilePath));

            TreeNode groupNode = fileNode.Nodes[tsData.Group];
            if (groupNode == null)
                groupNode = fileNode.Nodes.Add(tsData.Group, tsData.Group);

            TreeNode dataNode = null;
            foreach (TreeNode node in groupNode.Nodes)
            {
                // A series is matched by both name and Index, so two series with the same name in
                // one group get separate nodes; the cast assumes every level-2 node's Tag holds a
                // TimeSeriesData.
                if (node.Name == tsData.Name && (node.Tag as TimeSeriesData).Index == tsData.Index)
                {
                    dataNode = node;
                    break;
                }
            }
            if (dataNode == null)
                dataNode = groupNode.Nodes.Add(tsData.Name, tsData.Name);
            // The tag is set again even when a node was found, so the node always refers to the
            // latest data object passed in.
            dataNode.Tag = tsData;

            // Selecting the node raises AfterSelect, which rebuilds the grid, so the new series
            // appears in the table before it is drawn on the chart.
            treeTS.SelectedNode = dataNode;

            tsPlotChart.ChartTimeSeries.PlotTimeSeries(tsData, tsStyle);

        }

        public TimeSeriesStyle GetTimeSeriesStyle(TimeSeriesData tsData)
        {
            return tsPlotChart.ChartTimeSeries.GetTimeSeriesStyle(tsData);
        }

        [Obsolete]
        public void RefreshChartStyle()
        {
        }

        #region Events & private functions

        /// <summary>
        /// Fills the TS grid.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="initial">if set to <c>true</c> [initial].</param>
        void FillTSGrid(TreeNode node, bool initial)
        {
            // Only the top call clears the grid; recursive calls add columns to the grid the top
            // call has already set up.
            if (initial)
            {
                gridTS.Rows.Clear();
                gridTS.ColumnCount = 1;
            }

            // Level 0 is a file, level 1 a group and level 2 a series; file and group nodes fill
            // the grid by recursing into their children.
            if (node.Level == 2) //TS items are level 2
            {
                TimeSeriesData tsData = node.Tag as TimeSeriesData;

                if (tsData == null)
                    return;

                string xTitle;
                // Only the first series added sets the X column, so all later series share the X
                // values of the first one; a longer later series adds rows with a blank X.
                if (gridTS.Columns.Count == 1)
                {
                    xTitle = tsData.XisTime ? "Time" : "X";

                    if (string.IsNullOrEmpty(tsData.XUnit))
                        colX.HeaderText = xTitle;
                    else
                        colX.HeaderText = string.Format("{0}\r\n[{1}]", xTitle, tsData.XUnit);

                    gridTS.RowCount = tsData.XValues.Length;

                    for (int i = 0; i < tsData.XValues.Length; i++)
                        if (tsData.XisTime)
                            gridTS[colX.Index, i].Value = DateTime.FromOADate(tsData.XValues[i]);
                        else
                            gridTS[colX.Index, i].Value = tsData.XValues[i];
                }
                if (gridTS.RowCount < tsData.YValues.Length)
                    gridTS.RowCount = tsData.YValues.Length;

                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                col.HeaderText = string.Format("{0}\r\n[{1}]", tsData.Name, tsData.Unit);
                col.ReadOnly = true;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.DefaultCellStyle.Format = "0.###";
                col.Tag = tsData;

                gridTS.Columns.Add(col);

                for (int index = 0; index < tsData.YValues.Length; index++)
                {
                    // Cells holding the series' null marker are left empty, so gaps show as blanks
                    // rather than as the marker number.
                    if (tsData.YValues[index] != tsData.NullValue)
                        gridTS[col.Index, index].Value = tsData.YValues[index];
                }
            }
            else
                foreach (TreeNode subNode in node.Nodes)
                    FillTSGrid(subNode, false);
        }

        /// <summary>
        /// Does the remove TS node.
        /// </summary>
        /// <param name="node">The node.</param>
        void DoRemoveTSNode(TreeNode node)
        {
            if (node == null || node.Level != 2)
                return;

            TimeSeriesData tsData = node.Tag as TimeSeriesData;

            if (tsData == null)
                return;

            // The loop breaks right after removing a column, so the collection being enumerated is
            // not used again once it has changed.
            foreach (DataGridViewColumn col in gridTS.Columns)
                if (tsData.Equals(col.Tag))
                {
                    gridTS.Columns.Remove(col);

                    // Once only the X column is left, its rows are cleared so no X values stay in
                    // the table without a series.
                    if (gridTS.Columns.Count == 1)
                        gridTS.Rows.Clear();

                    break;
                }

            // The node is removed before the chart and the list, and the tag was read before that,
            // so tsData stays usable after the node is gone.
            node.Remove();

            tsPlotChart.ChartTimeSeries.RemoveTimeSeries(tsData);
            TSList.Remove(tsData);
        }

        /// <summary>
        /// Handles the AfterSelect event of the treeTS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void treeTS_AfterSelect(object sender, TreeViewEventArgs e)
        {
            FillTSGrid(e.Node, true);
        }

        /// <summary>
        /// Handles the RowPostPaint event of the gridTS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewRowPostPaintEventArgs"/> instance containing the event data.</param>
        private void gridTS_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The row number is drawn right-aligned, 4 pixels in from the right edge of the row
            // header.
            Rectangle rectangle = new Rectangle(e.RowBounds.X, e.RowBounds.Y, gridTS.RowHeadersWidth - 4, e.RowBounds.Height);
            // Numbering is 1-based, so row index 0 is shown as 1.
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), gridTS.RowHeadersDefaultCellStyle.Font, rectangle, gridTS.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Handles the NodeMouseClick event of the treeTS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeNodeMouseClickEventArgs"/> instance containing the event data.</param>
        private void treeTS_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Node == null)
                return;

            // The node under the cursor is selected first, because the remove handlers act on
            // SelectedNode and not on the node that was clicked.
            treeTS.SelectedNode = e.Node;

            ContextMenuStrip menu = null;

            if (e.Node.Level == 2)
            {
                menu = new ContextMenuStrip();
                ToolStripMenuItem miRemove = new ToolStripMenuItem("Remove item");
                miRemove.Click += OnRemoveTSNode;
                menu.Items.Add(miRemove);
            }
            else if (e.Node.Level == 1)
            {
                menu = new ContextMenuStrip();
                ToolStripMenuItem miRemove = new ToolStripMenuItem("Remove item(s)");
                miRemove.Click += OnRemoveTSGroup;
                menu.Items.Add(miRemove);
            }
            if (menu != null)
            {
                // The menu is disposed after it has closed, once its click has been handled.
                menu.Closed += (s, args) => BeginInvoke(new MethodInvoker(menu.Dispose));
                menu.Show(treeTS, e.X, e.Y);
            }
        }

        /// <summary>
        /// Called when [remove TS Node].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void OnRemoveTSNode(object sender, EventArgs e)
        {
            if (treeTS.SelectedNode == null)
                return;
            if (treeTS.SelectedNode.Level != 2)
                return;

            // The parent is saved before removal so another series can be selected afterwards; a
            // level-2 node always has a parent.
            TreeNode parent = treeTS.SelectedNode.Parent;
            DoRemoveTSNode(treeTS.SelectedNode);

            _Owner.OnTSRemoved(this);

            // Selecting the first remaining sibling rebuilds the grid; with none left, the
            // selection is cleared.
            if (parent.Nodes.Count > 0)
                treeTS.SelectedNode = parent.Nodes[0];
            else
                treeTS.SelectedNode = null;
        }

        /// <summary>
        /// Called when [remove TS group].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void OnRemoveTSGroup(object sender, EventArgs e)
        {
            if (treeTS.SelectedNode == null)
                return;
            if (treeTS.SelectedNode.Level != 1)
                return;

            TreeNode parent = treeTS.SelectedNode.Parent;
            // The loop runs backwards because DoRemoveTSNode removes each child from the
            // collection being indexed.
            for (int i = treeTS.SelectedNode.Nodes.Count - 1; i >= 0; i--)
                DoRemoveTSNode(treeTS.SelectedNode.Nodes[i]);

            // The group node is removed after its children; its file node stays even if it now has
            // no groups.
            treeTS.SelectedNode.Remove();

            _Owner.OnTSRemoved(this);

            if (parent.Nodes.Count > 0)
                treeTS.SelectedNode = parent.Nodes[0];
            else
                treeTS.SelectedNode = null;
        }

        /// <summary>
        /// Handles the Click event of the miCopyData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void miCopyData_Click(object sender, EventArgs e)
        {
            // Headers are left out, so pasted data holds only cell values.
            gridTS.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            // Nothing is copied when no cell is selected, so the clipboard keeps what it held
            // before.
            if (gridTS.GetCellCount(DataGridViewElementStates.Selected) > 0)
            {
                Clipboard.SetDataObject(gridTS.GetClipboardContent());
            }
        }

        #endregion Events & private functions
    }
}

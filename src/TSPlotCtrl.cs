/*
 * A WinForms user control hosts time-series plot pages as tabs of a TabControl and builds
 * TimeSeriesData from DFS item files or 1D result data. Pages and tab pages are linked both ways:
 * each TabPage.Tag holds its TSPlotPage and each page's Tab holds its TabPage. _SelectedIndex
 * indexes Pages and is kept in step with the tab selection through the SelectedPage setter.
 * AddPage, RemovePage and RemoveAllPages keep the list, the tabs and the selection consistent and
 * raise SelectedPageChanged and PageRemoved. The CreatePlotData overloads read one item or
 * grid-point series, and PlotTimeSeries hands such data to the selected page or to a new one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TOC;
using LANNOLOR.Chart.TimeSeries;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.MikeZero;
using System.ComponentModel;

namespace LANNOLOR.Chart.TSPlot
{
    public class TSPlotCtrl : UserControl
    {
        /// <summary>
        /// Cast to eumItem in CreatePlotData to get the set of allowed time units and the user unit
        /// for a non-calendar time axis.
        /// </summary>
        private const int TimeUnitItem = 100212;

        public List<TSPlotPage> Pages { get; private set; }
        public event EventHandler SelectedPageChanged;
        public event EventHandler<TSPlotEventArgs> TimeSeriesRemoved;
        public event EventHandler<TSPlotEventArgs> PageRemoved;
        /// <summary>
        /// Counter for default page titles; it starts at 1 and only increases, so removing TSPlot-2
        /// still makes the next page TSPlot-3.
        /// </summary>
        int _NextPageIndex;
        /// <summary>
        /// Position in Pages of the selected page, or -1 for none; the getter returns null for any
        /// value outside Pages.
        /// </summary>
        int _SelectedIndex;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TSPlotPage SelectedPage
        {
            get
            {
                if (_SelectedIndex < 0 || _SelectedIndex >= Pages.Count)
                    return null;
                return Pages[_SelectedIndex];
            }
            set
            {
                // A page that is not in Pages yields -1, the same index as null.
                int index = value == null ? -1 : Pages.IndexOf(value);
                // Only a real change updates the tab and raises SelectedPageChanged, so assigning
                // the current page again raises nothing.
                if (index != _SelectedIndex)
                {
                    // Setting SelectedTab below would otherwise fire
                    // tabTSCtrl_SelectedIndexChanged, which assigns SelectedPage again from the
                    // tab's Tag.
                    tabTSCtrl.SelectedIndexChanged -= tabTSCtrl_SelectedIndexChanged;
                    _SelectedIndex = index; //when setting the selected page, don't raise the SelectedIndexChanged-event
 
                    // update selection on tabpages
                    tabTSCtrl.SelectedTab = value == null ? null : value.Tab;
                    // Reattached after the tab change so that user clicks on tabs flow into
                    // SelectedPage again.
                    tabTSCtrl.SelectedIndexChanged += tabTSCtrl_SelectedIndexChanged;
                    if (this.SelectedPageChanged != null)
                        this.SelectedPageChanged(this, new EventArgs());
                }
            }
        }

        public TSPlotCtrl()
        {
            InitializeComponent();
            this.Pages = new List<TSPlotPage>();
            this._NextPageIndex = 1;
            this._SelectedIndex = -1;
        }

        private void MenuItemRename_Click(object sender, EventArgs e)
        {
            // find the selected tsPlotPage
            TSPlotPage page = SelectedPage;
            if (page == null)
                return;

            // show a dialog for entering a new name
            RenameForm dlg = new RenameForm();
            dlg.PageTitle = page.Title;
            // Title and tab text change only on OK; a cancelled dialog leaves both as they were.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // update name on tsPlotPage
                page.Title = dlg.PageTitle;
                // update name on tabpage
                page.Tab.Text = page.Title;
            }
            dlg.Dispose();
        }

        private void MenuItemClose_Click(object sender, EventArgs e)
        {
            // remove the selected page
            RemovePage(SelectedPage);
        }

        private void MenuItemCloseAll_Click(object sender, EventArgs e)
        {
            RemoveAllPages();
        }

        private void tabTSCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            // show context menu if right button is clicked
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens at the cursor, converted to tab control coordinates; Rename and
                // Close then act on SelectedPage.
                contextMenuStrip1.Show(tabTSCtrl, tabTSCtrl.PointToClient(Cursor.Position));
            }
        }
        
        private void tabTSCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // a tab page was selected
            if (tabTSCtrl.SelectedTab != null)
            {
                // The Tag is set in AddPage; a tab whose Tag is not a TSPlotPage gives null and
                // clears the selection.
                SelectedPage = tabTSCtrl.SelectedTab.Tag as TSPlotPage;
            }
            else
            {
                // all pages was removed
                SelectedPage = null;
            }
        }

        public TSPlotPage AddPage()
        {
            // create a page and add it to the collection
            TSPlotPage page = new TSPlotPage(this, string.Format("TSPlot-{0}", _NextPageIndex++));
            this.Pages.Add(page);

            // create a tab page hosting the plot data
            TabPage tabPage = new TabPage(page.Title);
            tabPage.Tag = page; //store the page object at the tab page tag
            tabPage.Controls.Add(page);
            this.tabTSCtrl.TabPages.Add(tabPage);
            page.Tab = tabPage;  //store the tab page at the page object

            // select the new page
            this.tabTSCtrl.SelectedTab = tabPage;
            // If selecting the tab raised SelectedIndexChanged, the handler has already set the
            // index and this assignment does nothing; otherwise it sets the index and raises
            // SelectedPageChanged.
            this.SelectedPage = page;
            
            return page;
        }

        /// <summary>
        /// Null is ignored. Selection then moves to the page that takes the removed index, or else
        /// to the one before it: with pages A, B, C, removing B (index 1) selects C, and removing C
        /// (index 2) selects B.
        /// </summary>
        public void RemovePage(TSPlotPage page)
        {
            if(page != null)
            {
                // A page that is not in Pages is ignored.
                int index = Pages.IndexOf(page);
                if(index < 0)
                    return;

                // remove the tsPlotPage
                Pages.RemoveAt(index);
                // the next page takes the removed page's index, so the selection is cleared first
                // for the update below to see a change
                if (index == _SelectedIndex)
                    _SelectedIndex = -1;

                // remove the tabpage
                tabTSCtrl.TabPages.Remove(page.Tab);
                // Clears the back link so the removed page no longer refers to a tab.
                page.Tab = null;

                // Subscribers receive the removed page's series list after the page has left both
                // Pages and the tab control.
                if (PageRemoved != null)
                    PageRemoved(this, new TSPlotEventArgs(page.TSList));

                // update selection
                if (index < Pages.Count)
                    this.SelectedPage = Pages[index];
                else if (Pages.Count > 0)
                    this.SelectedPage = Pages[index - 1];
                else
                    this.SelectedPage = null;
            }
        }

        /// <summary>
        /// Clearing the selection before the tab pages means any SelectedIndexChanged from Clear
        /// finds _SelectedIndex already at -1 and raises nothing; PageRemoved then carries a null
        /// list for all pages.
        /// </summary>
        public void RemoveAllPages()
        {
            // clear page links on tab pages.
            Pages.ForEach(v => v.Tab = null);
            Pages.Clear();

            // remove selection
            this.SelectedPage = null;
            
            // remove all tab pages
            this.tabTSCtrl.TabPages.Clear();
            if (PageRemoved != null)
                PageRemoved(this, new TSPlotEventArgs(null));
        }

        /// <summary>
        /// Coordinates are in screen space; tab headers are tested first, then the body of the
        /// selected page, and null is returned when neither contains the point.
        /// </summary>
        public TSPlotPage GetPageAt(int screenX, int screenY)
        {
            // check each tab button
            for (int i = 0; i < tabTSCtrl.TabPages.Count; i++)
            {
                Rectangle tabpos = tabTSCtrl.GetTabRect(i);
                tabpos = tabTSCtrl.RectangleToScreen(tabpos);
                if (tabpos.Contains(screenX, screenY))
                {
                    return tabTSCtrl.TabPages[i].Tag as TSPlotPage;
                }
            }
            // check the selected page
            if (this.SelectedPage != null)
            {
                TabPage page = this.SelectedPage.Tab;
                // Only the selected tab's body is shown, so no other page's area is tested.
                if (page.RectangleToScreen(page.ClientRectangle).Contains(screenX, screenY))
                    return this.SelectedPage;
            }
            return null;
        }

        /// <summary>
        /// Null data is ignored; a new page is made when asked for or when no page is selected.
        /// </summary>
        public void PlotTimeSeries(TimeSeriesData tsData, TimeSeriesStyle tsStyle, bool newPage)
        {
            if (tsData == null)
                return;

            TSPlotPage page = SelectedPage;
            if (newPage || page == null)
                page = AddPage();

            page.PlotTimeSeries(tsData, tsStyle);
        }

        #region CreatePlotData(...)
        /// <summary>
        /// itemNo is 1-based, so item 1 reads ItemInfo[0]; out of range or a null file gives null.
        /// X values are OLE Automation dates for calendar axes and relative times for time axes.
        /// </summary>
        public TimeSeriesData CreatePlotData(IDfsFile iFile, int itemNo)
        {
            if (iFile == null)
                return null;

            if (itemNo < 1 || itemNo > iFile.ItemInfo.Count)
                return null;

            var fileInfo = iFile.FileInfo;
            var itemInfo = iFile.ItemInfo[itemNo - 1];

            TimeSeriesData tsData = new TimeSeriesData();
            tsData.XValues = new double[fileInfo.TimeAxis.NumberOfTimeSteps];
            tsData.YValues = new double[tsData.XValues.Length];
            tsData.NullValue = fileInfo.DeleteValueFloat;
            tsData.XisTime = fileInfo.TimeAxis.TimeAxisType == TimeAxisType.CalendarEquidistant || fileInfo.TimeAxis.TimeAxisType == TimeAxisType.CalendarNonEquidistant;
            tsData.TsType = itemInfo.ValueType;
            tsData.FilePath = fileInfo.FileName;
            tsData.Group = itemInfo.Quantity.ItemDescription;
            tsData.Name = itemInfo.Name;
            tsData.Unit = itemInfo.Quantity.UnitAbbreviation;
            
            #region Directly from tsPlot
            // Stays MinValue for non-calendar axes, where it is never used.
            DateTime t0 = DateTime.MinValue;
            var nonEqCalAxis = fileInfo.TimeAxis as IDfsNonEqCalendarAxis;
            var eqCalAxis = fileInfo.TimeAxis as IDfsEqCalendarAxis;
            if (nonEqCalAxis != null || eqCalAxis != null)
            {
                t0 = nonEqCalAxis != null ? nonEqCalAxis.StartDateTime : eqCalAxis.StartDateTime;
            }

            // xUnitIsTime is true when the axis unit is one of the units allowed for this item.
            var units = EUMWrapper.GetItemAllowedUnits((eumItem)TimeUnitItem);
            var xUnitIsTime = units.Contains<eumUnit>(fileInfo.TimeAxis.TimeUnit);
            // Time units start as seconds, replaced by the EUM user unit for a non-calendar axis;
            // any other axis unit is kept as is.
            int unitValue = xUnitIsTime ? (int)eumUnit.eumUsec : (int)fileInfo.TimeAxis.TimeUnit;
            if (!tsData.XisTime)
            {
                if (xUnitIsTime)
                    EUMWrapper.eumGetItemUserUnit(TimeUnitItem, out unitValue);
            }
            string xUnit;
            EUMWrapper.eumGetUnitAbbreviation(unitValue, out xUnit);

            // if it's time axis, make sure to blank out xUnit if xUnitIsTime is true. 
            tsData.XUnit = (tsData.XisTime && xUnitIsTime) ? string.Empty : xUnit;

            for (int timeStepNo = 0; timeStepNo < tsData.XValues.Length; timeStepNo++)
            {
                // Only Data[0] is kept, one value per step, and the cast expects float item data.
                var item = (IDfsItemData<float>)iFile.ReadItemTimeStep(itemNo, timeStepNo);
                tsData.YValues[timeStepNo] = item.Data[0];
                switch (fileInfo.TimeAxis.TimeAxisType)
                {
                    case TimeAxisType.CalendarNonEquidistant:
                    case TimeAxisType.CalendarEquidistant:
                        // Seconds since the axis start are added to t0 and stored as an OLE
                        // Automation date.
                        tsData.XValues[timeStepNo] = t0.AddSeconds(item.TimeInSeconds(fileInfo.TimeAxis)).ToOADate();
                        break;
                    case TimeAxisType.TimeNonEquidistant:
                    case TimeAxisType.TimeEquidistant:
                        double xvalue;
                        if (xUnitIsTime)
                        {
                            // Converts from the axis unit to the user unit; with an axis in hours
                            // and a user unit of seconds, a time of 2 becomes 7200.
                            EUMWrapper.eumConvertUnit((int)fileInfo.TimeAxis.TimeUnit, item.Time, unitValue, out xvalue);
                            tsData.XValues[timeStepNo] = xvalue;
                        }
                        else
                        {
                            tsData.XValues[timeStepNo] = item.Time;
                        }
                        break;
                }
            }
            #endregion

            return tsData;
        }

        /// <summary>
        /// The name must match exactly; the first match wins, and its 0-based position is passed as
        /// the 1-based item number.
        /// </summary>
        public TimeSeriesData CreatePlotData(IDfsFile iFile, string itemName)
        {
            if (iFile != null && !string.IsNullOrEmpty(itemName))
            {
                for (int itemNo = 0; itemNo < iFile.ItemInfo.Count; itemNo++)
                {
                    if (iFile.ItemInfo[itemNo].Name == itemName)
                    {
                        return CreatePlotData(iFile, itemNo + 1);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The file is open only while the data is read and is closed by the using block on return;
        /// useUbg adds the DfsConvertToUbg converter to the open parameters.
        /// </summary>
        public TimeSeriesData CreatePlotData(string dfs0File, int itemNo, bool useUbg)
        {
            if (useUbg)
            {
                var parameters = DfsFileFactory.CreateDefaultParameters();
                parameters.Converters.Add(new LANNOLOR.Generic.MikeZero.DFS.Converters.DfsConvertToUbg());
                using (var dfsFile = DfsFileFactory.DfsGenericOpen(dfs0File, parameters))
                    return CreatePlotData(dfsFile, itemNo);
            }
            using (var dfsFile = DfsFileFactory.DfsGenericOpen(dfs0File))
                return CreatePlotData(dfsFile, itemNo);
        }

        /// <summary>
        /// Same as the item-number overload, but the item is found by name.
        /// </summary>
        public TimeSeriesData CreatePlotData(string dfs0File, string itemName, bool useUbg)
        {
            if (useUbg)
            {
                var parameters = DfsFileFactory.CreateDefaultParameters();
                parameters.Converters.Add(new LANNOLOR.Generic.MikeZero.DFS.Converters.DfsConvertToUbg());
                using (var dfsFile = DfsFileFactory.DfsGenericOpen(dfs0File, parameters))
                    return CreatePlotData(dfsFile, itemName);
            }
            using (var dfsFile = DfsFileFactory.DfsGenericOpen(dfs0File))
                return CreatePlotData(dfsFile, itemName);
        }

        /// <summary>
        /// elementIndex indexes dataItem.IndexList, whose entries are grid point positions in
        /// reach.GridPoints. X values come from TimesList as OLE Automation dates.
        /// </summary>
        public TimeSeriesData CreatePlotData(IResultData iData, int quantityIndex, int reachIndex, int elementIndex)
        {
            if (iData == null)
                return null;

            if (quantityIndex < 0 || quantityIndex >= iData.Quantities.Count)
                return null;

            if (reachIndex < 0 || reachIndex >= iData.Reaches.Count)
                return null;

            var quantity = iData.Quantities[quantityIndex];
            var reach = iData.Reaches[reachIndex];
            var dataItem = reach.GetDataItem(quantity);
            if (dataItem == null)
                return null;

            if (elementIndex < 0 || elementIndex >= dataItem.IndexList.Length)
                return null;

            var gridpoint = reach.GridPoints[dataItem.IndexList[elementIndex]];
            if (gridpoint == null)
                return null;

            TimeSeriesData tsData = new TimeSeriesData();
            tsData.XValues = new double[iData.TimesList.Count];
            for (int timeStepNo = 0; timeStepNo < iData.TimesList.Count; timeStepNo++)
            {
                tsData.XValues[timeStepNo] = iData.TimesList[timeStepNo].ToOADate();
            }

            tsData.YValues = dataItem.CreateTimeSeriesData(elementIndex).ToDoubleArray();
            tsData.XisTime = true;
            tsData.NullValue = iData.DeleteValue;
            tsData.TsType1D = dataItem.Quantity.TimeValueType;
            tsData.FilePath = iData.Connection.FilePath.FullFilePath;
            tsData.Group = quantity.Description;
            // The format keeps at most one decimal: 1234.56 becomes "1234.6" and 100.0 becomes
            // "100".
            tsData.Name = string.Format("{0}, {1}", reach.Name, gridpoint.Chainage.ToString(@"#######0.#"));
            tsData.Unit = quantity.EumQuantity.UnitAbbreviation;
            var reaches = GetReaches(iData, reach.Name, gridpoint.Chainage);
            // Position among same-named reaches that contain this chainage, sorted by start, which
            // the name-and-chainage overload takes as its index.
            tsData.Index = reaches.IndexOf(reach);
            return tsData;
        }

        /// <summary>
        /// Finds reaches by name, ignoring case, that contain the chainage; an index outside them
        /// falls back to the first. Null is returned when no grid point lies within 0.01 of the
        /// chainage or the quantity has no value at that grid point.
        /// </summary>
        public TimeSeriesData CreatePlotData(IResultData iData, int quantityIndex, string reachName, double chainage, int index)
        {
            if (iData == null)
                return null;

            if (quantityIndex < 0 || quantityIndex >= iData.Quantities.Count)
                return null;
            
            var reaches = GetReaches(iData, reachName, chainage);
            if (reaches.Count == 0)
                return null;

            var quantity = iData.Quantities[quantityIndex];
            var reach = index >= 0 && index < reaches.Count ? reaches[index] : reaches[0];
            var dataItem = reach.GetDataItem(quantity);
            if (dataItem == null)
                return null;

            int gridPointIndex = -1;
            for (int i = 0; i < reach.GridPoints.Count; i++)
            {
                double diff = reach.GridPoints[i].Chainage - chainage;
                // A tolerance of 0.01 lets a requested chainage of 250.005 match a grid point at
                // 250.0.
                if (diff >= -0.01 && diff <= 0.01)
                {
                    gridPointIndex = i;
                    break;
                }
            }
            if (gridPointIndex < 0)
                return null;

            int elementIndex = -1;
            // Maps the grid point position back to its element position in IndexList, the form
            // CreateTimeSeriesData expects.
            for (int i = 0; i < dataItem.IndexList.Length; i++)
            {
                if (dataItem.IndexList[i] == gridPointIndex)
                {
                    elementIndex = i;
                    break;
                }
            }
            if (elementIndex < 0)
                return null;

            TimeSeriesData tsData = new TimeSeriesData();
            tsData.XValues = new double[iData.TimesList.Count];
            for (int timeStepNo = 0; timeStepNo < iData.TimesList.Count; timeStepNo++)
            {
                tsData.XValues[timeStepNo] = iData.TimesList[timeStepNo].ToOADate();
            }

            tsData.YValues = dataItem.CreateTimeSeriesData(elementIndex).ToDoubleArray();
            tsData.XisTime = true;
            tsData.NullValue = iData.DeleteValue;
            tsData.TsType1D = dataItem.Quantity.TimeValueType;
            tsData.FilePath = iData.Connection.FilePath.FullFilePath;
            tsData.Group = quantity.Description;
            tsData.Name = string.Format("{0}, {1}", reach.Name, chainage.ToString(@"#######0.#"));
            tsData.Unit = quantity.EumQuantity.UnitAbbreviation;
            tsData.Index = index;
            return tsData;
        }

        /// <summary>
        /// Compares names ignoring case and keeps reaches whose span contains the chainage. The
        /// sort treats starts within 0.01 as equal, so starts of 0.0 and 0.005 tie, while 0 against
        /// 100 orders the first reach before the second.
        /// </summary>
        private List<IRes1DReach> GetReaches(IResultData iData, string reachName, double chainage)
        {
            var list = new List<IRes1DReach>();
            foreach (var reach in iData.Reaches)
            {
                if (string.Compare(reach.Name, reachName, true) == 0 && reach.LocationSpan().ContainsChainage(chainage))
                    list.Add(reach);
            }
            list.Sort((x, y) => {
                var diff = x.StartChaiange() - y.StartChaiange();
                if (diff >= -0.01 && diff <= 0.01)
                    return  0;
                if (diff > 0.01)
                    return 1;
                return -1;
            });
            return list;
        }

        /// <summary>
        /// Loads the res1d file into a new ResultData with the given UseUbgUnits setting, then
        /// delegates to the index-based overload.
        /// </summary>
        public TimeSeriesData CreatePlotData(string res1dFile, int quantityIndex, int reachIndex, int elementIndex, bool useUbg)
        {
            ResultData res1d = new ResultData();
            res1d.Parameters.UseUbgUnits = useUbg;
            res1d.Connection.FilePath = new FilePath(res1dFile);
            res1d.Connection.BridgeName = "res1d";
            res1d.Load(new Diagnostics());
            return CreatePlotData(res1d, quantityIndex, reachIndex, elementIndex);
        }
        #endregion

        /// <summary>
        /// Lets a page report removed series; the event carries that page's current TSList.
        /// </summary>
        internal void OnTSRemoved(TSPlotPage page)
        {
            if (this.TimeSeriesRemoved != null)
                this.TimeSeriesRemoved(this, new TSPlotEventArgs(page.TSList));
        }

        #region Component Designer generated code
        private IContainer components;
        private TabControl tabTSCtrl;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem MenuItemRename;
        private ToolStripMenuItem MenuItemClose;
        private ToolStripMenuItem MenuItemCloseAll;

        /// <summary>
        /// components owns the context menu, so disposing it releases the menu as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a tab control filling the control and a three-item context menu, and wires the
        /// tab and menu handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tabTSCtrl = new TabControl();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.MenuItemRename = new ToolStripMenuItem();
            this.MenuItemClose = new ToolStripMenuItem();
            this.MenuItemCloseAll = new ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabTSCtrl
            // 
            this.tabTSCtrl.Dock = DockStyle.Fill;
            this.tabTSCtrl.Location = new Point(0, 0);
            this.tabTSCtrl.Name = "tabTSCtrl";
            this.tabTSCtrl.SelectedIndex = 0;
            this.tabTSCtrl.Size = new Size(528, 287);
            this.tabTSCtrl.TabIndex = 0;
            this.tabTSCtrl.SelectedIndexChanged += new EventHandler(this.tabTSCtrl_SelectedIndexChanged);
            this.tabTSCtrl.MouseDown += new MouseEventHandler(this.tabTSCtrl_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.MenuItemRename,
                this.MenuItemClose,
                this.MenuItemCloseAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(147, 82);
            // 
            // MenuItemRename
            // 
            this.MenuItemRename.Name = "MenuItemRename";
            this.MenuItemRename.Size = new Size(146, 26);
            this.MenuItemRename.Text = "Rename...";
            this.MenuItemRename.Click += new EventHandler(this.MenuItemRename_Click);
            // 
            // MenuItemClose
            // 
            this.MenuItemClose.Name = "MenuItemClose";
            this.MenuItemClose.Size = new Size(146, 26);
            this.MenuItemClose.Text = "Close";
            this.MenuItemClose.Click += new EventHandler(this.MenuItemClose_Click);
            // 
            // MenuItemCloseAll
            // 
            this.MenuItemCloseAll.Name = "MenuItemCloseAll";
            this.MenuItemCloseAll.Size = new Size(146, 26);
            this.MenuItemCloseAll.Text = "Close all";
            this.MenuItemCloseAll.Click += new EventHandler(this.MenuItemCloseAll_Click);
            // 
            // TSPlotCtrl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabTSCtrl);
            this.Name = "TSPlotCtrl";
            this.Size = new Size(528, 287);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Event data with the list of affected series; PageRemoved from RemoveAllPages passes null.
    /// </summary>
    public class TSPlotEventArgs : EventArgs
    {
        public List<TimeSeriesData> TSList { get; private set; }

        public TSPlotEventArgs(List<TimeSeriesData> tsList)
        {
            this.TSList = tsList;
        }
    }

    /// <summary>
    /// Event data naming the kind of change in Act: Add, Remove or Clear.
    /// </summary>
    public class TsPlotItemsChangeArg : EventArgs
    {
        public enum Action { Add, Remove, Clear };
        public TsPlotItemsChangeArg.Action Act;
    }
}

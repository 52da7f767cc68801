using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LANNOLOR.Chart.TSPlot
{
    /// <summary>
    /// Class TSPlotPage
    /// </summary>
    public partial class TSPlotPage
    {
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitPage = new System.Windows.Forms.SplitContainer();
            this.splitTabular = new System.Windows.Forms.SplitContainer();
            this.styleSettingsControl1 = new LANNOLOR.Chart.TOC.GUI.TableOfContent();
            this.treeTS = new System.Windows.Forms.TreeView();
            this.gridTS = new System.Windows.Forms.DataGridView();
            this.colX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.menuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miCopyData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPlotChart = new LANNOLOR.Chart.TimeSeries.TimeSeriesChartView();
            ((System.ComponentModel.ISupportInitialize)(this.splitPage)).BeginInit();
            this.splitPage.Panel1.SuspendLayout();
            this.splitPage.Panel2.SuspendLayout();
            this.splitPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTabular)).BeginInit();
            this.splitTabular.Panel1.SuspendLayout();
            this.splitTabular.Panel2.SuspendLayout();
            this.splitTabular.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTS)).BeginInit();
            this.menuGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitPage
            // 
            this.splitPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPage.Location = new System.Drawing.Point(0, 0);
            this.splitPage.Name = "splitPage";
            // 
            // splitPage.Panel1
            // 
            this.splitPage.Panel1.Controls.Add(this.splitTabular);
            // 
            // splitPage.Panel2
            // 
            this.splitPage.Panel2.Controls.Add(this.tsPlotChart);
            this.splitPage.Size = new System.Drawing.Size(619, 219);
            this.splitPage.SplitterDistance = 300;
            this.splitPage.TabIndex = 7;
            // 
            // splitTabular
            // 
            this.splitTabular.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitTabular.Location = new System.Drawing.Point(0, 0);
            this.splitTabular.Name = "splitTabular";
            // 
            // splitTabular.Panel1
            // 
            this.splitTabular.Panel1.Controls.Add(this.styleSettingsControl1);
            this.splitTabular.Panel1.Controls.Add(this.treeTS);
            // 
            // splitTabular.Panel2
            // 
            this.splitTabular.Panel2.Controls.Add(this.gridTS);
            this.splitTabular.Size = new System.Drawing.Size(300, 219);
            this.splitTabular.SplitterDistance = 143;
            this.splitTabular.TabIndex = 0;
            // 
            // styleSettingsControl1
            // 
            this.styleSettingsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.styleSettingsControl1.Location = new System.Drawing.Point(0, 0);
            this.styleSettingsControl1.Name = "styleSettingsControl1";
            this.styleSettingsControl1.Size = new System.Drawing.Size(143, 219);
            this.styleSettingsControl1.TabIndex = 2;
            this.styleSettingsControl1.Visible = false;
            // 
            // treeTS
            // 
            this.treeTS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeTS.HideSelection = false;
            this.treeTS.Location = new System.Drawing.Point(0, 0);
            this.treeTS.Name = "treeTS";
            this.treeTS.Size = new System.Drawing.Size(143, 219);
            this.treeTS.TabIndex = 0;
            this.treeTS.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeTS_AfterSelect);
            this.treeTS.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeTS_NodeMouseClick);
            // 
            // gridTS
            // 
            this.gridTS.AllowUserToAddRows = false;
            this.gridTS.AllowUserToDeleteRows = false;
            this.gridTS.AllowUserToResizeRows = false;
            this.gridTS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTS.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colX});
            this.gridTS.ContextMenuStrip = this.menuGrid;
            this.gridTS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTS.Location = new System.Drawing.Point(0, 0);
            this.gridTS.Name = "gridTS";
            this.gridTS.Size = new System.Drawing.Size(153, 219);
            this.gridTS.TabIndex = 0;
            this.gridTS.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.gridTS_RowPostPaint);
            // 
            // colX
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colX.DefaultCellStyle = dataGridViewCellStyle1;
            this.colX.HeaderText = "Time";
            this.colX.Name = "colX";
            this.colX.ReadOnly = true;
            this.colX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // menuGrid
            // 
            this.menuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCopyData});
            this.menuGrid.Name = "menu";
            this.menuGrid.Size = new System.Drawing.Size(103, 26);
            // 
            // miCopyData
            // 
            this.miCopyData.Name = "miCopyData";
            this.miCopyData.Size = new System.Drawing.Size(102, 22);
            this.miCopyData.Text = "Copy";
            this.miCopyData.Click += new System.EventHandler(this.miCopyData_Click);
            // 
            // tsPlotChart
            // 
            this.tsPlotChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsPlotChart.Location = new System.Drawing.Point(0, 0);
            this.tsPlotChart.Name = "tsPlotChart";
            this.tsPlotChart.Size = new System.Drawing.Size(315, 219);
            this.tsPlotChart.TabIndex = 0;
            // 
            // TSPlotPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitPage);
            this.Name = "TSPlotPage";
            this.Size = new System.Drawing.Size(619, 219);
            this.splitPage.Panel1.ResumeLayout(false);
            this.splitPage.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPage)).EndInit();
            this.splitPage.ResumeLayout(false);
            this.splitTabular.Panel1.ResumeLayout(false);
            this.splitTabular.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitTabular)).EndInit();
            this.splitTabular.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTS)).EndInit();
            this.menuGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitPage;
        private System.Windows.Forms.SplitContainer splitTabular;
        private System.Windows.Forms.TreeView treeTS;
        private System.Windows.Forms.DataGridView gridTS;
        private System.Windows.Forms.DataGridViewTextBoxColumn colX;
        private System.Windows.Forms.ContextMenuStrip menuGrid;
        private System.Windows.Forms.ToolStripMenuItem miCopyData;
        private LANNOLOR.Chart.TimeSeries.TimeSeriesChartView tsPlotChart;
        private LANNOLOR.Chart.TOC.GUI.TableOfContent styleSettingsControl1;
    }
}

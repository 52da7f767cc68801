// Stand-in for the docking library (DevExpress.XtraBars, DevExpress.XtraBars.Docking): captioned
// panels docked on a side of their form with plain WinForms docking. Dragging a panel's caption
// raises DockManager.StartDocking; the stand-in never floats or moves a panel.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController(IContainer container)
        {
            container.Add(this);
            PropertiesBar = new PropertiesBarSettings();
        }

        public PropertiesBarSettings PropertiesBar { get; private set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PropertiesBarSettings
    {
        public Size DefaultGlyphSize { get; set; }
        public Size DefaultLargeGlyphSize { get; set; }
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public enum TabsPosition { Bottom, Top, Left, Right }

    public class DockPanelCancelEventArgs : CancelEventArgs
    {
        public DockPanelCancelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);

    public class DockPanelCollection : Collection<DockPanel>
    {
        private readonly DockManager _manager;

        internal DockPanelCollection(DockManager manager)
        {
            _manager = manager;
        }

        public void AddRange(DockPanel[] panels)
        {
            foreach (var panel in panels)
                Add(panel);
        }

        protected override void InsertItem(int index, DockPanel item)
        {
            item.Manager = _manager;
            base.InsertItem(index, item);
        }
    }

    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container)
        {
            container.Add(this);
            RootPanels = new DockPanelCollection(this);
            TopZIndexControls = new StringCollection();
        }

        public BarAndDockingController Controller { get; set; }
        public ContainerControl Form { get; set; }
        public DockPanelCollection RootPanels { get; private set; }
        public StringCollection TopZIndexControls { get; private set; }

        public event DockPanelCancelEventHandler StartDocking;

        /// <summary>Returns false when a handler cancelled the docking.</summary>
        internal bool RaiseStartDocking(DockPanel panel)
        {
            var args = new DockPanelCancelEventArgs(panel);
            if (StartDocking != null)
                StartDocking(this, args);
            return !args.Cancel;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// Only stored in this stub: nothing here reads these flags, whereas DevExpress uses them to
    /// allow or refuse docking on each side, floating and the caption buttons.
    /// </summary>
    public class DockPanelOptions
    {
        public bool AllowDockAsTabbedDocument { get; set; }
        public bool AllowDockBottom { get; set; }
        public bool AllowDockFill { get; set; }
        public bool AllowDockLeft { get; set; }
        public bool AllowDockRight { get; set; }
        public bool AllowDockTop { get; set; }
        public bool AllowFloating { get; set; }
        public bool FloatOnDblClick { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowMaximizeButton { get; set; }
    }

    /// <summary>A panel with its Text as a caption, docked on one side.</summary>
    public class DockPanel : Panel
    {
        private const int CaptionHeight = 20;
        private DockingStyle _dock;
        private Point? _pressedAt;

        public DockPanel()
        {
            Options = new DockPanelOptions();
            Padding = new Padding(0, CaptionHeight, 0, 0);
        }

        internal DockManager Manager { get; set; }

        /// <summary>
        /// Float only sets the WinForms DockStyle.None here, leaving the panel inside its form,
        /// while DevExpress shows a floating panel in its own window. Every other style maps to the
        /// WinForms DockStyle of the same name.
        /// </summary>
        public new DockingStyle Dock
        {
            get { return _dock; }
            set
            {
                _dock = value;
                base.Dock = value == DockingStyle.Float ? DockStyle.None : (DockStyle)Enum.Parse(typeof(DockStyle), value.ToString());
            }
        }

        public Guid ID { get; set; }
        public DockPanelOptions Options { get; private set; }
        public Size OriginalSize { get; set; }
        /// <summary>
        /// Only stored here and no tabs are drawn, unlike DevExpress, which places the tabs of
        /// tabbed panels by this value.
        /// </summary>
        public TabsPosition TabsPosition { get; set; }

        /// <summary>Dragging the caption asks the manager to start docking; the panel stays put either way.</summary>
        public bool DragCaption()
        {
            return Manager != null && Manager.RaiseStartDocking(this);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _pressedAt = e.Button == MouseButtons.Left && e.Y < CaptionHeight ? e.Location : (Point?)null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_pressedAt.HasValue && (Math.Abs(e.X - _pressedAt.Value.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - _pressedAt.Value.Y) > SystemInformation.DragSize.Height))
            {
                _pressedAt = null;
                DragCaption();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _pressedAt = null;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, 0, 0, Width, CaptionHeight);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 4, CaptionHeight), SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>The client area of a DockPanel.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer()
        {
            base.Dock = DockStyle.Fill;
        }
    }

    /// <summary>Holds auto-hidden panels; the stand-in hides none.</summary>
    public class AutoHideContainer : Panel
    {
    }
}

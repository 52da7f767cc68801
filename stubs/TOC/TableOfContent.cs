// Stand-in for the table-of-contents control (LANNOLOR.Chart.TOC.GUI.TableOfContent): a tree that
// lists the items under their targets. Each user action (a key or a context-menu entry) is backed
// by a public method and raises the event that the real control raises for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Chart.TOC.Interface;

namespace LANNOLOR.Chart.TOC.GUI
{
    public class TableOfContent : UserControl
    {
        private readonly TreeView _tree;
        private List<IStyleAppearance> _items = new List<IStyleAppearance>();
        private IStyleAppearance _current;
        private bool _relisting;

        public event EventHandler<TocEventArgs> OnAppearanceChanged;
        public event EventHandler OnSequenceChanged;
        public event EventHandler OnCurrentItemChanged;
        /// <summary>Raised with the removed item as sender.</summary>
        public event EventHandler OnStyleRemoved;
        public event DragEventHandler OnDroppedObject;
        public event EventHandler OnAddItem;

        public TableOfContent()
        {
            _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            _tree.AfterSelect += (s, e) =>
            {
                if (!_relisting && e.Node.Tag is IStyleAppearance)
                    SelectItem((IStyleAppearance)e.Node.Tag);
            };
            _tree.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete) RemoveCurrent();
                else if (e.Control && e.KeyCode == Keys.Up) MoveCurrent(true);
                else if (e.Control && e.KeyCode == Keys.Down) MoveCurrent(false);
            };
            var menu = new ContextMenuStrip();
            menu.Items.Add("Add item", null, (s, e) => AddItem());
            menu.Items.Add("Remove", null, (s, e) => RemoveCurrent());
            menu.Items.Add("Move up", null, (s, e) => MoveCurrent(true));
            menu.Items.Add("Move down", null, (s, e) => MoveCurrent(false));
            menu.Items.Add("Item appearance changed", null, (s, e) => ChangeAppearance(Trigger.Draw));
            menu.Items.Add("Chart appearance changed", null, (s, e) => ChangeAppearance(Trigger.Chart));
            _tree.ContextMenuStrip = menu;
            Controls.Add(_tree);
            AllowDrop = true;
        }

        /// <summary>The caption of the target nodes.</summary>
        public string TargetItemTitle { get; set; }

        /// <summary>When set, the items are grouped under their targets; otherwise they are listed flat.</summary>
        public bool AllowMultipleTargets { get; set; }

        public IEnumerable<IStyleAppearance> StyleAppeareanceList
        {
            get { return _items; }
            set
            {
                _items = value == null ? new List<IStyleAppearance>() : value.ToList();
                var targets = _items.Select(i => i.Target ?? string.Empty).Distinct().ToList();
                foreach (var item in _items)
                    item.TargetIndex = targets.IndexOf(item.Target ?? string.Empty);
                Relist();
            }
        }

        /// <summary>The selected item, or null.</summary>
        public IStyleAppearance StyleAppeareanceCurrent
        {
            get { return _items.Contains(_current) ? _current : null; }
        }

        /// <summary>Relists the items, keeps the current item or takes the first one, and raises OnCurrentItemChanged.</summary>
        public void UpdateContent()
        {
            if (!_items.Contains(_current))
                _current = Ordered().FirstOrDefault();
            Relist();
            RaiseCurrentItemChanged();
        }

        public void SelectItem(IStyleAppearance item)
        {
            _current = item;
            Relist();
            RaiseCurrentItemChanged();
        }

        /// <summary>Takes the current item out of the list where it allows that.</summary>
        public void RemoveCurrent()
        {
            var item = StyleAppeareanceCurrent as StyleAppearance;
            if (item == null || !item.AllowRemoveFromToc)
                return;
            _items.Remove(item);
            _current = Ordered().FirstOrDefault(i => i.Target == item.Target) ?? Ordered().FirstOrDefault();
            Relist();
            if (OnStyleRemoved != null)
                OnStyleRemoved(item, EventArgs.Empty);
            RaiseCurrentItemChanged();
        }

        /// <summary>Swaps the current item's DrawingIndex with its neighbour inside its target.</summary>
        public void MoveCurrent(bool up)
        {
            var current = StyleAppeareanceCurrent;
            if (current == null)
                return;
            var siblings = Ordered().Where(i => i.Target == current.Target).ToList();
            var neighbourIndex = siblings.IndexOf(current) + (up ? -1 : 1);
            if (neighbourIndex < 0 || neighbourIndex >= siblings.Count)
                return;
            var neighbour = siblings[neighbourIndex];
            var drawingIndex = current.DrawingIndex;
            current.DrawingIndex = neighbour.DrawingIndex;
            neighbour.DrawingIndex = drawingIndex;
            Relist();
            if (OnSequenceChanged != null)
                OnSequenceChanged(this, EventArgs.Empty);
        }

        /// <summary>Trigger.Draw for an item's appearance, Trigger.Chart for the chart's.</summary>
        public void ChangeAppearance(Trigger trigger)
        {
            if (OnAppearanceChanged != null)
                OnAppearanceChanged(this, new TocEventArgs(trigger));
        }

        public void AddItem()
        {
            if (OnAddItem != null)
                OnAddItem(this, EventArgs.Empty);
        }

        public void DropObject(DragEventArgs e)
        {
            if (OnDroppedObject != null)
                OnDroppedObject(this, e);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
            base.OnDragEnter(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            DropObject(e);
        }

        private IEnumerable<IStyleAppearance> Ordered()
        {
            return _items.OrderBy(i => i.TargetIndex).ThenBy(i => i.DrawingIndex);
        }

        private void RaiseCurrentItemChanged()
        {
            if (OnCurrentItemChanged != null)
                OnCurrentItemChanged(this, EventArgs.Empty);
        }

        private void Relist()
        {
            _relisting = true;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            foreach (var group in Ordered().GroupBy(i => i.Target ?? string.Empty))
            {
                var nodes = AllowMultipleTargets ? _tree.Nodes.Add(string.Format("{0}: {1}", TargetItemTitle, group.Key)).Nodes : _tree.Nodes;
                foreach (var item in group)
                {
                    var node = nodes.Add(string.IsNullOrEmpty(item.Title) ? item.Name : item.Title);
                    node.Tag = item;
                    if (item == StyleAppeareanceCurrent)
                        _tree.SelectedNode = node;
                }
            }
            _tree.ExpandAll();
            _tree.EndUpdate();
            _relisting = false;
        }
    }
}

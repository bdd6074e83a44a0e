// Stand-in for the host's workspace window (MapGIS.Desktop.UI.Controls, MapGIS.WorkSpace.Plugin, MapGIS.WorkSpaceEngine):
// a tree of the open document's layers with the host's own context menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MapGIS.GeoMap;
using MapGIS.PluginEngine;
using MapGIS.WorkSpaceEngine;

namespace MapGIS.WorkSpaceEngine
{
    public class MenuItem : ISubItem
    {
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public IMenuItem[] Items { get; set; }
        public MenuItem(string caption, params IMenuItem[] items)
        {
            Caption = caption;
            Visible = true;
            Items = items.Length == 0 ? null : items;
        }
    }

    public class MenuExtander : IMenuExtander
    {
        public List<IMenuItem> Items = new List<IMenuItem>();
        public IMenuItem[] GetItems() { return Items.ToArray(); }
    }

    /// <summary>The host's workspace engine: the context menus of the tree, per item type.</summary>
    public class MenuWorkSpace : IWorkSpace
    {
        private readonly Dictionary<Type, MenuExtander> menus = new Dictionary<Type, MenuExtander>();

        public MenuWorkSpace()
        {
            var vector = new MenuExtander();
            vector.Items.Add(new MenuItem("属性表(A)"));
            vector.Items.Add(new MenuItem("边线填充显示"));
            vector.Items.Add(new MenuItem("要素统计"));
            vector.Items.Add(new MenuItem("导出(E)", new MenuItem("导出为Shape"), new MenuItem("导出为Excel")));
            vector.Items.Add(new MenuItem("属性(P)"));
            menus[typeof(VectorLayer)] = vector;
        }

        public IMenuExtander GetMenuExtand(Type type)
        {
            MenuExtander m;
            return menus.TryGetValue(type, out m) ? m : null;
        }

        public void SetMenuItemVisible(IMenuItem item, bool visible)
        {
            var m = item as MenuItem;
            if (m != null) m.Visible = visible;
        }
    }
}

namespace MapGIS.Desktop.UI.Controls
{
    public class WorkSpaceTree : TreeView
    {
        public class ItemEventArgs : EventArgs
        {
            public DocumentItem Item { get; private set; }
            public ItemEventArgs(DocumentItem item) { Item = item; }
        }

        public class MouseItemEventArgs : ItemEventArgs
        {
            public MouseButtons Button { get; private set; }
            public MouseItemEventArgs(DocumentItem item, MouseButtons button) : base(item) { Button = button; }
        }

        public event EventHandler<MouseItemEventArgs> ItemMouseClick;
        public event EventHandler StateChanged;

        private readonly IWorkSpace workSpace;

        /// <summary>The context menu shown last, for a look by the user or a test.</summary>
        public ContextMenuStrip LastMenu { get; private set; }

        public WorkSpaceTree(IWorkSpace workSpace)
        {
            this.workSpace = workSpace;
            NodeMouseClick += (s, e) => ClickNode(e.Node, e.Button);
        }

        public ItemEventArgs GetFocusItem()
        {
            return SelectedNode == null ? null : new ItemEventArgs(SelectedNode.Tag as DocumentItem);
        }

        public void Fill(Document doc)
        {
            Nodes.Clear();
            if (doc == null || !doc.IsOpened) return;
            var root = Nodes.Add(doc.Name);
            root.Tag = doc;
            foreach (var map in doc.Maps) AddLayer(root.Nodes, map);
            ExpandAll();
        }

        private void AddLayer(TreeNodeCollection into, MapLayer layer)
        {
            var node = into.Add(layer.Name);
            node.Tag = layer;
            var g = layer as GroupLayer;
            if (g != null) foreach (var l in g.Layers) AddLayer(node.Nodes, l);
        }

        public TreeNode FindNode(string name)
        {
            return Find(Nodes, name);
        }

        private static TreeNode Find(TreeNodeCollection nodes, string name)
        {
            foreach (TreeNode n in nodes)
            {
                if (n.Text == name) return n;
                var c = Find(n.Nodes, name);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>A click on a node: focuses it, raises ItemMouseClick, then shows the host's menu for a right-click on a vector layer.</summary>
        public void ClickNode(TreeNode node, MouseButtons button)
        {
            SelectedNode = node;
            var item = node.Tag as DocumentItem;
            if (ItemMouseClick != null) ItemMouseClick(this, new MouseItemEventArgs(item, button));
            if (button == MouseButtons.Right && item is VectorLayer)
            {
                var ext = workSpace.GetMenuExtand(typeof(VectorLayer));
                LastMenu = new ContextMenuStrip();
                foreach (var mi in ext.GetItems()) LastMenu.Items.Add(ToStrip(mi));
                if (IsHandleCreated && Visible) LastMenu.Show(this, PointToClient(Cursor.Position));
            }
        }

        private static ToolStripMenuItem ToStrip(IMenuItem item)
        {
            var strip = new ToolStripMenuItem(item.Caption);
            var m = item as WorkSpaceEngine.MenuItem;
            strip.Available = m == null || m.Visible;
            var sub = item as ISubItem;
            if (sub != null && sub.Items != null) foreach (var c in sub.Items) strip.DropDownItems.Add(ToStrip(c));
            return strip;
        }
    }
}

namespace MapGIS.WorkSpace.Plugin
{
    /// <summary>The host's workspace dock window; its child is the WorkSpaceTree.</summary>
    public class DwWorkSpace : IDockWindow
    {
        private readonly MapGIS.Desktop.UI.Controls.WorkSpaceTree tree;

        public DwWorkSpace(IWorkSpace workSpace) { tree = new MapGIS.Desktop.UI.Controls.WorkSpaceTree(workSpace); }
        public Bitmap Bitmap { get { return null; } }
        public string Caption { get { return "工作空间"; } }
        public Control ChildHWND { get { return tree; } }
        public DockingStyle DefaultDock { get { return DockingStyle.Left; } }
        public bool InitCreate { get { return true; } }
        public string Name { get { return "MapGIS.WorkSpace.Plugin.DwWorkSpace"; } }
        public void OnActive(bool isActive) { }
        public void OnCreate(IApplication hook) { }
        public void OnDestroy() { }
    }
}

namespace MapGIS.GISWorkspace.Plugin { internal class NamespaceMarker { } }
namespace MapGIS.UI { internal class NamespaceMarker { } }
namespace MapGIS.DisplayStyle { internal class NamespaceMarker { } }
namespace MapGIS.Geometry { internal class NamespaceMarker { } }

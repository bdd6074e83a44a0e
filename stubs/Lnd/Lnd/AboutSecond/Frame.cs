// Stand-in for the maker's frame parts the analyses use (namespace Lnd.BaseDC): the history tree's popup menus, the layers opened for review, map sheets, and the frame's hold on the host application.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.SpatialRef;
using MapGIS.PluginEngine;

namespace Lnd.BaseDC
{
    public interface ILndSpace
    {
        object SelectNodeInfo { get; }
    }

    public interface ILndSingleMenuItem
    {
        Bitmap Bitmap { get; }
        string Caption { get; }
        bool Checked { get; }
        bool Enabled { get; }
        bool BeginGroup { get; set; }
        bool Visible { get; set; }
        void OnClick(ILndSpace item);
        void OnCreate(ILndSpace ws);
    }

    public interface ILndMenuExtander
    {
        void InsertItem(ILndSingleMenuItem item, int index);
    }

    /// <summary>A history folder chosen in the history tree.</summary>
    public class historyObject
    {
        public string fileOrDirPath { get; set; }
    }

    public class LndMenuExtander : ILndMenuExtander
    {
        private readonly ILndSpace space;
        public readonly List<ILndSingleMenuItem> Items = new List<ILndSingleMenuItem>();

        public LndMenuExtander(ILndSpace space) { this.space = space; }

        public void InsertItem(ILndSingleMenuItem item, int index)
        {
            Items.Insert(System.Math.Min(System.Math.Max(index, 0), Items.Count), item);
            item.OnCreate(space);
        }
    }

    /// <summary>The history tree's popup: a right-click on a folder shows the items of "popupMenuAnalysis".</summary>
    public partial class LndHistoryTree : ILndSpace
    {
        private readonly Dictionary<string, LndMenuExtander> menus = new Dictionary<string, LndMenuExtander>();

        /// <summary>The popup shown last, for a look by the user or a test.</summary>
        public ContextMenuStrip PopupMenu { get; private set; }

        public LndHistoryTree()
        {
            NodeMouseClick += (s, e) => ClickNode(e.Node, e.Button);
            // The folders are read again whenever the tree comes into view, so new analyses show.
            VisibleChanged += (s, e) => { if (Visible && UserDir != null) ResetUserDir(UserDir); };
        }

        public ILndMenuExtander GetMenuExtand(string menuName)
        {
            LndMenuExtander m;
            if (!menus.TryGetValue(menuName, out m)) menus[menuName] = m = new LndMenuExtander(this);
            return m;
        }

        public object SelectNodeInfo
        {
            get { return SelectedNode == null ? null : new historyObject { fileOrDirPath = (string)SelectedNode.Tag }; }
        }

        public TreeNode FindNode(string text)
        {
            return Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).FirstOrDefault(n => n.Text == text);
        }

        public void ClickNode(TreeNode node, MouseButtons button)
        {
            SelectedNode = node;
            if (button != MouseButtons.Right) return;
            PopupMenu = new ContextMenuStrip();
            foreach (ILndSingleMenuItem item in ((LndMenuExtander)GetMenuExtand("popupMenuAnalysis")).Items)
            {
                if (item.BeginGroup && PopupMenu.Items.Count > 0) PopupMenu.Items.Add(new ToolStripSeparator());
                var strip = new ToolStripMenuItem(item.Caption, item.Bitmap) { Available = item.Visible, Enabled = item.Enabled, Checked = item.Checked };
                ILndSingleMenuItem it = item;
                strip.Click += (s, e) => it.OnClick(this);
                PopupMenu.Items.Add(strip);
            }
            if (IsHandleCreated && Visible) PopupMenu.Show(this, PointToClient(Cursor.Position));
        }
    }

    /// <summary>The history tree as a dock window of the host.</summary>
    public class HistoryDockWindow : IDockWindow
    {
        public Bitmap Bitmap { get { return null; } }
        public string Caption { get { return "历史记录"; } }
        public Control ChildHWND { get { return LndFrame.HistoryTree; } }
        public DockingStyle DefaultDock { get { return DockingStyle.Left; } }
        public bool InitCreate { get { return true; } }
        public string Name { get { return typeof(HistoryDockWindow).FullName; } }
        public void OnActive(bool isActive) { }
        public void OnCreate(IApplication hook) { }
        public void OnDestroy() { }
    }

    public static partial class LndFrame
    {
        /// <summary>The host application the frame works in (set when a plug-in attaches the frame's tools).</summary>
        public static IApplication App { get; private set; }

        /// <summary>Joins the frame to a host: a fresh history tree, docked in the host's window.</summary>
        public static void Attach(IApplication app)
        {
            if (app == null || app == App) return;
            App = app;
            historyTree = new LndHistoryTree();
            app.PluginContainer.DockWindows[typeof(HistoryDockWindow).FullName] = new HistoryDockWindow();
        }
    }

    public class LayerNodeInfo
    {
        public string StrSubName { get; set; }
        public Dictionary<string, string> DicClassfyInfo { get; set; }
    }

    public partial class LndDocOperator
    {
        /// <summary>
        /// The layers the user opened for review (调阅), with their subject and classification: the layers of the open
        /// document that name a subject (<c>subject</c>), with 年度 where they name a year (<c>year</c>).
        /// </summary>
        public static List<LayerNodeInfo> AdjustedLayers
        {
            get
            {
                string path = LndFrame.App == null ? null : LndFrame.App.Document.FilePath;
                if (path == null) return null;
                XElement root;
                using (var stream = File.OpenRead(path)) root = XElement.Load(stream);
                return root.Descendants("layer").Where(l => l.Attribute("subject") != null).Select(l => new LayerNodeInfo
                {
                    StrSubName = (string)l.Attribute("subject"),
                    DicClassfyInfo = l.Attribute("year") == null ? new Dictionary<string, string>() : new Dictionary<string, string> { { "年度", (string)l.Attribute("year") } }
                }).ToList();
            }
        }
    }

    public class MapSheetObject
    {
        /// <summary>The sheet number, e.g. J50 (1:1 000 000) or J50E001001.</summary>
        public string MapNo { get; set; }
    }

    public partial class MapSheetTool
    {
        /// <summary>
        /// The sheet's outline in degrees by the national sheet numbering: a letter row (4° of latitude from the
        /// equator, A = 0–4°N) and a column (6° of longitude from 180°W); then optionally a scale letter B–H
        /// (2, 4, 12, 24, 48, 96, 192 sheets a side) with a three-digit row (from the north) and column (from the west).
        /// </summary>
        public static IGeometry GetGeomertyOfSheet(MapSheetObject sheet, SRefData sref)
        {
            string no = sheet == null || sheet.MapNo == null ? "" : sheet.MapNo.Trim().ToUpperInvariant();
            int col, r, c;
            if (no.Length < 3 || no[0] < 'A' || no[0] > 'V' || !int.TryParse(no.Substring(1, 2), out col)) return null;
            double west = (col - 31) * 6.0, north = (no[0] - 'A' + 1) * 4.0, dLon = 6, dLat = 4;
            if (no.Length == 10)
            {
                int scale = "BCDEFGH".IndexOf(no[3]);
                if (scale < 0 || !int.TryParse(no.Substring(4, 3), out r) || !int.TryParse(no.Substring(7, 3), out c)) return null;
                int n = new[] { 2, 4, 12, 24, 48, 96, 192 }[scale];
                dLon /= n;
                dLat /= n;
                west += (c - 1) * dLon;
                north -= (r - 1) * dLat;
            }
            else if (no.Length != 3) return null;
            return GeoPolygon.FromRect(new Rect(west, north - dLat, west + dLon, north));
        }
    }
}

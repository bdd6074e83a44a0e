// Stand-in for the maker's document and frame layer (namespace Lnd.BaseDC): view-data events, the frame's trees.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Lnd.BaseDC
{
    public enum ViewDataType { TopMapView, CountryData, PrjData }

    public class ViewDataInfo
    {
        public ViewDataType ViewDataType { get; private set; }
        public object Data { get; private set; }
        public object Tag { get; private set; }

        public ViewDataInfo(ViewDataType type, object data, object tag)
        {
            ViewDataType = type;
            Data = data;
            Tag = tag;
        }
    }

    /// <summary>Tells the plug-ins that view data came or was cleared.</summary>
    public partial class LndDocOperator
    {
        public delegate void AfterViewDataHander(ViewDataInfo viewDataInfo);
        public delegate void ClearViewDataHander(ViewDataType viewDataType);

        public static event AfterViewDataHander AfterViewData;
        public static event ClearViewDataHander ClearViewData;

        public static void AfterViewDataFunction(ViewDataInfo info)
        {
            if (AfterViewData != null) AfterViewData(info);
        }

        public static void ClearViewDataFunction(ViewDataType type)
        {
            if (ClearViewData != null) ClearViewData(type);
        }
    }

    /// <summary>The history tree: the folders under the project's History folder.</summary>
    public partial class LndHistoryTree : TreeView
    {
        public string UserDir { get; private set; }

        public void ResetUserDir(string dir)
        {
            UserDir = dir;
            Nodes.Clear();
            if (!Directory.Exists(dir)) return;
            foreach (string sub in Directory.GetDirectories(dir).OrderBy(d => d))
            {
                TreeNode node = Nodes.Add(Path.GetFileName(sub));
                node.Tag = sub;
                foreach (string leaf in Directory.GetDirectories(sub).OrderBy(d => d)) node.Nodes.Add(Path.GetFileName(leaf)).Tag = leaf;
            }
        }
    }

    /// <summary>The region tree of the current project.</summary>
    public class RegionTool
    {
        public int RefreshCount { get; private set; }
        public void RefreshRegionTree() { RefreshCount++; }
    }

    /// <summary>The map-sheet tree of the current project.</summary>
    public partial class MapSheetTool
    {
        public int RefreshCount { get; private set; }
        public void RefreshMapSheeTree() { RefreshCount++; }
    }

    public static partial class LndFrame
    {
        private static LndHistoryTree historyTree = new LndHistoryTree();
        private static readonly MapSheetTool mapSheetTool = new MapSheetTool();

        public static LndHistoryTree HistoryTree { get { return historyTree; } }
        public static RegionTool LndRegionTool { get; set; }
        public static MapSheetTool LndMapSheetTool { get { return mapSheetTool; } }

        public static void PrepareRegion()
        {
            if (LndRegionTool == null) LndRegionTool = new RegionTool();
        }
    }
}

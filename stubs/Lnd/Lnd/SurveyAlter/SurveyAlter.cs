// Stand-in for the maker's survey change management (namespace Lnd.SurveyAlter): globals, drivers, config and common operations.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Lnd.BaseAlter;
using Lnd.BaseGisOper;
using Lnd.BaseOper;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.PluginEngine;

namespace Lnd.SurveyAlter
{
    /// <summary>The globals the change-management dock window sets up for the commands.</summary>
    public static class GApp
    {
        public static IApplication g_app;
        public static AO_Driver g_driverobj;
        public static AO_Driver g_offdriverobj;
        public static CtrlAlterManage g_ctrlAlter;
        public static MG_AlterManage g_alterManageObj;
        public static bool bIsAutoUpdate;
    }

    public class MG_AlterManage : AlterManageObj { }

    public static class AlterManageInit
    {
        /// <summary>Reads AlterManage.xml (&lt;AlterManage UseAlterVerify=".." DataState=".."/&gt;); null when it is missing.</summary>
        public static AlterManageObj Init(string cfgPath)
        {
            if (!File.Exists(cfgPath)) return null;
            XElement root = XElement.Load(cfgPath);
            EnumDataSate state;
            Enum.TryParse((string)root.Attribute("DataState") ?? "", out state);
            return new MG_AlterManage { bUseAlterVerify = (bool?)root.Attribute("UseAlterVerify") ?? false, enumDataState = state };
        }
    }

    public class MG_AO_Driver : AO_Driver
    {
        private static IApplication hooked;

        public MG_AO_Driver(string cfgPath) : base(cfgPath) { }

        /// <summary>Follows the application's clicks, so that go("") knows the command.</summary>
        public static void _app_ApplicationLoadedEvent()
        {
            if (GApp.g_app == null || GApp.g_app == hooked) return;
            hooked = GApp.g_app;
            hooked.PluginContainer.CommandClickedEvent += c => CurCommandName = c.Name;
        }

        /// <summary>Closes the open change project.</summary>
        public static void _app_ApplicationClosingEvent(ApplicationClosingEventArgs args)
        {
            AlterManageObj obj = GApp.g_alterManageObj;
            if (obj != null && obj.m_openPrjObj != null) obj.ClosePrj(obj.m_openPrjObj.lPrjID);
        }
    }

    /// <summary>The driver of the township mode: each action is recorded with the townships that may be changed.</summary>
    public class MG_AO_Driver_VillTown : MG_AO_Driver
    {
        public MG_AO_Driver_VillTown(string cfgPath) : base(cfgPath) { }
        protected override string Note { get { return "乡镇:" + AlterModeCfg.GetTowns(); } }
    }

    /// <summary>The driver of the thematic layers edited offline.</summary>
    public class MG_AO_OffLineDriver : AO_Driver
    {
        public MG_AO_OffLineDriver(string cfgPath) : base(cfgPath) { }
        protected override string Note { get { return "离线"; } }
    }

    public enum EnumAlterMode { County, VillTown }

    /// <summary>The alter-mode setting, Config\Alter\AlterMode.xml: the townships that may be changed; some set means township mode.</summary>
    public static class AlterModeCfg
    {
        private static string File_ { get { return Path.Combine(BaseOperate.GetMainConfigPath(), "Alter", "AlterMode.xml"); } }

        public static string GetTowns()
        {
            return File.Exists(File_) ? (string)XElement.Load(File_).Attribute("Towns") ?? "" : "";
        }

        public static EnumAlterMode GetAlterMode() { return GetTowns() == "" ? EnumAlterMode.County : EnumAlterMode.VillTown; }

        public static bool Save(string towns)
        {
            try { new XElement("AlterMode", new XAttribute("Towns", towns ?? "")).Save(File_); return true; }
            catch (Exception) { return false; }
        }
    }

    /// <summary>The "other feature" layers and their actions, from the &lt;Other&gt; elements of Config\Alter\AlterOper.xml.</summary>
    public static class OtherFeatureAlterMng
    {
        public static string m_strCurLyrName = "";

        private static IEnumerable<XElement> Others()
        {
            string file = Path.Combine(BaseOperate.GetMainConfigPath(), "Alter", "AlterOper.xml");
            return File.Exists(file) ? XElement.Load(file).Elements("Other") : Enumerable.Empty<XElement>();
        }

        public static List<string> GetAllOtherLyrNames() { return Others().Select(o => (string)o.Attribute("Layer")).ToList(); }

        public static string GetAlterActNameByLyrAndName(string layer, string caption)
        {
            return Others().Where(o => (string)o.Attribute("Layer") == layer).Elements("Act")
                .Where(a => (string)a.Attribute("Caption") == caption).Select(a => (string)a.Attribute("Name")).FirstOrDefault() ?? "";
        }
    }

    public static class AlterCommonOper
    {
        /// <summary>The licence check: there is no licence here, so it always refuses.</summary>
        public static bool LndSurveyAlterSysIsLicense()
        {
            DebugTool.yDebugStr("变更系统未授权");
            return false;
        }

        /// <summary>Adds the hidden change layer 地类图斑_alter (an empty class with 地类图斑's fields) to the current map.</summary>
        public static void AppendAlterMapLyr()
        {
            Map map = BaseGlobalOper.lndGetCurMap();
            SFeatureCls dltb = BaseGlobalOper.lndMapCurGetSfcls("地类图斑");
            if (map == null || dltb == null || map.AllLayers().Any(l => l.Name == "地类图斑_alter")) return;
            ClsData data = dltb.GDataBase.CreateCls("地类图斑_alter", dltb.GeomType, 0, dltb.Fields, "sfcls");
            map.Append(new VectorLayer(new SFeatureCls(data)) { State = LayerState.UNUSING });
        }

        /// <summary>Fills the change-management object's map-unit information from the current map.</summary>
        public static void MapUnitInfo()
        {
            Map map = BaseGlobalOper.lndGetCurMap();
            if (GApp.g_alterManageObj == null) return;
            GApp.g_alterManageObj.MapName = map == null ? "" : map.Name;
            GApp.g_alterManageObj.OnChanged();
        }
    }

    public static class MultiAlterOperNew
    {
        /// <summary>Records the batch change under its caption, with the kind of project as note.</summary>
        public static void BeginMultiplyAlter(string caption, bool b, string kind)
        {
            if (GApp.g_alterManageObj != null) GApp.g_alterManageObj.AddRecord(caption, kind);
        }
    }

    public static class Alter_CFunc
    {
        /// <summary>Consistency check: every 地类图斑 feature must have a land-class code (DLBM).</summary>
        public static void CheckDlYzxAPI()
        {
            SFeatureCls dltb = BaseGlobalOper.lndMapCurGetSfcls("地类图斑");
            if (dltb == null)
            {
                MessageBox.Show("未找到地类图斑图层");
                return;
            }
            int bad = dltb.Data.Features.Values.Count(f => f.Att.GetFldToStr("DLBM") == "");
            MessageBox.Show(bad == 0 ? "变更一致性检查完毕,未发现问题" : string.Format("变更一致性检查完毕,{0}个地类图斑无地类编码", bad));
        }
    }

    public class MG_LayerInfo
    {
        public ObjectCls TmpOCls { get; set; }
    }

    /// <summary>The 变更管理 control: the current view, the map and project, and the actions recorded.</summary>
    public class CtrlAlterManage : UserControl
    {
        private readonly Label view = new Label { Dock = DockStyle.Top, Height = 22 };
        private readonly Label info = new Label { Dock = DockStyle.Top, Height = 22 };
        public readonly ListBox RecordList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public CtrlAlterManage(AlterManageObj obj)
        {
            AlterManageObj = obj;
            Controls.Add(RecordList);
            Controls.Add(info);
            Controls.Add(view);
            obj.Changed += (s, e) => { if (Initialised) Display(); };
        }

        public AlterManageObj AlterManageObj { get; private set; }
        public bool BIsViewCountry { get; set; }
        public bool Initialised { get; private set; }
        public string ViewText { get { return view.Text; } }
        public string InfoText { get { return info.Text; } }

        public void Init()
        {
            Initialised = true;
            Display();
        }

        public void Clear()
        {
            Initialised = false;
            view.Text = info.Text = "";
            RecordList.Items.Clear();
        }

        private void Display()
        {
            AlterManageObj o = AlterManageObj;
            view.Text = "视图:" + o.CurView;
            info.Text = (BIsViewCountry ? "县级数据" : "地图:" + o.MapName) + (o.m_openPrjObj == null ? "" : "  项目:" + o.m_openPrjObj.Name)
                + (o.MergedCount > 0 ? "  已合并:" + o.MergedCount : "");
            RecordList.Items.Clear();
            RecordList.Items.AddRange(o.Records.Cast<object>().ToArray());
        }
    }
}

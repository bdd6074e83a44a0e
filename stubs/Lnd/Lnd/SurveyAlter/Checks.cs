// Stand-in for the maker's checks, selection tool, attribute forms and region picker (Lnd.SurveyAlter, Lnd.JxEdit, Lnd.BaseOneMap, Lnd.ToolOper).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lnd.BaseGisOper;
using Lnd.SurveyAlter;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GISControl;
using MapGIS.PluginEngine;

namespace Lnd.SurveyAlter
{
    /// <summary>Checks an other-feature layer against the changed 地类图斑 (TO_STATEID neither 0 nor 100000000).</summary>
    public class OtherAlterChecker
    {
        public static bool IsChanged(Feature f)
        {
            long id;
            return long.TryParse(f.Att.GetFldToStr("TO_STATEID"), out id) && id != 0 && id != 100000000;
        }

        /// <summary>The changed 地类图斑 whose extent meets a feature of the layer: 1 with rows, 2 when none, 0 when a layer is missing.</summary>
        public int Check(string layer, out DataTable table, out Dictionary<string, List<long>> ids, double tolerance)
        {
            table = new DataTable(layer);
            table.Columns.Add("地类图斑ID", typeof(long));
            table.Columns.Add("TO_STATEID", typeof(string));
            table.Columns.Add(layer + "ID", typeof(long));
            ids = new Dictionary<string, List<long>> { { "地类图斑", new List<long>() }, { layer, new List<long>() } };
            SFeatureCls dltb = BaseGlobalOper.lndMapCurGetSfcls("地类图斑"), other = BaseGlobalOper.lndMapCurGetSfcls(layer);
            if (dltb == null || other == null) return 0;
            foreach (Feature d in dltb.Data.Features.Values.Where(IsChanged))
            {
                foreach (Feature o in other.Data.Features.Values)
                {
                    if (d.Geometry == null || o.Geometry == null || !d.Geometry.GetExtent().Meets(o.Geometry.GetExtent())) continue;
                    table.Rows.Add(d.ID, d.Att.GetFldToStr("TO_STATEID"), o.ID);
                    if (!ids["地类图斑"].Contains(d.ID)) ids["地类图斑"].Add(d.ID);
                    if (!ids[layer].Contains(o.ID)) ids[layer].Add(o.ID);
                }
            }
            return table.Rows.Count == 0 ? 2 : 1;
        }
    }

    /// <summary>Shows the rows of an other-feature check.</summary>
    public class Form_OtherAltCheck : PlainDialog
    {
        public readonly DataGridView Grid;
        public Form_OtherAltCheck() : this(new DataGridView { ReadOnly = true, AllowUserToAddRows = false }) { }
        private Form_OtherAltCheck(DataGridView grid) : base("其他要素变更检查结果", grid) { Grid = grid; }
        public Dictionary<string, List<long>> Ids { get; private set; }

        public void Init(string layer, DataTable table, Dictionary<string, List<long>> ids)
        {
            Text = layer + "变更检查结果";
            Grid.DataSource = table;
            Ids = ids;
        }
    }

    /// <summary>The range check after a change: the changed 地类图斑.</summary>
    public class FormCheckAlter : RecordGridForm
    {
        public FormCheckAlter() : base("变更后范围检查")
        {
            SFeatureCls dltb = BaseGlobalOper.lndMapCurGetSfcls("地类图斑");
            if (dltb != null) AddClass("变更地类图斑", dltb, dltb.Data.Features.Values.Where(OtherAlterChecker.IsChanged).Select(f => f.ID).ToList());
        }
    }

    /// <summary>The list of check results in the 变更后检查结果 dock window.</summary>
    public class UserControlChkRstListAfterAlter : UserControl
    {
        public readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
        public UserControlChkRstListAfterAlter() { Controls.Add(Grid); }
        public void ReleaseSfcls() { Grid.DataSource = null; }
    }

    /// <summary>Shows the change states (TO_STATEID) picked on the map.</summary>
    public class FormRecordAlterHis : Form
    {
        public readonly ListBox States = new ListBox { Dock = DockStyle.Fill };

        public FormRecordAlterHis(List<long> stateIds)
        {
            Text = "变更历史";
            Width = 300;
            Height = 300;
            States.Items.AddRange(stateIds.Cast<object>().ToArray());
            Controls.Add(States);
        }
    }

    public class LyrParm
    {
        public string LyrName, KeyField;
        public XClsBase Cls;
        public List<long> Oids;

        public LyrParm(string lyrName, XClsBase cls, List<long> oids, string keyField, string p5, string p6)
        {
            LyrName = lyrName;
            Cls = cls;
            Oids = oids;
            KeyField = keyField;
        }
    }

    /// <summary>The 宗地 attribute form: the picked 宗地 and, once linked, the 权利人扩展表 rows with the same key field value.</summary>
    public class AttForm_ZD : RecordGridForm
    {
        private readonly List<LyrParm> parms;

        public AttForm_ZD(bool modify, List<LyrParm> parms) : base("宗地属性")
        {
            this.parms = parms;
            Editable = modify;
            foreach (LyrParm p in parms) AddClass(p.LyrName, p.Cls, p.Oids);
        }

        public void SetIsModifyPro(bool modify) { Editable = modify; }

        public void SetQLRLyr(MG_LayerInfo info)
        {
            LyrParm zd = parms.FirstOrDefault();
            if (info == null || info.TmpOCls == null || zd == null || string.IsNullOrEmpty(zd.KeyField)) return;
            var keys = zd.Oids.Select(id => zd.Cls.GetAtt(id)).Where(a => a != null).Select(a => a.GetFldToStr(zd.KeyField)).ToList();
            AddClass(info.TmpOCls.Name, info.TmpOCls, info.TmpOCls.Data.Features.Values.Where(f => keys.Contains(f.Att.GetFldToStr(zd.KeyField))).Select(f => f.ID).ToList());
        }
    }
}

namespace Lnd.BaseOneMap
{
    /// <summary>The 权利人 attribute form: the records it is given.</summary>
    public class AttForm_QLR : RecordGridForm
    {
        public AttForm_QLR(List<LyrParm> parms, bool modify, object owner) : base("权利人属性")
        {
            Editable = modify;
            foreach (LyrParm p in parms) AddClass(p.LyrName, p.Cls, p.Oids);
        }

        public void SetIsModifyPro(bool modify) { Editable = modify; }
    }

    public class BaseRegionObject
    {
        public string RegionCode { get; set; }
        public string RegionName { get; set; }
        public override string ToString() { return RegionCode + " " + RegionName; }
    }

    public static class PublicInvokerVilltown
    {
        /// <summary>Lets the user check regions under the code: the 行政区 features whose 行政区代码 starts with it. Null on Cancel.</summary>
        public static List<BaseRegionObject> SelectRegion(string code, int level, bool multi, bool b2, bool b3)
        {
            var list = new CheckedListBox { CheckOnClick = true };
            SFeatureCls xzq = BaseGlobalOper.lndMapCurGetSfcls("行政区");
            if (xzq != null)
            {
                list.Items.AddRange(xzq.Data.Features.Values.Select(f => new BaseRegionObject { RegionCode = f.Att.GetFldToStr("行政区代码"), RegionName = f.Att.GetFldToStr("行政区名称") })
                    .Where(r => r.RegionCode.StartsWith(code) && r.RegionCode != code).ToArray());
            }
            using (var dlg = new PlainDialog("选择行政区", list))
            {
                if (dlg.ShowDialog() != DialogResult.OK) return null;
                return list.CheckedItems.Cast<BaseRegionObject>().ToList();
            }
        }
    }
}

namespace Lnd.JxEdit
{
    /// <summary>A selection tool: a rectangle or circle drag picks the features of the filter layers whose extent meets it.</summary>
    public class SelectDataEx : IATool
    {
        public delegate void SelectFinishedEventHandler(SelectSet selSet);
        public event SelectFinishedEventHandler SelectFinished;
        public bool _bShowAll = true;

        private readonly MapControl control;
        private readonly SelectOption option;
        private readonly SelectType type;
        private string[] filter;

        public SelectDataEx(MapControl control, Transformation trans, SelectOption option, SelectType type, SpaQueryMode mode, MouseButtons button, bool b)
        {
            this.control = control;
            this.option = option;
            this.type = type;
        }

        public void SetFilterLayers(string[] layers) { filter = layers; }

        public override void OnDrag(MapControl ctrl, Dots3D from, Dots3D to)
        {
            Map map = control.ActiveMap;
            if (map == null) return;
            double r = Math.Sqrt(Math.Pow(to.X - from.X, 2) + Math.Pow(to.Y - from.Y, 2));
            Func<Rect, bool> meets = type == SelectType.Rect
                ? Rect.Of(from, to).Meets
                : (Func<Rect, bool>)(e => e != null && Math.Pow(Math.Max(e.XMin - from.X, Math.Max(0, from.X - e.XMax)), 2) + Math.Pow(Math.Max(e.YMin - from.Y, Math.Max(0, from.Y - e.YMax)), 2) <= r * r);
            SelectSet set = map.GetSelectSet();
            set.Clear();
            foreach (MapLayer layer in map.AllLayers())
            {
                var cls = layer.GetData() as SFeatureCls;
                if (cls == null || (filter != null && !filter.Contains(layer.Name))) continue;
                if (option != null && option.LayerCtrl == SelectLayerControl.Visual && layer.State == LayerState.UNUSING) continue;
                var hit = cls.Data.Features.Values.Where(f => f.Geometry != null && meets(f.Geometry.GetExtent())).Select(f => f.ID).ToList();
                if (hit.Count > 0) set.Append(new SelectSetItem { Layer = layer, IDList = hit });
            }
            if (SelectFinished != null) SelectFinished(set);
        }
    }
}

namespace Lnd.ToolOper
{
    /// <summary>A command that runs DealWith when Checkprerequisite allows it.</summary>
    public abstract class BaseCommand : ICommand
    {
        protected IApplication hook;
        public virtual Bitmap Bitmap { get { return null; } }
        public abstract string Caption { get; }
        public abstract string Category { get; }
        public virtual bool Checked { get { return false; } }
        public virtual bool Enabled { get { return true; } }
        public virtual string Message { get { return ""; } }
        public abstract string Name { get; }
        public virtual string Tooltip { get { return Caption; } }
        public virtual bool Checkprerequisite() { return true; }
        public abstract void DealWith();
        public void OnClick() { if (Checkprerequisite()) DealWith(); }
        public virtual void OnCreate(IApplication hook) { this.hook = hook; }
    }

    /// <summary>Range or buffer analysis: the 地类图斑 meeting the range (grown by the buffer), summed per DLBM.</summary>
    public class FormImportAnalysis : PlainDialog
    {
        public class Range
        {
            public double XMin { get; set; }
            public double YMin { get; set; }
            public double XMax { get; set; }
            public double YMax { get; set; }
            public double Buffer { get; set; }
        }

        public readonly Range Input = new Range();
        public readonly bool BufferAnalysis;
        public DataTable Result { get; private set; }

        public FormImportAnalysis(string caption, string description, bool bufferAnalysis) : base(caption, new PropertyGrid())
        {
            BufferAnalysis = bufferAnalysis;
            var grid = Controls.OfType<PropertyGrid>().First();
            grid.SelectedObject = Input;
            Controls.Add(resultView);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 36, Text = description });
            AddAction("分析", Analyse);
        }

        private readonly DataGridView resultView = new DataGridView { Dock = DockStyle.Bottom, Height = 120, ReadOnly = true };

        /// <summary>False, with a message, when the current map has no 地类图斑 to analyse.</summary>
        public bool CanLoad()
        {
            if (BaseGlobalOper.lndMapCurGetSfcls("地类图斑") != null) return true;
            MessageBox.Show("当前地图中没有地类图斑图层");
            return false;
        }

        /// <summary>Analyses the range entered and shows the result below it.</summary>
        public void Analyse()
        {
            double b = BufferAnalysis ? Input.Buffer : 0;
            var range = new Rect(Input.XMin - b, Input.YMin - b, Input.XMax + b, Input.YMax + b);
            Result = new DataTable("分析结果");
            Result.Columns.Add("DLBM", typeof(string));
            Result.Columns.Add("图斑数", typeof(int));
            Result.Columns.Add("面积", typeof(double));
            var hits = BaseGlobalOper.lndMapCurGetSfcls("地类图斑").Data.Features.Values.Where(f => f.Geometry != null && range.Meets(f.Geometry.GetExtent()));
            foreach (var g in hits.GroupBy(f => f.Att.GetFldToStr("DLBM")).OrderBy(g => g.Key))
            {
                Result.Rows.Add(g.Key, g.Count(), g.Sum(f => f.Geometry is GeoPolygon ? ((GeoPolygon)f.Geometry).CalArea() : 0));
            }
            resultView.DataSource = Result;
        }
    }

    /// <summary>Change-range check: the features of the change layer (BGTC) that meet no feature of the range layer (BGFW).</summary>
    public class FormDataCheckForBg : PlainDialog
    {
        public class Input
        {
            public string BGFW { get; set; }
            public string BGTC { get; set; }
        }

        public readonly Input Values;
        public List<long> Outside { get; private set; }

        public FormDataCheckForBg(string title, string bgfw, string bgtc) : base(title, new PropertyGrid())
        {
            Values = new Input { BGFW = bgfw, BGTC = bgtc };
            Controls.OfType<PropertyGrid>().First().SelectedObject = Values;
            Controls.Add(result);
            AddAction("检查", Check);
        }

        private readonly Label result = new Label { Dock = DockStyle.Bottom, Height = 40 };
        public string ResultText { get { return result.Text; } }

        /// <summary>Checks the layers entered and shows the result below them.</summary>
        public void Check()
        {
            SFeatureCls range = BaseGlobalOper.lndMapCurGetSfcls(Values.BGFW), layer = BaseGlobalOper.lndMapCurGetSfcls(Values.BGTC);
            if (range == null || layer == null)
            {
                result.Text = "变更范围或变更图层不存在";
                return;
            }
            Outside = layer.Data.Features.Values.Where(f => f.Geometry == null || !range.Data.Features.Values.Any(r => r.Geometry != null && r.Geometry.GetExtent().Meets(f.Geometry.GetExtent())))
                .Select(f => f.ID).ToList();
            result.Text = Outside.Count == 0 ? "检查完毕,变更图层都在变更范围内" : "检查完毕,变更范围外的要素:" + string.Join(",", Outside);
        }
    }
}

// Stand-in for the maker's analysis dialogs (namespace Lnd.AboutSecond), plain: options entered in a property grid, results shown as text.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lnd.BaseDC;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GeoObjects.Geometry;

namespace Lnd.AboutSecond
{
    /// <summary>A dialog whose "选项" properties the user enters in a property grid; OK/Cancel.</summary>
    public class OptionsForm : Form
    {
        protected OptionsForm(string title)
        {
            Text = title;
            ClientSize = new Size(420, 340);
            StartPosition = FormStartPosition.CenterScreen;
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var bar = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bar.Controls.Add(ok);
            bar.Controls.Add(cancel);
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = new Options(this) });
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The form's "选项" properties only, for the grid.</summary>
        private class Options : CustomTypeDescriptor
        {
            private readonly object owner;

            public Options(object owner) { this.owner = owner; }

            public override PropertyDescriptorCollection GetProperties() { return GetProperties(null); }

            public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
            {
                return new PropertyDescriptorCollection(TypeDescriptor.GetProperties(owner).Cast<PropertyDescriptor>()
                    .Where(p => p.Category == "选项").Select(p => (PropertyDescriptor)new Redirect(p, owner)).ToArray());
            }
        }

        /// <summary>One property of the form; a list of texts is entered as "a;b;c".</summary>
        private class Redirect : PropertyDescriptor
        {
            private readonly PropertyDescriptor inner;
            private readonly object owner;

            public Redirect(PropertyDescriptor inner, object owner) : base(inner) { this.inner = inner; this.owner = owner; }
            private bool IsList { get { return inner.PropertyType == typeof(string[]); } }
            public override System.Type ComponentType { get { return typeof(Options); } }
            public override bool IsReadOnly { get { return inner.IsReadOnly; } }
            public override System.Type PropertyType { get { return IsList ? typeof(string) : inner.PropertyType; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                object v = inner.GetValue(owner);
                return IsList ? string.Join(";", (string[])v ?? new string[0]) : v;
            }

            public override void SetValue(object component, object value)
            {
                inner.SetValue(owner, IsList ? ((string)value).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray() : value);
            }
        }
    }

    /// <summary>A dialog showing lines of text, with a close button.</summary>
    public class InfoForm : Form
    {
        private readonly TextBox box = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };

        protected InfoForm(string title, IEnumerable<string> lines)
        {
            Text = title;
            ClientSize = new Size(420, 300);
            StartPosition = FormStartPosition.CenterScreen;
            var close = new Button { Text = "关闭", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(box);
            Controls.Add(close);
            CancelButton = close;
            Lines = lines.ToArray();
        }

        public string[] Lines { get { return box.Lines; } set { box.Lines = value; } }
    }

    /// <summary>The county analysis options: area precisions, statistic level, tables and subjects.</summary>
    public class FormAnalysis : OptionsForm
    {
        public FormAnalysis() : base("分析选项") { }

        [Category("选项"), DisplayName("平方米小数位")] public int m_nPointLenPM { get; set; } = 2;
        [Category("选项"), DisplayName("亩小数位")] public int m_nPointLenMU { get; set; } = 2;
        [Category("选项"), DisplayName("公顷小数位")] public int m_nPointLenGQ { get; set; } = 4;
        [Category("选项"), DisplayName("级别")] public string m_strGrade { get; set; } = "";
        [Category("选项"), DisplayName("统计到(0 省市县, 1 市县乡村)")] public int m_belongType { get; set; }
        [Category("选项"), DisplayName("小于十亩(0 不剔除, 1 剔除)")] public int m_nSelType { get; set; }
        [Category("选项"), DisplayName("表英文名")] public string[] m_strTblEg { get; set; } = new string[0];
        [Category("选项"), DisplayName("表中文名")] public string[] m_strTblCh { get; set; } = new string[0];
        [Category("选项"), DisplayName("子项")] public string[] m_strSubNameEg { get; set; } = new string[0];
    }

    /// <summary>Shows the layers and feature counts of an analysis result file.</summary>
    public class FormViewAnalyResult : InfoForm
    {
        public FormViewAnalyResult(string mapFilePath) : base("分析结果", Read(mapFilePath)) { FilePath = mapFilePath; }

        public string FilePath { get; private set; }

        private static IEnumerable<string> Read(string path)
        {
            var doc = new Document();
            if (!doc.Open(path)) return new[] { "没有分析结果: " + path };
            var lines = new List<string> { path };
            lines.AddRange(doc.Maps.SelectMany(m => m.AllLayers()).Select(l => l.Name + ": " + ((SFeatureCls)l.GetData()).Count));
            doc.Close();
            return lines;
        }
    }

    public enum AnalysisType { 省分析, 市分析, BUFF, RectAnalysis, SUMOFE }

    /// <summary>The province/city analysis: shows what it was handed (type, features, their area, subject years).</summary>
    public class FormProvinceAnalysis : InfoForm
    {
        public FormProvinceAnalysis(SFeatureCls cls, AnalysisType type) : this(cls, type, null, 0) { }

        public FormProvinceAnalysis(SFeatureCls cls, AnalysisType type, Dictionary<string, List<string>> subYears, int p4)
            : base("分析: " + type, Describe(cls, type, subYears))
        {
            Cls = cls;
            Type = type;
            SubYears = subYears;
        }

        public SFeatureCls Cls { get; private set; }
        public AnalysisType Type { get; private set; }
        public Dictionary<string, List<string>> SubYears { get; private set; }

        private static IEnumerable<string> Describe(SFeatureCls cls, AnalysisType type, Dictionary<string, List<string>> subYears)
        {
            yield return "分析类型: " + type;
            if (cls == null) { yield return "没有分析范围"; yield break; }
            var polygons = cls.Data.Features.Values.Select(f => f.Geometry).OfType<GeoPolygon>().ToList();
            yield return "范围: " + cls.Count + " 个, 面积 " + polygons.Sum(p => p.CalArea());
            if (subYears != null) foreach (var s in subYears) yield return s.Key + ": " + string.Join(",", s.Value);
        }
    }

    /// <summary>Asks for a map sheet number.</summary>
    public class FrmMapSheetAnalysis : OptionsForm
    {
        public FrmMapSheetAnalysis() : base("分幅范围分析") { }

        [Category("选项"), DisplayName("图幅号")] public string MapNo { get; set; } = "";

        public MapSheetObject SelectdMapSheet { get { return new MapSheetObject { MapNo = MapNo }; } }
    }
}

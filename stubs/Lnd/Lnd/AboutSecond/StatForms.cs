// Stand-in for the maker's statistics, table and report dialogs (namespace Lnd.AboutSecond), plain.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Lnd.BaseOper;
using Lnd.StatEngine;

namespace Lnd.AboutSecond
{
    /// <summary>City summary options; the destination database defaults to Stat.db beside the project.</summary>
    public class FormCityStat : OptionsForm
    {
        public FormCityStat(string projectPath) : base("数据汇总")
        {
            m_strArraySubjectName = new StatConfig(BaseOperate.GetMainConfigPath()).Subjects.Select(s => s.Name).ToArray();
            m_strConnectionDes = Path.Combine(Path.GetDirectoryName(projectPath.Replace('\\', '/')), "Stat.db");
        }

        [Category("选项"), DisplayName("子项")] public string[] m_strArraySubjectName { get; set; }
        [Category("选项"), DisplayName("亩小数位")] public short m_shPointLenAcre { get; set; } = 2;
        [Category("选项"), DisplayName("平方米小数位")] public short m_shPointLenCentiare { get; set; } = 2;
        [Category("选项"), DisplayName("公顷小数位")] public short m_shPointLenHektare { get; set; } = 4;
        [Category("选项"), DisplayName("年度")] public string[] m_strArrayYear { get; set; } = { DateTime.Now.Year.ToString() };
        [Category("选项"), DisplayName("市代码")] public string[] m_strArrayCityCodes { get; set; } = new string[0];
        [Category("选项"), DisplayName("市名称")] public string[] m_strArrayCityNames { get; set; } = new string[0];
        [Category("选项"), DisplayName("对比库")] public string m_strConnectionOther { get; set; } = "";
        [Category("选项"), DisplayName("汇总库")] public string m_strConnectionDes { get; set; }
    }

    /// <summary>County summary options; the ini files and the database default to the project's folder.</summary>
    public class FormCountryStat : OptionsForm
    {
        public FormCountryStat(string docPath, string p2) : base("数据汇总（县级）")
        {
            var cfg = new StatConfig(BaseOperate.GetMainConfigPath());
            m_lstCurSubEg = cfg.Subjects.Select(s => s.Name).ToArray();
            m_lstStatTblName = cfg.Subjects.SelectMany(s => cfg.TableCaptions(s).Select(t => s.Name + "," + t)).ToArray();
            m_strStatDbPath = Path.GetDirectoryName(docPath.Replace('\\', '/'));
            m_strConnectionDes = Path.Combine(m_strStatDbPath, "Stat.db");
        }

        [Category("选项"), DisplayName("子项")] public string[] m_lstCurSubEg { get; set; }
        [Category("选项"), DisplayName("统计表(子项,英文,中文)")] public string[] m_lstStatTblName { get; set; }
        [Category("选项"), DisplayName("亩小数位")] public short m_shPointLenAcre { get; set; } = 2;
        [Category("选项"), DisplayName("平方米小数位")] public short m_shPointLenCentiare { get; set; } = 2;
        [Category("选项"), DisplayName("公顷小数位")] public short m_shPointLenHektare { get; set; } = 4;
        [Category("选项"), DisplayName("年度")] public string m_strYear { get; set; } = DateTime.Now.Year.ToString();
        [Category("选项"), DisplayName("行政区代码")] public string[] m_lstRegionCode { get; set; } = new string[0];
        [Category("选项"), DisplayName("行政区名称")] public string[] m_lstRegionName { get; set; } = new string[0];
        [Category("选项"), DisplayName("统计到(Z 乡镇, Q 区县)")] public string m_StatZorQ { get; set; } = "Q";
        [Category("选项"), DisplayName("对比库")] public string m_strConnectionOther { get; set; } = "";
        [Category("选项"), DisplayName("汇总库")] public string m_strConnectionDes { get; set; }
        [Category("选项"), DisplayName("汇总主路径")] public string m_MainPath { get; set; } = BaseOperate.GetMainConfigPath();
        [Category("选项"), DisplayName("统计库目录")] public string m_strStatDbPath { get; set; }
    }

    public enum StatType { Unit_Stat_LY, Sum_Statistics, YearStat }

    public class FormProvinceStat : InfoForm
    {
        public FormProvinceStat(StatType type) : base("省市级汇总", new[] { "汇总类型: " + type }) { Type = type; }
        public StatType Type { get; private set; }
    }

    public class FrmResultSumbit : InfoForm
    {
        public FrmResultSumbit(string docPath) : base("数据成果汇交", new[] { "工程: " + docPath }) { Path = docPath; }
        public string Path { get; private set; }
    }

    public class FormPrintGrade : InfoForm
    {
        public FormPrintGrade(string mainPath, string p2) : base("县级报表输出", new[] { "工程目录: " + mainPath }) { Path = mainPath; }
        public string Path { get; private set; }
    }

    public class FrmImportTbls : InfoForm { public FrmImportTbls() : base("导入表格", new string[0]) { } }
    public class FrmTstIptTbls : InfoForm { public FrmTstIptTbls() : base("导入表格", new string[0]) { } }
    public class FormTstManager : InfoForm { public FormTstManager() : base("表汇表表格管理", new string[0]) { } }
    public class FormTstSum : InfoForm { public FormTstSum() : base("表汇表汇总", new string[0]) { } }
    public class FormTstUserSet : InfoForm { public FormTstUserSet() : base("表汇表设置", new string[0]) { } }
    public class FormTstPrintTbls : InfoForm { public FormTstPrintTbls() : base("打印表格", new string[0]) { } }
    public class FormProvincePrint : InfoForm { public FormProvincePrint() : base("打印出表(不动产)", new string[0]) { } }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DcDesktop;
using Lnd.AboutSecond;
using Lnd.BaseDC;
using Lnd.BaseOper;
using Lnd.JxEdit;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GISControl;
using Xunit;

namespace DC.Tests
{
    public class AboutSecondTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dc-002-" + Guid.NewGuid().ToString("N"));
        private HostApplication app;

        /// <summary>Opens a copy of the demo project (its path written with backslashes, as the host gets it).</summary>
        private HostApplication Open(params string[] historyFolders)
        {
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Path.Combine(TestHost.Bin, "data", "demo"))) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            foreach (string h in historyFolders) Directory.CreateDirectory(Path.Combine(dir, "History", h));
            app = TestHost.Start("admin", Path.Combine(dir, "demo.mapx").Replace('/', '\\'));
            return app;
        }

        public void Dispose()
        {
            TestHost.Dispose(app);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        private MapControl Map { get { return ((MapView)app.ActiveContentsView).MapControl; } }

        private void Click(string command) { app.ClickCommand(app.Commands["DC.AboutSecond." + command]); }

        private static void Press(Control parent, string text)
        {
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>Presses a button of the drawing toolbar.</summary>
        private static void Toolbar(string text)
        {
            Press(Application.OpenForms.Cast<Form>().Single(f => f.Text == "绘制" && f.Visible), text);
        }

        private static string Message(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? null : (string)text.GetValue(f);
        }

        /// <summary>Answers the dialogs of a county analysis: options (set, then OK or Cancel), messages and the result viewer.</summary>
        private List<string> RunCounty(Action<FormAnalysis> options, bool ok = true)
        {
            var seen = new List<string>();
            TestHost.Answer(f =>
            {
                if (f is FormAnalysis) { options((FormAnalysis)f); return TestHost.Close(f, ok ? DialogResult.OK : DialogResult.Cancel); }
                if (f is FormViewAnalyResult) seen.Add("viewer:" + ((FormViewAnalyResult)f).FilePath);
                else if (Message(f) != null) seen.Add(Message(f));
                else return false;
                return TestHost.Close(f, DialogResult.OK);
            }, () => Toolbar("完成"));
            return seen;
        }

        private string[] AnalysisFolders()
        {
            string root = Path.Combine(dir, "History", "裁剪分析");
            return Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0];
        }

        private static Dictionary<string, string> Ini(string folder)
        {
            return File.ReadAllLines(Path.Combine(folder, "分析表格.ini")).Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        /// <summary>Layer name → feature count of the result file in the folder.</summary>
        private static Dictionary<string, long> Result(string folder)
        {
            var doc = new Document();
            Assert.True(doc.Open(Path.Combine(folder, "分析结果.mapx")));
            return doc.Maps[0].AllLayers().ToDictionary(l => l.Name, l => ((SFeatureCls)l.GetData()).Count);
        }

        [Fact]
        public void RectCountry_RectangleGivesHistoryIniResultClassAndViewer()
        {
            Open();
            Click("Cmd_Rect_Country");
            Map.Drag(0, 0, 150, 150);
            List<string> seen = RunCounty(f =>
            {
                f.m_belongType = 1;
                f.m_strGrade = "县级";
                f.m_strTblEg = new[] { "DLTB", "XZQ" };
                f.m_strTblCh = new[] { "地类图斑", "行政区" };
                f.m_strSubNameEg = new[] { "ZKC", "ZKC" };
            });
            string folder = AnalysisFolders().Single();
            string time = Path.GetFileName(folder).Substring("裁剪分析".Length);
            Assert.Equal(new[] { "viewer:" + (folder + "/分析结果.mapx").Replace('/', '\\') }, seen.Select(s => s.Replace('/', '\\')));
            var ini = Ini(folder);
            Assert.Equal("2,2,4,Z,DLTB,XZQ,地类图斑,行政区,0,县级", string.Join(",", new[] { "PM", "MU", "GQ", "TYPE", "EN", "CH", "FY", "CBJB" }.Select(k => ini[k])));
            DataBase local = DataBase.Get("MapGisLocal");
            ClsData clip = local.Classes.Single(c => c.Name == time + "ClipFrame");
            Assert.Equal(time, local.Datasets[clip.DsID - 1]);
            Assert.Single(clip.Features);
            var result = Result(folder);
            Assert.Equal(1, result[time + "ClipFrame"]);
            Assert.Equal(1, result["地类图斑"]);
        }

        [Fact]
        public void RectCountry_CancelEndsQuietly_NoDrawingIsReported()
        {
            Open();
            Click("Cmd_Rect_Country");
            Map.Drag(0, 0, 50, 50);
            Assert.Empty(RunCounty(f => { }, false));
            Assert.Empty(AnalysisFolders());
            Click("Cmd_Rect_Country");
            Toolbar("清除");
            List<string> seen = RunCounty(f => { });
            Assert.Equal("请编辑要分析的范围", seen[0]);
            Assert.Empty(AnalysisFolders());
        }

        [Fact]
        public void MultRectCountry_ClosedLinesBecomeNamedParcels()
        {
            Open();
            Click("Cmd_MultRect_Country");
            Toolbar("线");
            foreach (var d in new[] { new[] { 0, 0, 100, 0 }, new[] { 100, 0, 100, 100 }, new[] { 100, 100, 0, 0 }, new[] { 200, 200, 300, 200 }, new[] { 300, 200, 300, 300 }, new[] { 300, 300, 200, 300 }, new[] { 200, 300, 202, 203 }, new[] { 500, 500, 600, 600 } })
            {
                Map.Drag(d[0], d[1], d[2], d[3]);
            }
            RunCounty(f => { f.m_strGrade = "县级"; });
            string folder = AnalysisFolders().Single();
            string time = Path.GetFileName(folder).Substring("裁剪分析".Length);
            var ini = Ini(folder);
            Assert.Equal("Q", ini["TYPE"]);
            Assert.False(ini.ContainsKey("CBJB"));
            ClsData clip = DataBase.Get("MapGisLocal").Classes.Single(c => c.Name == time + "ClipFrame");
            Assert.Equal(new[] { "地块1", "地块2" }, clip.Features.Values.Select(f => f.Att.GetFldToStr("地块名称")));
            Assert.Equal(2, Result(folder)["地类图斑"]);
        }

        [Fact]
        public void BuffRectCountry_BufferAnalysedMessageShownDrawingCleared()
        {
            Open();
            Click("Cmd_BuffRect_Country");
            Map.Drag(250, 250, 250, 280);
            List<string> seen = RunCounty(f => { });
            string folder = AnalysisFolders().Single();
            Assert.Equal("分析完成!", seen[0]);
            Assert.StartsWith("viewer:", seen[1]);
            Assert.Equal("0", Ini(folder)["FY"]);
            Assert.Equal(1, Result(folder)["地类图斑"]);
            Assert.Null(JxEditTool.BufferRegSFCls);
        }

        [Fact]
        public void ProvinceAnalyses_HandTheDrawnClassAndTypeToTheDialogThenClear()
        {
            Open();
            LndDocOperator.AdjustedLayers = new[] { "2019", "2019", "", null, "2020" }.Select((y, i) => new LayerNodeInfo
            {
                StrSubName = y == null ? "GH" : "ZKC",
                DicClassfyInfo = y == null ? new Dictionary<string, string>() : new Dictionary<string, string> { { "年度", y } }
            }).ToList();
            var cases = new[]
            {
                Tuple.Create("Cmd_Rect_Province", "矩形", AnalysisType.省分析),
                Tuple.Create("Cmd_Rect_ProvinceSD", "线", AnalysisType.市分析),
                Tuple.Create("Cmd_BuffRect_Analysis", "", AnalysisType.BUFF),
                Tuple.Create("Cmd_BuffRect_Province", "", AnalysisType.RectAnalysis),
                Tuple.Create("Cmd_Range_Analysis", "线", AnalysisType.BUFF),
                Tuple.Create("Cmd_Adjust_Province", "矩形", AnalysisType.RectAnalysis),
            };
            foreach (var c in cases)
            {
                FormProvinceAnalysis got = null;
                long count = -1;
                Click(c.Item1);
                if (c.Item2 != "") Toolbar(c.Item2);
                if (c.Item2 == "线") { Map.Drag(0, 0, 100, 0); Map.Drag(100, 0, 100, 100); Map.Drag(100, 100, 0, 0); }
                else Map.Drag(10, 10, 60, 60);
                TestHost.Answer(f =>
                {
                    got = f as FormProvinceAnalysis;
                    if (got != null) count = got.Cls.Count;
                    return got != null && TestHost.Close(f, DialogResult.OK);
                }, () => Toolbar("完成"));
                Assert.Equal(c.Item3, got.Type);
                Assert.Equal(1, count);
                Assert.Null(JxEditTool.RegSFCls ?? JxEditTool.LinSFCls ?? JxEditTool.BufferRegSFCls);
                if (c.Item1 == "Cmd_Adjust_Province")
                {
                    Assert.Equal(new[] { "2019", "2020" }, got.SubYears["ZKC"]);
                    Assert.Empty(got.SubYears["GH"]);
                }
            }
        }

        [Fact]
        public void MapSheetProvince_SheetPolygonWithAreaAndPerimeterFields()
        {
            Open();
            FormProvinceAnalysis got = null;
            string fields = null, extent = null;
            TestHost.Answer(f =>
            {
                if (f is FrmMapSheetAnalysis) { ((FrmMapSheetAnalysis)f).MapNo = "J50E001001"; return TestHost.Close(f, DialogResult.OK); }
                got = f as FormProvinceAnalysis;
                if (got == null) return false;
                fields = string.Join(",", got.Cls.Fields.All.Select(x => x.FieldName));
                var e = got.Cls.GetGeometry(1).GetExtent();
                extent = string.Join(",", new[] { e.XMin, e.YMin, e.XMax, e.YMax }.Select(v => Math.Round(v, 4)));
                return TestHost.Close(f, DialogResult.OK);
            }, () => Click("Cmd_MapSheet_Province"));
            Assert.Equal(AnalysisType.SUMOFE, got.Type);
            Assert.Equal("面积,周长", fields);
            Assert.Equal("114,39.8333,114.25,40", extent);
        }

        [Fact]
        public void HistoryPopup_ViewsFirstResultOrSaysNone()
        {
            Open(@"裁剪分析/裁剪分析1", @"裁剪分析/裁剪分析2");
            File.Copy(Path.Combine(dir, "demo.mapx"), Path.Combine(dir, "History", "裁剪分析", "裁剪分析1", "r.mapx"));
            LndHistoryTree tree = LndFrame.HistoryTree;
            Assert.Contains(app.DockWindows.Values, w => w.ChildHWND == tree);
            var seen = new List<string>();
            foreach (string node in new[] { "裁剪分析1", "裁剪分析2" })
            {
                tree.ClickNode(tree.FindNode(node), MouseButtons.Right);
                TestHost.Answer(f =>
                {
                    seen.Add(f is FormViewAnalyResult ? Path.GetFileName(((FormViewAnalyResult)f).FilePath) : Message(f));
                    return TestHost.Close(f, DialogResult.OK);
                }, () => tree.PopupMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == "查看分析结果").PerformClick());
            }
            Assert.Equal(new[] { "r.mapx", "该路径下没有分析结果" }, seen);
        }
    }
}

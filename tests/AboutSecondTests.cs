/*
 * Drives the host's DC.AboutSecond and statistics commands end to end. Each test starts the host
 * on a fresh temporary copy of the demo project, clicks commands, drags on the map or presses
 * drawing-toolbar buttons, and answers the dialogs through TestHost.Answer, whose second argument
 * is the action that makes them appear. The answer callbacks set a dialog's public fields, record
 * what they see and close forms with TestHost.Close, returning false for forms they leave alone.
 * Results are then read back from what the commands left behind: History folders with their ini
 * and result maps, classes of the shared "MapGisLocal" database, SQLite tables and the config log.
 * Helpers that touch app assume Open or TestHost.Start ran first, and Dispose stops the host and
 * deletes the folder.
 */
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
using Lnd.BaseStat;
using Lnd.JxEdit;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GISControl;
using Xunit;

namespace DC.Tests
{
    public class AboutSecondTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test: xUnit builds a new instance for each test, so tests never share
        /// project files, and Dispose removes the folder with everything the commands wrote into
        /// it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dc-002-" + Guid.NewGuid().ToString("N"));
        private HostApplication app;

        /// <summary>Opens a copy of the demo project (its path written with backslashes, as the host gets it).</summary>
        private HostApplication Open(params string[] historyFolders)
        {
            // Only the demo folder's top-level files are copied; the History subfolders named by
            // the caller are created empty, and a name such as "裁剪分析/裁剪分析1" makes two nested
            // levels.
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Path.Combine(TestHost.Bin, "data", "demo"))) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            foreach (string h in historyFolders) Directory.CreateDirectory(Path.Combine(dir, "History", h));
            // Forward slashes become backslashes so the project path reaches the host in Windows
            // form on any platform; later assertions on paths normalise the same way.
            app = TestHost.Start("admin", Path.Combine(dir, "demo.mapx").Replace('/', '\\'));
            return app;
        }

        public void Dispose()
        {
            TestHost.Dispose(app);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>
        /// Valid only while the active contents view is a MapView; any other view makes the cast
        /// throw.
        /// </summary>
        private MapControl Map { get { return ((MapView)app.ActiveContentsView).MapControl; } }

        /// <summary>
        /// Command keys carry the "DC.AboutSecond." prefix; a name not registered under it makes
        /// the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private void Click(string command) { app.ClickCommand(app.Commands["DC.AboutSecond." + command]); }

        private static void Press(Control parent, string text)
        {
            // Searches the parent's controls and their direct children only, so a button nested
            // deeper is not found; First throws when no button has exactly this text.
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>Presses a button of the drawing toolbar.</summary>
        private static void Toolbar(string text)
        {
            // Single throws unless exactly one visible form has this title, so the drawing toolbar
            // must be showing whenever a test presses one of its buttons.
            Press(Application.OpenForms.Cast<Form>().Single(f => f.Text == "绘制" && f.Visible), text);
        }

        private static string Message(Form f)
        {
            // GetField with these flags sees private fields declared on the form's own type, not
            // on its base classes; a form without msgbox_text gives null, and the callers use that
            // null to tell message boxes from other forms.
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? null : (string)text.GetValue(f);
        }

        /// <summary>Answers the dialogs of a county analysis: options (set, then OK or Cancel), messages and the result viewer.</summary>
        private List<string> RunCounty(Action<FormAnalysis> options, bool ok = true)
        {
            // Messages and viewer paths are appended in the order the dialogs open, and the tests
            // compare that order exactly.
            var seen = new List<string>();
            // The trigger is pressing "完成" on the drawing toolbar, after which the analysis
            // dialogs appear, so the command must already be clicked and the area drawn.
            TestHost.Answer(f =>
            {
                // The options form is closed with OK or Cancel according to ok and is not
                // recorded; it only receives the settings the test wants.
                if (f is FormAnalysis) { options((FormAnalysis)f); return TestHost.Close(f, ok ? DialogResult.OK : DialogResult.Cancel); }
                if (f is FormViewAnalyResult) seen.Add("viewer:" + ((FormViewAnalyResult)f).FilePath);
                else if (Message(f) != null) seen.Add(Message(f));
                else return false;
                // Recognised forms are all closed with OK; returning false above leaves any other
                // form unanswered by this callback.
                return TestHost.Close(f, DialogResult.OK);
            }, () => Toolbar("完成"));
            return seen;
        }

        private string[] AnalysisFolders()
        {
            string root = Path.Combine(dir, "History", "裁剪分析");
            // A missing root gives an empty array, so tests can assert that a failed or cancelled
            // run created nothing.
            return Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0];
        }

        private static Dictionary<string, string> Ini(string folder)
        {
            // Lines without '=', such as section headers, are dropped; each line splits at its
            // first '=', so "EN=DLTB,XZQ" gives EN → "DLTB,XZQ", and a repeated key makes
            // ToDictionary throw.
            return File.ReadAllLines(Path.Combine(folder, "分析表格.ini")).Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        /// <summary>Layer name → feature count of the result file in the folder.</summary>
        private static Dictionary<string, long> Result(string folder)
        {
            var doc = new Document();
            Assert.True(doc.Open(Path.Combine(folder, "分析结果.mapx")));
            // Only the first map is read and group layers are flattened away, so nested layers
            // count under their own names; two layers with the same name would make ToDictionary
            // throw.
            return doc.Maps[0].AllLayers().ToDictionary(l => l.Name, l => ((SFeatureCls)l.GetData()).Count);
        }

        [Fact]
        public void RectCountry_RectangleGivesHistoryIniResultClassAndViewer()
        {
            Open();
            Click("Cmd_Rect_Country");
            // Corners (0,0) and (150,150) give the rectangle to analyse; the options below pick
            // county level and the DLTB and XZQ classes.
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
            // The folder name is "裁剪分析" followed by a time stamp, and the same stamp prefixes the
            // clip frame class and names its dataset.
            string time = Path.GetFileName(folder).Substring("裁剪分析".Length);
            // Besides the options, the only dialog expected is the result viewer on the folder's
            // 分析结果.mapx, compared with slashes normalised.
            Assert.Equal(new[] { "viewer:" + (folder + "/分析结果.mapx").Replace('/', '\\') }, seen.Select(s => s.Replace('/', '\\')));
            var ini = Ini(folder);
            // EN and CH hold commas themselves, which is why ten values come from eight keys:
            // PM=2, MU=2, GQ=4, TYPE=Z, EN=DLTB,XZQ, CH=地类图斑,行政区, FY=0, CBJB=县级.
            Assert.Equal("2,2,4,Z,DLTB,XZQ,地类图斑,行政区,0,县级", string.Join(",", new[] { "PM", "MU", "GQ", "TYPE", "EN", "CH", "FY", "CBJB" }.Select(k => ini[k])));
            DataBase local = DataBase.Get("MapGisLocal");
            ClsData clip = local.Classes.Single(c => c.Name == time + "ClipFrame");
            // DsID is one-based: a DsID of 1 reads Datasets[0], which must be the time stamp.
            Assert.Equal(time, local.Datasets[clip.DsID - 1]);
            Assert.Single(clip.Features);
            var result = Result(folder);
            // The result map holds the clip frame as a layer of its own, with the drawn rectangle
            // as its one feature.
            Assert.Equal(1, result[time + "ClipFrame"]);
            Assert.Equal(1, result["地类图斑"]);
        }

        [Fact]
        public void RectCountry_CancelEndsQuietly_NoDrawingIsReported()
        {
            Open();
            Click("Cmd_Rect_Country");
            Map.Drag(0, 0, 50, 50);
            // Cancelling the options shows no message and writes no History folder.
            Assert.Empty(RunCounty(f => { }, false));
            Assert.Empty(AnalysisFolders());
            Click("Cmd_Rect_Country");
            // Clearing the drawing before finishing leaves nothing to analyse, which gives the two
            // messages in this order and still no folder.
            Toolbar("清除");
            List<string> seen = RunCounty(f => { });
            Assert.Equal(new[] { "请编辑要分析的范围", "分析失败!" }, seen);
            Assert.Empty(AnalysisFolders());
        }

        [Fact]
        public void MultRectCountry_ClosedLinesBecomeNamedParcels()
        {
            Open();
            Click("Cmd_MultRect_Country");
            Toolbar("线");
            // Eight drags: three close a triangle from (0,0), four run round a square from
            // (200,200) and end at (202,203), a few units short of the start, and the last is a
            // lone diagonal; the test expects two parcels, so the near-miss square counts as
            // closed and the lone line gives none.
            foreach (var d in new[] { new[] { 0, 0, 100, 0 }, new[] { 100, 0, 100, 100 }, new[] { 100, 100, 0, 0 }, new[] { 200, 200, 300, 200 }, new[] { 300, 200, 300, 300 }, new[] { 300, 300, 200, 300 }, new[] { 200, 300, 202, 203 }, new[] { 500, 500, 600, 600 } })
            {
                Map.Drag(d[0], d[1], d[2], d[3]);
            }
            RunCounty(f => { f.m_strGrade = "县级"; });
            string folder = AnalysisFolders().Single();
            // Maps a History folder to the 地块名称 values of that run's clip frame class, found
            // through the time stamp in the folder name.
            Func<string, IEnumerable<string>> parcels = path => DataBase.Get("MapGisLocal").Classes
                .Single(c => c.Name == Path.GetFileName(path).Substring("裁剪分析".Length) + "ClipFrame").Features.Values.Select(f => f.Att.GetFldToStr("地块名称"));
            var ini = Ini(folder);
            // This command writes TYPE=Q and no CBJB key, unlike the single-rectangle command,
            // which writes Z and the grade.
            Assert.Equal("Q", ini["TYPE"]);
            Assert.False(ini.ContainsKey("CBJB"));
            Assert.Equal(new[] { "地块1", "地块2" }, parcels(folder));
            // Each of the two parcels clips one 地类图斑 feature, so the result counts 2.
            Assert.Equal(2, Result(folder)["地类图斑"]);
            // One rectangle drawing analysed twice: the second run names its parcel as the first did.
            Click("Cmd_MultRect_Country");
            Map.Drag(10, 10, 60, 60);
            RunCounty(f => { f.m_strGrade = "县级"; });
            Click("Cmd_MultRect_Country");
            RunCounty(f => { f.m_strGrade = "县级"; });
            // Ordering the names is taken to put the line-drawing run first; skipping it leaves
            // the two runs on the rectangle, and each must name its single parcel 地块1, so
            // numbering starts anew for each run.
            Assert.All(AnalysisFolders().OrderBy(d => d).Skip(1), d => Assert.Equal(new[] { "地块1" }, parcels(d)));
            // Nothing drawn: the failure is shown and no result opens.
            Click("Cmd_MultRect_Country");
            Toolbar("清除");
            Assert.Equal(new[] { "请编辑要分析的范围", "分析失败!" }, RunCounty(f => { }));
        }

        [Fact]
        public void BuffRectCountry_BufferAnalysedMessageShownDrawingCleared()
        {
            Open();
            Click("Cmd_BuffRect_Country");
            // Start and end share x, so the drag is a vertical segment 30 units long; the buffer
            // around it is what gets analysed.
            Map.Drag(250, 250, 250, 280);
            List<string> seen = RunCounty(f => { });
            string folder = AnalysisFolders().Single();
            // For this command the completion message comes before the viewer.
            Assert.Equal("分析完成!", seen[0]);
            Assert.StartsWith("viewer:", seen[1]);
            Assert.Equal("0", Ini(folder)["FY"]);
            Assert.Equal(1, Result(folder)["地类图斑"]);
            // The buffer class is cleared after the analysis, which is why the next run below
            // finds nothing to analyse.
            Assert.Null(JxEditTool.BufferRegSFCls);
            Click("Cmd_BuffRect_Country");
            Assert.Equal(new[] { "请编辑要分析的范围", "分析失败!" }, RunCounty(f => { }));
        }

        [Fact]
        public void ProvinceAnalyses_HandTheDrawnClassAndTypeToTheDialogThenClear()
        {
            Open();
            // Layers for review: two of ZKC 2019, one of ZKC with no year, one of GH.
            app.OpenDocument(Path.Combine(dir, "review.mapx").Replace('/', '\\'));
            // Each case names a command, the toolbar tool to pick first (empty keeps the command's
            // own tool) and the AnalysisType the dialog must receive.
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
                // The line tool gets the closed triangle; every other case gets the rectangle
                // (10,10)-(60,60).
                if (c.Item2 == "线") { Map.Drag(0, 0, 100, 0); Map.Drag(100, 0, 100, 100); Map.Drag(100, 100, 0, 0); }
                else Map.Drag(10, 10, 60, 60);
                TestHost.Answer(f =>
                {
                    got = f as FormProvinceAnalysis;
                    // The class count is read while the dialog is open, since the drawn classes
                    // are cleared once the command ends, as the next assertions check.
                    if (got != null) count = got.Cls.Count;
                    return got != null && TestHost.Close(f, DialogResult.OK);
                }, () => Toolbar("完成"));
                Assert.Equal(c.Item3, got.Type);
                Assert.Equal(1, count);
                // The ?? chain passes only when all three drawing classes are null.
                Assert.Null(JxEditTool.RegSFCls ?? JxEditTool.LinSFCls ?? JxEditTool.BufferRegSFCls);
                if (c.Item1 == "Cmd_Adjust_Province")
                {
                    // Keys come in the order ZKC then GH; the two ZKC 2019 layers give one year,
                    // the ZKC layer with no year adds none, and GH appears with an empty list.
                    Assert.Equal(new[] { "ZKC", "GH" }, got.SubYears.Keys);
                    Assert.Equal(new[] { "2019" }, got.SubYears["ZKC"]);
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
                // The sheet dialog comes first and receives only the map number; no drawing is
                // needed, so the trigger is the command click itself.
                if (f is FrmMapSheetAnalysis) { ((FrmMapSheetAnalysis)f).MapNo = "J50E001001"; return TestHost.Close(f, DialogResult.OK); }
                got = f as FormProvinceAnalysis;
                if (got == null) return false;
                fields = string.Join(",", got.Cls.Fields.All.Select(x => x.FieldName));
                // Feature 1 is the sheet polygon; its extent, rounded to four places, must run
                // from 114 to 114.25 in x and from 39.8333 to 40 in y.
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
            // Only 裁剪分析1 gets a result file, so the two nodes take the two branches of the popup
            // item.
            File.Copy(Path.Combine(dir, "demo.mapx"), Path.Combine(dir, "History", "裁剪分析", "裁剪分析1", "r.mapx"));
            LndHistoryTree tree = LndFrame.HistoryTree;
            // The history tree must be hosted as the child control of a registered dock window.
            Assert.Contains(app.DockWindows.Values, w => w.ChildHWND == tree);
            // AdjustMenu, which has no caption, adds its item to the popup but stands in no menu.
            Assert.DoesNotContain(app.MainForm.MainMenuStrip.Items.Cast<ToolStripItem>(), i => string.IsNullOrEmpty(i.Text));
            var seen = new List<string>();
            foreach (string node in new[] { "裁剪分析1", "裁剪分析2" })
            {
                // The right-click picks the node that the popup item then acts on.
                tree.ClickNode(tree.FindNode(node), MouseButtons.Right);
                TestHost.Answer(f =>
                {
                    // A viewer is recorded by file name only and anything else by its message
                    // text, which is null for a form without msgbox_text.
                    seen.Add(f is FormViewAnalyResult ? Path.GetFileName(((FormViewAnalyResult)f).FilePath) : Message(f));
                    return TestHost.Close(f, DialogResult.OK);
                }, () => tree.PopupMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == "查看分析结果").PerformClick());
            }
            // The first folder opens r.mapx; the second has no result and gives the message.
            Assert.Equal(new[] { "r.mapx", "该路径下没有分析结果" }, seen);
        }

        /// <summary>Rows of a query on the SQLite database, each as "a|b|c".</summary>
        private static List<string> Rows(string db, string sql)
        {
            // StatPara is given the database path as StrConnectionDes, and DbConnectionDes
            // supplies the connection the query runs on.
            var para = new StatPara { StrConnectionDes = db };
            var rows = new List<string>();
            using (var cmd = para.DbConnectionDes.CreateCommand())
            {
                cmd.CommandText = sql;
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read()) rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r[i]))));
                }
            }
            para.CloseConnections();
            return rows;
        }

        /// <summary>Runs a statistics command, setting its form, and returns the messages shown.</summary>
        private List<string> RunStat<T>(string command, Action<T> options) where T : Form
        {
            var seen = new List<string>();
            TestHost.Answer(f =>
            {
                // The statistics form gets its settings and OK; message boxes are recorded, and
                // any other form is left alone by returning false.
                if (f is T) { options((T)f); return TestHost.Close(f, DialogResult.OK); }
                if (Message(f) == null) return false;
                seen.Add(Message(f));
                return TestHost.Close(f, DialogResult.OK);
            }, () => Click(command));
            return seen;
        }

        [Fact]
        public void Statistics_NoProjectSaysOpenOne()
        {
            // Started without a project, so Open is not used; both commands must answer with the
            // same message and nothing else.
            app = TestHost.Start("admin");
            Assert.Equal(new[] { "当前没有打开工程，请打开" }, RunStat<FormCityStat>("CmdCityStat", f => { }));
            Assert.Equal(new[] { "当前没有打开工程，请打开" }, RunStat<FormCountryStat>("CommandCountryStat", f => { }));
        }

        [Fact]
        public void CityStat_UnitRowsThenStoredStatementGivesCityRows()
        {
            Open();
            string db = Path.Combine(dir, "city.db");
            // Run twice: the second run replaces the city's rows.
            for (int run = 0; run < 2; run++)
            {
                List<string> seen = RunStat<FormCityStat>("CmdCityStat", f =>
                {
                    // Runs while the form is open: it must list ZKC as its only subject before the
                    // test sets year, city and database.
                    Assert.Equal(new[] { "ZKC" }, f.m_strArraySubjectName);
                    f.m_strArrayYear = new[] { "2019" };
                    f.m_strArrayCityCodes = new[] { "420100" };
                    // The apostrophe in the city name must come through intact, as the rows below
                    // show.
                    f.m_strArrayCityNames = new[] { "武汉's" };
                    f.m_shPointLenAcre = 0;
                    f.m_strConnectionDes = db;
                });
                Assert.Equal(new[] { "数据汇总完成" }, seen);
            }
            string q = "SELECT JB, XZQDM, XZQMC, TCMC, TBS, MJ FROM {0} ORDER BY JB";
            // The unit row (JB 3) keeps code 420100 with an empty name, and the city row (JB 4)
            // uses 4201, the code's first four digits, with the name; one row each after two runs
            // shows the second run replaced the first. The same two features give MJ 20000 in _ZP2
            // and 2 in _ZG4.
            Assert.Equal(new[] { "3|420100||地类图斑|2|20000", "4|4201|武汉's|地类图斑|2|20000" }, Rows(db, string.Format(q, "ZKC2019DLTB_ZP2")));
            Assert.Equal(new[] { "3|420100||地类图斑|2|2", "4|4201|武汉's|地类图斑|2|2" }, Rows(db, string.Format(q, "ZKC2019DLTB_ZG4")));
            Assert.Equal(new[] { "3|420100||行政区|1|1000000" }, Rows(db, string.Format(q, "ZKC2019XZQ_ZP2")));
            // The city statistics must create no table with _ZM in its name.
            Assert.Empty(Rows(db, "SELECT name FROM sqlite_master WHERE name LIKE '%_ZM%'"));
        }

        [Fact]
        public void CountryStat_IniPerSubjectLogAndUnitRows()
        {
            Open();
            string db = Path.Combine(dir, "county.db");
            // Log.txt in the config folder starts empty for this block, so the line found below
            // was written by this run.
            using (new ConfigScope().Set("Log.txt", ""))
            {
                List<string> seen = RunStat<FormCountryStat>("CommandCountryStat", f =>
                {
                    f.m_lstRegionCode = new[] { "420102" };
                    f.m_lstRegionName = new[] { "江岸区" };
                    f.m_strYear = "2019";
                    f.m_shPointLenHektare = 0;
                    f.m_strConnectionDes = db;
                });
                Assert.Equal(new[] { "数据汇总完成" }, seen);
                Assert.Contains("县级汇总\t地类图斑,行政区\t", File.ReadAllText(Path.Combine(TestHost.Config, "Log.txt")));
            }
            // ZKC.ini is written into the project folder, one per subject; TrimEnd drops any stray
            // carriage return so the lines compare plainly.
            Assert.Equal("[汇总信息]|PM=2|MU=2|GQ=0|TYPE=Q|EN=DLTB,XZQ|CH=地类图斑面积,行政区面积|XZQDM=420102|XZQMC=江岸区|YEAR=2019",
                string.Join("|", File.ReadAllLines(Path.Combine(dir, "ZKC.ini")).Select(l => l.TrimEnd('\r'))));
            // The county table carries subject, year and class in its name and holds one unit row:
            // two 地类图斑 features with MJ 30.
            Assert.Equal(new[] { "3|420102|地类图斑|2|30" }, Rows(db, "SELECT JB, XZQDM, TCMC, TBS, MJ FROM ZKC2019DLTB_ZM2"));
        }

        [Fact]
        public void FormCommands_OpenTheirFormsWithWhatTheCodePasses()
        {
            Open();
            string doc = Path.Combine(dir, "demo.mapx").Replace('/', '\\');
            // Each expected text is the form's type name, then its Type or Path where it has one;
            // CommandPrintGrade gets the project folder, so for a document "C:\t\demo.mapx" it
            // expects "FormPrintGrade C:\t".
            var expected = new Dictionary<string, string>
            {
                { "CmdImportTbls", "FrmImportTbls" }, { "CmdTstIptTbls", "FrmTstIptTbls" }, { "CmdTstManageTbl", "FormTstManager" },
                { "CmdTstSum", "FormTstSum" }, { "CmdTstUserSet", "FormTstUserSet" }, { "CmdPrintTbls", "FormTstPrintTbls" },
                { "Cmd_Stat_Print", "FormProvincePrint" }, { "CmdUnitStatLY", "FormProvinceStat Unit_Stat_LY" },
                { "Cmd_Sum_Statistics", "FormProvinceStat Sum_Statistics" }, { "CommandYearStat", "FormProvinceStat YearStat" },
                { "CmdResultSubmit", "FrmResultSumbit " + doc }, { "CommandPrintGrade", "FormPrintGrade " + doc.Substring(0, doc.LastIndexOf('\\')) },
            };
            foreach (var e in expected)
            {
                var got = new List<string>();
                Func<Form, bool> record = f =>
                {
                    // Forms with nothing extra leave a trailing space, which Trim removes so the
                    // text is the bare type name.
                    got.Add((f.GetType().Name + " " + (f is FormProvinceStat ? ((FormProvinceStat)f).Type.ToString() : f is FrmResultSumbit ? ((FrmResultSumbit)f).Path
                        : f is FormPrintGrade ? ((FormPrintGrade)f).Path : "")).Trim());
                    return TestHost.Close(f, DialogResult.OK);
                };
                TestHost.Answer(record, () => Click(e.Key));
                // InfoForm windows still open after the click are recorded and closed as well;
                // ToList copies the list first because closing forms changes Application.OpenForms
                // during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is InfoForm).ToList()) record(f);
                // Each command must yield exactly one recorded form, whichever way it appeared.
                Assert.Equal(new[] { e.Value }, got);
            }
        }
    }
}

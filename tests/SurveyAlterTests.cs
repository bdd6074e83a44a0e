/*
 * Tests the survey-alter plug-ins by starting the host with alter.mapx, or with no map, clicking
 * commands by caption, and checking what they show and record. Click answers every dialog a
 * command opens and returns what was shown: a message box's text, or otherwise the form's type
 * name. Progress forms are skipped. Most tests then compare Records, the action names held by
 * GApp.g_alterManageObj, and other global state in GApp. End disposes the host and clears two
 * static events on LndDocOperator, because handlers left there by one test's dock window would
 * otherwise still be attached when the next host starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DC.SurveyAlter;
using DcDesktop;
using Lnd.BaseAlter;
using Lnd.BaseDC;
using Lnd.BaseGisOper;
using Lnd.BaseOneMap;
using Lnd.BaseOper;
using Lnd.JxEdit;
using Lnd.ToolOper;
using Lnd.SurveyAlter;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GISControl;
using MapGIS.PluginEngine;
using Xunit;

namespace DC.Tests
{
    public class SurveyAlterTests
    {
        /// <summary>
        /// The shared test project. The path is given with backslashes.
        /// </summary>
        private static readonly string Mapx = Path.Combine(TestHost.Bin, "data", "surveyalter", "alter.mapx").Replace('/', '\\');

        private static HostApplication Start(bool withMap = true)
        {
            // An empty argument list starts the host with no map, which the no-map tests use to
            // reach their error messages.
            return TestHost.Start("admin", withMap ? new[] { Mapx } : new string[0]);
        }

        /// <summary>Ends the host and drops the view-data handlers its dock window left on the static events.</summary>
        private static void End(HostApplication app)
        {
            TestHost.Dispose(app);
            // Sets each static event's private backing field to null. If a field were renamed,
            // GetField would return null and SetValue would throw, so every test would fail at
            // teardown.
            foreach (string e in new[] { "AfterViewData", "ClearViewData" })
                typeof(LndDocOperator).GetField(e, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>A message box's text (Mono keeps it in msgbox_text), else the form's type name.</summary>
        private static string Seen(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            // Message boxes yield their text and other forms yield their type name. This is why
            // expectations mix messages such as "获取当前地图文档失败" with names such as "FormCheckAlter".
            return text == null ? f.GetType().Name : (string)text.GetValue(f);
        }

        /// <summary>Clicks the command with that caption, answering every dialog; returns what was shown.</summary>
        private static List<string> Click(HostApplication app, string caption, Func<Form, DialogResult> answer = null)
        {
            var seen = new List<string>();
            // Single throws unless exactly one command has this caption, so captions used in the
            // tests must be unique among loaded commands.
            ICommand cmd = app.Commands.Values.Single(c => c.Caption == caption);
            TestHost.Answer(f =>
            {
                // Progress forms are neither recorded nor closed by this handler.
                if (f is FormProgress) return false;
                seen.Add(Seen(f));
                // With no answer function every dialog gets OK. Otherwise the function chooses the
                // result per form, for example Cancel to stop at a confirmation.
                return TestHost.Close(f, answer == null ? DialogResult.OK : answer(f));
            }, () => app.ClickCommand(cmd));
            return seen;
        }

        /// <summary>
        /// Action names of the current alter records, in recording order. Tests compare these names
        /// against command captions.
        /// </summary>
        private static List<string> Records { get { return GApp.g_alterManageObj.Records.Select(r => r.ActName).ToList(); } }

        [Fact]
        public void AlterManageWindow_InitialisedByViewData_ClearedWithIt()
        {
            HostApplication app = Start();
            try
            {
                var dock = (dockWndAlterManage)app.DockWindows["DC.SurveyAlter.dockWndAlterManage"];
                CtrlAlterManage ctrl = dock.GetCtrl();
                Assert.Contains(dock, app.MainForm.ShownDockWindows);
                Assert.IsType<MG_AO_Driver>(GApp.g_driverobj);
                Assert.IsType<MG_AO_OffLineDriver>(GApp.g_offdriverobj);
                Assert.Same(dock.GetAlterManageObj(), GApp.g_alterManageObj);
                Assert.True(ctrl.Initialised);
                Assert.Equal("视图:当前状态", ctrl.ViewText);
                Assert.Equal("地图:变更地图", ctrl.InfoText);
                Click(app, "新增宗地");
                // Each entry in the record list shows its 1-based position, then the action name.
                Assert.Equal(new[] { "1. 新增宗地" }, ctrl.RecordList.Items.Cast<object>().Select(o => o.ToString()));
                // Clearing project view data must reset the control's initialised state, its list
                // and the records together.
                LndDocOperator.ClearViewDataFunction(ViewDataType.PrjData);
                Assert.False(ctrl.Initialised);
                Assert.Empty(ctrl.RecordList.Items);
                Assert.Empty(Records);
            }
            finally { End(app); }
        }

        [Fact]
        public void AlterManageWindow_TownshipModeAndVerificationSettings()
        {
            // A town code in AlterMode.xml, together with the smart-product data state, selects
            // the township driver and the 全部状态 view. Verification adds the 地类图斑_alter layer to the
            // map.
            using (new ConfigScope().Set("Alter/AlterMode.xml", "<AlterMode Towns=\"420102001\" />")
                .Set("Alter/AlterManage.xml", "<AlterManage UseAlterVerify=\"true\" DataState=\"EnumClsSmartProduct\" />"))
            {
                HostApplication app = Start();
                try
                {
                    Assert.IsType<MG_AO_Driver_VillTown>(GApp.g_driverobj);
                    Assert.Equal("全部状态", GApp.g_alterManageObj.CurView);
                    Assert.Contains(app.Document.Maps[0].AllLayers(), l => l.Name == "地类图斑_alter");
                    Click(app, "删除宗地");
                    // Under township mode, each record carries the town code in its note.
                    Assert.Equal("乡镇:420102001", GApp.g_alterManageObj.Records.Single().Note);
                }
                finally { End(app); }
            }
            // The second scope overrides only AlterManage.xml. With the normal data state the
            // ordinary driver and the 当前状态 view are used, while verification still adds the _alter
            // layer.
            using (new ConfigScope().Set("Alter/AlterManage.xml", "<AlterManage UseAlterVerify=\"true\" DataState=\"EnumClsNormal\" />"))
            {
                HostApplication app = Start();
                try
                {
                    Assert.IsType<MG_AO_Driver>(GApp.g_driverobj);
                    Assert.Equal("当前状态", GApp.g_alterManageObj.CurView);
                    Assert.Contains(app.Document.Maps[0].AllLayers(), l => l.Name == "地类图斑_alter");
                }
                finally { End(app); }
            }
        }

        [Fact]
        public void DriverCommands_EachRecordsItsOwnAction()
        {
            HostApplication app = Start();
            try
            {
                // The action list comes from the config folder's AlterOper.xml. The fixed count of
                // 76 makes an added or dropped action fail the test.
                var acts = XElement.Load(Path.Combine(TestHost.Config, "Alter", "AlterOper.xml")).Elements("Act").ToList();
                Assert.Equal(76, acts.Count);
                foreach (XElement act in acts)
                {
                    string name = (string)act.Attribute("Cmd");
                    // The command must match both by Name and by class name, ignoring case. Single
                    // throws when an action has no such command or has more than one.
                    ICommand cmd = app.Commands.Values.Single(c => c.Name == name && c.GetType().Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                    // Introduction dialogs are closed with OK and every other dialog gets Yes, so
                    // commands that ask for confirmation run through to the end.
                    Click(app, cmd.Caption, f => f is Lnd.MGBaseSurvey.FrmFunIntroduce ? DialogResult.OK : DialogResult.Yes);
                    // Each command must append a record whose name equals its caption.
                    Assert.Equal(cmd.Caption, Records.Last());
                }
                // One record per action in total, so no command records twice.
                Assert.Equal(acts.Count, Records.Count);
            }
            finally { End(app); }
        }

        [Fact]
        public void ConfirmFirstCommands_CancelRunsNothing()
        {
            HostApplication app = Start();
            try
            {
                foreach (string caption in new[] { "合并相邻且属性相同的地类图斑", "利用更新村级调查区", "利用更新行政区" })
                {
                    // Cancelling the introduction form must show nothing further and leave no
                    // record.
                    Assert.Equal(new[] { "FrmFunIntroduce" }, Click(app, caption, f => DialogResult.Cancel));
                    Assert.Empty(Records);
                }
                Click(app, "更新0601地类", f => DialogResult.Yes);
                Assert.True(GApp.bIsAutoUpdate);
                // Answering No turns automatic update off. Single proves that only the one
                // question was shown, and the action is still recorded, as the records line below
                // shows.
                Assert.StartsWith("是否将城镇村属性码标注201A/202A/203A", Click(app, "更新0601地类", f => DialogResult.No).Single());
                Assert.False(GApp.bIsAutoUpdate);
                Assert.Equal(new[] { "更新0601地类", "更新0601地类" }, Records);
            }
            finally { End(app); }
        }

        [Fact]
        public void OtherFeatures_ComboboxLayerAndCaptionGiveTheAction()
        {
            HostApplication app = Start();
            try
            {
                const string key = "DC.SurveyAlter.EditComboboxAlterLayer";
                // Expected layer values in list order: index 0 is 重要项目用地 and index 2 is 推土区, which
                // the SelectedIndex below chooses.
                Assert.Equal(new object[] { "重要项目用地", "拆除未尽区", "推土区", "光伏板区", "无居民海岛" }, app.Comboboxes[key].Items.Select(i => i.value));
                ToolStripComboBox combo = app.MainForm.FindCombobox(key);
                Assert.Equal("重要项目用地", ((ComboBoxItem)combo.SelectedItem).value);
                combo.SelectedIndex = 2;
                Assert.Equal("推土区", app.Comboboxes[key].Value);
                // The generic captions show no dialog and record an action name built from the
                // caption and the selected layer, for example 分割 with 推土区 gives 分割推土区.
                foreach (string caption in new[] { "新增", "属性修改", "删除", "分割", "合并" }) Assert.Empty(Click(app, caption));
                Assert.Equal(new[] { "新增推土区", "推土区属性修改", "删除推土区", "分割推土区", "合并推土区" }, Records);
                // The replacement AlterOper.xml lists only 新增 for 推土区. Clicking 分割 then finds no
                // action name, shows a message, and the count stays at 5.
                using (new ConfigScope().Set("Alter/AlterOper.xml", "<AlterOper><Other Layer=\"推土区\"><Act Name=\"新增推土区\" Caption=\"新增\" /></Other></AlterOper>"))
                {
                    Assert.Equal(new[] { "未找到当前变更类型的动作名称!" }, Click(app, "分割"));
                }
                Assert.Equal(5, Records.Count);
            }
            finally { End(app); }
        }

        [Fact]
        public void WithoutMap_CommandsSayNoMapOrProject()
        {
            HostApplication app = Start(false);
            try
            {
                // Without a map, both general and layer-specific commands stop at the document
                // check, and attribute maintenance stops at the project check. None of them
                // records anything.
                Assert.Equal(new[] { "获取当前地图文档失败" }, Click(app, "新增通用图层"));
                Assert.Equal(new[] { "获取当前地图文档失败" }, Click(app, "新增"));
                Assert.Equal(new[] { "自动创建或打开项目失败,请先打开一个变更项目" }, Click(app, "变更后地类图斑属性维护"));
                Assert.Empty(Records);
            }
            finally { End(app); }
        }

        [Fact]
        public void ViewSwitches_ShowTheCurrentView()
        {
            HostApplication app = Start();
            try
            {
                // Maps each view command's caption to the view text expected afterwards.
                // 变更视图_任意动作时点视图 leads to the 当前状态（增量部分） text.
                var views = new Dictionary<string, string>
                {
                    { "原始状态", "原始状态" }, { "当前状态（增量部分）", "当前状态（增量部分）" }, { "原始状态（增量部分）", "原始状态（增量部分）" },
                    { "变更视图_任意动作时点视图", "当前状态（增量部分）" }, { "当前状态", "当前状态" },
                };
                foreach (var v in views)
                {
                    Click(app, v.Key);
                    Assert.Equal("视图:" + v.Value, GApp.g_ctrlAlter.ViewText);
                }
            }
            finally { End(app); }
        }

        [Fact]
        public void BatchChanges_RecordTheirCaptions()
        {
            HostApplication app = Start();
            try
            {
                foreach (string caption in new[] { "地类图斑批量变更", "土地整治项目变更", "地类图斑批量修改" }) Click(app, caption);
                // A record's text is its position and action name. When the caption differs from
                // the action name, the caption follows in parentheses, as it does for 土地整治项目变更.
                Assert.Equal(new[] { "1. 地类图斑批量变更", "2. 地类图斑批量变更 (土地整治项目变更)", "3. 地类图斑批量修改" },
                    GApp.g_alterManageObj.Records.Select(r => r.ToString()));
            }
            finally { End(app); }
        }

        [Fact]
        public void ExecuteActByName_RunsOnlyAKnownTypedAction()
        {
            HostApplication app = Start();
            try
            {
                // Types the name into the input form and confirms it. Any other form reaching this
                // answer would fail the cast, so an unknown name must end without a further
                // dialog.
                Func<string, Func<Form, DialogResult>> type = name => f => { ((FormInputActName)f).Input.Text = name; return DialogResult.OK; };
                Click(app, "根据名称执行变更动作", type("删除宗地"));
                Click(app, "根据名称执行变更动作", type("没有的动作"));
                Click(app, "根据名称执行变更动作", f => DialogResult.Cancel);
                // Only the known action is recorded. The unknown name and the cancelled input both
                // run nothing.
                Assert.Equal(new[] { "删除宗地" }, Records);
            }
            finally { End(app); }
        }

        [Fact]
        public void ConsistencyCheck_IncrementMerge_AttributeMaintenance()
        {
            HostApplication app = Start();
            try
            {
                // The check reports one 地类图斑 with no land-class code in the test data.
                Assert.Equal(new[] { "变更一致性检查完毕,1个地类图斑无地类编码" }, Click(app, "变更一致性检查"));
                Click(app, "新增宗地");
                Click(app, "删除宗地");
                // Cancelling the merge leaves both records in place.
                Click(app, "增量合并", f => DialogResult.Cancel);
                Assert.Equal(2, Records.Count);
                Click(app, "增量合并");
                Assert.Empty(Records);
                // Confirming the merge empties the records and counts the two merged ones.
                Assert.Equal(2, GApp.g_alterManageObj.MergedCount);
                int rows = 0;
                Click(app, "变更后地类图斑属性维护", f => { rows = ((RecordGridForm)f).Tables.Single().Rows.Count; return DialogResult.OK; });
                // The attribute-maintenance grid shows 3 rows of 地类图斑 after the merge.
                Assert.Equal(3, rows);
                Assert.Equal("变更地图", GApp.g_alterManageObj.m_openPrjObj.Name);
            }
            finally { End(app); }
        }
    
        /// <summary>
        /// Empties a layer of the current map so that a command reaches its empty-layer branch.
        /// </summary>
        private static void DeleteAll(string layer)
        {
            SFeatureCls cls = BaseGlobalOper.lndMapCurGetSfcls(layer);
            cls.Data.Features.Clear();
        }

        [Fact]
        public void LayerChecks_MissingOrEmpty_NoStops_ResultOrNothingChanged()
        {
            HostApplication app = Start();
            try
            {
                // 重要项目用地 and 光伏板区 are missing or empty in the test project, so their checks stop
                // at a message and never ask the start question.
                Assert.Equal(new[] { "重要项目用地图层不存在或者为空!" }, Click(app, "重要项目用地变更检查"));
                Assert.Equal(new[] { "光伏板区图层不存在或者为空!" }, Click(app, "光伏板区变更检查"));
                // Answering No to the start question ends the check without a result form.
                Assert.Equal(new[] { "是否开始对推土区图层进行检查？" }, Click(app, "推土区变更检查", f => DialogResult.No));
                Assert.Equal(new[] { "是否开始对临时用地图层进行检查？", "检查完毕,当前临时用地图层内不存在发生变更的地类图斑" },
                    Click(app, "临时用地变更检查", f => DialogResult.Yes));
                DataTable rows = null;
                Assert.Equal(new[] { "是否开始对推土区图层进行检查？", "Form_OtherAltCheck" }, Click(app, "推土区变更检查", f =>
                {
                    if (f is Form_OtherAltCheck) rows = (DataTable)((Form_OtherAltCheck)f).Grid.DataSource;
                    return DialogResult.Yes;
                }));
                // The 推土区 check finds one changed 地类图斑, with ID 2 stored as a long.
                Assert.Equal(2L, rows.Rows.Cast<DataRow>().Single()["地类图斑ID"]);
                // After the check finishes, the ThreadState environment variable must read
                // "normal".
                Assert.Equal("normal", Environment.GetEnvironmentVariable("ThreadState"));
            }
            finally { End(app); }
        }

        [Fact]
        public void AfterAlterCheck_ResultWindowHiddenAtLoad_FormOnlyWithDltb()
        {
            const string key = "DC.SurveyAlter.DockWndCheckResultAfterAlter";
            string exe = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            // Type 1 for both the exe and the result window makes a normal start without a map
            // leave that window hidden.
            using (new ConfigScope().Set("Right/RightFunctions.xml", "<RightFunctions><Function 插件名称=\"" + exe + "\" 类型=\"1\" /><Function 插件名称=\"" + key + "\" 类型=\"1\" /></RightFunctions>"))
            {
                HostApplication normal = TestHost.Start("admin");
                try
                {
                    Assert.False(normal.IsPluginVisible(key));
                    Assert.DoesNotContain(normal.DockWindows[key], normal.MainForm.ShownDockWindows);
                }
                finally { End(normal); }
            }
            HostApplication app = Start();
            try
            {
                int rows = 0;
                // With 地类图斑 present, the check opens its form with 2 result rows. Once the layer
                // is emptied it shows only a message.
                Assert.Equal(new[] { "FormCheckAlter" }, Click(app, "变更后范围检查", f => { rows = ((FormCheckAlter)f).Tables.Single().Rows.Count; return DialogResult.OK; }));
                Assert.Equal(2, rows);
                DeleteAll("地类图斑");
                Assert.Equal(new[] { "地类图斑图层为空" }, Click(app, "变更后范围检查"));
            }
            finally { End(app); }
        }

        [Fact]
        public void EditAlterMode_SavesOnlyTownshipCodes()
        {
            // Starts with no towns, so the saved code seen below can only come from the dialog.
            using (new ConfigScope().Set("Alter/AlterMode.xml", "<AlterMode Towns=\"\" />"))
            {
                HostApplication app = Start();
                try
                {
                    var listed = new List<string>();
                    // The selection dialog holds a CheckedListBox in which item i is checked
                    // before OK. Message boxes have no list and are simply closed with OK.
                    Func<int, Func<Form, DialogResult>> pick = i => f =>
                    {
                        CheckedListBox list = f.Controls.OfType<CheckedListBox>().FirstOrDefault();
                        if (list == null) return DialogResult.OK;
                        listed = list.Items.Cast<object>().Select(o => o.ToString()).ToList();
                        list.SetItemChecked(i, true);
                        return DialogResult.OK;
                    };
                    // Item 1 is a village code, so saving is refused with a warning about choosing
                    // township level only.
                    Assert.Equal(new[] { "PlainDialog", "该设置仅针对乡镇,请勿选择其他级别的行政区" }, Click(app, "变更乡镇设置", pick(1)));
                    Assert.Equal(new[] { "420102001 一镇", "420102001001 一村" }, listed);
                    Assert.Equal(new[] { "PlainDialog" }, Click(app, "变更乡镇设置", f => DialogResult.Cancel));
                    // The cancelled dialog and the refused village both leave the towns empty.
                    Assert.Equal("", AlterModeCfg.GetTowns());
                    // Item 0 is the township, which is saved and switches the alter mode to
                    // VillTown.
                    Assert.Equal(new[] { "PlainDialog", "保存成功,可变更乡镇为:420102001" }, Click(app, "变更乡镇设置", pick(0)));
                    Assert.Equal(EnumAlterMode.VillTown, AlterModeCfg.GetAlterMode());
                    DeleteAll("行政区");
                    Assert.Equal(new[] { "行政区图层为空!" }, Click(app, "变更乡镇设置"));
                }
                finally { End(app); }
            }
        }

        [Fact]
        public void ZdAndQlrLink_RectanglePicksZd_ReadOnlyOrEditable()
        {
            HostApplication app = Start();
            try
            {
                MapControl map = app.MapView.MapControl;
                List<DataTable> tables = null;
                bool editable = true;
                Func<Form, bool> read = f =>
                {
                    var form = (AttForm_ZD)f;
                    tables = form.Tables.ToList();
                    editable = form.Editable;
                    // Only the editable form changes the owner name, so the read-only pass leaves
                    // 张三 in place for the check below.
                    if (editable) tables[1].Rows[0]["QLRMC"] = "王五";
                    return TestHost.Close(f, DialogResult.OK);
                };
                Assert.Empty(Click(app, "宗地及权利人扩展表关联(查询)"));
                // The query command installs a rectangle-select tool, and the drag from 190,190 to
                // 210,210 then picks the one zd under it.
                Assert.IsType<SelectDataEx>(map.BasTool);
                TestHost.Answer(read, () => map.Drag(190, 190, 210, 210));
                Assert.False(editable);
                Assert.Equal("1001", tables[0].Rows.Cast<DataRow>().Single()["标识码"]);
                Assert.Equal("张三", tables[1].Rows.Cast<DataRow>().Single()["QLRMC"]);
                Click(app, "宗地及权利人扩展表关联(编辑)");
                TestHost.Answer(read, () => map.Drag(190, 190, 210, 210));
                Assert.True(editable);
                // The edit made in the form is written back to record 1 of 权利人扩展表.
                Assert.Equal("王五", BaseGlobalOper.lndMapCurGetObjcls("权利人扩展表").GetAtt(1).GetFldToStr("QLRMC"));
                // With the document's tables removed, the edit command stops at the missing-layer
                // message.
                app.Document.Tables.Clear();
                Assert.Equal(new[] { "没有打开权利人扩展图层" }, Click(app, "宗地及权利人扩展表关联(编辑)"));
            }
            finally { End(app); }
            app = Start(false);
            try { Assert.Equal(new[] { "没有打开宗地图层" }, Click(app, "宗地及权利人扩展表关联(查询)")); }
            finally { End(app); }
        }

        [Fact]
        public void EditAtt_ShowsEveryQlrRecordEditable()
        {
            HostApplication app = Start();
            try
            {
                AttForm_QLR form = null;
                Click(app, "编辑属性测试", f => { form = (AttForm_QLR)f; return DialogResult.Cancel; });
                // Both owner records appear in order, and the form is editable even though it was
                // cancelled.
                Assert.Equal(new[] { "张三", "李四" }, form.Tables.Single().Rows.Cast<DataRow>().Select(r => r["QLRMC"]));
                Assert.True(form.Editable);
            }
            finally { End(app); }
        }

        [Fact]
        public void RangeAnalyses_OnlyWhenTheyCanLoad()
        {
            HostApplication app = Start(false);
            try { Assert.Equal(new[] { "当前地图中没有地类图斑图层" }, Click(app, "缓冲区分析")); }
            finally { End(app); }
            app = Start();
            try
            {
                string result = null;
                // Sets the analysis extent to 150 in X and Y with a buffer of 100, runs it, and
                // joins the first three columns of each result row as "a:b:c", separated by ";".
                Func<Form, DialogResult> analyse = f =>
                {
                    var form = (FormImportAnalysis)f;
                    form.Input.XMax = form.Input.YMax = 150;
                    form.Input.Buffer = 100;
                    form.Analyse();
                    result = string.Join(";", form.Result.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1] + ":" + r[2]));
                    return DialogResult.OK;
                };
                Assert.Equal(new[] { "FormImportAnalysis" }, Click(app, "导入范围分析", analyse));
                // The import-range analysis yields one row for class 011. The buffer analysis adds
                // a 031 row.
                Assert.Equal("011:1:10000", result);
                Click(app, "缓冲区分析", analyse);
                Assert.Equal("011:1:10000;031:1:10000", result);
            }
            finally { End(app); }
        }

        [Fact]
        public void DataCheckForBg_IniValuesReachTheForm()
        {
            // The values in IniTmp.ini must reach the check form's BGFW and BGTC fields.
            using (new ConfigScope().Set("IniTmp.ini", "[CheckInfo]\nBGFW=推土区\nBGTC=地类图斑\n"))
            {
                HostApplication app = Start();
                try
                {
                    string values = null, result = null;
                    Click(app, "变更范围检查", f =>
                    {
                        var form = (FormDataCheckForBg)f;
                        values = form.Values.BGFW + "," + form.Values.BGTC;
                        form.Check();
                        result = form.ResultText;
                        return DialogResult.OK;
                    });
                    Assert.Equal("推土区,地类图斑", values);
                    // Features 1 and 3 lie outside the change range.
                    Assert.Equal("检查完毕,变更范围外的要素:1,3", result);
                }
                finally { End(app); }
            }
        }

        /// <summary>
        /// Minimal layout view that holds its own LayoutControl, so a test can make a layout the
        /// active contents view.
        /// </summary>
        private class LayoutView : ILayoutContentsView
        {
            public LayoutView() { LayoutControl = new LayoutControl(); }
            public LayoutControl LayoutControl { get; private set; }
            public string Caption { get { return "版面视图"; } }
            public bool OnClose() { return true; }
        }

        [Fact]
        public void ClearState_ResetsTheActiveView_EnabledOnlyWithOne()
        {
            HostApplication app = Start();
            try
            {
                ICommand cmd = app.Commands["RALNEZO.SurveyAlter.CmdClearState"];
                MapControl map = app.MapView.MapControl;
                // Builds up state for the command to clear: a selection of feature 1 on the first
                // layer, a tool, a sketch, a hidden context menu and a copy marker in AppDomain
                // data.
                map.ActiveMap.GetSelectSet().Append(new SelectSetItem { Layer = map.ActiveMap[0], IDList = new List<long> { 1 } });
                map.SetBasTool(new IATool());
                map.SketchList.Add("草图");
                map.ShowContextMenu = false;
                AppDomain.CurrentDomain.SetData("AtomCopyDataEditOper", "复制");
                Click(app, "清空状态");
                Assert.Empty(map.ActiveMap.GetSelectSet().Get());
                Assert.Null(map.BasTool);
                Assert.Empty(map.SketchList);
                Assert.True(map.ShowContextMenu);
                Assert.Null(AppDomain.CurrentDomain.GetData("AtomCopyDataEditOper"));
                var layout = new LayoutView();
                layout.LayoutControl.SetBasTool(new IATool());
                // With a layout active, the command is enabled and resets the layout's tool and
                // menu instead of the map's.
                app.ActiveContentsView = layout;
                Assert.True(app.IsPluginEnabled(cmd));
                Click(app, "清空状态");
                Assert.Null(layout.LayoutControl.BasTool);
                Assert.True(layout.LayoutControl.ShowContextMenu);
                app.ActiveContentsView = null;
                // With no active contents view the command is disabled.
                Assert.False(app.IsPluginEnabled(cmd));
            }
            finally { End(app); }
        }

        [Fact]
        public void RecordAlterHis_CirclePicksStates_OtherToolOrCommandEndsIt()
        {
            HostApplication app = Start();
            try
            {
                MapControl map = app.MapView.MapControl;
                // Entering the history tool switches the view to 全部状态 until a state is picked or
                // the tool ends.
                Click(app, "恢复变更历史");
                Assert.Equal("全部状态", GApp.g_alterManageObj.CurView);
                // A 5-unit drag at 250,250 finds state 5 in the modeless history form, which is
                // found through OpenForms because it is not answered as a dialog. Picking the
                // state returns the view to 当前状态.
                map.Drag(250, 250, 255, 250);
                FormRecordAlterHis his = Application.OpenForms.OfType<FormRecordAlterHis>().Single();
                Assert.Equal(new object[] { 5L }, his.States.Items.Cast<object>());
                Assert.Equal("当前状态", GApp.g_alterManageObj.CurView);
                Click(app, "原始状态");
                // Running another command disposes the history form.
                Assert.True(his.IsDisposed);
                Click(app, "恢复变更历史");
                // Setting another tool also ends the history mode and restores 当前状态.
                map.SetBasTool(new IATool());
                Assert.Equal("当前状态", GApp.g_alterManageObj.CurView);
                Click(app, "恢复变更历史");
                var seen = new List<string>();
                // The drag at 50,50 runs under an Answer handler because finding no history there
                // shows a message box.
                TestHost.Answer(f => { seen.Add(Seen(f)); return TestHost.Close(f, DialogResult.OK); }, () => map.Drag(50, 50, 52, 50));
                Assert.Equal(new[] { "此处未查询到变更历史!" }, seen);
            }
            finally { End(app); }
        }
    }
}

/*
 * Drives the whole desktop host from xUnit to check how it starts. The tests cover a normal start
 * under a rights table, a command-line tool argument that opens one tool and then ends, opening a
 * .mapx project, the layer context menu and the Help dialogs. Each test starts a HostApplication
 * through TestHost, answers every form the host shows through a TestHost.Answer handler, and then
 * checks the visible state. Settings come from a ConfigScope that wraps the host's whole life, and
 * each host is disposed in a finally block so that one test's windows cannot leak into the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DC.AppLoadInfo;
using DcDesktop;
using Lnd.BaseDC;
using Lnd.BaseOper;
using Lnd.Subject;
using MapGIS.GeoMap;
using MapGIS.WorkSpaceEngine;
using Xunit;

namespace DC.Tests
{
    public class AppLoadInfoTests
    {
        /// <summary>
        /// Plug-in name of the workspace window. Rights() lists it next to the runner's exe, and
        /// the first test expects its visibility to follow the settings.
        /// </summary>
        private const string DwWorkSpace = "MapGIS.WorkSpace.Plugin.DwWorkSpace";

        /// <summary>Rights table giving the test runner's exe the type that governs the workspace window.</summary>
        private static ConfigScope Rights(string achievement)
        {
            // The runner's own exe name is listed as a plug-in name, so the rights table also
            // covers the host process that the tests run in.
            string exe = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            return new ConfigScope()
                .Set(@"Right/RightFunctions.xml", "<RightFunctions><Function 插件名称=\"" + exe + "\" 类型=\"7\" /><Function 插件名称=\"" + DwWorkSpace + "\" 类型=\"7\" /></RightFunctions>")
                .Set("SysSet.ini", "[登录]\nShowLoginForm=true\nLoginFormType=1\n[三调管理]\n成果目录=" + achievement + "\n");
        }

        [Fact]
        public void NormalStart_AdminKeepsGovernedWindows_UserLosesUnlisted()
        {
            // Each host is disposed inside its using block, so the host runs its whole life under
            // one rights table before the next table is set.
            using (Rights("true"))
            {
                HostApplication admin = TestHost.Start("admin");
                try
                {
                    Assert.True(admin.IsPluginVisible(DwWorkSpace));
                    // The plug-in's visibility flag is not enough on its own, so the test also
                    // checks that the workspace dock window was really shown.
                    Assert.Contains(admin.WorkSpaceWindow, admin.MainForm.ShownDockWindows);
                    Assert.False(admin.IsPluginVisible("DC.LndMap.cmdUploadPlugin"));
                    Assert.True(admin.IsPluginVisible("DC.SurveyManager.CmdInitAndUpload"));
                }
                finally { TestHost.Dispose(admin); }
            }
            using (Rights("false"))
            {
                HostApplication user = TestHost.Start("user");
                try
                {
                    Assert.False(user.IsPluginVisible(DwWorkSpace));
                    // For a user under the "false" settings, the upload commands swap compared
                    // with admin: CmdInitAndUpload is hidden and cmdUploadPlugin is shown.
                    Assert.DoesNotContain(user.WorkSpaceWindow, user.MainForm.ShownDockWindows);
                    Assert.False(user.IsPluginVisible("DC.SurveyManager.CmdInitAndUpload"));
                    Assert.True(user.IsPluginVisible("DC.LndMap.cmdUploadPlugin"));
                }
                finally { TestHost.Dispose(user); }
            }
        }

        [Fact]
        public void ToolArgument_OpensTheToolThenEnds()
        {
            var opened = new List<string>();
            // The start's login form is answered by TestHost.Login and is not recorded when that
            // call returns true. Every other form has its type name recorded and is closed with
            // OK, so opened ends up listing exactly the tool windows.
            Func<Form, bool> record = f =>
            {
                if (TestHost.Login(f, "admin")) return true;
                opened.Add(f.GetType().Name);
                return TestHost.Close(f, DialogResult.OK);
            };
            // Maps each command-line argument to the forms it must open. An unknown argument such
            // as NoSuchTool must open nothing at all.
            var tools = new Dictionary<string, string[]>
            {
                { "DcInit", new[] { "FormOneKeyInit" } }, { "GisDataTool", new[] { "FormSelectGuide" } },
                { "DcFrameIndexCreater", new[] { "FormCreateFrameIndex" } }, { "DataConvert", new[] { "DataConvertProfession" } },
                { "ChkDFTool", new[] { "FormChKDFTool" } }, { "HdfImgCvtTool", new[] { "FormTileImgCvtTool" } },
                { "DcService", new[] { "FormDcService" } }, { "DcDataBacAndRed", new[] { "FormDataBacAndRed" } },
                { "DcDataUpLoad", new[] { "DataUpLoadForm" } }, { "DCMountAccessory", new[] { "FormMountAccessory" } },
                { "DcLogManage", new[] { "FormLogManage" } }, { "NoSuchTool", new string[0] },
            };
            foreach (var tool in tools)
            {
                // The list is cleared for every tool, so each expectation compares only the forms
                // opened by that tool's own start.
                opened.Clear();
                var app = new HostApplication(new[] { tool.Key });
                // Starts as true, so a Start call that never runs leaves the assertion failing.
                // Start returns false when the host ends after the tool instead of opening the
                // main window.
                bool started = true;
                TestHost.Answer(record, () => started = app.Start());
                Assert.False(started);
                // The comparison is exact and in order, so an extra dialog or a second copy of the
                // tool form fails the test.
                Assert.Equal(tool.Value, opened.ToArray());
            }
        }

        [Fact]
        public void ToolBehindLogin_NotOpenedWhenLoginCancelled()
        {
            var opened = new List<string>();
            var app = new HostApplication(new[] { "DcLogManage" });
            int logins = 0;
            // logins++ == 0 matches only the first login form. The post-increment raises the count
            // to 1, so any later login falls through, is recorded and is cancelled.
            TestHost.Answer(f =>
            {
                // The start's login succeeds; the tool's own login is cancelled.
                if (f.GetType().Name == "FormDcLogin" && logins++ == 0) return TestHost.Login(f, "admin");
                opened.Add(f.GetType().Name);
                return TestHost.Close(f, DialogResult.Cancel);
            }, () => Assert.False(app.Start()));
            // Only the cancelled second login is recorded, which shows that FormLogManage was
            // never reached.
            Assert.Equal(new[] { "FormDcLogin" }, opened.ToArray());
            Assert.DoesNotContain("FormLogManage", opened);
        }

        [Fact]
        public void MapxArgument_OpensProjectAndSetsSubject()
        {
            // A fresh temporary folder holds a copy of the demo data, so the History folder that
            // opening the project creates never lands in the shared data directory.
            string dir = Path.Combine(Path.GetTempPath(), "dc-mapx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Path.Combine(TestHost.Bin, "data", "demo"))) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            // The project path is passed with backslashes. The assertions below convert
            // backslashes back to forward slashes so they can compare against dir.
            string mapx = Path.Combine(dir, "demo.mapx").Replace('/', '\\');
            HostApplication app = TestHost.Start("admin", mapx);
            try
            {
                Assert.True(Directory.Exists(Path.Combine(dir, "History")));
                Assert.Equal(dir, ThisOper.CurConnectionStr.Replace('\\', '/'));
                Assert.Equal(dir + "/History", LndFrame.HistoryTree.UserDir.Replace('\\', '/'));
                // A count of exactly 1 means opening the project refreshed the region tool once
                // and not on every step.
                Assert.Equal(1, LndFrame.LndRegionTool.RefreshCount);
                Assert.Equal("2019年度变更", LndSysSubject.GetCurZtmc());
                Assert.Equal("地图1", app.Document.Maps[0].Name);
                Assert.NotNull(app.WorkSpaceTree.FindNode("地类图斑"));
            }
            finally { TestHost.Dispose(app); Directory.Delete(dir, true); }
        }

        [Fact]
        public void RightClickVectorLayer_FiltersMenuByConfig()
        {
            string mapx = Path.Combine(TestHost.Bin, "data", "demo", "demo.mapx").Replace('/', '\\');
            HostApplication app = TestHost.Start("admin", mapx);
            try
            {
                var tree = app.WorkSpaceTree;
                // Searches the top-level items of the last context menu and their direct
                // sub-items, one level deep only. First throws when a caption is missing, so a
                // renamed item fails the test rather than passing as unavailable.
                Func<string, ToolStripMenuItem> item = caption => tree.LastMenu.Items.OfType<ToolStripMenuItem>()
                    .SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())).First(i => i.Text == caption);
                tree.ClickNode(tree.FindNode("地类图斑"), MouseButtons.Right);
                // Available is false for items the menu configuration filters out for this layer,
                // and the same caption can change between layers, as 边线填充显示 does for 界址线.
                Assert.False(item("要素统计").Available);
                Assert.False(item("导出为Excel").Available);
                Assert.True(item("导出(E)").Available);
                Assert.True(item("边线填充显示").Available);
                tree.ClickNode(tree.FindNode("界址线"), MouseButtons.Right);
                Assert.False(item("边线填充显示").Available);
                Assert.True(item("属性表(A)").Available);
            }
            finally { TestHost.Dispose(app); }
        }

        [Fact]
        public void HelpMenu_OpensBothAboutDialogs_SystemShowsTheUpdateVersionFile()
        {
            HostApplication app = TestHost.Start("admin");
            string version = Path.Combine(TestHost.Bin, "version.xml");
            try
            {
                var texts = new List<string>();
                bool updateShown = true;
                // Collects the form title and the text of its top-level controls only. updateShown
                // comes from labelControlSurveyUdt, searched at any depth; when that label is
                // absent the value is false. The form is then closed with OK.
                Func<Form, bool> read = f =>
                {
                    texts.Add(f.Text);
                    texts.AddRange(f.Controls.Cast<Control>().Select(c => c.Text));
                    Control update = f.Controls.Find("labelControlSurveyUdt", true).FirstOrDefault();
                    updateShown = update != null && update.Visible;
                    return TestHost.Close(f, DialogResult.OK);
                };
                // Builds the action that opens the 帮助 menu and clicks the item with that caption.
                // Single throws if either caption is missing or appears twice.
                Func<string, Action> help = item => () => app.MainForm.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                    .Single(i => i.Text == "帮助").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
                TestHost.Answer(read, help("关于"));
                Assert.Contains("关于国土调查数据管理系统", texts);
                Assert.Contains("版权所有 (C) 国土调查", texts);
                // Only checks that some text contains the version number, because the exact
                // wording around it is not fixed.
                Assert.Contains(texts, t => t.Contains("10.5.0.0"));
                texts.Clear();
                TestHost.Answer(read, help("关于系统"));
                Assert.Contains("关于 国土调查数据管理系统", texts);
                // With no version file present, the update label must stay hidden.
                Assert.Contains("系统版本:3.0.0", texts);
                Assert.False(updateShown);
                // A version file written beside the plug-ins: 关于系统 reads it and removes the plain copy.
                Assert.True(VersionInfo.WriteXML(new VersionInfo { strCurVersion = "3.1.2" }, version.Replace('/', '\\')));
                // The written file does not contain the literal version text, so the 3.1.2 shown
                // below must have come through the dialog reading the file and not from a plain
                // text copy.
                Assert.DoesNotContain("3.1.2", File.ReadAllText(version));
                texts.Clear();
                TestHost.Answer(read, help("关于系统"));
                Assert.Contains("更新版本:3.1.2", texts);
                Assert.True(updateShown);
                Assert.False(File.Exists(Path.Combine(TestHost.Bin, "secret.xml")));
            }
            finally
            {
                // The version file is removed before the host is disposed, so later tests start
                // with no update version.
                File.Delete(version);
                TestHost.Dispose(app);
            }
        }
    }
}

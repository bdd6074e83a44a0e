/*
 * Runs at host startup as the connection plugin: OnConnection shows the login dialog when
 * configured, then takes one of two paths. With a command-line argument it either opens one
 * standalone tool form, found by type name in an assembly beside this one, and sets
 * CloseApplication, or, for a .mapx argument, starts the normal frame for that project. Without
 * arguments it loads the user's rights into m_bAdminUser, m_listFun and m_listAllFun. It then
 * registers the plugin-loaded progress handler and an application-loaded handler, which applies
 * those rights, hides one of two upload commands and hooks the workspace tree so right-clicks on
 * vector layers filter the layer menu through MenuItenConfig.
 */
namespace DC.AppLoadInfo
{
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Lnd.BaseDC;
    using Lnd.BaseOper;
    using Lnd.BaseRightManage;
    using Lnd.DcMainUI;
    using Lnd.Login;
    using Lnd.Subject;
    using Lnd.SurveyManager;
    using MapGIS.Desktop.UI.Controls;
    using MapGIS.GeoMap;
    using MapGIS.GeoObjects;
    using MapGIS.PluginEngine;
    using MapGIS.WorkSpaceEngine;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    public class AppLoadInfo : IConnect
    {
        /// <summary>
        /// Set true in OnConnection for super or admin users; when true, or when no login form is
        /// used, HideFunction shows every managed plugin instead of filtering.
        /// </summary>
        private bool m_bAdminUser;
        /// <summary>
        /// Plugin names that share the rights-table type of this executable; HideFunction only ever
        /// touches plugins in this list, so an empty list means no plugin is shown or hidden.
        /// </summary>
        private List<string> m_listAllFun;
        /// <summary>
        /// Plugin names the current non-admin user may use; a managed plugin missing from this list
        /// is hidden and its window destroyed.
        /// </summary>
        private List<string> m_listFun;
        /// <summary>
        /// Progress window shown while plugins load; created only when the startup image file
        /// exists, so every use checks it for null, and the loaded handlers close it and clear the
        /// field.
        /// </summary>
        private FormLoadInfo _FormLoadInfo;
        /// <summary>
        /// The host, assigned in OnConnection; the loaded and click handlers use it without a null
        /// check, so they rely on OnConnection having run first.
        /// </summary>
        private IApplication m_app;
        /// <summary>
        /// Lookup of per-caption visibility for the vector layer context menu, used by
        /// SetMenuItemVisible.
        /// </summary>
        private MenuItenConfig menuItenConfig;

        /// <summary>
        /// Both lists start empty, so HideFunction does nothing if OnConnection never fills them,
        /// as on the .mapx path.
        /// </summary>
        public AppLoadInfo()
        {
            this._FormLoadInfo = null;
            this.m_app = null;
            this.m_listFun = new List<string>();
            this.m_listAllFun = new List<string>();
            this.m_bAdminUser = false;
            this.menuItenConfig = new MenuItenConfig();
        }

        /// <summary>
        /// Reset to false at the start of OnConnection and set true after any non-.mapx argument
        /// has been handled; CheckPage.Result reports Cancel while it is true.
        /// </summary>
        public static bool CloseApplication { get; private set; }

        /// <summary>
        /// Static handlers for FromSetIniEx events, registered in OnConnection; each forwards
        /// straight to the catalogue forms.
        /// </summary>
        private static void FromSetIniEx_InitEvent(object comboBoxEdit)
        {
            FrmSelCurAchievementCatalogue.InitAchievementCatalogue(comboBoxEdit);
        }

        private static void FromSetIniEx_NewAchieveEvent(string AchievementCatalogue)
        {
            FrmInitAndUpload.CreateAchievementCatalogue(AchievementCatalogue);
        }

        /// <summary>
        /// The result of setting the current catalogue is passed back to the raiser through the ref
        /// flag.
        /// </summary>
        private static void FromSetIniEx_SaveEvent(string AchievementCatalogue, ref bool bolRtn)
        {
            bolRtn = FrmSelCurAchievementCatalogue.SetCurAchievementCatalogue(AchievementCatalogue);
        }

        /// <summary>
        /// Application-loaded handler for a start without arguments; by now OnConnection has filled
        /// the rights lists, which HideFunction needs.
        /// </summary>
        private void hook_ApplicationLoadedEvent()
        {
            if (this._FormLoadInfo != null)
            {
                this._FormLoadInfo.SetInfo("插件加载完毕!");
                this._FormLoadInfo.Close();
                this._FormLoadInfo = null;
            }
            // Rights are applied only after every plugin has loaded, since HideFunction looks
            // plugins up in the container's DockWindows and ContentsViews.
            this.HideFunction();
            IDockWindow window = null;
            // If the workspace dock window is not present, TryGetValue leaves window null and
            // right-click menu filtering is never hooked.
            this.m_app.PluginContainer.DockWindows.TryGetValue("MapGIS.WorkSpace.Plugin.DwWorkSpace", out window);
            if (window != null)
            {
                WorkSpaceTree workSpaceTree = window.ChildHWND as WorkSpaceTree;
                if (workSpaceTree != null)
                {
                    workSpaceTree.ItemMouseClick += new EventHandler<WorkSpaceTree.MouseItemEventArgs>(this.WorkSpacePanel_ItemMouseClick);
                }
            }
            string frameIniPath = BaseOperate.GetFrameIniPath();
            frameIniPath = Path.Combine(frameIniPath, "SysSet.ini");
            IniOper iniOper = new IniOper(frameIniPath);
            // Only the exact, case-sensitive value "true" hides DC.LndMap.cmdUploadPlugin; any
            // other value, including an empty one, hides DC.SurveyManager.CmdInitAndUpload, so
            // exactly one of the two upload commands stays visible.
            string strAchievementCatalogue = iniOper.IniReadValue("三调管理", "成果目录");
            if (strAchievementCatalogue.Equals("true"))
            {
                this.m_app.PluginContainer.PluginVisible("DC.LndMap.cmdUploadPlugin", false);
            }
            else
            {
                this.m_app.PluginContainer.PluginVisible("DC.SurveyManager.CmdInitAndUpload", false);
            }
        }

        /// <summary>
        /// Application-loaded handler for a .mapx argument: repeats the normal loaded steps, then
        /// opens the project named by the argument. On this path OnConnection returns before
        /// loading rights, so m_listAllFun is empty and HideFunction changes nothing.
        /// </summary>
        private void hook_ApplicationLoadedEventlnk()
        {
            if (this._FormLoadInfo != null)
            {
                this._FormLoadInfo.SetInfo("插件加载完毕!");
                this._FormLoadInfo.Close();
                this._FormLoadInfo = null;
            }
            this.HideFunction();
            IDockWindow window = null;
            this.m_app.PluginContainer.DockWindows.TryGetValue("MapGIS.WorkSpace.Plugin.DwWorkSpace", out window);
            if (window != null)
            {
                WorkSpaceTree workSpaceTree = window.ChildHWND as WorkSpaceTree;
                if (workSpaceTree != null)
                {
                    workSpaceTree.ItemMouseClick += new EventHandler<WorkSpaceTree.MouseItemEventArgs>(this.WorkSpacePanel_ItemMouseClick);
                }
            }
            string frameIniPath = BaseOperate.GetFrameIniPath();
            frameIniPath = Path.Combine(frameIniPath, "SysSet.ini");
            IniOper iniOper = new IniOper(frameIniPath);
            string strAchievementCatalogue = iniOper.IniReadValue("三调管理", "成果目录");
            if (strAchievementCatalogue.Equals("true"))
            {
                this.m_app.PluginContainer.PluginVisible("DC.LndMap.cmdUploadPlugin", false);
            }
            else
            {
                this.m_app.PluginContainer.PluginVisible("DC.SurveyManager.CmdInitAndUpload", false);
            }
            // Tells the document operator that the top map view is in place before the project
            // folder is opened.
            ViewDataInfo info = new ViewDataInfo(ViewDataType.TopMapView, null, null);
            LndDocOperator.AfterViewDataFunction(info);
            // The path is taken again from args[0] with the same case-sensitive ".mapx" test
            // OnConnection used to choose this handler.
            string filePath = "";
            if ((this.m_app != null) && (this.m_app.args != null))
            {
                string[] args = this.m_app.args;
                if ((args.Length != 0) && args[0].EndsWith(".mapx"))
                {
                    filePath = args[0];
                }
            }
            // If the file no longer exists nothing more is opened; the frame stays as loaded.
            if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
            {
                // This is the project folder, the text before the last backslash or slash. For
                // example, "D:\a\p.mapx" gives "D:\a"; a bare file name lies in the current folder.
                int iSeparator = filePath.LastIndexOfAny(new[] { '\\', '/' });
                string path = iSeparator < 0 ? Directory.GetCurrentDirectory() : filePath.Substring(0, iSeparator);
                // History lives inside the project folder, e.g. "D:\a\p.mapx" gives
                // "D:\a\History", and is created when missing so the history tree can point at it.
                string historyDir = path + @"\History";
                if (!Directory.Exists(historyDir))
                {
                    Directory.CreateDirectory(historyDir);
                }
                // The connection string is set from the project folder before a new RegionTool
                // replaces the previous one and the trees are refreshed.
                ThisOper.lndSetCurConnectionStr(path);
                LndFrame.LndRegionTool = new RegionTool();
                // The region and map sheet trees are refreshed only when a history tree exists;
                // the new region tool is assigned either way.
                if (LndFrame.HistoryTree != null)
                {
                    LndFrame.HistoryTree.ResetUserDir(historyDir);
                    LndFrame.LndRegionTool.RefreshRegionTree();
                    LndFrame.LndMapSheetTool.RefreshMapSheeTree();
                }
                // The project's own SysSet.ini, not the frame one read above; Subject/Current is
                // read into a 255-character buffer.
                string iniFileName = Path.Combine(path, "SysSet.ini");
                if (File.Exists(iniFileName))
                {
                    StringBuilder iniStr = new StringBuilder(0xff);
                    BaseOperate.GetPrivateProfileString("Subject", "Current", "", iniStr, 0xff, iniFileName);
                    string strSubject = iniStr.ToString();
                    // An empty or missing Subject/Current value leaves the current subject
                    // unchanged.
                    if (!string.IsNullOrEmpty(strSubject))
                    {
                        LndSysSubject.SetCurZtmc(strSubject);
                    }
                }
            }
        }

        /// <summary>
        /// Applies rights to the managed plugins in m_listAllFun. Admins, or any run without the
        /// login form, get every managed plugin that has a dock window shown and activated; other
        /// plugins are left as they are.
        /// </summary>
        private void HideFunction()
        {
            if (this.m_bAdminUser || !BaseOperate.ShowLoginForm)
            {
                foreach (string pluginName in this.m_listAllFun)
                {
                    IDockWindow window = null;
                    this.m_app.PluginContainer.DockWindows.TryGetValue(pluginName, out window);
                    if (window != null)
                    {
                        this.m_app.PluginContainer.PluginVisible(pluginName, true);
                        this.m_app.PluginContainer.ActiveDockWindow(window);
                    }
                }
            }
            else
            {
                // For a restricted user each managed plugin is looked up both as a dock window and
                // as a contents view, since either kind may have to be closed.
                foreach (string pluginName in this.m_listAllFun)
                {
                    IDockWindow window = null;
                    IContentsView view = null;
                    this.m_app.PluginContainer.DockWindows.TryGetValue(pluginName, out window);
                    this.m_app.PluginContainer.ContentsViews.TryGetValue(pluginName, out view);
                    // Allowed plugins are shown and activated only when they have a dock window;
                    // an allowed contents view is left as it is.
                    if (this.m_listFun.Contains(pluginName))
                    {
                        if (window != null)
                        {
                            this.m_app.PluginContainer.PluginVisible(pluginName, true);
                            this.m_app.PluginContainer.ActiveDockWindow(window);
                        }
                        continue;
                    }
                    // A plugin the user may not use is hidden, then its dock window destroyed, or,
                    // if it has no dock window, its contents view closed; if neither exists only
                    // the hide applies.
                    this.m_app.PluginContainer.PluginVisible(pluginName, false);
                    if (window == null)
                    {
                        if (view != null)
                        {
                            view.OnClose();
                        }
                        continue;
                    }
                    window.OnDestroy();
                }
            }
        }

        /// <summary>
        /// Filters the vector layer context menu for a right-clicked layer. Each top-level item,
        /// and each child of a sub-item, goes through SetMenuItemVisible, which can only hide.
        /// </summary>
        private void InitWorkSpaceMenuItems(GeomType geomType)
        {
            IWorkSpace workSpaceEngine = this.m_app.WorkSpaceEngine;
            IMenuExtander menuExtand = workSpaceEngine.GetMenuExtand(typeof(VectorLayer));
            if (menuExtand != null)
            {
                foreach (IMenuItem item in menuExtand.GetItems())
                {
                    if (item is ISubItem)
                    {
                        ISubItem subItem = item as ISubItem;
                        if ((subItem != null) && (subItem.Items != null))
                        {
                            foreach (IMenuItem childItem in subItem.Items)
                            {
                                this.SetMenuItemVisible(childItem, workSpaceEngine);
                            }
                        }
                    }
                    this.SetMenuItemVisible(item, workSpaceEngine);
                    // The edge-fill item is decided last by geometry: for a region layer it is
                    // shown again even if the config just hid it; for any other type, including
                    // Unknown, it is hidden.
                    if ((geomType == GeomType.Reg) && item.Caption.Equals("边线填充显示"))
                    {
                        workSpaceEngine.SetMenuItemVisible(item, true);
                        continue;
                    }
                    if ((geomType != GeomType.Reg) && item.Caption.Equals("边线填充显示"))
                    {
                        workSpaceEngine.SetMenuItemVisible(item, false);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point called by the host with itself as hook; must run before either loaded
        /// handler, since it sets m_app and, on a start without arguments, the rights lists they
        /// use.
        /// </summary>
        public void OnConnection(IApplication hook)
        {
            // The catalogue events are static, so these handlers are added to FromSetIniEx itself,
            // not to an instance.
            FromSetIniEx.InitEvent += new FromSetIniEx.InitHandle(AppLoadInfo.FromSetIniEx_InitEvent);
            FromSetIniEx.SaveEvent += new FromSetIniEx.SaveHandle(AppLoadInfo.FromSetIniEx_SaveEvent);
            FromSetIniEx.NewAchieveEvent += new FromSetIniEx.NewAchieveHandle(AppLoadInfo.FromSetIniEx_NewAchieveEvent);
            string mainConfigPath = BaseOperate.GetMainConfigPath();
            // Trailing backslashes are trimmed before appending, so "C:\cfg\" and "C:\cfg" both
            // give "C:\cfg\LoginResourcesCenter\AppLoadImage.png".
            mainConfigPath = mainConfigPath.TrimEnd(new char[] { '\\' }) + @"\LoginResourcesCenter\AppLoadImage.png";
            if (File.Exists(mainConfigPath))
            {
                // The progress form exists only when that image file is found; otherwise progress
                // messages are skipped everywhere.
                this._FormLoadInfo = new FormLoadInfo();
            }
            else
            {
                this._FormLoadInfo = null;
            }
            this.m_app = hook;
            CloseApplication = false;
            // Login type 1 uses ShowLoginDialog and type 2 ShowLoginDiaLogEx; when the dialog
            // returns false the process is ended at once. Any other type shows no login.
            if (BaseOperate.ShowLoginForm)
            {
                int loginFormType = BaseOperate.LoginFormType;
                if (loginFormType != 1)
                {
                    if ((loginFormType == 2 ) && !LoginOper.ShowLoginDiaLogEx(true,null))
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                }
                else if (!LoginOper.ShowLoginDialog(true,null))
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
            // Any argument switches to argument handling, which always returns before the rights
            // lists and the normal loaded handler are set up.
            if ((this.m_app != null) && (this.m_app.args != null) && (this.m_app.args.Length != 0))
            {
                // Each tool branch follows one pattern: load an assembly from this assembly's
                // folder, scan its types for one exact name, create it as a Form with its
                // parameterless constructor and show it modally. Errors from creating or showing
                // it are shown in a message box; if no type matches, nothing is shown.
                if (this.m_app.args[0].CompareTo("DcInit") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Lnd.DcMainUI.dll");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormOneKeyInit")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("GisDataTool") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"GisDataTool.exe");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormSelectGuide")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("DcFrameIndexCreater") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Lnd.DcMainUI.dll");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormCreateFrameIndex")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("DataConvert") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"DataConvert.exe");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "DataConvertProfession")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("ChkDFTool") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"ChkDFTool.exe");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormChKDFTool")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("HdfImgCvtTool") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"HdfImgCvtTool.exe");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormTileImgCvtTool")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("DcService") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"DcService.exe");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormDcService")
                            {
                                try
                                {
                                    Form form = (Form)Activator.CreateInstance(type);
                                    if (form != null)
                                    {
                                        form.ShowDialog();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("DcDataUpLoad") == 0)
                {
                    // The next three branches first require the FormDcLogin dialog to return OK;
                    // any other result skips the tool form.
                    string loginFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.Login.dll");
                    Assembly loginAssembly = Assembly.UnsafeLoadFrom(loginFile);
                    if (loginAssembly != null)
                    {
                        Type[] loginTypes = loginAssembly.GetTypes();
                        foreach (Type loginType in loginTypes)
                        {
                            if (loginType.Name == "FormDcLogin")
                            {
                                try
                                {
                                    try
                                    {
                                        Form loginForm = (Form)Activator.CreateInstance(loginType);
                                        if ((loginForm != null) && (loginForm.ShowDialog() == DialogResult.OK))
                                        {
                                            string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.DcMainUI.dll");
                                            Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                                            if (assembly != null)
                                            {
                                                Type[] types = assembly.GetTypes();
                                                foreach (Type type in types)
                                                {
                                                    if (type.Name == "DataUpLoadForm")
                                                    {
                                                        try
                                                        {
                                                            // DataUpLoadForm is built through its constructor
                                                            // taking a single bool, passed false.
                                                            Form form = (Form)Activator.CreateInstance(type, new object[] { false });
                                                            if (form != null)
                                                            {
                                                                form.ShowDialog();
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            MessageBox.Show(exception.Message);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        MessageBox.Show(exception.Message);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].CompareTo("DCMountAccessory") == 0)
                {
                    string loginFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.Login.dll");
                    Assembly loginAssembly = Assembly.UnsafeLoadFrom(loginFile);
                    if (loginAssembly != null)
                    {
                        Type[] loginTypes = loginAssembly.GetTypes();
                        foreach (Type loginType in loginTypes)
                        {
                            if (loginType.Name == "FormDcLogin")
                            {
                                try
                                {
                                    try
                                    {
                                        Form loginForm = (Form)Activator.CreateInstance(loginType);
                                        if ((loginForm != null) && (loginForm.ShowDialog() == DialogResult.OK))
                                        {
                                            string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.DcMainUI.dll");
                                            Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                                            if (assembly != null)
                                            {
                                                Type[] types = assembly.GetTypes();
                                                foreach (Type type in types)
                                                {
                                                    if (type.Name == "FormMountAccessory")
                                                    {
                                                        try
                                                        {
                                                            Form form = (Form)Activator.CreateInstance(type);
                                                            if (form != null)
                                                            {
                                                                form.ShowDialog();
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            MessageBox.Show(exception.Message);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        MessageBox.Show(exception.Message);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                else if (m_app.args[0].CompareTo("DcLogManage") == 0)
                {
                    string loginFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.Login.dll");
                    Assembly loginAssembly = Assembly.UnsafeLoadFrom(loginFile);
                    if (loginAssembly != null)
                    {
                        Type[] loginTypes = loginAssembly.GetTypes();
                        foreach (Type loginType in loginTypes)
                        {
                            if (loginType.Name == "FormDcLogin")
                            {
                                try
                                {
                                    try
                                    {
                                        Form loginForm = (Form)Activator.CreateInstance(loginType);
                                        if ((loginForm != null) && (loginForm.ShowDialog() == DialogResult.OK))
                                        {
                                            string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.BaseOper.dll");
                                            Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                                            if (assembly != null)
                                            {
                                                Type[] types = assembly.GetTypes();
                                                foreach (Type type in types)
                                                {
                                                    if (type.Name == "FormLogManage")
                                                    {
                                                        try
                                                        {
                                                            Form form = (Form)Activator.CreateInstance(type);
                                                            if (form != null)
                                                            {
                                                                form.ShowDialog();
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            MessageBox.Show(exception.Message);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        MessageBox.Show(exception.Message);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                else if (m_app.args[0].CompareTo("DcDataBacAndRed") == 0)
                {
                    string assemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Lnd.DataManage.dll");
                    Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFile);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.Name == "FormDataBacAndRed")
                            {
                                try
                                {
                                    try
                                    {
                                        Form form = (Form)Activator.CreateInstance(type);
                                        if (form != null)
                                        {
                                            form.ShowDialog();
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        MessageBox.Show(exception.Message);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                else if (this.m_app.args[0].EndsWith(".mapx"))
                {
                    if (this._FormLoadInfo != null)
                    {
                        this._FormLoadInfo.Show();
                    }
                    hook.PluginContainer.PluginLoadedEvent += new PluginLoadedHandler(this.PluginContainer_PluginLoadedEvent);
                    hook.ApplicationLoadedEvent += new ApplicationLoadedHandler(hook_ApplicationLoadedEventlnk);
                    return;
                }
                // Reached after any tool branch and also for an argument that matches none, so
                // every non-.mapx argument ends with CloseApplication set.
                CloseApplication = true;
                return;
            }
            // Start without arguments: show progress, prepare regions, then load the user's rights
            // before registering the handlers.
            if (this._FormLoadInfo != null)
            {
                this._FormLoadInfo.Show();
            }
            LndFrame.PrepareRegion();
            string userGuid = User.GetCurLoginUser();
            // Super and admin users skip the per-user function list; everyone else gets the list
            // of plugin names they may use.
            if (User.IfSuperUser(userGuid) || User.IfAdminUser(userGuid))
            {
                this.m_bAdminUser = true;
            }
            else
            {
                this.m_listFun = User.GetUserFun(User.GetCurLoginUser());
            }
            string executablePath = Application.ExecutablePath;
            // The executable name without extension is the rights-table key, e.g. "Dc.exe" is
            // looked up as plugin name "Dc".
            string applicationName = Path.GetFileNameWithoutExtension(executablePath);
            RightFunctions functions = new RightFunctions();
            DataRow[] dataRow = functions.GetDataRow(string.Format("{0} = '{1}'", "插件名称", applicationName), false);
            if (dataRow != null)
            {
                // The type of the first matching row selects the group: every row with that type,
                // the executable's own row included, adds its plugin name to m_listAllFun.
                string strType = dataRow[0]["类型"].ToString();
                DataRow[] typeRows = functions.GetDataRow(string.Format("{0} = {1}", "类型", strType), false);
                if (typeRows != null)
                {
                    foreach (DataRow row in typeRows)
                    {
                        string pluginName = row["插件名称"].ToString();
                        this.m_listAllFun.Add(pluginName);
                    }
                }
            }
            // The rights table is closed before the handlers are registered.
            functions.Close();
            hook.PluginContainer.PluginLoadedEvent += new PluginLoadedHandler(this.PluginContainer_PluginLoadedEvent);
            hook.ApplicationLoadedEvent += new ApplicationLoadedHandler(this.hook_ApplicationLoadedEvent);
        }

        public void OnDisconnection()
        {
        }

        /// <summary>
        /// Updates the progress text once per loaded plugin. The kind checks run in order, so a
        /// plugin that is both a dock window and a command reports as a dock window; other kinds
        /// leave the text unchanged.
        /// </summary>
        private void PluginContainer_PluginLoadedEvent(IPlugin plugin)
        {
            if (this._FormLoadInfo != null)
            {
                string info = null;
                if (plugin is IDockWindow)
                {
                    IDockWindow window = plugin as IDockWindow;
                    info = string.Format("正在加载停靠窗口：{0}...", window.Caption);
                }
                else if (plugin is IContentsView)
                {
                    IContentsView view = plugin as IContentsView;
                    info = string.Format("正在加载视图：{0}...", view.Caption);
                }
                else if (plugin is ICommand)
                {
                    ICommand command = plugin as ICommand;
                    info = string.Format("正在加载菜单：{0}...", command.Caption);
                }
                else if (plugin is IEditCombobox)
                {
                    IEditCombobox box = plugin as IEditCombobox;
                    info = string.Format("正在加载下拉框：{0}...", box.Caption);
                }
                if (!string.IsNullOrEmpty(info))
                {
                    this._FormLoadInfo.SetInfo(info);
                }
            }
        }

        /// <summary>
        /// Looks a menu item up by its caption with any text from the first "(" removed, e.g.
        /// "Attributes(A)" becomes "Attributes". It hides the item when the config says not to show
        /// it and never makes an item visible.
        /// </summary>
        private void SetMenuItemVisible(IMenuItem iMenuItem, IWorkSpace workSpace)
        {
            string caption = iMenuItem.Caption;
            if (caption.Contains("("))
            {
                caption = caption.Substring(0, caption.IndexOf("("));
            }
            if (!this.menuItenConfig.GetMenuShowCfg("VectorLayer", caption))
            {
                workSpace.SetMenuItemVisible(iMenuItem, false);
            }
        }

        private void WorkSpacePanel_ItemMouseClick(object sender, WorkSpaceTree.MouseItemEventArgs e)
        {
            // Only a right-click on a focused vector layer filters the menu. For any other layer
            // the menu is left unchanged.
            if ((e.Button == MouseButtons.Right) && (this.menuItenConfig != null))
            {
                WorkSpaceTree tree = sender as WorkSpaceTree;
                // The tree's focused item, not anything in the event arguments, decides which
                // layer's menu is filtered.
                WorkSpaceTree.ItemEventArgs focusItem = tree.GetFocusItem();
                if (((focusItem != null) && (focusItem.Item != null)) && (focusItem.Item is VectorLayer))
                {
                    // If the vector layer is not a MapLayer the geometry stays Unknown, which
                    // InitWorkSpaceMenuItems treats like any non-region type.
                    MapLayer layer = focusItem.Item as MapLayer;
                    GeomType geometryType = GeomType.Unknown;
                    if (layer != null)
                    {
                        geometryType = layer.GeometryType;
                    }
                    this.InitWorkSpaceMenuItems(geometryType);
                }
            }
        }
    }
}

// The start: a short host example. It does the host's part and no more: loads the DC.* plug-ins beside it,
// connects them, asks the welcome screen, creates the rest and shows them in one main window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MapGIS.Desktop.UI.Controls;
using MapGIS.GeoMap;
using MapGIS.GISControl;
using MapGIS.PluginEngine;
using MapGIS.WorkSpace.Plugin;
using MapGIS.WorkSpaceEngine;

namespace DcDesktop
{
    public class HostApplication : IApplication, IPluginContainer
    {
        private readonly List<string> assemblies = new List<string>();
        private readonly Dictionary<string, IPlugin> plugins = new Dictionary<string, IPlugin>();
        private readonly Dictionary<string, bool> visible = new Dictionary<string, bool>();
        private readonly Dictionary<IPlugin, bool> enabled = new Dictionary<IPlugin, bool>();

        public string[] args { get; private set; }
        public IPluginContainer PluginContainer { get { return this; } }
        public IWorkSpace WorkSpaceEngine { get; private set; }
        public Document Document { get; private set; }
        private IContentsView activeView;

        /// <summary>The active view; a change of it is announced through the state manager.</summary>
        public IContentsView ActiveContentsView
        {
            get { return activeView; }
            set { activeView = value; StateManager.OnStateChanged(this, new StateEventArgs()); }
        }
        public StateManager StateManager { get; private set; }
        public Dictionary<string, IDockWindow> DockWindows { get; private set; }
        public Dictionary<string, IContentsView> ContentsViews { get; private set; }
        public Dictionary<string, ICommand> Commands { get; private set; }
        public Dictionary<string, IEditCombobox> Comboboxes { get; private set; }
        public string[] AssemblyArray { get { return assemblies.ToArray(); } }
        public MainForm MainForm { get; private set; }
        public MapView MapView { get; private set; }
        public DwWorkSpace WorkSpaceWindow { get; private set; }
        public WorkSpaceTree WorkSpaceTree { get { return (WorkSpaceTree)WorkSpaceWindow.ChildHWND; } }

        public event ApplicationLoadedHandler ApplicationLoadedEvent;
        public event ApplicationClosingHandler ApplicationClosingEvent;
        public event PluginLoadedHandler PluginLoadedEvent;
        public event CommandClickedHandler CommandClickedEvent;

        public HostApplication(string[] args)
        {
            this.args = args ?? new string[0];
            WorkSpaceEngine = new MenuWorkSpace();
            Document = new Document();
            StateManager = new StateManager();
            DockWindows = new Dictionary<string, IDockWindow>();
            ContentsViews = new Dictionary<string, IContentsView>();
            Commands = new Dictionary<string, ICommand>();
            Comboboxes = new Dictionary<string, IEditCombobox>();
            PluginHost.Application = this;
        }

        /// <summary>Loads and starts the plug-ins; false when the welcome screen answers Cancel.</summary>
        public bool Start()
        {
            string dir = Path.GetDirectoryName(typeof(HostApplication).Assembly.Location);
            var created = new List<object>();
            foreach (string file in Directory.GetFiles(dir, "DC.*.dll").OrderBy(f => f))
            {
                assemblies.Add(file);
                Type[] types;
                try { types = Assembly.LoadFrom(file).GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    if (!t.IsClass || t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) continue;
                    if (typeof(IPlugin).IsAssignableFrom(t) || typeof(IConnect).IsAssignableFrom(t) || typeof(IWelcomeScreen).IsAssignableFrom(t))
                    {
                        created.Add(Activator.CreateInstance(t));
                    }
                }
            }
            // The frame comes first: dock windows created at initialisation (InitCreate) get OnCreate before the
            // add-ins connect, so their ApplicationLoadedEvent handlers run before the add-ins' ones.
            foreach (IDockWindow d in created.OfType<IDockWindow>().Where(d => d.InitCreate)) Load(d);
            foreach (IConnect c in created.OfType<IConnect>()) c.OnConnection(this);
            foreach (IWelcomeScreen w in created.OfType<IWelcomeScreen>())
            {
                w.Show();
                DialogResult result = w.Result;
                w.Close();
                if (result == DialogResult.Cancel) return false;
            }
            MapView = new MapView();
            ContentsViews[typeof(MapView).FullName] = MapView;
            ActiveContentsView = MapView;
            WorkSpaceWindow = new DwWorkSpace(WorkSpaceEngine);
            DockWindows[WorkSpaceWindow.Name] = WorkSpaceWindow;
            MainForm = new MainForm(this);
            foreach (IPlugin p in created.OfType<IPlugin>().Where(p => !(p is IWelcomeScreen) && !plugins.ContainsValue(p))) Load(p);
            MainForm.Build();
            if (args.Length > 0 && args[0].EndsWith(".mapx")) OpenDocument(args[0]);
            if (ApplicationLoadedEvent != null) ApplicationLoadedEvent();
            return true;
        }

        private void Load(IPlugin p)
        {
            string name = p.GetType().FullName;
            plugins[name] = p;
            if (p is ICommand) { ((ICommand)p).OnCreate(this); Commands[name] = (ICommand)p; }
            else if (p is IDockWindow) { ((IDockWindow)p).OnCreate(this); DockWindows[name] = (IDockWindow)p; }
            else if (p is IEditCombobox) { ((IEditCombobox)p).OnCreate(this); Comboboxes[name] = (IEditCombobox)p; }
            else if (p is IContentsView) ContentsViews[name] = (IContentsView)p;
            if (PluginLoadedEvent != null) PluginLoadedEvent(p);
        }

        public void OpenDocument(string path)
        {
            Document.Open(path);
            MapView.MapControl.ActiveMap = Document.Maps.FirstOrDefault();
            WorkSpaceTree.Fill(Document);
        }

        /// <summary>Clicks a command as the menu does: CommandClickedEvent first, then OnClick.</summary>
        public void ClickCommand(ICommand command)
        {
            if (CommandClickedEvent != null) CommandClickedEvent(command);
            command.OnClick();
        }

        /// <summary>Raised when the main window closes; true when a plug-in cancelled it.</summary>
        public bool RaiseClosing()
        {
            var e = new ApplicationClosingEventArgs();
            if (ApplicationClosingEvent != null) ApplicationClosingEvent(e);
            return e.Cancel;
        }

        public bool IsPluginVisible(string name)
        {
            bool v;
            return !visible.TryGetValue(name, out v) || v;
        }

        public bool IsPluginEnabled(IPlugin plugin)
        {
            bool v;
            return enabled.TryGetValue(plugin, out v) ? v : !(plugin is ICommand) || ((ICommand)plugin).Enabled;
        }

        public void PluginVisible(string pluginTypeName, bool show)
        {
            visible[pluginTypeName] = show;
            if (MainForm != null) MainForm.ApplyVisible(pluginTypeName, show);
        }

        public void PluginVisible(IPlugin plugin, bool show)
        {
            string name = DockWindows.Where(d => d.Value == plugin).Select(d => d.Key).FirstOrDefault() ?? plugin.GetType().FullName;
            PluginVisible(name, show);
        }

        public void PluginEnable(IPlugin plugin, bool enable) { enabled[plugin] = enable; }

        public void ActiveDockWindow(IDockWindow window)
        {
            if (MainForm != null) MainForm.Activate(window);
        }
    }

    /// <summary>The host's map view: a contents view holding the map control.</summary>
    public class MapView : IMapContentsView
    {
        public MapView() { MapControl = new MapControl { Dock = DockStyle.Fill }; }
        public MapControl MapControl { get; private set; }
        public string Caption { get { return "地图视图"; } }
        public bool OnClose() { return true; }
    }

    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var app = new HostApplication(args);
            if (app.Start()) Application.Run(app.MainForm);
        }
    }
}

// Stand-in for the host's plug-in engine (MapGIS.PluginEngine): the interfaces, delegates and events plug-ins implement or use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MapGIS.GeoMap;
using MapGIS.WorkSpaceEngine;

namespace MapGIS.PluginEngine
{
    public interface IPlugin { }

    public interface ICommand : IPlugin
    {
        Bitmap Bitmap { get; }
        string Caption { get; }
        string Category { get; }
        bool Checked { get; }
        bool Enabled { get; }
        string Message { get; }
        string Name { get; }
        string Tooltip { get; }
        void OnClick();
        void OnCreate(IApplication hook);
    }

    public enum DockingStyle { Left, Right, Top, Bottom, Fill, Float }

    public interface IDockWindow : IPlugin
    {
        Bitmap Bitmap { get; }
        string Caption { get; }
        Control ChildHWND { get; }
        DockingStyle DefaultDock { get; }
        bool InitCreate { get; }
        string Name { get; }
        void OnActive(bool isActive);
        void OnCreate(IApplication hook);
        void OnDestroy();
    }

    public interface IContentsView : IPlugin
    {
        string Caption { get; }
        bool OnClose();
    }

    public class ComboBoxItem
    {
        public object value;
        public string text;

        public ComboBoxItem(object value, string text)
        {
            this.value = value;
            this.text = text;
        }

        public override string ToString() { return text; }
    }

    public interface IEditCombobox : IPlugin
    {
        string Caption { get; }
        string Category { get; }
        int DropDownRows { get; }
        bool Editable { get; }
        bool Enabled { get; }
        bool IsDropDown { get; }
        ComboBoxItem[] Items { get; }
        string Message { get; }
        string Name { get; }
        string Tooltip { get; }
        object Value { get; }
        int Width { get; }
        void EditValueChanged(object value);
        void OnCreate(IApplication hook);
    }

    public interface IMapContentsView : IContentsView
    {
        MapGIS.GISControl.MapControl MapControl { get; }
    }

    public interface ILayoutContentsView : IContentsView
    {
        MapGIS.GISControl.LayoutControl LayoutControl { get; }
    }

    public class StateEventArgs : EventArgs { }

    public delegate void StateChangedHandler(object sender, StateEventArgs e);

    /// <summary>Tells plug-ins that the host's state (active view, tool) changed.</summary>
    public class StateManager
    {
        public event StateChangedHandler StateChangedEvent;

        public void OnStateChanged(object sender, StateEventArgs e)
        {
            if (StateChangedEvent != null) StateChangedEvent(sender, e);
        }
    }

    public interface IConnect
    {
        void OnConnection(IApplication hook);
        void OnDisconnection();
    }

    public interface IWelcomeScreen
    {
        void Close();
        DialogResult Result { get; }
        Image ScreenImage { get; }
        void Show();
    }

    public delegate void PluginLoadedHandler(IPlugin plugin);
    public delegate void ApplicationLoadedHandler();
    public delegate void ApplicationClosingHandler(ApplicationClosingEventArgs args);
    public delegate void CommandClickedHandler(ICommand command);

    public class ApplicationClosingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public interface IPluginContainer
    {
        Dictionary<string, IDockWindow> DockWindows { get; }
        Dictionary<string, IContentsView> ContentsViews { get; }
        Dictionary<string, ICommand> Commands { get; }
        string[] AssemblyArray { get; }
        void PluginVisible(string pluginTypeName, bool visible);
        void PluginVisible(IPlugin plugin, bool visible);
        void PluginEnable(IPlugin plugin, bool enable);
        void ActiveDockWindow(IDockWindow window);
        event PluginLoadedHandler PluginLoadedEvent;
        event CommandClickedHandler CommandClickedEvent;
    }

    public interface IApplication
    {
        string[] args { get; }
        IPluginContainer PluginContainer { get; }
        IWorkSpace WorkSpaceEngine { get; }
        Document Document { get; }
        IContentsView ActiveContentsView { get; }
        StateManager StateManager { get; }
        event ApplicationLoadedHandler ApplicationLoadedEvent;
        event ApplicationClosingHandler ApplicationClosingEvent;
    }

    /// <summary>Dongle access. This stand-in has no dongle: every query answers "none".</summary>
    public static class CheckMoudle
    {
        public static int V70_CheckDog() { return -1; }
        public static int V70_GetDogType() { return -1; }
        public static int V70_GetCardNo() { return 0; }
        public static int V70_GetUsedDays(ref int days, System.Text.StringBuilder date, System.Text.StringBuilder developer)
        {
            days = 0;
            return -1;
        }
        public static uint V70_GetSubFunAny(uint platform) { return 0; }
        public static int V70_CheckFunCode(uint code) { return 0; }
        public static uint V70_GetMainFunNo() { return 0; }
    }
}

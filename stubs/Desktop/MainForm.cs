// The host example's main window: a menu per command category, the dock windows, the edit comboboxes,
// the workspace tree and the map view, and a Help menu with the two About dialogs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MapGIS.PluginEngine;

namespace DcDesktop
{
    public class MainForm : Form
    {
        private readonly HostApplication app;
        private readonly MenuStrip menu = new MenuStrip();
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly Dictionary<string, TabControl> docks = new Dictionary<string, TabControl>();
        private readonly Dictionary<string, ToolStripItem> items = new Dictionary<string, ToolStripItem>();
        private readonly Dictionary<IDockWindow, TabPage> pages = new Dictionary<IDockWindow, TabPage>();

        public MainForm(HostApplication app)
        {
            this.app = app;
            Text = "DC Desktop";
            ClientSize = new Size(1100, 720);
        }

        public ToolStripMenuItem FindMenuItem(string caption)
        {
            return items.Values.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == caption);
        }

        public ToolStripComboBox FindCombobox(string name)
        {
            ToolStripItem i;
            return items.TryGetValue(name, out i) ? i as ToolStripComboBox : null;
        }

        public IEnumerable<IDockWindow> ShownDockWindows { get { return pages.Where(p => p.Value.Parent != null).Select(p => p.Key); } }

        internal void Build()
        {
            SuspendLayout();
            foreach (string side in new[] { "Left", "Right", "Bottom" })
            {
                var tabs = new TabControl { Dock = side == "Left" ? DockStyle.Left : side == "Right" ? DockStyle.Right : DockStyle.Bottom, Width = 260, Height = 180 };
                docks[side] = tabs;
            }
            Controls.Add(app.MapView.MapControl);
            Controls.AddRange(docks.Values.ToArray());
            foreach (var d in app.DockWindows) AddDock(d.Key, d.Value);
            foreach (var tabs in docks.Values) tabs.Visible = tabs.TabCount > 0;
            // Only commands with a caption are placed; the others are created all the same.
            foreach (var group in app.Commands.Where(c => !string.IsNullOrEmpty(c.Value.Caption)).GroupBy(c => c.Value.Category ?? ""))
            {
                var top = new ToolStripMenuItem(group.Key);
                foreach (var c in group)
                {
                    ICommand cmd = c.Value;
                    var item = new ToolStripMenuItem(cmd.Caption) { ToolTipText = cmd.Tooltip };
                    item.Click += (s, e) => app.ClickCommand(cmd);
                    top.DropDownItems.Add(item);
                    items[c.Key] = item;
                }
                top.DropDownOpening += (s, e) =>
                {
                    foreach (var c in group) items[c.Key].Enabled = app.IsPluginEnabled(c.Value);
                };
                menu.Items.Add(top);
            }
            foreach (var b in app.Comboboxes)
            {
                IEditCombobox box = b.Value;
                var combo = new ToolStripComboBox { ToolTipText = box.Caption, DropDownStyle = ComboBoxStyle.DropDownList, Width = Math.Max(120, box.Width) };
                combo.DropDown += (s, e) => FillCombo(combo, box);
                FillCombo(combo, box);
                combo.SelectedItem = combo.Items.OfType<ComboBoxItem>().FirstOrDefault(i => Equals(i.value, box.Value));
                combo.SelectedIndexChanged += (s, e) =>
                {
                    var item = combo.SelectedItem as ComboBoxItem;
                    if (item != null) box.EditValueChanged(item.value);
                };
                toolStrip.Items.Add(new ToolStripLabel(box.Caption));
                toolStrip.Items.Add(combo);
                items[b.Key] = combo;
            }
            var help = new ToolStripMenuItem("帮助");
            help.DropDownItems.Add("关于", null, (s, e) => ShowAbout("DC.AppLoadInfo.AboutGIS", new object[] { app }));
            help.DropDownItems.Add("关于系统", null, (s, e) => ShowAbout("DC.AppLoadInfo.AboutLndSystem", new object[0]));
            menu.Items.Add(help);
            Controls.Add(toolStrip);
            Controls.Add(menu);
            MainMenuStrip = menu;
            ResumeLayout();
            foreach (var v in app.DockWindows.Keys.Concat(app.Commands.Keys).Concat(app.Comboboxes.Keys).ToList())
            {
                if (!app.IsPluginVisible(v)) ApplyVisible(v, false);
            }
        }

        internal static void FillCombo(ToolStripComboBox combo, IEditCombobox box)
        {
            combo.Items.Clear();
            if (box.Items != null) combo.Items.AddRange(box.Items);
        }

        private void AddDock(string name, IDockWindow window)
        {
            if (window.ChildHWND == null) return;
            string side = window.DefaultDock == DockingStyle.Right ? "Right" : window.DefaultDock == DockingStyle.Bottom ? "Bottom" : "Left";
            var page = new TabPage(window.Caption);
            window.ChildHWND.Dock = DockStyle.Fill;
            page.Controls.Add(window.ChildHWND);
            docks[side].TabPages.Add(page);
            pages[window] = page;
        }

        /// <summary>Opens an About dialog of the loaded plug-ins by its type name.</summary>
        public Form ShowAbout(string typeName, object[] ctorArgs)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);
            if (t == null) return null;
            var form = (Form)Activator.CreateInstance(t, ctorArgs);
            form.ShowDialog(this);
            return form;
        }

        internal void ApplyVisible(string name, bool show)
        {
            ToolStripItem item;
            if (items.TryGetValue(name, out item)) item.Available = show;
            IDockWindow window;
            TabPage page;
            if (app.DockWindows.TryGetValue(name, out window) && pages.TryGetValue(window, out page))
            {
                TabControl tabs = docks.Values.First(d => d.TabPages.Contains(page) || page.Tag == d);
                if (show && page.Parent == null) { tabs.TabPages.Add(page); }
                else if (!show && page.Parent != null) { page.Tag = tabs; tabs.TabPages.Remove(page); }
                tabs.Visible = tabs.TabCount > 0;
            }
        }

        internal void Activate(IDockWindow window)
        {
            TabPage page;
            if (pages.TryGetValue(window, out page) && page.Parent is TabControl) ((TabControl)page.Parent).SelectedTab = page;
            window.OnActive(true);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (app.RaiseClosing()) e.Cancel = true;
        }
    }
}

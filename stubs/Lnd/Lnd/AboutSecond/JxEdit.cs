// Stand-in for the maker's drawing toolbar (namespace Lnd.JxEdit): the user drags on the map view to draw rectangles, lines or buffer circles into the toolbar's classes, then presses 完成.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lnd.BaseDC;
using Lnd.BaseGisOper;
using MapGIS.GeoDataBase;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GISControl;
using MapGIS.PluginEngine;

namespace Lnd.JxEdit
{
    public enum JxEditMode { 绘制矩形, 选择线, 绘制线, RegEdit, RegCls, Line, Buffer, BufferReg }

    public static class JxEditTool
    {
        public delegate void CallBackApplyFunction();

        private static readonly DrawTool tool = new DrawTool();
        private static IApplication app;
        private static JxEditMode startMode;
        private static Form bar;
        private static Label count;

        /// <summary>Called when the user presses 完成.</summary>
        public static CallBackApplyFunction ApplyFunction { get; set; }
        public static JxEditMode CurEditMode { get; private set; }
        public static SFeatureCls RegSFCls { get; private set; }
        public static SFeatureCls LinSFCls { get; private set; }
        public static SFeatureCls BufferRegSFCls { get; private set; }

        /// <summary>Joins the toolbar (and the frame) to the host; a new host starts with nothing drawn.</summary>
        public static void AttatchToApplication(IApplication hook)
        {
            if (hook == app) return;
            ClearAll();
            app = hook;
            LndFrame.Attach(hook);
        }

        /// <summary>Shows the toolbar drawing in the mode, or hides it leaving the mode set.</summary>
        public static void Show(bool show, JxEditMode mode, bool p3 = false)
        {
            CurEditMode = mode;
            MapControl ctrl = BaseGlobalOper.lndGetCurMapCtrl(app);
            if (!show)
            {
                if (ctrl != null && ctrl.BasTool == tool) ctrl.SetBasTool(null);
                if (bar != null) bar.Close();
                bar = null;
                return;
            }
            startMode = mode;
            if (ctrl != null) ctrl.SetBasTool(tool);
            if (bar != null) bar.Close();
            bar = CreateBar();
            bar.Show();
        }

        /// <summary>Removes everything drawn.</summary>
        public static void ClearAll(bool p = true)
        {
            RegSFCls = LinSFCls = BufferRegSFCls = null;
            Drawn();
        }

        /// <summary>Tells on the toolbar what is drawn (the map view draws nothing).</summary>
        private static void Drawn()
        {
            Func<SFeatureCls, long> n = c => c == null ? 0 : c.Count;
            if (count != null && !count.IsDisposed) count.Text = string.Format("区 {0}  线 {1}  缓冲 {2}", n(RegSFCls), n(LinSFCls), n(BufferRegSFCls));
        }

        private static Form CreateBar()
        {
            var form = new Form { Text = "绘制", FormBorderStyle = FormBorderStyle.FixedToolWindow, TopMost = true, ShowInTaskbar = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            JxEditMode line = startMode == JxEditMode.绘制矩形 ? JxEditMode.绘制线 : JxEditMode.Line;
            JxEditMode first = startMode;
            if (first != JxEditMode.Buffer && first != JxEditMode.BufferReg)
            {
                panel.Controls.Add(Button("矩形", () => CurEditMode = first));
                panel.Controls.Add(Button("线", () => CurEditMode = line));
            }
            panel.Controls.Add(Button("清除", () => ClearAll()));
            panel.Controls.Add(Button("完成", () => { if (ApplyFunction != null) ApplyFunction(); }));
            panel.Controls.Add(count = new Label { AutoSize = true, Anchor = AnchorStyles.Left });
            Drawn();
            form.Controls.Add(panel);
            form.FormClosed += (s, e) => { if (bar == form) bar = null; };
            return form;
        }

        private static Button Button(string text, Action click)
        {
            var b = new Button { Text = text, AutoSize = true };
            b.Click += (s, e) => click();
            return b;
        }

        private static SFeatureCls Cls(SFeatureCls cls, string name, GeomType type)
        {
            if (cls != null) return cls;
            cls = new SFeatureCls(DataBase.Get("JxEdit"));
            cls.Create(name, type, 0, 1);
            return cls;
        }

        /// <summary>A drag on the map: a rectangle by its corners, a line (ends snap to line ends within 5), or a buffer circle.</summary>
        internal static void Draw(Dots3D a, Dots3D b)
        {
            switch (CurEditMode)
            {
                case JxEditMode.绘制矩形:
                case JxEditMode.RegEdit:
                case JxEditMode.RegCls:
                    if (a.X == b.X || a.Y == b.Y) return;
                    RegSFCls = Cls(RegSFCls, "RegSFCls", GeomType.Reg);
                    RegSFCls.Append(GeoPolygon.FromRect(Rect.Of(a, b)), null, null);
                    break;
                case JxEditMode.绘制线:
                case JxEditMode.Line:
                    LinSFCls = Cls(LinSFCls, "LinSFCls", GeomType.Lin);
                    LinSFCls.Append(new GeoLine { Dots = new[] { Snap(a), Snap(b) } }, null, null);
                    break;
                case JxEditMode.Buffer:
                case JxEditMode.BufferReg:
                    double r = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                    if (r == 0) return;
                    BufferRegSFCls = Cls(BufferRegSFCls, "BufferRegSFCls", GeomType.Reg);
                    BufferRegSFCls.Append(new GeoPolygon
                    {
                        Dots = Enumerable.Range(0, 37).Select(i => new Dots3D(a.X + r * Math.Cos(i % 36 * Math.PI / 18), a.Y + r * Math.Sin(i % 36 * Math.PI / 18), 0)).ToArray()
                    }, null, null);
                    break;
            }
            Drawn();
        }

        private static Dots3D Snap(Dots3D p)
        {
            if (LinSFCls == null) return p;
            foreach (var d in LinSFCls.Data.Features.Values.Select(f => ((GeoDots)f.Geometry).Dots).SelectMany(d => new[] { d[0], d[d.Length - 1] }))
            {
                if (Math.Abs(d.X - p.X) <= 5 && Math.Abs(d.Y - p.Y) <= 5) return d;
            }
            return p;
        }

        private class DrawTool : IATool
        {
            public override void OnDrag(MapControl control, Dots3D from, Dots3D to) { Draw(from, to); }
        }
    }
}

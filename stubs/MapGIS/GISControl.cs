// Stand-in for the GIS engine's map and layout controls (MapGIS.GISControl): they draw nothing; a map tool receives mouse drags.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MapGIS.GeoMap;
using MapGIS.GeoObjects.Geometry;

namespace MapGIS.GISControl
{
    /// <summary>Base of the map tools. A tool gets the drag done on the map view (pixel = map unit).</summary>
    public class IATool
    {
        public enum SelectType { Rect, SELECT_ROUND }

        /// <summary>Called with the drag's start and end point.</summary>
        public virtual void OnDrag(MapControl control, Dots3D from, Dots3D to) { }
    }

    public class Transformation { }

    public class BasToolChangedEventArgs : EventArgs
    {
        public IATool NewTool { get; private set; }
        public BasToolChangedEventArgs(IATool tool) { NewTool = tool; }
    }

    public class MapControl : Control
    {
        public delegate void BasToolChangedEventHandle(object sender, BasToolChangedEventArgs e);
        public event BasToolChangedEventHandle BasToolChanged;

        private Point dragStart;

        public Map ActiveMap { get; set; }
        public IATool BasTool { get; private set; }
        public Transformation Transformation { get; private set; }
        public List<object> SketchList { get; private set; }
        public bool ShowContextMenu { get; set; }

        public MapControl()
        {
            Transformation = new Transformation();
            SketchList = new List<object>();
            ShowContextMenu = true;
            BackColor = Color.White;
        }

        public void SetBasTool(IATool tool)
        {
            BasTool = tool;
            if (BasToolChanged != null) BasToolChanged(this, new BasToolChangedEventArgs(tool));
        }

        public void EndFlash() { }

        /// <summary>Hands a drag from (x1,y1) to (x2,y2) to the current tool.</summary>
        public void Drag(double x1, double y1, double x2, double y2)
        {
            if (BasTool != null) BasTool.OnDrag(this, new Dots3D(x1, y1, 0), new Dots3D(x2, y2, 0));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragStart = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left) Drag(dragStart.X, dragStart.Y, e.X, e.Y);
        }
    }

    public class LayoutControl : Control
    {
        public IATool BasTool { get; private set; }
        public bool ShowContextMenu { get; set; }
        public void SetBasTool(IATool tool) { BasTool = tool; }
    }

    public static class StressMapItem
    {
        public static void EndStress(MapControl control) { }
    }
}

// Stand-in for the GIS engine's geometry and attribute types (MapGIS.GeoObjects.*): plain in-memory values.
using System;
using System.Collections.Generic;
using System.Linq;
using MapGIS.GeoObjects.Att;
using MapGIS.GeoObjects.Geometry;

namespace MapGIS.GeoObjects
{
    public enum GeomType
    {
        Unknown = 0, Pnt = 1, Lin = 2, Reg = 3, Surface = 4, Entity = 5, Ann = 6,
        eGT_Polygon = Reg, eGeomPolygon = Reg
    }

    public enum GeometryType
    {
        E_GEO_UNKNOWN, E_GEO_POINT, E_GEO_LINE, E_GEO_POLYGON, E_GEO_POLYGONS
    }
}

namespace MapGIS.GeoObjects.Geometry
{
    public struct Dots3D
    {
        public double X;
        public double Y;
        public double Z;

        public Dots3D(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }
    }

    /// <summary>Axis-aligned extent; two geometries "meet" in this stand-in when their extents meet.</summary>
    public class Rect
    {
        public double XMin, YMin, XMax, YMax;

        public Rect(double xmin, double ymin, double xmax, double ymax)
        {
            XMin = xmin; YMin = ymin; XMax = xmax; YMax = ymax;
        }

        /// <summary>The extent spanned by two corners, such as the ends of a drag.</summary>
        public static Rect Of(Dots3D a, Dots3D b)
        {
            return new Rect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        public bool Meets(Rect other)
        {
            return other != null && XMin <= other.XMax && other.XMin <= XMax && YMin <= other.YMax && other.YMin <= YMax;
        }
    }

    public interface IGeometry
    {
        GeometryType Type { get; }
        Rect GetExtent();
    }

    /// <summary>A dot sequence: a point (one dot), a line, or a polygon ring.</summary>
    public class GeoDots : IGeometry, IDisposable
    {
        public Dots3D[] Dots { get; set; }
        public virtual GeometryType Type { get { return GeometryType.E_GEO_LINE; } }

        public GeoDots()
        {
            Dots = new Dots3D[0];
        }

        public Rect GetExtent()
        {
            if (Dots == null || Dots.Length == 0) return null;
            return new Rect(Dots.Min(d => d.X), Dots.Min(d => d.Y), Dots.Max(d => d.X), Dots.Max(d => d.Y));
        }

        /// <summary>
        /// Whatever the shapes, the result here is the rectangle shared by the two extents, or null
        /// when they do not meet; a GIS engine's intersection follows the geometries' actual
        /// outlines.
        /// </summary>
        public object Intersection(IGeometry other)
        {
            Rect a = GetExtent(), b = other == null ? null : other.GetExtent();
            if (a == null || !a.Meets(b)) return null;
            var r = new Rect(Math.Max(a.XMin, b.XMin), Math.Max(a.YMin, b.YMin), Math.Min(a.XMax, b.XMax), Math.Min(a.YMax, b.YMax));
            return GeoPolygon.FromRect(r);
        }

        public void Dispose() { }
    }

    public class GeoPoint : GeoDots
    {
        public override GeometryType Type { get { return GeometryType.E_GEO_POINT; } }
    }

    public class GeoLine : GeoDots { }

    public class GeoPolygon : GeoDots
    {
        public override GeometryType Type { get { return GeometryType.E_GEO_POLYGON; } }

        public static GeoPolygon FromRect(Rect r)
        {
            return new GeoPolygon
            {
                Dots = new[]
                {
                    new Dots3D(r.XMin, r.YMin, 0), new Dots3D(r.XMax, r.YMin, 0), new Dots3D(r.XMax, r.YMax, 0),
                    new Dots3D(r.XMin, r.YMax, 0), new Dots3D(r.XMin, r.YMin, 0)
                }
            };
        }

        /// <summary>Shoelace area of the ring.</summary>
        public double CalArea()
        {
            double s = 0;
            for (int i = 0; i < Dots.Length; i++)
            {
                var p = Dots[i];
                var q = Dots[(i + 1) % Dots.Length];
                s += p.X * q.Y - q.X * p.Y;
            }
            return Math.Abs(s) / 2;
        }

    }

    public class GeoPolygons : IGeometry, IDisposable
    {
        private readonly List<GeoPolygon> items = new List<GeoPolygon>();

        public GeometryType Type { get { return GeometryType.E_GEO_POLYGONS; } }
        public int Count { get { return items.Count; } }
        public GeoPolygon this[int i] { get { return items[i]; } }
        public void Append(GeoPolygon polygon) { items.Add(polygon); }

        public Rect GetExtent()
        {
            Rect r = null;
            foreach (var p in items)
            {
                var e = p.GetExtent();
                if (e == null) continue;
                r = r == null ? e : new Rect(Math.Min(r.XMin, e.XMin), Math.Min(r.YMin, e.YMin), Math.Max(r.XMax, e.XMax), Math.Max(r.YMax, e.YMax));
            }
            return r;
        }

        public void Dispose() { }
    }
}

namespace MapGIS.GeoObjects.Att
{
    public enum FieldType
    {
        eFldTypeString, eFldTypeInt, eFldTypeLong, eFldTypeDouble, eFldTypeDate
    }

    public class Field
    {
        public string FieldName { get; set; }
        public FieldType FieldType { get; set; }
        public int MskLength { get; set; }

        public Field()
        {
            FieldType = FieldType.eFldTypeString;
            MskLength = 255;
        }
    }

    public class Fields : IDisposable
    {
        private readonly List<Field> items = new List<Field>();

        public int Count { get { return items.Count; } }
        public Field this[int i] { get { return items[i]; } }
        public void AppendField(Field f) { items.Add(f); }
        public Field GetItem(string name) { return items.FirstOrDefault(f => f.FieldName == name); }
        public int GetIndex(string name) { return items.FindIndex(f => f.FieldName == name); }
        public IEnumerable<Field> All { get { return items; } }
        public void Dispose() { }

        public Fields Clone()
        {
            var c = new Fields();
            foreach (var f in items) c.AppendField(new Field { FieldName = f.FieldName, FieldType = f.FieldType, MskLength = f.MskLength });
            return c;
        }
    }

    /// <summary>One attribute row: values by field index or name.</summary>
    public class Record
    {
        public Fields Fields { get; set; }
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Record() { Fields = new Fields(); }
        public Record(Fields fields) { Fields = fields ?? new Fields(); }

        public object get_FldVal(string name)
        {
            object v;
            return values.TryGetValue(name, out v) ? v : null;
        }

        public object get_FldVal(int index)
        {
            return index >= 0 && index < Fields.Count ? get_FldVal(Fields[index].FieldName) : null;
        }

        public void set_FldVal(string name, object value)
        {
            if (Fields.GetItem(name) == null) Fields.AppendField(new Field { FieldName = name });
            values[name] = value;
        }

        public string GetFldToStr(string name)
        {
            object v = get_FldVal(name);
            return v == null ? "" : v.ToString();
        }

        public Record Clone()
        {
            var r = new Record(Fields.Clone());
            foreach (var kv in values) r.values[kv.Key] = kv.Value;
            return r;
        }
    }
}

namespace MapGIS.GeoObjects.Info
{
    public class GeomInfo { }
}

namespace MapGIS.GeoObjects.SpatialRef
{
    public class SRefData
    {
        public string SRSName { get; set; }
    }
}

// Stand-in for the GIS engine's map document (MapGIS.GeoMap): a .mapx is a small XML file of this stand-in's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MapGIS.GeoDataBase;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Att;
using MapGIS.GeoObjects.Geometry;

namespace MapGIS.GeoMap
{
    public enum DocItemType { DOCUMENT, MAP, LAYER, OBJECTCLS }

    public enum LayerState { UNUSING, USING, VISIBLE, EDITABLE, ACTIVE }

    public class DocumentItem
    {
        public string Name { get; set; }
        public virtual DocItemType DocItemType { get { return DocItemType.LAYER; } }
        public DocumentItem Parent { get; set; }
    }

    public class MapLayer : DocumentItem
    {
        public LayerState State { get; set; }
        public virtual GeomType GeometryType { get { return GeomType.Unknown; } }
        public virtual string URL { get { return ""; } }
        public virtual IBasCls GetData() { return null; }
        public Map Map { get { var p = Parent; while (p != null && !(p is Map)) p = p.Parent; return p as Map; } }
        public MapLayer() { State = LayerState.VISIBLE; }
    }

    public class VectorLayer : MapLayer
    {
        private readonly SFeatureCls cls;

        public VectorLayer(SFeatureCls cls) { this.cls = cls; Name = cls.Name; }
        public override GeomType GeometryType { get { return cls.GeomType; } }
        public override string URL { get { return cls.URL; } }
        public override IBasCls GetData() { return cls; }
    }

    public class GroupLayer : MapLayer
    {
        private readonly List<MapLayer> layers = new List<MapLayer>();

        public int Count { get { return layers.Count; } }
        public MapLayer this[int i] { get { return layers[i]; } }
        public void Append(MapLayer layer) { layer.Parent = this; layers.Add(layer); }
        public List<MapLayer> Layers { get { return layers; } }
    }

    public class SelectSetItem
    {
        public MapLayer Layer { get; set; }
        public List<long> IDList { get; set; }
    }

    public class SelectSet
    {
        private readonly List<SelectSetItem> items = new List<SelectSetItem>();

        public List<SelectSetItem> Get() { return items; }
        public void Clear() { items.Clear(); }
        public void Append(SelectSetItem item) { items.Add(item); }
    }

    public enum SelectLayerControl { Visual, SELECT_INACTIVE_LAYER }
    public enum SelectDataType { ObjectAndLinetxt }
    public enum SelectMode { Top, SELECTABLE_LAYER }
    public enum UnionMode { E_OBJECT_MODE }

    public class SelectOption
    {
        public SelectLayerControl LayerCtrl { get; set; }
        public SelectDataType DataType { get; set; }
        public SelectMode SelMode { get; set; }
        public UnionMode UnMode { get; set; }
    }

    public class Map : GroupLayer
    {
        private readonly SelectSet selectSet = new SelectSet();

        public override DocItemType DocItemType { get { return DocItemType.MAP; } }
        public SelectSet GetSelectSet() { return selectSet; }

        /// <summary>Every non-group layer of the map, depth first.</summary>
        public IEnumerable<MapLayer> AllLayers()
        {
            return Flatten(this);
        }

        private static IEnumerable<MapLayer> Flatten(GroupLayer g)
        {
            foreach (var l in g.Layers)
            {
                if (l is GroupLayer) { foreach (var x in Flatten((GroupLayer)l)) yield return x; }
                else yield return l;
            }
        }
    }

    /// <summary>
    /// The open document. A .mapx file holds maps (layers with geometry type, fields and features, group layers)
    /// and attribute-only tables; see README for the format.
    /// </summary>
    public class Document : DocumentItem
    {
        public delegate void ClosedDocumentHandle(object sender, EventArgs e);
        public delegate void CreatedDocumentHandle(object sender, EventArgs e);
        public delegate void OpenedDocumentHandle(object sender, EventArgs e);

        public event ClosedDocumentHandle ClosedDocument;
        public event CreatedDocumentHandle CreatedDocument;
        public event OpenedDocumentHandle OpenedDocument;

        public override DocItemType DocItemType { get { return DocItemType.DOCUMENT; } }
        public string FilePath { get; private set; }
        public List<Map> Maps { get; private set; }
        public List<ObjectCls> Tables { get; private set; }
        public DataBase DataBase { get; private set; }

        public Document()
        {
            Maps = new List<Map>();
            Tables = new List<ObjectCls>();
        }

        public bool IsOpened { get { return FilePath != null; } }

        public void Close()
        {
            if (FilePath == null && Maps.Count == 0) return;
            Maps.Clear();
            Tables.Clear();
            FilePath = null;
            if (ClosedDocument != null) ClosedDocument(this, EventArgs.Empty);
        }

        public bool Open(string path)
        {
            Close();
            if (!File.Exists(path)) return false;
            XElement root;
            using (var stream = File.OpenRead(path)) root = XElement.Load(stream);
            FilePath = path;
            Name = Path.GetFileNameWithoutExtension(path);
            DataBase = DataBase.Get(Name);
            DataBase.Classes.Clear();
            foreach (XElement m in root.Elements("map"))
            {
                var map = new Map { Name = (string)m.Attribute("name") ?? "新地图", Parent = this };
                ReadLayers(m, map);
                Maps.Add(map);
            }
            foreach (XElement t in root.Elements("table"))
            {
                var data = DataBase.CreateCls((string)t.Attribute("name"), GeomType.Unknown, 0, ReadFields(t), "ocls");
                foreach (XElement r in t.Elements("row")) data.Append(null, ReadAtt(r, data.Fields), null);
                Tables.Add(new ObjectCls(data));
            }
            if (OpenedDocument != null) OpenedDocument(this, EventArgs.Empty);
            return true;
        }

        private void ReadLayers(XElement parent, GroupLayer into)
        {
            foreach (XElement e in parent.Elements())
            {
                if (e.Name == "group")
                {
                    var g = new GroupLayer { Name = (string)e.Attribute("name") };
                    ReadLayers(e, g);
                    into.Append(g);
                }
                else if (e.Name == "layer")
                {
                    GeomType type = (GeomType)Enum.Parse(typeof(GeomType), (string)e.Attribute("geom") ?? "Reg");
                    var data = DataBase.CreateCls((string)e.Attribute("name"), type, 0, ReadFields(e), "sfcls");
                    foreach (XElement f in e.Elements("feature")) data.Append(ParseGeometry(type, (string)f.Attribute("xy")), ReadAtt(f, data.Fields), null);
                    into.Append(new VectorLayer(new SFeatureCls(data)));
                }
            }
        }

        private static Fields ReadFields(XElement e)
        {
            var fields = new Fields();
            foreach (XElement f in e.Elements("field"))
            {
                fields.AppendField(new Field
                {
                    FieldName = (string)f.Attribute("name"),
                    FieldType = (FieldType)Enum.Parse(typeof(FieldType), (string)f.Attribute("type") ?? "eFldTypeString")
                });
            }
            return fields;
        }

        private static Record ReadAtt(XElement e, Fields fields)
        {
            var r = new Record(fields);
            foreach (var fld in fields.All)
            {
                XAttribute a = e.Attribute(fld.FieldName);
                if (a != null) r.set_FldVal(fld.FieldName, a.Value);
            }
            return r;
        }

        /// <summary>"x y,x y,..." gives a point (one dot), a line or a polygon ring by the layer's type.</summary>
        public static IGeometry ParseGeometry(GeomType type, string xy)
        {
            if (string.IsNullOrEmpty(xy)) return null;
            Dots3D[] dots = xy.Split(',').Select(p => p.Trim().Split(' '))
                .Select(p => new Dots3D(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture), 0)).ToArray();
            if (type == GeomType.Reg) return new GeoPolygon { Dots = dots };
            if (type == GeomType.Pnt) return new GeoPoint { Dots = dots };
            return new GeoLine { Dots = dots };
        }

        public static string FormatGeometry(IGeometry g)
        {
            var dots = g as GeoDots;
            if (dots == null && g is GeoPolygons && ((GeoPolygons)g).Count > 0) dots = ((GeoPolygons)g)[0];
            if (dots == null) return null;
            return string.Join(",", dots.Dots.Select(d => d.X.ToString(CultureInfo.InvariantCulture) + " " + d.Y.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>Writes maps (one layer per class) into a .mapx of this stand-in's format.</summary>
        public static void Write(string path, string mapName, IEnumerable<SFeatureCls> classes)
        {
            var map = new XElement("map", new XAttribute("name", mapName));
            foreach (var cls in classes)
            {
                var layer = new XElement("layer", new XAttribute("name", cls.Name), new XAttribute("geom", cls.GeomType == GeomType.Reg ? "Reg" : cls.GeomType.ToString()));
                foreach (var f in cls.Fields.All) layer.Add(new XElement("field", new XAttribute("name", f.FieldName), new XAttribute("type", f.FieldType)));
                foreach (var feat in cls.Data.Features.Values)
                {
                    var fe = new XElement("feature");
                    string xy = feat.Geometry == null ? null : FormatGeometry(feat.Geometry);
                    if (xy != null) fe.Add(new XAttribute("xy", xy));
                    foreach (var f in cls.Fields.All)
                    {
                        object v = feat.Att.get_FldVal(f.FieldName);
                        if (v != null) fe.Add(new XAttribute(f.FieldName, v));
                    }
                    layer.Add(fe);
                }
                map.Add(layer);
            }
            new XElement("mapx", map).Save(path);
        }
    }
}

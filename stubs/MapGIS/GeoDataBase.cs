// Stand-in for the GIS engine's data access (MapGIS.GeoDataBase): classes, queries and record sets held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Att;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.Info;
using MapGIS.GeoObjects.SpatialRef;

namespace MapGIS.GeoDataBase
{
    [Flags]
    public enum SetCursorType
    {
        Forward = 0, eDynamicBidirectional = 1, eUpdatable = 2, UpdateBeforeQuery = 4, E_READONLY = 8, E_READONLY_BULK = 16
    }

    public enum SpaQueryMode { Intersect, E_INTERSECT = Intersect }

    public enum XClsType { XSFCls, XOCls, XClsFds, XClsFeaDs = XClsFds }

    public interface IBasCls
    {
        string URL { get; }
        string Name { get; }
    }

    public interface IVectorCls : IBasCls
    {
        void Close();
    }

    /// <summary>One stored row: geometry (null for object classes), attributes and info.</summary>
    public class Feature
    {
        public long ID;
        public IGeometry Geometry;
        public Record Att;
        public GeomInfo Info;
    }

    /// <summary>The data of one class, shared by every SFeatureCls/ObjectCls opened on it.</summary>
    public class ClsData
    {
        public string Name;
        public string URL;
        public GeomType GeomType;
        public int DsID;
        public Fields Fields = new Fields();
        public SortedDictionary<long, Feature> Features = new SortedDictionary<long, Feature>();
        public DataBase DataBase;

        public long Append(IGeometry geometry, Record att, GeomInfo info)
        {
            long id = Features.Count == 0 ? 1 : Features.Keys.Max() + 1;
            Record r = att == null ? new Record(Fields) : att.Clone();
            foreach (var f in r.Fields.All.ToList())
            {
                if (Fields.GetItem(f.FieldName) == null) Fields.AppendField(f);
            }
            r.Fields = Fields;
            Features[id] = new Feature { ID = id, Geometry = geometry, Att = r, Info = info ?? new GeomInfo() };
            return id;
        }
    }

    public class SpatialRefMng
    {
        private readonly List<SRefData> refs = new List<SRefData> { new SRefData { SRSName = "默认" } };

        public SRefData Get(int srID) { return srID >= 1 && srID <= refs.Count ? refs[srID - 1] : null; }

        public int GetID(string name)
        {
            int i = refs.FindIndex(r => r.SRSName == name);
            if (i < 0) { refs.Add(new SRefData { SRSName = name }); i = refs.Count - 1; }
            return i + 1;
        }
    }

    /// <summary>An in-memory geodatabase; every database is reached by name through gdbp:// URLs.</summary>
    public class DataBase
    {
        private static readonly Dictionary<string, DataBase> registry = new Dictionary<string, DataBase>();
        private static int tempCount;
        public string Name { get; private set; }
        public SpatialRefMng SpatialRefMng { get; private set; }
        public List<string> Datasets = new List<string>();
        public List<ClsData> Classes = new List<ClsData>();

        private DataBase(string name)
        {
            Name = name;
            SpatialRefMng = new SpatialRefMng();
        }

        public static DataBase Get(string name)
        {
            DataBase db;
            if (!registry.TryGetValue(name, out db)) registry[name] = db = new DataBase(name);
            return db;
        }

        public static DataBase OpenTempDB() { return Get("Temp" + (++tempCount)); }
        public static void FreeTempDB(DataBase db) { if (db != null) registry.Remove(db.Name); }

        public static ClsData Find(string url)
        {
            foreach (var db in registry.Values)
            {
                var c = db.Classes.FirstOrDefault(x => string.Equals(x.URL, url, StringComparison.OrdinalIgnoreCase));
                if (c != null) return c;
            }
            return null;
        }

        public int XClsIsExist(XClsType type, string name)
        {
            if (type == XClsType.XClsFds) return Datasets.IndexOf(name) + 1;
            var c = Classes.FirstOrDefault(x => x.Name == name);
            return c == null ? 0 : Classes.IndexOf(c) + 1;
        }

        public int CreateFds(string name, int srID)
        {
            if (!Datasets.Contains(name)) Datasets.Add(name);
            return Datasets.IndexOf(name) + 1;
        }

        public ClsData CreateCls(string name, GeomType type, int dsID, Fields fields, string kind)
        {
            string ds = dsID > 0 && dsID <= Datasets.Count ? Datasets[dsID - 1] + "/" : "";
            var data = new ClsData
            {
                Name = name, GeomType = type, DsID = dsID, DataBase = this,
                URL = "gdbp://" + Name + "/" + ds + kind + "/" + name,
                Fields = fields == null ? new Fields() : fields.Clone()
            };
            Classes.RemoveAll(c => c.URL == data.URL);
            Classes.Add(data);
            return data;
        }
    }

    public class QueryDef : IDisposable
    {
        public SetCursorType CursorType { get; set; }
        public IGeometry Spatial { get; private set; }

        public void SetSpatial(IGeometry geometry, SpaQueryMode mode) { Spatial = geometry; }
        public void Dispose() { }

        internal bool Accepts(Feature f)
        {
            if (Spatial == null) return true;
            var e = Spatial.GetExtent();
            return f.Geometry != null && e != null && e.Meets(f.Geometry.GetExtent());
        }
    }

    public class RecordSet : IDisposable
    {
        private readonly List<Feature> rows;
        private int pos = -1;

        public RecordSet(IEnumerable<Feature> rows) { this.rows = rows.ToList(); }

        public int Count { get { return rows.Count; } }
        public void MoveFirst() { pos = 0; }
        public void MoveNext() { pos++; }
        public bool IsBOF { get { return pos < 0; } }
        public bool IsEOF { get { return pos >= rows.Count; } }
        private Feature Cur { get { return pos >= 0 && pos < rows.Count ? rows[pos] : null; } }
        public long CurrentID { get { return Cur == null ? 0 : Cur.ID; } }
        public Record Att { get { return Cur == null ? null : Cur.Att; } }
        public IGeometry Geometry { get { return Cur == null ? null : Cur.Geometry; } }
        public void Detach() { }
        public void Dispose() { }
    }

    /// <summary>Common part of feature and object classes.</summary>
    public abstract class XClsBase : IBasCls, IDisposable
    {
        protected ClsData data;

        public ClsData Data { get { return data; } }
        public string URL { get { return data == null ? "" : data.URL; } }
        public string Name { get { return data == null ? "" : data.Name; } }
        public long Count { get { return data == null ? 0 : data.Features.Count; } }
        /// <summary>A description of the class's fields: a copy, so only Create with them makes a class that has them.</summary>
        public Fields Fields { get { return data == null ? null : data.Fields.Clone(); } }
        public DataBase GDataBase { get; protected set; }
        public int DsID { get { return data == null ? 0 : data.DsID; } }
        public int SrID { get { return 1; } }

        protected XClsBase() { }
        protected XClsBase(DataBase db) { GDataBase = db; }
        protected XClsBase(ClsData data) { Attach(data); }

        public void Attach(ClsData d) { data = d; GDataBase = d == null ? null : d.DataBase; }

        public bool Open(string url)
        {
            Attach(DataBase.Find(url));
            return data != null;
        }

        public RecordSet Select(QueryDef def)
        {
            if (data == null) return null;
            return new RecordSet(data.Features.Values.Where(f => def == null || def.Accepts(f)));
        }

        public Record GetAtt(long id)
        {
            Feature f;
            return data != null && data.Features.TryGetValue(id, out f) ? f.Att : null;
        }

        public bool UpdateAtt(long id, Record att)
        {
            Feature f;
            if (data == null || !data.Features.TryGetValue(id, out f)) return false;
            foreach (var fld in att.Fields.All) f.Att.set_FldVal(fld.FieldName, att.get_FldVal(fld.FieldName));
            return true;
        }

        public void Close() { }
        public void Dispose() { }
    }

    public class SFeatureCls : XClsBase, IVectorCls
    {
        public SFeatureCls() { }
        public SFeatureCls(DataBase db) : base(db) { }
        public SFeatureCls(ClsData data) : base(data) { }

        public GeomType GeomType { get { return data == null ? GeomType.Unknown : data.GeomType; } }

        public int Create(string name, GeomType type, int dsID, int srID, Fields flds = null)
        {
            if (GDataBase == null) return 0;
            Attach(GDataBase.CreateCls(name, type, dsID, flds, "sfcls"));
            return GDataBase.Classes.IndexOf(data) + 1;
        }

        public long Append(IGeometry geometry, Record att, GeomInfo info)
        {
            return data == null ? 0 : data.Append(geometry, att, info);
        }

        public IGeometry GetGeometry(long id)
        {
            Feature f;
            return data != null && data.Features.TryGetValue(id, out f) ? f.Geometry : null;
        }

        public GeomInfo GetInfo(long id)
        {
            Feature f;
            return data != null && data.Features.TryGetValue(id, out f) ? f.Info : null;
        }
    }

    public class ObjectCls : XClsBase
    {
        public ObjectCls(ClsData data) : base(data) { }
    }
}

// Stand-in for the maker's GIS helpers the analyses use (namespace Lnd.BaseGisOper): current map and document, line-to-polygon topology, class copy, default fields, data sources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lnd.BaseDC;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Att;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.SpatialRef;
using MapGIS.GISControl;
using MapGIS.PluginEngine;

namespace Lnd.BaseGisOper
{
    public static partial class BaseGlobalOper
    {
        public static string lndGetCurDocumetFilePath(IApplication app = null)
        {
            app = app ?? PluginHost.Application;
            return app == null || app.Document == null ? null : app.Document.FilePath;
        }

        /// <summary>The folder of the current document.</summary>
        public static string lndGetCurDocumetPath(IApplication app)
        {
            string file = lndGetCurDocumetFilePath(app);
            return string.IsNullOrEmpty(file) ? file : file.Substring(0, Math.Max(0, file.LastIndexOfAny(new[] { '\\', '/' })));
        }

        /// <summary>The spatial reference of the current map's first class.</summary>
        public static SRefData lndGetCurSRefData()
        {
            Map map = lndGetCurMap();
            SFeatureCls cls = map == null ? null : map.AllLayers().Select(l => l.GetData()).OfType<SFeatureCls>().FirstOrDefault();
            return cls == null ? null : cls.GDataBase.SpatialRefMng.Get(cls.SrID);
        }
    }

    public static partial class BaseMapOper
    {
        public static MapLayer lndMapGetLayer(Map map, string name, bool p3 = false)
        {
            return map == null ? null : map.AllLayers().FirstOrDefault(l => l.Name == name);
        }

        public static bool lndMapGetAllLayer(Map map, ref List<MapLayer> layers)
        {
            if (map == null) return false;
            layers.AddRange(map.AllLayers());
            return true;
        }
    }

    public static class BaseGeometryOper
    {
        private static bool Same(Dots3D a, Dots3D b) { return Math.Abs(a.X - b.X) < 1e-6 && Math.Abs(a.Y - b.Y) < 1e-6; }

        /// <summary>Joins the lines end to end; every chain that closes becomes a polygon in reg. Returns their number.</summary>
        public static int lndLinTopo2RegCls(SFeatureCls lin, SFeatureCls reg, int p3 = 1)
        {
            var lines = lin.Data.Features.Values.Select(f => f.Geometry as GeoDots).Where(g => g != null && g.Dots.Length >= 2)
                .Select(g => g.Dots.ToList()).ToList();
            int made = 0;
            while (lines.Count > 0)
            {
                List<Dots3D> ring = lines[0];
                lines.RemoveAt(0);
                for (bool grown = true; grown && !Same(ring[0], ring[ring.Count - 1]);)
                {
                    grown = false;
                    for (int i = 0; i < lines.Count && !grown; i++)
                    {
                        List<Dots3D> l = lines[i];
                        if (Same(l[l.Count - 1], ring[ring.Count - 1])) l.Reverse();
                        if (!Same(l[0], ring[ring.Count - 1])) continue;
                        ring.AddRange(l.Skip(1));
                        lines.RemoveAt(i);
                        grown = true;
                    }
                }
                if (ring.Count >= 4 && Same(ring[0], ring[ring.Count - 1]))
                {
                    reg.Append(new GeoPolygon { Dots = ring.ToArray() }, null, null);
                    made++;
                }
            }
            return made;
        }
    }

    public static partial class BaseClsOper
    {
        /// <summary>Appends every feature of src (geometry, attributes, info) to dest.</summary>
        public static bool lndClsCopy(SFeatureCls dest, SFeatureCls src, object p3)
        {
            if (dest == null || src == null || src.Data == null) return false;
            foreach (Feature f in src.Data.Features.Values.ToList()) dest.Append(f.Geometry, f.Att, f.Info);
            return true;
        }
    }

    public static partial class BaseFldOper
    {
        public static Field DefaultFieldArea { get { return new Field { FieldName = "面积", FieldType = FieldType.eFldTypeDouble }; } }
        public static Field DefaultFieldPerimeter { get { return new Field { FieldName = "周长", FieldType = FieldType.eFldTypeDouble }; } }
    }

    public static class DataBaseOper
    {
        /// <summary>Opens the data source of that name (an in-memory database).</summary>
        public static DataBase InitDataBase(string name, object p2 = null, object p3 = null)
        {
            return DataBase.Get(name);
        }
    }
}

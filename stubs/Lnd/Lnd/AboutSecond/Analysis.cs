// Stand-in for the maker's range-analysis engine (namespace Lnd.Analysis), plain: the result file holds the range class and, per map layer, the features whose extent meets the range.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GeoObjects.Geometry;

namespace Lnd.Analysis
{
    public static class CSAnalysisOper
    {
        public const string STR_MAPFILENAME = "分析结果.mapx";

        public static bool AnalysisStat(SFeatureCls frame, Map map, List<string> subNames, List<string> tables, string savePath,
            int pm, int mu, int gq, object p9, int p10, int p11, bool p12, object p13 = null)
        {
            return WriteResult(frame, map, savePath);
        }

        public static bool AnalysisStat_MultRect(SFeatureCls frame, Map map, List<string> subNames, List<string> tables, string savePath,
            int pm, int mu, int gq, object p9, bool p10)
        {
            return WriteResult(frame, map, savePath);
        }

        private static bool WriteResult(SFeatureCls frame, Map map, string savePath)
        {
            List<Rect> range = frame.Data.Features.Values.Where(f => f.Geometry != null).Select(f => f.Geometry.GetExtent()).ToList();
            DataBase db = DataBase.OpenTempDB();
            var classes = new List<SFeatureCls> { frame };
            foreach (MapLayer layer in map == null ? new MapLayer[0] : map.AllLayers())
            {
                var src = layer.GetData() as SFeatureCls;
                if (src == null) continue;
                var cls = new SFeatureCls(db);
                cls.Create(layer.Name, src.GeomType, 0, src.SrID, src.Fields);
                foreach (Feature f in src.Data.Features.Values.Where(f => f.Geometry != null && range.Any(r => r.Meets(f.Geometry.GetExtent()))))
                {
                    cls.Append(f.Geometry, f.Att, f.Info);
                }
                classes.Add(cls);
            }
            Document.Write(Path.Combine(savePath, STR_MAPFILENAME), "分析结果", classes);
            DataBase.FreeTempDB(db);
            return true;
        }
    }

    public static class BaseAnalysis
    {
        public static string GetTimeString() { return DateTime.Now.ToString("yyyyMMddHHmmssfff"); }

        /// <summary>Deletes the feature dataset and its classes.</summary>
        public static bool FdsDel(DataBase db, int fdsID)
        {
            if (fdsID <= 0 || fdsID > db.Datasets.Count) return false;
            db.Classes.RemoveAll(c => c.DsID == fdsID);
            db.Datasets[fdsID - 1] = null;
            return true;
        }
    }
}

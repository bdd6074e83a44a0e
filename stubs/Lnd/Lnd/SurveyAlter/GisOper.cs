// Stand-in for the maker's GIS helpers (namespace Lnd.BaseGisOper): the current application, map, layers and classes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lnd.BaseOper;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GISControl;
using MapGIS.PluginEngine;

namespace Lnd.BaseGisOper
{
    public static partial class BaseGlobalOper
    {
        public static IApplication lndGetCurApplication() { return PluginHost.Application; }

        /// <summary>The map control of the active map view.</summary>
        public static MapControl lndGetCurMapCtrl(IApplication app)
        {
            var view = (app ?? PluginHost.Application)?.ActiveContentsView as IMapContentsView;
            return view == null ? null : view.MapControl;
        }

        /// <summary>The map shown in the active map view; null when none is open.</summary>
        public static Map lndGetCurMap(IApplication app = null)
        {
            MapControl ctrl = lndGetCurMapCtrl(app);
            return ctrl == null ? null : ctrl.ActiveMap;
        }

        public static MapLayer lndMapCurGetLayer(string name) { return BaseMapOper.lndMapGetLayer(lndGetCurMap(), name); }

        public static SFeatureCls lndMapCurGetSfcls(string name) { return BaseMapOper.lndMapGetsfcls(lndGetCurMap(), name, true); }

        /// <summary>An attribute-only class of the open document, by name.</summary>
        public static ObjectCls lndMapCurGetObjcls(string name)
        {
            IApplication app = PluginHost.Application;
            if (app == null || app.Document == null || lndGetCurMap() == null) return null;
            return app.Document.Tables.FirstOrDefault(t => t.Name == name);
        }

        /// <summary>The system version from SysSet.ini.</summary>
        public static string LndGetSysVersion()
        {
            return IniFile.Read(System.IO.Path.Combine(BaseOperate.GetFrameIniPath(), "SysSet.ini"), "系统信息", "版本", "");
        }
    }

    public static partial class BaseMapOper
    {
        public static SFeatureCls lndMapGetsfcls(Map map, string name, bool visibleOnly)
        {
            MapLayer layer = lndMapGetLayer(map, name);
            return layer == null ? null : layer.GetData() as SFeatureCls;
        }
    }

    public static partial class BaseClsOper
    {
        /// <summary>Any one record's value of the field (the first feature holding one); false when there is none.</summary>
        public static bool GetRadomRcd(SFeatureCls cls, string field, ref string value)
        {
            if (cls == null || cls.Data == null) return false;
            foreach (Feature f in cls.Data.Features.Values)
            {
                string v = f.Att.GetFldToStr(field);
                if (v != "") { value = v; return true; }
            }
            return false;
        }

        /// <summary>The ids of the records that meet the expression (a DataTable filter); every id for "".</summary>
        public static List<long> lndGetOidsByExp(XClsBase cls, string exp)
        {
            var ids = new List<long>();
            if (cls == null || cls.Data == null) return ids;
            var table = new DataTable();
            table.Columns.Add("__ID", typeof(long));
            foreach (var f in cls.Fields.All) table.Columns.Add(f.FieldName, typeof(string));
            foreach (Feature f in cls.Data.Features.Values)
            {
                DataRow row = table.Rows.Add(f.ID);
                foreach (var fld in cls.Fields.All) row[fld.FieldName] = f.Att.GetFldToStr(fld.FieldName);
            }
            foreach (DataRow r in table.Select(string.IsNullOrEmpty(exp) ? null : exp)) ids.Add((long)r["__ID"]);
            return ids;
        }

        /// <summary>A temporary class holding copies of the given features.</summary>
        public static IVectorCls lndGetTempClsFromCls(SFeatureCls cls, List<long> ids)
        {
            if (cls == null || cls.Data == null || ids == null) return null;
            var tmp = new SFeatureCls(DataBase.OpenTempDB());
            tmp.Create(cls.Name + "_tmp", cls.GeomType, 0, 1, cls.Fields);
            foreach (long id in ids)
            {
                Feature f;
                if (cls.Data.Features.TryGetValue(id, out f)) tmp.Append(f.Geometry, f.Att, f.Info);
            }
            return tmp;
        }
    }

    public static partial class BaseFldOper
    {
        public static int lndGetFieldNo(XClsBase cls, string field, bool flag)
        {
            return cls == null || cls.Fields == null ? -1 : cls.Fields.GetIndex(field);
        }
    }
}

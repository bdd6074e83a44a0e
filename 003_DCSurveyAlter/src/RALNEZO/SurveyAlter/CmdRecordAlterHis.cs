/*
 * Lets the user pick features on the map and opens a window listing the change history reached
 * through their TO_STATEID values. OnClick calls GoAll on the shared alter manager, installs a
 * selection tool, and hooks BasToolChanged so that switching to any other tool calls GoCur. When a
 * pick finishes, selTool_SelectFinished collects the distinct TO_STATEID values and shows
 * FormRecordAlterHis as a top-most modeless window. Closing that window, or clicking any command,
 * stops the flash and unhooks the tool handler. threadGetTOids instead gathers ids from every
 * feature whose area overlaps the picked shapes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MapGIS.PluginEngine;
using System.Data;
using MapGIS.GISControl;
using MapGIS.GeoObjects;
using MapGIS.GeoMap;
using MapGIS.GeoDataBase;
using Lnd.BaseOper;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.Att;
using Lnd.BaseGisOper;
using Lnd.JxEdit;
using DevExpress.XtraEditors;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;

namespace RALNEZO.SurveyAlter
{
    public class CmdRecordAlterHis : ICommand, IPlugin
    {
        private IApplication hk;
        /// <summary>
        /// The open history window, if any. It is replaced on each finished pick and closed when a
        /// command is clicked.
        /// </summary>
        private FormRecordAlterHis formRecordAlterHis = null;
        /// <summary>
        /// True from the moment a history window is shown until its FormClosed handler runs. It
        /// decides whether a new pick must first close the previous window.
        /// </summary>
        private bool bShow = false;
        /// <summary>
        /// Taken in OnClick and reused by the pick handler and the close handler.
        /// </summary>
        private MapControl mapCtrl = null;
        private List<Int64> toOidlst = null;
        /// <summary>
        /// Kept so MapCtrl_BasToolChanged can tell this selection tool apart from any other tool.
        /// </summary>
        private SelectDataEx selTool = null;
        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }

        }

        /// <summary>
        /// 命令标题
        /// </summary>
        public string Caption
        {
            get { return "恢复变更历史"; }
        }

        /// <summary>
        /// 命令类别
        /// </summary>
        public string Category
        {
            get { return "RALNEZO.SurveyAlter"; }
        }

        /// <summary>
        /// 命令是否选中
        /// </summary>
        public bool Checked
        {
            get { return false; }
        }

        /// <summary>
        /// 命令是否可用
        /// </summary>
        public bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// 命令名称
        /// </summary>
        public string Name
        {
            get { return "CmdRecordAlterHis"; }
        }

        /// <summary>
        /// 命令注释
        /// </summary>
        public string Tooltip
        {
            get { return "恢复图斑历史"; }
        }

        public string Message
        {
            get { return ""; }
        }

        /// <summary>
        /// 响应
        /// </summary>
        public void OnClick()
        {
            // Without the shared alter manager the command does nothing.
            if (GApp.g_alterManageObj == null)
            {
                return;
            }
            toOidlst = new List<long>();
            mapCtrl = BaseGlobalOper.lndGetCurMapCtrl(null);
            // Removing the handler first stops repeated clicks from attaching it twice. A delegate
            // built from the same method and instance matches the one already attached.
            mapCtrl.BasToolChanged -= new MapControl.BasToolChangedEventHandle(MapCtrl_BasToolChanged);
            // GoAll takes effect before the user picks and lasts until MapCtrl_BasToolChanged
            // calls GoCur.
            GApp.g_alterManageObj.GoAll();
            SelectOption options = new SelectOption();
            // The pick works on inactive layers, unions results by object, and is limited to
            // selectable layers. It uses a round pick shape, an intersect test and the left mouse
            // button.
            options.LayerCtrl = SelectLayerControl.SELECT_INACTIVE_LAYER;
            options.UnMode = UnionMode.E_OBJECT_MODE;
            options.SelMode = SelectMode.SELECTABLE_LAYER;
            selTool = new SelectDataEx(mapCtrl, null, options, IATool.SelectType.SELECT_ROUND,
                                                      SpaQueryMode.E_INTERSECT, System.Windows.Forms.MouseButtons.Left, true);
            selTool._bShowAll = false;
            selTool.SelectFinished += new SelectDataEx.SelectFinishedEventHandler(selTool_SelectFinished);
            // Both tool switches happen while the change handler is detached, so neither one
            // reaches MapCtrl_BasToolChanged and triggers GoCur.
            mapCtrl.SetBasTool(null);
            mapCtrl.SetBasTool(selTool);
            // From here on, any tool change other than to selTool leads to GoCur.
            mapCtrl.BasToolChanged += new MapGIS.GISControl.MapControl.BasToolChangedEventHandle(MapCtrl_BasToolChanged);
        }

        void MapCtrl_BasToolChanged(object sender, MapGIS.GISControl.BasToolChangedEventArgs e)
        {
            // Any new tool that is not this selection tool ends the GoAll state, and that includes
            // null.
            if (e.NewTool != selTool)
            {
                GApp.g_alterManageObj.GoCur();
            }
        }

        void selTool_SelectFinished(SelectSet selSet)
        {
            // A null set is ignored and the tool stays installed.
            if (selSet == null)
            {
                return;
            }
            // Only one history window is kept. A window left open from an earlier pick is closed
            // and disposed before the new one is built.
            if (bShow)
            {
                if (formRecordAlterHis!=null)
                {
                    formRecordAlterHis.Close();
                    formRecordAlterHis.Dispose();
                    formRecordAlterHis = null;
                }
            }
            // The pick is one-shot: the tool is removed and the cursor reset. Because null is not
            // selTool, the still-attached handler treats this as a switch away.
            mapCtrl.SetBasTool(null);
            mapCtrl.Cursor = System.Windows.Forms.Cursors.Default;
            List<long> listToOids = new List<long>();
            List<SelectSetItem> lstSelSets = selSet.Get();
            #region 获取选中的toOid
            foreach (SelectSetItem ssi in lstSelSets)
            {
                MapLayer selMpLyr = ssi.Layer;
                IBasCls basCls = selMpLyr.GetData();
                if (basCls is SFeatureCls)
                {
                    SFeatureCls sfcls = basCls as SFeatureCls;
                    int iFromStateIdIdx = BaseFldOper.lndGetFieldNo(sfcls, "FROM_STATEID", false);
                    int iToStateIdIdx = BaseFldOper.lndGetFieldNo(sfcls, "TO_STATEID", false);
                    // A layer whose class has no TO_STATEID field (index below zero) contributes
                    // nothing.
                    if (iToStateIdIdx < 0)
                    {
                        continue;
                    }
                    foreach (long id in ssi.IDList)
                    {
                        // Records that cannot be read, or whose TO_STATEID is null, are skipped.
                        MapGIS.GeoObjects.Att.Record sfAtt = sfcls.GetAtt(id);
                        if (sfAtt == null)
                        {
                            continue;
                        }
                        object oToStateId = sfAtt.get_FldVal(iToStateIdIdx);
                        if (oToStateId == null)
                        {
                            continue;
                        }
                        long toStateId = 0;
                        // A value that does not parse leaves toStateId at 0, which the check below
                        // drops. For example, "57" gives 57 and is kept, while "abc" gives 0 and
                        // is skipped.
                        long.TryParse(oToStateId.ToString(), out toStateId);
                        // The ids 0 and 100000000 are never collected.
                        if(toStateId==0||toStateId==100000000)
                        {
                            continue;
                        }
                        // Ids are kept distinct in first-seen order. Two picked records that both
                        // hold 57 add it once.
                        if (!listToOids.Contains(toStateId))
                        {
                            listToOids.Add(toStateId);
                        }
                    }
                }
            }
            // When nothing qualifies, a message is shown and no window opens. The tool is already
            // removed, so the user must click the command again to pick.
            if ( listToOids == null || listToOids.Count == 0)
            {
                XtraMessageBox.Show("此处未查询到变更历史!");
                return;
            }
            #endregion
            #region 构造变更记录
            bShow = true;
            // The window is built from the distinct ids and shown top-most and modeless, so the
            // map stays usable. Its FormClosed handler later resets bShow and detaches the tool
            // handler.
            formRecordAlterHis = new FormRecordAlterHis(listToOids);
            formRecordAlterHis.TopMost = true;
            formRecordAlterHis.FormClosed+=new FormClosedEventHandler(FormRecordAlterHis_FormClosed);
            formRecordAlterHis.Show();   
            #endregion
        }
        /// <summary>
        /// 线程操作
        /// </summary>
        /// <param name="objSelItems"></param>
        void threadGetTOids(object objSelItems)
        {
            // The argument is typed object and cast below. Null, another type or an empty list
            // ends the method with nothing changed.
            if (objSelItems == null)
            {
                return;
            }
            List<SelectSetItem> lstSelSets = objSelItems as List<SelectSetItem>;
            if (lstSelSets == null || lstSelSets.Count == 0)
            {
                return;
            }
            BaseShowProgress.SetTipInfo("正在查询变更历史");
            // toOidlst is replaced with a new list on each run, so ids from an earlier run are
            // dropped.
            toOidlst = new List<long>();
            foreach (SelectSetItem ssi in lstSelSets)
            {
                MapLayer selMpLyr = ssi.Layer;
                IBasCls basCls = selMpLyr.GetData();
                if (basCls is SFeatureCls)
                {
                    GeoPolygon geoPoly = null;
                    RecordSet selSfRs = null;
                    SFeatureCls selSfCls = null;
                    QueryDef qryDf = new QueryDef();
                    //获取选中要素的外围面
                    IVectorCls tempCls = BaseClsOper.lndGetTempClsFromCls(basCls as SFeatureCls, ssi.IDList);
                    // If no temporary class is built for a layer, that layer is skipped.
                    if (tempCls == null)
                    {
                        continue;
                    }
                    if (tempCls is SFeatureCls)
                    {
                        // The picked shapes are read once and used twice: to build the query
                        // polygon and to confirm each hit.
                        List<IGeometry> geomLst = GetGeomlst(tempCls as SFeatureCls);
                        if (geomLst != null && geomLst.Count > 0)
                        {
                            selSfCls = new SFeatureCls();
                            // The layer's class is opened again from its URL, so the query covers
                            // all of its features, not only the picked ones.
                            if (selSfCls.Open(basCls.URL))
                            {
                                //构造查询面
                                geoPoly = CreateBigPolygon(tempCls as SFeatureCls);
                                // The single polygon from CreateBigPolygon serves as the spatial
                                // filter. Each feature it returns is checked again with
                                // IsRealInter against the separate picked shapes before its id
                                // counts.
                                qryDf.SetSpatial(geoPoly, SpaQueryMode.E_INTERSECT);
                                selSfRs = selSfCls.Select(qryDf);
                                if (selSfRs != null)
                                {
                                    selSfRs.MoveFirst();
                                    // Every path through the loop calls MoveNext before
                                    // continuing, so the cursor always advances.
                                    while (!selSfRs.IsBOF && !selSfRs.IsEOF)
                                    {
                                        MapGIS.GeoObjects.Att.Record rcd = selSfRs.Att;
                                        IGeometry geom = selSfRs.Geometry;
                                        if (geom == null || !IsRealInter(geom, geomLst))
                                        {
                                            selSfRs.MoveNext();
                                            continue;
                                        }
                                        object oToStateId = rcd.get_FldVal("TO_STATEID");
                                        if (oToStateId == null)
                                        {
                                            selSfRs.MoveNext();
                                            continue;
                                        }
                                        long toStateId = 0;
                                        long.TryParse(oToStateId.ToString(), out toStateId);
                                        // Same filtering as in selTool_SelectFinished: a value
                                        // that does not parse, 0 and 100000000 are skipped, and
                                        // ids stay distinct.
                                        if (toStateId == 0 || toStateId == 100000000)
                                        {
                                            selSfRs.MoveNext();
                                            continue;
                                        }
                                        if (!toOidlst.Contains(toStateId))
                                        {
                                            toOidlst.Add(toStateId);
                                        }
                                        selSfRs.MoveNext();
                                    }
                                }
                            }
                        }
                        // The picked shapes are tested against every feature found, so they are
                        // released only after the search.
                        if (geomLst != null)
                        {
                            foreach (IGeometry o_Geom in geomLst)
                            {
                                if (o_Geom is GeoPolygon)
                                {
                                    (o_Geom as GeoPolygon).Dispose();
                                }
                            }
                        }
                    }
                    // Per-layer cleanup runs in this order: the temporary class, the query
                    // definition, the query polygon, then the reopened class.
                    tempCls.Close();
                    if (tempCls is SFeatureCls)
                    {
                        (tempCls as SFeatureCls).Dispose();
                    }
                    qryDf.Dispose();
                    if (geoPoly != null)
                    {
                        geoPoly.Dispose();
                    }
                    if (selSfCls != null)
                    {
                        selSfCls.Close();
                        selSfCls.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 获取几何面
        /// </summary>
        /// <param name="sfcls"></param>
        /// <returns></returns>
        private List<IGeometry> GetGeomlst(SFeatureCls sfcls)
        {
            // Returns null rather than an empty list for a null or empty class. threadGetTOids
            // checks for both.
            if (sfcls == null || sfcls.Count == 0)
            {
                return null;
            }
            List<IGeometry> geomLst = new List<IGeometry>(); QueryDef qryDf;
            RecordSet selSfRs;
            qryDf= new QueryDef();
            // A read-only bulk cursor is used because the records are only read.
            qryDf.CursorType = SetCursorType.E_READONLY_BULK;
            selSfRs = sfcls.Select(qryDf);
            if (selSfRs != null)
            {
                selSfRs.MoveFirst();
                while (!selSfRs.IsEOF)
                {
                    IGeometry geom = selSfRs.Geometry;
                    if (geom != null)
                    {
                        geomLst.Add(geom);
                    }
                    selSfRs.MoveNext();
                }
                // The record set is detached and disposed once reading ends. The geometries in the
                // list go back to the caller, which disposes the polygon ones.
                selSfRs.Detach();
                selSfRs.Dispose();
            }
            qryDf.Dispose();
            return geomLst;
        }
        /// <summary>
        /// 判断是否是真正相交
        /// </summary>
        /// <param name="geom"></param>
        /// <param name="geoms"></param>
        /// <returns></returns>
        private bool IsRealInter(IGeometry geom, List<IGeometry> geoms)
        {
            // Returns true as soon as one polygon in the list shares area with geom. Entries that
            // are not GeoPolygon are ignored.
            if (geom == null || geoms == null)
            {
                return false;
            }
            bool bRes = false;
            foreach (IGeometry o_Geom in geoms)
            {
                if (o_Geom is GeoPolygon)
                {
                    GeoPolygon gp = o_Geom as GeoPolygon;
                    if (gp != null)
                    {
                        //相交分析
                        object dualObj = gp.Intersection(geom);
                        // Only a polygon or multi-polygon result counts as a real intersection.
                        // Null or any other result type leaves bRes false.
                        if (dualObj is GeoPolygon || dualObj is GeoPolygons)
                        {
                            bRes = true;
                        }
                    }
                }
                if(bRes)
                {
                    break;
                }
            }
            return bRes;
        }
        void FormRecordAlterHis_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, including closes from selTool_SelectFinished and
            // PluginContainer_CommandClickedEvent, so the flash stops each time.
            bShow = false;
            if (mapCtrl != null)
            {
                mapCtrl.EndFlash();
                // After this, tool changes no longer lead to GoCur.
                mapCtrl.BasToolChanged -= new MapControl.BasToolChangedEventHandle(MapCtrl_BasToolChanged);
                mapCtrl.Refresh();
            }
        }
        /// <summary>
        /// 构造一个比较大的面
        /// </summary>
        /// <param name="sfcls"></param>
        /// <returns></returns>
        private GeoPolygon CreateBigPolygon(SFeatureCls sfcls)
        {
            if (sfcls == null)
            {
                return null;
            }
            // Builds one polygon whose dot array holds every dot of every polygon and
            // multi-polygon in the class, appended in record order. For example, records with 5
            // and 4 dots give a 9-dot polygon. Other geometry types add nothing.
            GeoPolygon geoPoly = new GeoPolygon();
            List<Dots3D> dtLst = new List<Dots3D>();
            SFeatureCls selSfCls = sfcls;
            RecordSet selSfRs;
            QueryDef qryDf = new QueryDef();
            qryDf.CursorType = SetCursorType.E_READONLY;
            selSfRs = selSfCls.Select(qryDf);
            if (selSfRs != null)
            {
                selSfRs.MoveFirst();
                while (!selSfRs.IsEOF)
                {
                    switch (selSfRs.Geometry.Type)
                    { 
                        case MapGIS.GeoObjects.GeometryType.E_GEO_POLYGON:
                            {
                               GeoPolygon geom = selSfRs.Geometry as GeoPolygon;
                               if (geom.Dots==null)
                               {
                                   break;
                               }
                               for (int j = 0; j < geom.Dots.Length;j++)
                               {
                                  dtLst.Add(geom.Dots[j]); 
                               }
                                break;
                            }
                        case MapGIS.GeoObjects.GeometryType.E_GEO_POLYGONS:
                            {
                               // A multi-polygon contributes the dots of each of its parts in
                               // index order.
                               GeoPolygons geom = selSfRs.Geometry as GeoPolygons;
                               if (geom==null)
                               {
                                    break;
                               }
                               for (int i = 0; i < geom.Count; i++)
                               {
                                   for (int j = 0; j < geom[i].Dots.Length; j++)
                                   {
                                      dtLst.Add(geom[i].Dots[j]); 
                                   }
                               }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    
                    }
                    
                    selSfRs.MoveNext();
                }
                // The collected dots are copied into an array and assigned in one step.
                Dots3D[] dts = new Dots3D[dtLst.Count];
                for (int i = 0; i < dtLst.Count;i++)
                {
                    dts[i] = dtLst[i];
                }
                geoPoly.Dots = dts;
                selSfRs.Detach();
                selSfRs.Dispose();
                qryDf.Dispose();
                return geoPoly;
            }
            // When Select returns nothing, the caller gets null.
            qryDf.Dispose();
            return null;
        }
        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 初始化插件
        /// </summary>
        /// <param name="hook">应用程序实例</param>
        public void OnCreate(IApplication hook)
        {

            // The license check is called before the command subscribes to anything.
            AlterCommonOper.LndSurveyAlterSysIsLicense();
 
            // The application comes from BaseGlobalOper, not from hook. With no current
            // application nothing is subscribed.
            IApplication curApp = BaseGlobalOper.lndGetCurApplication();
            if (curApp != null)
            {
                curApp.PluginContainer.CommandClickedEvent += new CommandClickedHandler(PluginContainer_CommandClickedEvent);
            }
        }

        void PluginContainer_CommandClickedEvent(ICommand command)
        {
            // Any command click closes and disposes an open history window. Closing it also runs
            // FormRecordAlterHis_FormClosed.
            if (formRecordAlterHis != null)
            {
                formRecordAlterHis.Close();
                formRecordAlterHis.Dispose();
                formRecordAlterHis = null;
            }
        }
        #endregion
    }
}

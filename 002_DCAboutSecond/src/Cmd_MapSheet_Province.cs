/*
 * Analyses the area of one map sheet. OnClick requires an active map and asks the user to pick a
 * sheet in FrmMapSheetAnalysis. On OK it builds a temporary polygon class in a temporary database,
 * with area and perimeter fields and the current spatial reference, and appends the sheet outline
 * to it. ShowDialog is then called on that class. The fields and the temporary database are
 * released after ShowDialog returns, so any override of ShowDialog has to finish using the class
 * before it returns.
 */
using System;
using System.Drawing;
using MapGIS.PluginEngine;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using Lnd.BaseDC;
using Lnd.BaseGisOper;
using MapGIS.GeoDataBase;
using Lnd.AboutSecond;
using MapGIS.GeoMap;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.SpatialRef;
using MapGIS.GeoObjects.Att;

namespace DC.AboutSecond
{
    /// <summary>
    /// 省内统计分析Cmd  
    /// </summary>
    public class Cmd_MapSheet_Province : ICommand
    {
        /// <summary>
        /// 写ini文件
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "分幅范围分析"; }
        }

        public string Category
        {
            get { return ("DC.AboutSecond"); }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Message
        {
            get { return ""; }
        }

        public string Name
        {
            get { return "Cmd_MapSheet_Province"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            Map curMap = BaseGlobalOper.lndGetCurMap();
            // The map is checked before the sheet dialog is shown, so without one no dialog
            // appears.
            if (curMap == null)
            {
                XtraMessageBox.Show("取当前激活的地图失败");
                return;
            }
            FrmMapSheetAnalysis mapSheetDlg = new FrmMapSheetAnalysis();
            if (mapSheetDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MapSheetObject mapSheet = mapSheetDlg.SelectdMapSheet;
                SRefData srefTemp = BaseGlobalOper.lndGetCurSRefData();

                SFeatureCls sfclsTemp = null;
                //创建DB
                DataBase dbTemp = DataBase.OpenTempDB();
                //创建记录集
                sfclsTemp = new SFeatureCls(dbTemp);
                //创建fld
                Fields fldds = new Fields();

                fldds.AppendField(BaseFldOper.DefaultFieldArea);
                fldds.AppendField(BaseFldOper.DefaultFieldPerimeter);
                // The spatial reference ID stays 0 when the current map has no spatial reference
                // data; otherwise it is looked up by SRS name in the temporary database.
                int srID = 0;
                if (null != srefTemp)
                {
                    srID = dbTemp.SpatialRefMng.GetID(srefTemp.SRSName);
                }
                // A random GUID names the class, so each run creates a new one. Create returning 0
                // or less skips the append and the dialog, but the cleanup below still runs.
                if (sfclsTemp.Create(Guid.NewGuid().ToString(), MapGIS.GeoObjects.GeomType.eGeomPolygon, 0, srID, fldds) > 0)
                {
                    // The sheet geometry is built in the current spatial reference. The as cast
                    // yields null if it is not a GeoPolygon.
                    GeoPolygon geoReg = MapSheetTool.GetGeomertyOfSheet(mapSheet, srefTemp) as GeoPolygon;
                    sfclsTemp.Append(geoReg, null, null);
                    ShowDialog(sfclsTemp);
                }
                fldds.Dispose();
                //释放内部内存
                DataBase.FreeTempDB(dbTemp);
            }
        }
        /// <summary>
        /// 弹出窗体
        /// </summary>
        public virtual void ShowDialog(MapGIS.GeoDataBase.SFeatureCls sfclsTemp)
        {
            FormProvinceAnalysis dlg = new FormProvinceAnalysis(sfclsTemp, AnalysisType.SUMOFE);
            dlg.ShowDialog();
        }
        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        { }

        #endregion
    }
}

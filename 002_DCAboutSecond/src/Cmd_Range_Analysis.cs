/*
 * Lets the user draw a range, either as polygons or as lines, and analyses it. OnClick registers
 * OnFinish and opens the edit tool in polygon mode. OnFinish reads the mode the user ended in.
 * Lines are turned into a new polygon class, and drawn polygons are used directly. The result goes
 * to FormProvinceAnalysis in BUFF mode, and the tool is cleared after the dialog returns. OnCreate
 * keeps the host and attaches the edit tool to it.
 */
using System;
using System.Drawing;
using MapGIS.PluginEngine;
using MapGIS.GeoDataBase;
using Lnd.JxEdit;
using Lnd.BaseGisOper;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    public class Cmd_Range_Analysis : ICommand
    {
        /// <summary>
        /// Holds the edit mode read in OnFinish. It decides both how the polygon class is obtained
        /// and whether OnFinish releases it.
        /// </summary>
        private JxEditMode m_mode = JxEditMode.RegCls;
        private IApplication m_app = null;
        /// <summary>
        /// 写ini文件
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "范围分析(不动产)"; }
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
            get { return "Cmd_Range_Analysis"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }
        public void OnClick()
        {
            //调用函数
            JxEditTool.ApplyFunction = OnFinish;
            // The callback is set before showing the tool so that applying the edit calls
            // OnFinish. RegCls is only the starting mode, and the user can switch.
            JxEditTool.Show(true, JxEditMode.RegCls, true);

        }
        public void OnFinish()
        {
            // The mode is captured before the tool is hidden below, and it drives the rest of this
            // method.
            m_mode = JxEditTool.CurEditMode;
            JxEditTool.Show(false, JxEditMode.Line, true);
            //弹出窗体
            MapGIS.GeoDataBase.SFeatureCls resSFCls = null;
            MapGIS.GeoDataBase.SFeatureCls bufferSFCls = null;
            if (m_mode == JxEditMode.Line)
            {
                bufferSFCls = JxEditTool.LinSFCls;
                //线转面
                if (bufferSFCls != null)
                {
                    // The new polygon class is created in the same database as the line class,
                    // with the same DsID and SrID and no attribute fields. It then receives the
                    // result of lndLinTopo2RegCls on the lines.
                    resSFCls = new MapGIS.GeoDataBase.SFeatureCls(bufferSFCls.GDataBase);
                    resSFCls.Create(Guid.NewGuid().ToString(),
                        MapGIS.GeoObjects.GeomType.eGeomPolygon, bufferSFCls.DsID, bufferSFCls.SrID, null);
                    BaseGeometryOper.lndLinTopo2RegCls(bufferSFCls, resSFCls, 1);
                }
            }
            else if (m_mode == JxEditMode.RegCls)
            {
                // The drawn polygon class belongs to the edit tool, so it is not closed here.
                resSFCls = JxEditTool.RegSFCls;
            }
            // In any mode other than Line or RegCls, or when LinSFCls is null, resSFCls is still
            // null when passed to the form.
            FormProvinceAnalysis dlg = new FormProvinceAnalysis(resSFCls, AnalysisType.BUFF);
            dlg.ShowDialog();
            // The polygon class built from lines is released once the dialog is done with it.
            if (resSFCls != null && m_mode == JxEditMode.Line)
            {
                resSFCls.Close();
                resSFCls.Dispose();
            }
            // ClearAll runs only after the modal dialog returns, so the tool's classes stay usable
            // during the analysis.
            JxEditTool.ClearAll();
        }
        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        {
            m_app = hook;
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }
}

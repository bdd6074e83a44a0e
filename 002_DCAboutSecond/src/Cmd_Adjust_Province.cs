/*
 * Lets the user outline an area with the shared JxEdit tool and then opens the province-level
 * analysis form for that area. OnClick sets OnFinish as the tool's apply callback and shows the
 * tool in region-edit mode. When the user applies, OnFinish turns the drawn shape into a region
 * class and collects each subject's years from the adjusted document layers through GetSubYear. It
 * then shows FormProvinceAnalysis modally. OnCreate attaches the tool to the host application and
 * keeps the hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using System.IO;
using MapGIS.GeoDataBase;
using MapGIS.GISControl;
using MapGIS.GeoMap;
using MapGIS.GeoObjects;
using Lnd.Analysis;
using Lnd.ServerDebugOper;
using Lnd.BaseOper;
using Lnd.BaseGisOper;
using Lnd.UnitStat;
using Lnd.AboutSecond;
using Lnd.JxEdit;
using DevExpress.XtraEditors;
using Lnd.StatEngine;

namespace DC.AboutSecond
{
    /// <summary>
    /// 调阅分析 省市级 命令类
    /// </summary>
    public class Cmd_Adjust_Province : ICommand
    {
        private IApplication m_app;
        /// <summary>
        /// Holds the mode the tool was in when the user applied. OnFinish uses it to choose how to
        /// get the region class and whether to release that class afterwards.
        /// </summary>
        private JxEditMode m_mode = JxEditMode.RegEdit;
        public Cmd_Adjust_Province() { }

        ///
        /// 写ini配置文件
        ///
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "调阅区分析"; }
        }

        public string Category
        {
            get { return "DC.AboutSecond"; }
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
            get { return "Cmd_Adjust_Province"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        /// <summary>
        /// Maps each subject name to the years found under the "年度" key of its adjusted layers'
        /// classification info. A subject's first layer creates its list, which is empty when that
        /// layer has no year. Later layers add a year only if it is not blank and not listed yet.
        /// Example: layers (A,2019), (A,2020), (A,2019) and (B, no year) give A → [2019, 2020] and
        /// B → []. With no adjusted layers the dictionary is left unchanged.
        /// </summary>
        private void GetSubYear(ref Dictionary<string,List<string>> dicSubYear)
        {
            List<Lnd.BaseDC.LayerNodeInfo> lstLayers = Lnd.BaseDC.LndDocOperator.AdjustedLayers;
            if (lstLayers == null)
            {
                return;
            }
            int CurLayerCount = lstLayers.Count;
            string strSubName = "";
            Dictionary<string, string> dicClsInfo = null;
            string strFldValues = null;
            for (int i = 0; i < CurLayerCount; i++)
            {
                strFldValues = "";
                List<string> lstSubYears = new List<string>();
                Lnd.BaseDC.LayerNodeInfo oneLayernode = lstLayers[i];
                strSubName = oneLayernode.StrSubName;
                dicClsInfo =oneLayernode.DicClassfyInfo;
                if (dicClsInfo.ContainsKey("年度"))
                {
                    strFldValues = dicClsInfo["年度"];
                    lstSubYears.Add(strFldValues);
                }
                if (!dicSubYear.ContainsKey(strSubName))
                {
                    dicSubYear.Add(strSubName, lstSubYears);
                }
                else
                {
                    lstSubYears = dicSubYear[strSubName];
                    if ((!string.IsNullOrWhiteSpace(strFldValues))&&(!lstSubYears.Contains(strFldValues)))
                    {
                        lstSubYears.Add(strFldValues);
                        dicSubYear[strSubName] = lstSubYears;
                    }
                }
            }
        }
         
        public void OnClick()
        {
            JxEditTool.ApplyFunction = OnFinish;
            JxEditTool.Show(true, JxEditMode.RegEdit);
        }
        #endregion
        /// <summary>
        /// 完成
        /// </summary>
        public void OnFinish()
        {
            // The mode is read before the tool is hidden, and it decides which branch below runs.
            m_mode = JxEditTool.CurEditMode;
            JxEditTool.Show(false, JxEditMode.Line);

            SFeatureCls pTmpFtCls = null;
            SFeatureCls pMoveCls = null;
            if (m_mode == JxEditMode.Line)
            {
                pTmpFtCls = JxEditTool.LinSFCls;
                if (pTmpFtCls != null)
                {
                    // In line mode, a temporary region class with a fresh GUID name is created in
                    // the line class's database, dataset and spatial reference. The drawn lines
                    // are then converted into regions inside it.
                    pMoveCls = new SFeatureCls(pTmpFtCls.GDataBase);
                    pMoveCls.Create(Guid.NewGuid().ToString(), GeomType.Reg, pTmpFtCls.DsID, pTmpFtCls.SrID);
                    BaseGeometryOper.lndLinTopo2RegCls(pTmpFtCls, pMoveCls, 1);
                }
            }
            else if (m_mode == JxEditMode.RegEdit)
            {
                // Region mode uses the tool's own class directly, so the release step below skips
                // it. In any other mode pMoveCls stays null, and null is what reaches the form.
                pMoveCls = JxEditTool.RegSFCls;
            }

            Dictionary<string, List<string>> dicSubYear = new Dictionary<string, List<string>>();
            GetSubYear(ref dicSubYear);
          // The last two arguments carry the subject-year map just built and 0.
          FormProvinceAnalysis frm = new FormProvinceAnalysis(pMoveCls, AnalysisType.RectAnalysis, dicSubYear, 0);
          frm.ShowDialog();
          // The region class built from lines is released once the dialog is done with it.
          if (pMoveCls != null && m_mode == JxEditMode.Line)
          {
              pMoveCls.Close();
              pMoveCls.Dispose();
          }
          // Resets the tool only after the modal dialog has returned.
          JxEditTool.ClearAll();
        }
        #region IPlugin 成员

        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
            m_app = hook;
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }
}

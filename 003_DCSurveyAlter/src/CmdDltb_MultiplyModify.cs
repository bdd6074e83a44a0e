/*
 * Registers a plug-in command that, on click, calls BeginMultiplyAlter with its own caption, false
 * and an empty string. When created, it runs the shared license check; no other state is kept.
 */
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using alter = Lnd.BaseAlter;
using ctrl = MapGIS.GISControl;
using geodatabase = MapGIS.GeoDataBase;
using geoobjects = MapGIS.GeoObjects;
using geomap = MapGIS.GeoMap;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 地类图斑批量修改
    /// </summary>
    public class CmdDltb_MultiplyModify : plug.ICommand, plug.IPlugin
    {

        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            // This caption becomes the first argument of BeginMultiplyAlter. It is the only
            // argument that differs from CmdDltb_MultiplyAlter's call, since both pass false and
            // an empty string.
            get { return "地类图斑批量修改"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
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
            get { return "CmdDltb_MultiplyModify"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            Lnd.SurveyAlter.MultiAlterOperNew.BeginMultiplyAlter(Caption, false, "");
        }
        /// <summary>
        /// The license check runs only here at creation. OnClick does not call it again before
        /// starting the batch operation.
        /// </summary>
        public void OnCreate(IApplication hook)
        {
            //加载授权检测文件Lnd.BaseSurvey
            Lnd.SurveyAlter.AlterCommonOper.LndSurveyAlterSysIsLicense();
        }

        #endregion
    }
}

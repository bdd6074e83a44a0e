/*
 * Registers the 导入面地形数据 command with the MapGIS plugin host and forwards each click to a shared
 * object. The properties are constants, so the command is always enabled and never checked, and it
 * has no image, message or tooltip. OnClick calls go("", true) on GApp.g_driverobj. OnCreate has
 * an empty body.
 */
using System.Drawing;

using MapGIS.PluginEngine;

using Lnd.BaseSurveyAlter;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;
using Lnd.MGBaseGisTableOper;
using Lnd.MGBaseGisDataLayerOper;

using MapGIS.GeoDataBase;
using MapGIS.UI;
using Lnd.BaseGisOper;
using MapGIS.GeoMap;

using Lnd.MGBaseGisAttTableOper;


namespace DC.SurveyAlter
{
    /// <summary>
    /// 导入面地形数据图层
    /// </summary>
    public class cmdRegGeo_Imp : MapGIS.PluginEngine.ICommand, MapGIS.PluginEngine.IPlugin
    {
        #region IPlugin接口

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "导入面地形数据"; }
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
            get { return "cmdRegGeo_Imp"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Without the shared object, the click returns silently before go.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
                return;

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
       
        /// <summary>
        /// Nothing runs at creation, and the host reference is not kept.
        /// </summary>
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }
}

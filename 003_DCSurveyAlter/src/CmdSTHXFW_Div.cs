/*
 * Registers the 分割生态红线范围 command with the MapGIS plugin host and hands each click to a shared
 * object. Fixed property values keep the command always enabled and never checked, and it shows no
 * image, message or tooltip. OnClick passes control to GApp.g_driverobj through go("", true).
 * OnCreate has an empty body, so creation runs nothing.
 */
using System.Drawing;

using MapGIS.PluginEngine;

using Lnd.Drawing;
using Lnd.BaseSurveyAlter;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;

using DevExpress.XtraEditors;

using MapGIS.WorkSpace.Plugin;
using MapGIS.GeoDataBase;
using Lnd.BaseGisOper;
using MapGIS.GeoMap;
using MapGIS.DisplayStyle;
using System.Windows.Forms;
using MapGIS.GeoObjects;
using Lnd.Database;
using MapGIS.Geometry;
using Lnd.MGBaseGisAttTableOper;
using MapGIS.UI;
using Lnd.MGBaseGisTableOper;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 分割生态红线范围
    /// </summary>
    public class CmdSTHXFW_Div : MapGIS.PluginEngine.ICommand, MapGIS.PluginEngine.IPlugin
    {
        #region IPlugin接口

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "分割生态红线范围"; }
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
            get { return "CmdSTHXFW_Div"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // If GApp.g_driverobj is null, the click ends here without feedback. Otherwise go runs
            // with constant arguments.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
                return;

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }

        /// <summary>
        /// No setup or check happens at creation, and the host argument is not kept.
        /// </summary>
        public void OnCreate(IApplication hook)
        {

        }

        #endregion
    }
}

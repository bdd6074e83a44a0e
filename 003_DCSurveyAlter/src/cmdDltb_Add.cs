/*
 * Registers the 新增地类图斑 command with the MapGIS plugin host and forwards each click to a shared
 * object. The properties all return constants, so the command is always enabled and never checked,
 * with no image, message or tooltip. OnCreate runs AlterCommonOper.LndSurveyAlterSysIsLicense when
 * the host creates the command. OnClick calls go("", true) on GApp.g_driverobj.
 */
using System.Drawing;

using MapGIS.PluginEngine;

using Lnd.BaseSurveyAlter;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;

using MapGIS.WorkSpace.Plugin;
using MapGIS.GeoDataBase;
using Lnd.BaseGisOper;
using MapGIS.GeoMap;

using Lnd.MGBaseGisAttTableOper;
using MapGIS.UI;
using Lnd.MGBaseGisTableOper;
using DevExpress.XtraEditors;


namespace DC.SurveyAlter
{
    /// <summary>
    /// 地类图斑新增
    /// </summary>
    public class cmdDltb_Add : MapGIS.PluginEngine.ICommand, MapGIS.PluginEngine.IPlugin
    {
        #region IPlugin接口

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "新增地类图斑"; }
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
            get { return "cmdDltb_Add"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // If the shared object is null, the click returns quietly and go is never reached.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
                return;

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }

        public void OnCreate(IApplication hook)
        {
            // OnCreate ignores any result of this call, so creation completes the same way
            // whatever the call reports.
            AlterCommonOper.LndSurveyAlterSysIsLicense();

        }
        #endregion
    }
}

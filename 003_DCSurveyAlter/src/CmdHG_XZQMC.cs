/*
 * Registers the 行政区名称变更 command with the MapGIS plugin host and delegates each click to a shared
 * object. The properties return fixed values: the command is always enabled and never checked,
 * with no image, message or tooltip. OnCreate runs AlterCommonOper.LndSurveyAlterSysIsLicense once
 * at creation, and OnClick calls go on GApp.g_driverobj.
 */
using System.Drawing;

using MapGIS.PluginEngine;

using Lnd.BaseSurveyAlter;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;


namespace DC.SurveyAlter
{
    /// <summary>
    /// 行政区名称变更
    /// </summary>
    public class CmdHG_XZQMC : MapGIS.PluginEngine.ICommand, MapGIS.PluginEngine.IPlugin
    {
        #region IPlugin接口

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "行政区名称变更"; }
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
            get { return "CmdHG_XZQMC"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Without the shared object, the method returns before go and leaves no message for
            // the user.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
                return;

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }

        public void OnCreate(IApplication hook)
        {
            // Any return value from this call is ignored.
            AlterCommonOper.LndSurveyAlterSysIsLicense();
        }
        #endregion
    }
}

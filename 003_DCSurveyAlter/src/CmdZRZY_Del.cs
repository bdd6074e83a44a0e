/*
 * Registers the 删除通用图层 command with the MapGIS plugin host. A click must pass two checks in order:
 * BaseGlobalOper.lndGetCurMap must return a map, or a failure message is shown, and
 * GApp.g_driverobj must be set. Only then does it call go("", true). The properties are constants,
 * so the command is always enabled and never checked, and OnCreate is empty.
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
    /// 自然资源图层删除
    /// </summary>
    public class CmdZRZY_Del : MapGIS.PluginEngine.ICommand, MapGIS.PluginEngine.IPlugin
    {
        #region IPlugin接口

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "删除通用图层"; }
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
            get { return "CmdZRZY_Del"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Because the map is checked first, a user with no current map gets the failure
            // message even when the shared object is also null.
            Map pMap = BaseGlobalOper.lndGetCurMap();
            if (pMap == null)
            {
                XtraMessageBox.Show("获取当前地图文档失败");
                return;
            }
            // With a map but no shared object, the click returns silently, with no message box.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
                return;

            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }

        public void OnCreate(IApplication hook)
        {

        }
        #endregion
    }
}

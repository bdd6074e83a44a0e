/*
 * This command updates surface terrain data by parameters. It calls the shared change driver's go
 * method with an empty action name and true. It does nothing while GApp.g_driverobj is null, and
 * IniGApp in dockWndAlterManage sets that driver.
 */
using System.Windows.Forms;

using Lnd.SurveyAlter;
using Lnd.BaseAlter;

namespace DC.SurveyAlter
{
    public class cmdRegGeo_ParamUpdate : MapGIS.PluginEngine.ICommand
    {
        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "参数修改面地形数据"; }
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
            get { return "cmdRegGeo_ParamUpdate"; }
        }

        public void OnClick()
        {
            // The driver is created during dockWndAlterManage startup; if that startup failed, the
            // command returns without a message.
            if (GApp.g_driverobj == null)
            {
                return;
            }

            GApp.g_driverobj.go("", true);


        }

        public string Tooltip
        {
            get { return ""; }
        }

        #endregion

        #region IPlugin 成员

        /// <summary>
        /// Nothing is stored from the hook, since OnClick reaches everything through GApp.
        /// </summary>
        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
        }


        #endregion
    }
}

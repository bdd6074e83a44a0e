/*
 * Registers a plug-in command that calls go("", true) on the shared GApp.g_driverobj when it is
 * not null. When created, it runs the shared license check.
 */
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using ctrl = MapGIS.GISControl;
using geodatabase = MapGIS.GeoDataBase;
using geoobjects = MapGIS.GeoObjects;
using geomap = MapGIS.GeoMap;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 区新增地类图斑
    /// </summary>
    public class cmdDltb_AddByReg : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            // Only this caption and Name set the command apart; the click path matches the other
            // go-based commands.
            get { return "区新增地类图斑"; }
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
            get { return "cmdDltb_AddByReg"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // While the shared GApp.g_driverobj is null, the click returns silently and never
            // reaches go.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // The fixed arguments carry nothing that identifies this command.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {
            //加载授权检测文件Lnd.BaseSurvey
            Lnd.SurveyAlter.AlterCommonOper.LndSurveyAlterSysIsLicense();
        }

        #endregion
    }
}

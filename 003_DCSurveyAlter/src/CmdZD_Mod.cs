/*
 * Defines a plugin command that forwards its click to the shared GApp driver object and runs the
 * license routine when it is created. It keeps no fields, and its properties are constants.
 */
using System.Windows.Forms;
using Lnd.BaseAlter;
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;


namespace DC.SurveyAlter
{
    /// <summary>
    /// 修改宗地属性 命令类
    /// </summary>
    public class CmdZD_Mod : ICommand
    {
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "修改宗地属性"; }
        }

        public string Category
        {
            // This category differs from the "DC.SurveyAlter" string used by the other
            // driver-based commands shown here.
            get { return "DC.MGAlter"; }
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
            get { return "CmdZD_Mod"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // If no driver object exists, the click does nothing.
            if (GApp.g_driverobj == null) return;

            // The arguments are constants, with nothing specific to this command.
            GApp.g_driverobj.go("", true);
        }


        public void OnCreate(IApplication hook)
        {
            // The license routine runs once, at creation, and its outcome is not stored here.
            AlterCommonOper.LndSurveyAlterSysIsLicense();
        }
    }
}

/*
 * Defines a host command whose click is forwarded to the driver object held by GApp. All of its
 * properties are fixed, and it keeps no state between clicks.
 */
using Lnd.BaseAlter;
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 分割开发园区命令类
    /// </summary>
    public class CmdKFYQ_Div : ICommand
    {
        public System.Drawing.Bitmap Bitmap
        {
            // No icon is provided.
            get { return null; }  
        }

        public string Caption
        {
            get { return "分割开发园区"; }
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
            get { return "CmdKFYQ_Div"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // When the driver object is null, the click ends without any feedback.
            if (GApp.g_driverobj == null) return;

            // Only constant arguments are passed, and nothing taken from this class.
            GApp.g_driverobj.go("", true);
        }

        /// <summary>
        /// OnCreate is empty.
        /// </summary>
        public void OnCreate(IApplication hook)
        {

        }
    }
}

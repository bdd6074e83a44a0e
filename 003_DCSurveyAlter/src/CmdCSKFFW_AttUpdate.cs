/*
 * Defines a plugin command that forwards its click to the driver object in GApp. It has constant
 * properties and no fields, so every instance behaves the same.
 */
using Lnd.BaseAlter;
using Lnd.SurveyAlter;
using MapGIS.PluginEngine;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 土地储备-城市开发范围属性修改命令类
    /// </summary>
    public class CmdCSKFFW_AttUpdate : ICommand
    {
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }  
        }

        public string Caption
        {
            get { return "城市开发范围属性修改"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
        }

        public bool Checked
        {
            get { return false; }
        }

        /// <summary>
        /// Enabled is always true and Checked always false, so the command never disables itself or
        /// shows a toggled state.
        /// </summary>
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
            get { return "CmdCSKFFW_AttUpdate"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // A null driver ends the click quietly, with no warning to the user.
            if (GApp.g_driverobj == null) return;

            // The call takes only constant arguments and nothing read from this command.
            GApp.g_driverobj.go("", true);
        }

        public void OnCreate(IApplication hook)
        {

        }
    }
}

/*
 * Registers a plug-in command that forwards each click to the shared GApp.g_driverobj through
 * go("", true), but only when that object is set. When created, it runs the shared license check.
 */
using System;
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using MapGIS.WorkSpace.Plugin;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 新增界址点
    /// </summary>
    public class CmdJZD_Add : plug.ICommand, plug.IPlugin
    {

        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "新增界址点"; }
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
            get { return "CmdJZD_Add"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // GApp.g_driverobj is shared static state. While it is null the click returns without
            // any message, so the command appears to do nothing.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }

            // The arguments carry nothing specific to this command; CmdJZD_Del, CmdJZD_Mod and
            // CmdJZX_Mod make the identical call.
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

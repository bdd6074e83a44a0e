/*
 * Defines a host command whose click calls the static routine Alter_CFunc.CheckDlYzxAPI directly,
 * without going through the driver object used by the sibling commands. The properties are
 * constants, and the class holds no state.
 */
using Lnd.BaseAlter;
using Lnd.SurveyAlter;

using MapGIS.PluginEngine;
using MapGIS.GeoDataBase;

using DevExpress.XtraEditors;


namespace DC.SurveyAlter
{
    /// <summary>
    /// 变更检查一致性命令类
    /// </summary>
    public class CmdCheckAlterConsistence : ICommand
    {
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "变更一致性检查"; }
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
            get { return "CmdCheckAlterConsistence"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }
        public void OnClick()
        {
            // There is no null or layer check before this call, and no arguments are passed, so
            // the routine has to find any data it needs by itself.
            Alter_CFunc.CheckDlYzxAPI();
        }

        /// <summary>
        /// OnCreate does nothing, and the hook is not kept.
        /// </summary>
        public void OnCreate(IApplication hook)
        {

        }
    }
}

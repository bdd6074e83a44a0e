/*
 * This command runs a change action chosen by name. It does nothing unless the shared driver in
 * GApp.g_driverobj exists; IniGApp in dockWndAlterManage creates that driver. A FormInputActName
 * dialog collects the action name. Only when the user confirms with OK is the name passed to the
 * driver's go method together with true.
 */
using System.Windows.Forms;
using Lnd.BaseAlter;
using Lnd.BaseOper;
using Lnd.SurveyAlter;

namespace DC.SurveyAlter
{
    public class CmdExcuteAct : MapGIS.PluginEngine.ICommand
    {

        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "根据名称执行变更动作"; }
        }

        /// <summary>
        /// The category is "DC.MGAlter", unlike the "DC.SurveyAlter" used by the other commands
        /// here.
        /// </summary>
        public string Category
        {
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
            get { return "cmdExcuteAct"; }
        }

        public void OnClick()
        {
            
            if (GApp.g_driverobj == null)
            {
                return;
            }

            //测试代码
            FormInputActName frm = new FormInputActName();

            // Cancelling or closing the dialog leaves the driver untouched.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                GApp.g_driverobj.go (frm .strActName, true);
            }
            
        }

        public string Tooltip
        {
            get { return ""; }
        }

        #endregion

        #region IPlugin 成员

        /// <summary>
        /// No hook is kept, because OnClick works only through the GApp globals.
        /// </summary>
        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {

        }

        #endregion
    }
}

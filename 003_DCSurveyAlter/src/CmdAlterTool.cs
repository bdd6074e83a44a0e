/*
 * This command maintains the attributes of 地类图斑 after a change. Before showing
 * FormDLTBAttOperation it asks the form to create or open a change project. The dialog is shown
 * only when that succeeds; otherwise the user is told to open a change project first. The form is
 * disposed on both paths.
 */
using System.Windows.Forms;
using MapGIS.GeoMap;
using MapGIS.PluginEngine;
using MapGIS.GeoDataBase;

using Lnd.BaseOper;

using Lnd.BaseAlter;
using Lnd.SurveyAlter;

using Lnd.BaseGisOper;
using Lnd.BaseSurveyAlter;
using DevExpress.XtraEditors;

namespace DC.SurveyAlter
{
    public class CmdAlterTool : MapGIS.PluginEngine.ICommand
    {

        #region Member
        /// <summary>
        /// Kept from OnCreate when the host passes one; OnClick does not read it.
        /// </summary>
        private IApplication hk;//IApplication对象，引用
        #endregion

        #region ICommand
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "变更后地类图斑属性维护"; }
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

        public string Name
        {
            get { return "CmdAlterTool"; }
        }

        public string Tooltip
        {
            get { return "变更后地类图斑属性维护"; }
        }

        public string Message
        {
            get { return ""; }
        }

        public void OnClick()
        {
            FormDLTBAttOperation formdltbattoper = new FormDLTBAttOperation();

            // CreateOrOpenPrj must return true before the dialog opens, so the form never edits
            // without a project.
            if (formdltbattoper.CreateOrOpenPrj())
            {
                formdltbattoper.ShowDialog();
            }
            else
            {
                XtraMessageBox.Show("自动创建或打开项目失败,请先打开一个变更项目", "提示");
                // Disposed and returned here, so the failure path skips the shared Dispose call
                // below and disposes the form only once.
                formdltbattoper.Dispose();
                return;
            }

            formdltbattoper.Dispose();
        }

        public void OnCreate(IApplication hook)
        {
            if (hook != null)
            {
                this.hk = hook;
            }
        }

        #endregion
    }
}

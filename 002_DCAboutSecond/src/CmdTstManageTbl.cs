/*
 * Menu command captioned 表汇表表格管理 that opens FormTstManager as a modal dialog. Its remaining
 * ICommand members return fixed values, and OnCreate ignores the host.
 */
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.AboutSecond;
using Lnd.BaseOper;
using Lnd.BaseStat;
using Lnd.StatEngine;
using Lnd.BaseDC;
using Lnd.StatEngine.Dom;

namespace DC.AboutSecond
{
    public class CmdTstManageTbl: ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "表汇表表格管理"; }
        }

        public string Category
        {
            get { return ("DC.AboutSecond"); }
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
            // CmdImportTbls and CmdTstIptTbls return this same Name string.
            get {return "CmdImportTbls";}
        }

        public string Tooltip
        {
            get {return "";}
        }

        public void OnClick()
        {
           FormTstManager frm = new FormTstManager();

            // ShowDialog blocks until the user closes the form. The form is not disposed here.
            frm.ShowDialog();
        }

        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        {}

        #endregion
    }
}

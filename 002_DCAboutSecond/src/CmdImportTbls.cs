/*
 * Menu command captioned 导入表格 that opens FrmImportTbls as a modal dialog and disposes it when it
 * closes. It has no enable or check logic, and OnCreate ignores the host.
 */
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    /// <summary>
    /// With no access modifier, this class is internal to its assembly, while the other command
    /// classes here are public.
    /// </summary>
    class CmdImportTbls : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get {return null;}
        }

        public string Caption
        {
            get {return "导入表格";}
        }

        public string Category
        {
            get {return ("DC.AboutSecond");}
        }

        public bool Checked
        {
            get {return false;}
        }

        public bool Enabled
        {
            get {return true;}
        }

        public string Message
        {
            get {return "";}
        }

        public string Name
        {
            // CmdTstIptTbls and CmdTstManageTbl return this same Name string.
            get {return "CmdImportTbls";}
        }

        public string Tooltip
        {
            get {return "";}
        }
        /// <summary>
        /// 执行命令
        /// </summary>
        public void OnClick()
        {
            FrmImportTbls dlg = new FrmImportTbls();
            dlg.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so Dispose is called
            // here after it returns.
            dlg.Dispose();
        }
        #endregion
        #region IPlugin 成员
        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        {
        }
        #endregion
    }
}

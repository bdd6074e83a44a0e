/*
 * Menu command captioned 打印表格 that opens a FormTstPrintTbls window. It is always enabled, never
 * checked, and ignores the host passed to OnCreate.
 */
using System.Drawing;

using MapGIS.PluginEngine;
using Lnd.AboutSecond;


namespace DC.AboutSecond
{
    public class CmdPrintTbls : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "打印表格"; }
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
            get { return "CmdPrintTbls"; }
        }
        public string Tooltip
        {
            get { return ""; }
        }
        /// <summary>
        /// 打印出表
        /// </summary>
        public void OnClick()
        {
            FormTstPrintTbls dlg = new FormTstPrintTbls();
            // Show is modeless, so OnClick returns at once and each click opens another window.
            // The form is not disposed here.
            dlg.Show();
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

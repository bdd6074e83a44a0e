/*
 * Menu command captioned 打印出表(不动产) that opens FormProvincePrint for printing tables. It is always
 * enabled and never checked, and OnCreate does nothing with the host.
 */
using System.Drawing;

using MapGIS.PluginEngine;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    /// <summary>
    /// 出表
    /// </summary>
    public class Cmd_Stat_Print : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "打印出表(不动产)"; }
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
            get { return "Cmd_Stat_Print"; }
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
            FormProvincePrint dlg = new FormProvincePrint();
            // Show is modeless, so OnClick returns at once, and repeated clicks open separate
            // windows. The form is not disposed here.
            dlg.Show();
        }
        #endregion


        #region IPlugin 成员

        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        { }

        #endregion
    }
}

/*
 * Menu command captioned 表汇表汇总 that opens FormTstSum as a modal dialog. It is always enabled and
 * never checked, and OnCreate leaves the host unused.
 */
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.AboutSecond;
using Lnd.BaseDC;
using Lnd.BaseStat;


namespace DC.AboutSecond
{
    public class CmdTstSum : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "表汇表汇总"; }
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
            get { return "CmdTstSum"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            FormTstSum frm = new FormTstSum();

            // Blocks until the form is closed. The form is not disposed afterwards in this method.
            frm.ShowDialog();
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

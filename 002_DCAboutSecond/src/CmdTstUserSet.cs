/*
 * Menu command captioned 表汇表设置 that opens FormTstUserSet as a modal dialog. It is always enabled
 * and never checked, and OnCreate does not keep the host.
 */
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.AboutSecond;
using MapGIS.GeoMap;
using Lnd.BaseGisOper;

namespace DC.AboutSecond
{
    public class CmdTstUserSet : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "表汇表设置"; }
        }

        public string Category
        {
            get {return ("DC.AboutSecond");}
        }

        public bool Checked
        {
            get { return false; }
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
            get {return "CmdTstUserSet";}
        }

        public string Tooltip
        {
            get {return "";}
        }

        public void OnClick()
        {
            FormTstUserSet frm = new FormTstUserSet();

            // Blocks until the user closes the settings form. The form is not disposed in this
            // method.
            frm.ShowDialog();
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

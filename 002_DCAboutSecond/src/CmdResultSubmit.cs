/*
 * Registers a plugin command that opens the result-submission form for the document that is
 * currently open. OnClick reads the current document's file path, writes it to the debug log and
 * hands it to FrmResultSumbit. The command keeps no state of its own.
 */
using MapGIS.PluginEngine;
using System.Drawing;
using Lnd.AboutSecond;
using Lnd.ServerDebugOper;
using Lnd.BaseOper;

namespace DC.AboutSecond
{
    public class CmdResultSubmit : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "数据成果汇交"; }
        }

        public string Category
        {
            get { return "DC.AboutSecond"; }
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
            get { return "CmdResultSubmit"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
          
            string curPath = Lnd.BaseGisOper.BaseGlobalOper.lndGetCurDocumetFilePath(null);
            BaseServerDebug.yDebugStrTime(curPath);
            FrmResultSumbit frm = new FrmResultSumbit(curPath);
            // Show is modeless, so OnClick returns while the form is still open, and each click
            // opens another form.
            frm.Show();
        }
        #endregion
        #region IPlugin 成员

        /// <summary>
        /// The hook is not stored; OnClick gets the document path by passing null instead.
        /// </summary>
        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
           
        }

        #endregion
    }
}

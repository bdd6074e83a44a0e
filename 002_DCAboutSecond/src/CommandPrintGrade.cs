/*
 * Adds the county-level report command. When clicked, it takes the current document path, logs it
 * with a timestamp, and opens FormPrintGrade modally with that path and an empty string. OnCreate
 * does no setup, so the command does not depend on the application object.
 */
using MapGIS.PluginEngine;
using MapGIS.GeoObjects;
using Lnd.BaseGisOper;
using Lnd.ServerDebugOper;
using MapGIS.GeoDataBase;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    public class CommandPrintGrade : ICommand, IPlugin
    {
        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "县级报表输出"; }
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
            get { return "CommandPrintGrade"; }
        }

        public void OnClick()
        {
            // Unlike the analysis commands, this uses lndGetCurDocumetPath, and that path is
            // passed to the form unchanged.
            string strMainPath = BaseGlobalOper.lndGetCurDocumetPath(null);
            BaseServerDebug.yDebugStrTime(strMainPath);
            
            FormPrintGrade dlg = new FormPrintGrade(strMainPath, "");
            dlg.ShowDialog();
        }

     
        public string Tooltip
        {
            get { return ""; }
        }


        #endregion

        #region IPlugin 成员

        /// <summary>
        /// This is left empty because OnClick needs no application state.
        /// </summary>
        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
            
        }

        #endregion
    }
}

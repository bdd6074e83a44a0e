/*
 * Registers the province/city-level summary command. OnClick opens FormProvinceStat modally with
 * StatType.YearStat, and all further work is driven by that form.
 */
using MapGIS.PluginEngine;
using System.Drawing;
using System.Windows.Forms;
using Lnd.BaseGisOper;
using Lnd.AboutSecond;
using Lnd.BaseOper;
using MapGIS.GISControl;
using Lnd.BaseStat;
using Lnd.StatEngine;
using MapGIS.GeoMap;
using Lnd.ServerDebugOper;
using DevExpress.XtraEditors;

namespace DC.AboutSecond
{
    /// <summary>
    /// 年度汇总命令 省市级
    /// </summary>
    public class CommandYearStat : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "省市级汇总"; }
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
            get { return "CommandYearStat"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // A new form is created on each click and shown modally, so the command returns only
            // after the form is closed.
            FormProvinceStat frt = new FormProvinceStat(StatType.YearStat);
            frt.ShowDialog();
        }
        #endregion

        #region IPlugin 成员

        /// <summary>
        /// Nothing is attached to the host here, unlike the buffer commands, which attach the edit
        /// tool.
        /// </summary>
        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
           
        }

        #endregion
    }
}

/*
 * Menu command captioned 省市级汇总（林业系统） that opens FormProvinceStat as a modal dialog in Unit_Stat_LY
 * mode. Cmd_Sum_Statistics opens the same form, and the StatType value is the only difference
 * between the two.
 */
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    /// <summary>
    /// 省市级汇总  林业比较特殊
    /// </summary>
    public class CmdUnitStatLY : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "省市级汇总（林业系统）"; }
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
            get { return "CmdUnitStatLY"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // StatType.Unit_Stat_LY is what selects the 林业 behaviour inside the shared
            // FormProvinceStat.
            FormProvinceStat frm = new FormProvinceStat(StatType.Unit_Stat_LY);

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

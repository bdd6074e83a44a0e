/*
 * Menu command captioned 汇总统计(不动产) that opens FormProvinceStat as a modal dialog in Sum_Statistics
 * mode. It shares the form with CmdUnitStatLY, which passes Unit_Stat_LY instead.
 */
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.AboutSecond;


namespace DC.AboutSecond
{
    public class Cmd_Sum_Statistics : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "汇总统计(不动产)"; }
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
            get { return "Cmd_Sum_Statistics"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // StatType.Sum_Statistics is the only setting passed, and the form is not disposed
            // after ShowDialog returns.
            FormProvinceStat frm = new FormProvinceStat(StatType.Sum_Statistics);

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

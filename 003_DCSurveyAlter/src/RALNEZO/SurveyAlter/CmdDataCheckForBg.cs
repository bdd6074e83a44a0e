/*
 * Opens the change-range check dialog, seeded with two values read from a local INI file. DealWith
 * reads the keys BGFW and BGTC from the CheckInfo section of IniTmp.ini in the main config folder.
 * It passes both values, with a fixed title, to FormDataCheckForBg, which is shown modally.
 */
using System.Windows.Forms;
using MapGIS.PluginEngine;
using MapGIS.GISControl;
using MapGIS.GeoObjects;
using MapGIS.GeoMap;
using MapGIS.GeoDataBase;
using Lnd.BaseOper;
using Lnd.BaseGisOper;
using DevExpress.XtraEditors;
using Lnd.JxEdit;
using Lnd.ToolOper;
using Lnd.SurveyAlter;

namespace RALNEZO.SurveyAlter
{
    /// <summary>
    /// 数据检查工具
    /// </summary>
    public class CmdDataCheckForBg : BaseCommand
    {
        /// <summary>
        /// 功能名称
        /// </summary>
        public override string Caption
        {
            get { return "变更范围检查"; }
        }

        /// <summary>
        /// 菜单目录
        /// </summary>
        public override string Category
        {
            get { return "RALNEZO.SurveyAlter.CmdDataCheckForBg"; }
        }

        /// <summary>
        /// 功能名称
        /// </summary>
        public override string Name
        {
            get { return "CmdDataCheckForBg"; }
        }

        /// <summary>
        /// 前提条件，包括数据库和图形数据库的初始化
        /// </summary>
        /// <returns></returns>
        public override bool Checkprerequisite()
        {
            return true;
        }

        /// <summary>
        /// 主业务函数
        /// </summary>
        public override void DealWith()
        {
            // The file name is joined with a backslash to whatever GetMainConfigPath returns.
            string strFilePath = BaseOperate.GetMainConfigPath() + "\\IniTmp.ini";
            System.Text.StringBuilder strFw = new System.Text.StringBuilder();
            // A missing key or file gives the empty default, and at most 255 characters are
            // requested. The same holds for BGTC below.
            BaseOperate.GetPrivateProfileString("CheckInfo", "BGFW", "", strFw, 255, strFilePath);
            string sValBgfw = strFw.ToString();
            System.Text.StringBuilder strZd = new System.Text.StringBuilder();
            BaseOperate.GetPrivateProfileString("CheckInfo", "BGTC", "", strZd, 255, strFilePath);
            string sValBgzd = strZd.ToString();
            // The first value read is the range (BGFW) and the second is the layer (BGTC), in that
            // order of arguments.
            FormDataCheckForBg dataCheckFormBg = new FormDataCheckForBg("变更数据检查",sValBgfw,sValBgzd);
            // Shown modally. Its result is not read, and the method ends when the dialog closes.
            dataCheckFormBg.ShowDialog();
        }
    }
}

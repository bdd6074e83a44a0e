/*
 * Opens the shared analysis form in buffer mode. DealWith passes the caption, a description text
 * and true as the buffer flag to FormImportAnalysis, and that form does the analysis.
 * CmdImportAnalysis opens the same form with the flag set to false.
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
    /// 缓冲区分析
    /// </summary>
    public class CmdBufferAnalysis : BaseCommand
    {
        /// <summary>
        /// 功能名称
        /// </summary>
        public override string Caption
        {
            get { return "缓冲区分析"; }
        }

        /// <summary>
        /// 菜单目录
        /// </summary>
        public override string Category
        {
            get { return "RALNEZO.SurveyAlter"; }
        }

        /// <summary>
        /// 功能名称
        /// </summary>
        public override string Name
        {
            get { return "CmdBufferAnalysis"; }
        }

        /// <summary>
        /// 前提条件，包括数据库和图形数据库的初始化
        /// </summary>
        /// <returns></returns>
        public override bool Checkprerequisite()
        {
            // Returns true with no check, so DealWith is never held back here.
            return true;
        }

        /// <summary>
        /// 主体方法
        /// </summary>
        public override void DealWith()
        {
            string strDescription = "功能说明：基于缓冲范围分析范围内土地利用情况，并输出分析结果";
            bool bBufferAnalysis = true;
            FormImportAnalysis form = new FormImportAnalysis(this.Caption, strDescription, bBufferAnalysis);
            // When the form reports it cannot load, the method ends and the form is never shown.
            if (!form.CanLoad())
            {
                return;
            }
            // All the work happens inside the modal form. After it closes, both outcomes simply
            // end the method.
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
        }
    }
}

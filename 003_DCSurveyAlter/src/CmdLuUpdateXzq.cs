/*
 * Registers the 利用更新行政区 command with the MapGIS plugin host. A click first shows an introduction
 * dialog and reaches GApp.g_driverobj.go only if the user confirms it with OK. The constant
 * properties keep the command always enabled and never checked, with no image, message or tooltip.
 * OnCreate runs AlterCommonOper.LndSurveyAlterSysIsLicense at creation.
 */
using System.Drawing;

using MapGIS.PluginEngine;

using Lnd.BaseSurveyAlter;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;

using Lnd.MGBaseSurvey;
using System.Windows.Forms;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 利用更新行政区
    /// </summary>
    public class CmdLuUpdateXzq : MapGIS.PluginEngine.ICommand, MapGIS.PluginEngine.IPlugin
    {
        #region IPlugin接口

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "利用更新行政区"; }
        }

        public string Category
        {
            get { return "DC.SurveyAlter"; }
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
            get { return "CmdLuUpdateXzq"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // This check runs before the dialog, so when no shared object is set the introduction
            // never appears.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
                return;

            // The dialog title reuses Caption, so changing the caption also changes the title.
            string titleStr = Caption;
            string contentStr = "        此功能用于在进行划归操作之后,根据d座落单位代码】发生变化的【地类图斑】,合并生成【行政区】,并填写【调查面积】为包含的【地类图斑】的【图斑面积】之和。";
            
            // The using block disposes the dialog before go runs. Any result other than OK, such
            // as closing the window, ends the click without calling go.
            using (FrmFunIntroduce frmFunIntroduce = new FrmFunIntroduce(titleStr, contentStr))
            {
                if (frmFunIntroduce.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }

        public void OnCreate(IApplication hook)
        {
            AlterCommonOper.LndSurveyAlterSysIsLicense();
        }
        #endregion

       

    }
}

/*
 * Registers a plug-in command that first checks the shared GApp.g_driverobj. It then shows a
 * FrmFunIntroduce dialog titled with the caption and carrying a fixed description, and calls
 * g_driverobj.go("", true) only when the user confirms with OK. When created, it runs the shared
 * license check.
 */
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using ctrl = MapGIS.GISControl;
using geodatabase = MapGIS.GeoDataBase;
using geoobjects = MapGIS.GeoObjects;
using geomap = MapGIS.GeoMap;
using lm = Lnd.BaseAlter;
using MapGIS.WorkSpace.Plugin;
using MapGIS.GISWorkspace.Plugin;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 当地类或者村村界线发生变化时，根据变化区域更新调查区要素
    /// </summary>
    public class CmdLuUpdateCJDCQ : plug.ICommand, plug.IPlugin
    {

        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "利用更新村级调查区"; }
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
            get { return "CmdLuUpdateCJDCQ"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // The null check comes before the dialog, so no introduction is shown when there is
            // nothing to forward to.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }
            // The dialog title is read from Caption, so changing the caption also retitles the
            // introduction.
            string titleStr = this.Caption;
            string contentStr = "        此功能用于在进行划归操作之后,根据d座落单位代码】发生变化的【地类图斑】,合并生成【村级调查区】,并填写【调查面积】为包含的【地类图斑】的【图斑面积】之和。";
            // The using block disposes the dialog before go runs.
            using (Lnd.MGBaseSurvey.FrmFunIntroduce dlg = new Lnd.MGBaseSurvey.FrmFunIntroduce(titleStr, contentStr))
            {
                // Any dialog result other than OK ends the click without calling go.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            // This line is reached only with a non-null g_driverobj and an OK answer.
            Lnd.SurveyAlter.GApp.g_driverobj.go("", true);
        }
        public void OnCreate(IApplication hook)
        {
            //加载授权检测文件Lnd.BaseSurvey
            Lnd.SurveyAlter.AlterCommonOper.LndSurveyAlterSysIsLicense();
        }

        #endregion
    }
}

/*
 * Registers a plug-in command that checks the shared GApp.g_driverobj, then shows a
 * FrmFunIntroduce dialog titled with the caption and carrying a fixed description. It calls
 * g_driverobj.go("", true) only after the user confirms with OK. When created, it runs the shared
 * license check.
 */
using System;
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using ctrl = MapGIS.GISControl;
using geodatabase = MapGIS.GeoDataBase;
using geoobjects = MapGIS.GeoObjects;
using geomap = MapGIS.GeoMap;
using MapGIS.WorkSpace.Plugin;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 合并地类图斑
    /// </summary>
    public class cmdDltb_UnionSameAttDltb : plug.ICommand, plug.IPlugin
    {

        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "合并相邻且属性相同的地类图斑"; }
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
            get { return "cmdDltb_UnionSameAttDltb"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // The null check comes before the dialog, so the introduction is never shown when
            // there is nothing to forward to.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }
            // The dialog title comes from Caption, so changing the caption also changes the title.
            string titleStr = this.Caption;
            string contentStr = "        此功能用于在合并地类图斑,根据相邻且属性相同的【地类图斑】图元,合并生成新的【地类图斑】图元,并填写【图斑面积】为合并前的【地类图斑】图元的【图斑面积】之和。";
            // The using block disposes the dialog before go is called.
            using (Lnd.MGBaseSurvey.FrmFunIntroduce dlg = new Lnd.MGBaseSurvey.FrmFunIntroduce(titleStr, contentStr))
            {
                // Any result other than OK ends the click without calling go.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            // Reached only with a non-null g_driverobj and an OK answer. The call is the same as
            // in CmdLuUpdateCJDCQ.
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

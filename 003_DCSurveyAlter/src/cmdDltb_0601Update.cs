/*
 * Registers a plug-in command that checks the shared GApp.g_driverobj, then asks a Yes/No
 * question. The answer is stored in the shared flag GApp.bIsAutoUpdate, and the command then calls
 * g_driverobj.go("", true). When created, it runs the shared license check.
 */
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using ctrl = MapGIS.GISControl;
using geodatabase = MapGIS.GeoDataBase;
using geoobjects = MapGIS.GeoObjects;
using geomap = MapGIS.GeoMap;
using DevExpress.XtraEditors;
using System.Drawing;
using Lnd;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 更新0601地类
    /// </summary>
    public class cmdDltb_0601Update : plug.ICommand, plug.IPlugin
    {
        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "更新0601地类"; }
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
            get { return "cmdDltb_0601Update"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // Returning here, before the question, means the user is not asked anything when
            // GApp.g_driverobj is null.
            if (Lnd.SurveyAlter.GApp.g_driverobj == null)
            {
                return;
            }
            // Yes sets GApp.bIsAutoUpdate to true. The shared static flag is rewritten on every
            // click, so an earlier answer never carries over to the next run.
            if (DevExpress.XtraEditors.XtraMessageBox.Show("是否将城镇村属性码标注201A/202A/203A,并且相邻图斑已变建设用地的0601地类的城镇村属性码变为201/202/203?", "询问", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                Lnd.SurveyAlter.GApp.bIsAutoUpdate = true;
            }
            else
            {
                // Any answer other than Yes leaves the flag false.
                Lnd.SurveyAlter.GApp.bIsAutoUpdate = false;
            }
            // go is reached whatever the answer; only the flag differs, and it is set before this
            // call.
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

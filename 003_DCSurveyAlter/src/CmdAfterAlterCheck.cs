/*
 * When run, this command opens the FormCheckAlter dialog, but only if the current map has a 地类图斑
 * feature class that holds features. OnCreate keeps the host application and subscribes to its
 * loaded event. That handler looks up the check-result dock window by key and hides it, so the
 * window stays out of view until something else shows it.
 */
using System.Windows.Forms;

using MapGIS.GeoMap ;
using MapGIS.GeoDataBase;
using MapGIS.PluginEngine;

using Lnd.BaseOper;
using Lnd.SurveyAlter;
using Lnd.BaseAlter;
using Lnd.BaseSurveyAlter;
using Lnd.BaseGisOper;
using DevExpress.XtraEditors;

namespace DC.SurveyAlter
{
    public class CmdAfterAlterCheck : MapGIS.PluginEngine.ICommand
    {
        /// <summary>
        /// Host application saved by OnCreate; the loaded-event handler reads it to reach the
        /// plugin container.
        /// </summary>
        private IApplication hk;

        #region ICommand 成员
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "变更后范围检查"; }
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

        public string Name
        {
            get { return "CmdAfterAlterCheck"; }
        }

        public string Tooltip
        {
            get { return "变更后范围检查"; }
        }

        public string Message
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // The class is found by layer name in the current map. A null result ends the command
            // silently, while an empty class shows a message first.
            SFeatureCls dltbfeaturecls = BaseGlobalOper.lndMapCurGetSfcls("地类图斑");

            if (dltbfeaturecls == null)
            {
                return;
            }
            if (dltbfeaturecls.Count == 0)
            {
                XtraMessageBox.Show("地类图斑图层为空");
                return;
            }
            // The dialog is modal, and ShowDialog does not dispose a form when it closes, so it is
            // disposed here once the user closes it.
            FormCheckAlter frmcheck = new FormCheckAlter();
            frmcheck.ShowDialog();
            frmcheck.Dispose();
        }


        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
            if (hook != null)
            {
                hk = hook;
            }

            hook.ApplicationLoadedEvent += new ApplicationLoadedHandler(Hook_ApplicationLoadedEvent);
        }

        /// <summary>
        /// 程序加载完成后，隐藏变更后范围检查的结果停靠窗口
        /// </summary>
        private void Hook_ApplicationLoadedEvent()
        {
            if (hk != null && hk.PluginContainer != null) 
            {
                IDockWindow dockWnd = null;
                // If no dock window is registered under this key, TryGetValue leaves dockWnd null
                // and nothing is hidden.
                hk.PluginContainer.DockWindows.TryGetValue("DC.SurveyAlter.DockWndCheckResultAfterAlter", out dockWnd);
                if (dockWnd != null)
                {
                    this.hk.PluginContainer.PluginVisible(dockWnd, false);
                }
            }
        }
        #endregion 

    }
}

/*
 * Resets the active map or layout view to an idle state when clicked, and keeps itself enabled
 * only while such a view has a live control. OnCreate stores the application and subscribes to
 * state changes. OnClick clears the selection, the current tool, the sketches and two AppDomain
 * slots, then raises a state change. That change runs this command's own handler, which decides
 * again whether the command is enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MapGIS.PluginEngine;
using MapGIS.GISControl;
using MapGIS.GeoMap;
using MapGIS.Desktop.UI.Controls;

namespace RALNEZO.SurveyAlter
{
    public class CmdClearState : ICommand, IPlugin
    {
        /// <summary>
        /// Set only in OnCreate. OnClick and the state handler use it without a null check, so both
        /// need OnCreate to have received a non-null application.
        /// </summary>
        private IApplication hk;

        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "清空状态"; }
        }

        public string Category
        {
            get { return "RALNEZO.SurveyAlter"; }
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
            get { return "ClearTool"; }
        }

        public string Tooltip
        {
            get { return "清空状态"; }
        }

        public string Message
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // With no active view, or a view that is neither a map nor a layout, the click does
            // nothing.
            if (hk.ActiveContentsView != null)
            {
                if (hk.ActiveContentsView is IMapContentsView)
                {
                    MapControl mapCtrl = (hk.ActiveContentsView as IMapContentsView).MapControl;
                    Map pMap = mapCtrl.ActiveMap;
                    // The selection is cleared only when a map is active, but the tool, sketch,
                    // cursor and menu resets below still run.
                    if (pMap != null)
                        pMap.GetSelectSet().Clear();
                    mapCtrl.SetBasTool(null);
                    mapCtrl.SketchList.Clear();
                    // These AppDomain slots are process-wide, so any code that later reads the
                    // copy or cut keys gets null.
                    System.AppDomain.CurrentDomain.SetData("AtomCopyDataEditOper", null);
                    System.AppDomain.CurrentDomain.SetData("AtomCutDataEditOper", null);
                    // Raising the state change also invokes StateManager_StateChangedEvent on this
                    // command, because OnCreate subscribed it.
                    hk.StateManager.OnStateChanged(this, new MapGIS.PluginEngine.StateEventArgs());
                    StressMapItem.EndStress(mapCtrl);
                    mapCtrl.Cursor = System.Windows.Forms.Cursors.Default;
                    mapCtrl.ShowContextMenu = true;
                }
                else if (hk.ActiveContentsView is ILayoutContentsView)
                {
                    // A layout view has no selection or sketch reset here. Only its tool and its
                    // context menu are restored.
                    LayoutControl ltCtrl = (hk.ActiveContentsView as ILayoutContentsView).LayoutControl;
                    ltCtrl.SetBasTool(null);
                    ltCtrl.ShowContextMenu = true;
                }
            }
        }
        #endregion
        #region IPlugin 成员
        public void OnCreate(IApplication hook)
        {
            if (hook != null)
            {
                hk = hook;
                hk.StateManager.StateChangedEvent += new MapGIS.PluginEngine.StateChangedHandler(StateManager_StateChangedEvent);
            }
        }


        /// <summary>
        /// Enables the command when the active view is a map view with a MapControl or a layout
        /// view with a LayoutControl. Any other view, or no view, disables it.
        /// </summary>
        private void StateManager_StateChangedEvent(object sender, MapGIS.PluginEngine.StateEventArgs e)
        {
            bool bVal = false;

            if (hk.ActiveContentsView is IMapContentsView)
            {
                if ((hk.ActiveContentsView as IMapContentsView).MapControl != null)
                {
                    bVal = true;
                }
            }
            else if (hk.ActiveContentsView is ILayoutContentsView)
            {
                if ((hk.ActiveContentsView as ILayoutContentsView).LayoutControl != null)
                {
                    bVal = true;
                }
            }
            hk.PluginContainer.PluginEnable(this, bVal);
        }
        #endregion
    }
}

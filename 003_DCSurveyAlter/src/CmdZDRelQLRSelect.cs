/*
 * Lets the user drag a rectangle over the "宗地" layer and then opens a read-only AttForm_ZD for the
 * picked features, linked to the "权利人扩展表" object class. OnClick checks that both layers are open,
 * installs a selection tool and subscribes selTool_SelectFinished. The dialog opens only when that
 * handler fires after the selection is done.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lnd.BaseAlter;
using DevExpress.XtraEditors;
using Lnd.BaseGisOper;
using Lnd.JxEdit;
using Lnd.SurveyAlter;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GISControl;
using MapGIS.PluginEngine;


namespace DC.SurveyAlter
{
    public class CmdZDRelQLRSelect : ICommand
    {
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "宗地及权利人扩展表关联(查询)"; }
        }

        public string Category
        {
            get { return "DC.Survey"; }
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
            get { return "CmdZDRelQLRSelect"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            SFeatureCls zdLyr = BaseGlobalOper.lndMapCurGetSfcls("宗地");
            // If either layer is missing, the user gets a warning and the current map tool is left
            // unchanged.
            if (zdLyr == null)
            {
                XtraMessageBox.Show("没有打开宗地图层", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ObjectCls QLRExLyr = BaseGlobalOper.lndMapCurGetObjcls("权利人扩展表");
            if (QLRExLyr == null)
            {
                XtraMessageBox.Show("没有打开权利人扩展图层", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MapControl mapCtrl = BaseGlobalOper.lndGetCurMapCtrl(null);
            // Flashing is ended and the existing tool is cleared before the new selection tool is
            // installed.
            mapCtrl.EndFlash();
            mapCtrl.SetBasTool(null);
            SelectOption selOption = new SelectOption();
            selOption.LayerCtrl = SelectLayerControl.Visual; //只选取可见图层
            selOption.DataType = SelectDataType.ObjectAndLinetxt; //对象及线状注记
            selOption.SelMode = SelectMode.Top;
            // The tool selects by rectangle, in intersect mode, with the left mouse button. A new
            // tool and a new handler subscription are created on every click.
            SelectDataEx selTool = new SelectDataEx(mapCtrl, mapCtrl.Transformation, selOption, IATool.SelectType.Rect,
                SpaQueryMode.Intersect, MouseButtons.Left, true);
            string[] strLocArray = { "宗地" };
            // Selection is limited to the "宗地" layer, and the handler checks the name again.
            selTool.SetFilterLayers(strLocArray);
            selTool.SelectFinished += new SelectDataEx.SelectFinishedEventHandler(selTool_SelectFinished);
            mapCtrl.SetBasTool(selTool);
        }

        private void selTool_SelectFinished(SelectSet selSet)
        {
            List<SelectSetItem> itemSet = selSet.Get();
            if (itemSet == null) return;
            foreach (SelectSetItem item in itemSet)
            {
                // Items with no layer, or with a different layer name, are skipped.
                if (item.Layer == null || !item.Layer.Name.Equals("宗地")) continue;
                SFeatureCls zdLyr = item.Layer.GetData() as SFeatureCls;

                // The ID list is passed with the "标识码" field name and two empty strings.
                LyrParm zdParm = new LyrParm("宗地", zdLyr, item.IDList, "标识码", "", "");
                List<LyrParm> lyrParms = new List<LyrParm> { zdParm };
                // False here, and the absence of a SetIsModifyPro call, are what distinguish this
                // from the editing variant.
                AttForm_ZD frm = new AttForm_ZD(false, lyrParms);
                // The object class is fetched again at callback time instead of being reused from
                // OnClick.
                ObjectCls QLRExLyr = BaseGlobalOper.lndMapCurGetObjcls("权利人扩展表");

                var mg = new Lnd.SurveyAlter.MG_LayerInfo {TmpOCls = QLRExLyr};
                frm.SetQLRLyr(mg);
                frm.ShowDialog();
                frm.Dispose();
                // Only the first matching item opens a dialog, and the dialog is disposed after it
                // closes.
                break;
            }
        }

        public void OnCreate(IApplication hook)
        {
            // Runs the license routine once, when the host creates the command.
            AlterCommonOper.LndSurveyAlterSysIsLicense();
        }
    }
}

/*
 * This command sets which townships may be changed. It checks that the map has the 地类图斑 layer and
 * a non-empty 行政区 class. It takes a six-character code prefix from the first suitable 行政区代码 value.
 * It opens the region picker seeded with that prefix and requires every picked code to be nine
 * characters long. Then it joins the codes with commas and saves them through AlterModeCfg,
 * reporting success or failure to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGIS.PluginEngine;
using Lnd.BaseOper;
using MapGIS.GeoDataBase;
using Lnd.BaseGisOper;
using MapGIS.GeoObjects.Att;
using Lnd.BaseOneMap;
using Lnd.SurveyAlter;
using System.Windows.Forms;
using DevExpress.XtraEditors;
namespace DC.SurveyAlter
{
    public class CmdEditAlterMode : ICommand
    {
        #region Member
        private IApplication hk;//IApplication对象，引用
        #endregion

        #region ICommand

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "变更乡镇设置"; }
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
            get { return "CmdEditAlterMode"; }
        }

        public string Tooltip
        {
            get { return "变更乡镇设置"; }
        }

        public string Message
        {
            get { return ""; }
        }

        public void OnClick()
        {

            // Only the presence of the 地类图斑 layer is checked; when it is missing the command
            // returns without a message.
            MapGIS.GeoMap.MapLayer dltbLayer = BaseGlobalOper.lndMapCurGetLayer("地类图斑");
            if (dltbLayer == null)
            {
                return;
            }
            SFeatureCls xzqxian = BaseGlobalOper.lndMapCurGetSfcls("行政区");
            if (xzqxian == null || xzqxian.Count == 0)
            {
                XtraMessageBox.Show("行政区图层为空!");
                return;
            }
            // GetXCode returns an empty string when no record has a 行政区代码 longer than six
            // characters, so that case gets the same "layer empty" message as an empty class.
            string xcode = GetXCode(xzqxian);
            if (string.IsNullOrWhiteSpace(xcode))
            {
                XtraMessageBox.Show("行政区图层为空!");
                return;
            }

            // A null or empty selection, such as a cancelled picker, ends the command without
            // saving or showing a message.
            List<BaseRegionObject> regionTables = PublicInvokerVilltown.SelectRegion(xcode, 1, true, true, false);
            if (regionTables == null || regionTables.Count == 0)
            {
                return;
            }
            string xBMs = "";
            foreach (BaseRegionObject brgn in regionTables)
            {
                // A single code that is not exactly nine characters aborts the whole save, so a
                // mixed selection saves nothing.
                if (brgn.RegionCode == null || brgn.RegionCode.Length != 9)
                {

                    XtraMessageBox.Show("该设置仅针对乡镇,请勿选择其他级别的行政区");
                    return;
                }
                // Each code is appended after a comma, so the string starts with a stray comma.
                // For example, "X1" then "X2" gives ",X1,X2", and the Trim below turns it into
                // "X1,X2".
                xBMs = string.Format("{0},{1}", xBMs, brgn.RegionCode);
            }
            xBMs = xBMs.Trim(',');
            if (string.IsNullOrWhiteSpace(xBMs))
            {
                XtraMessageBox.Show("请选择行政区代码!");
                return;
            }
            // The saved value is the comma-separated code list; the message on success echoes
            // exactly what was stored.
            if (!AlterModeCfg.Save(xBMs))
            {
                XtraMessageBox.Show("保存失败");

            }
            else
            {
                XtraMessageBox.Show("保存成功,可变更乡镇为:" + xBMs);
            }

        }

        /// <summary>
        /// The record set is scanned from the first record. The method returns the first six
        /// characters of the first 行政区代码 value longer than six characters, for example "123456789"
        /// gives "123456". It returns an empty string when the class is null or empty, when no
        /// value qualifies, or when Select returns null.
        /// </summary>
        private string GetXCode(SFeatureCls sfcls)
        {

            if (sfcls == null || sfcls.Count == 0)
            {
                return "";
            }
            string xzqdm = "";
            QueryDef qry = new QueryDef();
            qry.CursorType = SetCursorType.UpdateBeforeQuery;
            RecordSet rs = sfcls.Select(qry);

            if (rs != null)
            {
                rs.MoveFirst();
                // The loop ends at either end of the cursor or at the break on the first match, so
                // later records are not read.
                while (!rs.IsBOF && !rs.IsEOF)
                {
                    Record rd = rs.Att;
                    string strXZQDM = rd.GetFldToStr("行政区代码");
                    if (strXZQDM != null && strXZQDM.Length > 6)
                    {
                        xzqdm = strXZQDM.Substring(0, 6);
                        break;
                    }
                    rs.MoveNext();
                }
                // The record set is detached and disposed before the query definition is disposed,
                // and only when Select produced one.
                rs.Detach();
                rs.Dispose();
            }
            qry.Dispose();
            return xzqdm;

        }

        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
            if (hook != null)
            {
                this.hk = hook;
            }
        }

        #endregion
    }
}

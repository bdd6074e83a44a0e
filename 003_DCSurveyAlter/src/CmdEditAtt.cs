/*
 * This command is a test of attribute editing on the 权利人扩展表 object class in the current map. It
 * collects object IDs by an empty expression and wraps the class and IDs in a single LyrParm. It
 * then opens AttForm_QLR on that list with modification switched on before the form is shown.
 */
using System.Collections.Generic;
using MapGIS.PluginEngine;
using Lnd.BaseOneMap;
using Lnd.SurveyAlter;
using Lnd.BaseGisOper;
using MapGIS.GeoDataBase;

namespace DC.SurveyAlter
{
    public class CmdEditAtt : MapGIS.PluginEngine.ICommand
    {
        #region Member
        /// <summary>
        /// Kept from OnCreate when the host passes one; OnClick does not read it.
        /// </summary>
        private IApplication hk;//IApplication对象，引用
        #endregion

        #region ICommand
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "编辑属性测试"; }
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
            get { return "CmdEditAtt"; }
        }

        public string Tooltip
        {
            get { return "编辑属性测试"; }
        }

        public string Message
        {
            get { return ""; }
        }

        public void OnClick()
        {


            // This initial list is replaced by the result of lndGetOidsByExp on the next lines.
            List<long> selobjIds = new List<long>();

            MapGIS.GeoDataBase.ObjectCls objCls = BaseGlobalOper.lndMapCurGetObjcls("权利人扩展表");
            selobjIds = BaseClsOper.lndGetOidsByExp(objCls, "");

            // The layer parameter carries the class name, the class and the collected IDs; its
            // last three arguments are passed as empty strings.
            LyrParm lyrParam = new LyrParm("权利人扩展表", objCls, selobjIds, "", "", "");

            System.Collections.Generic.List<LyrParm> lyrParams = new System.Collections.Generic.List<LyrParm>();

            lyrParams.Add(lyrParam);

            AttForm_QLR baseattform = new AttForm_QLR(lyrParams, false, null);
            // SetIsModifyPro(true) is called before ShowDialog, so the form opens with
            // modification already set.
            baseattform.SetIsModifyPro(true);
            baseattform.ShowDialog();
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

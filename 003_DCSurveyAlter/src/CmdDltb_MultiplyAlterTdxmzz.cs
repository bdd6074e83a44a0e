/*
 * Registers a plug-in command that reuses BeginMultiplyAlter with a fixed first argument and its
 * own caption as the third. When created, it runs the shared license check.
 */
using plug = MapGIS.PluginEngine;
using MapGIS.PluginEngine;
using System.Windows.Forms;
using MapGIS.Controls;
using alter = Lnd.BaseAlter;
using MapGIS.WorkSpace.Plugin;

namespace DC.SurveyAlter
{
    /// <summary>
    /// 土地整治项目变更
    /// </summary>
    public class CmdDltb_MultiplyAlterTdxmzz : plug.ICommand, plug.IPlugin
    {

        #region IPlugin 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            // Unlike CmdDltb_MultiplyAlter, this command passes its caption as the third argument
            // of BeginMultiplyAlter, not the first.
            get { return "土地整治项目变更"; }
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
            get { return "CmdDltb_MultiplyAlterTdxmzz"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            // The literal first argument equals CmdDltb_MultiplyAlter's caption, and both calls
            // pass false as the second. The two calls differ only in the third argument, which is
            // empty there and this caption here.
            Lnd.SurveyAlter.MultiAlterOperNew.BeginMultiplyAlter("地类图斑批量变更", false, Caption);
        }
        public void OnCreate(IApplication hook)
        {
            //加载授权检测文件Lnd.BaseSurvey
            Lnd.SurveyAlter.AlterCommonOper.LndSurveyAlterSysIsLicense();
        }

        #endregion
    }
}

/*
 * Runs the province/city-level buffer analysis. OnClick sets OnFinish as the JxEdit tool's apply
 * callback and shows the tool in buffer-region mode. When the user applies, OnFinish hides the
 * tool and passes its buffer-region class straight to FormProvinceAnalysis as a rect analysis,
 * with no subject-year map. It clears the tool after the modal dialog closes. OnCreate attaches
 * the tool to the host application and keeps the hook in m_app.
 */
using MapGIS.PluginEngine;
using System.Windows.Forms;
using Lnd.BaseOper;
using Lnd.UnitStat;
using Lnd.BaseStat;
using Lnd.Analysis;
using Lnd.AboutSecond;
using Lnd.ServerDebugOper;
using MapGIS.GeoDataBase;
using DevExpress.XtraEditors;
using Lnd.JxEdit;

namespace DC.AboutSecond
{
    /// <summary>
    /// 缓冲 命令类（针对省市级）
    /// </summary>
    public class Cmd_BuffRect_Province : ICommand
    {
       private IApplication m_app;

        public Cmd_BuffRect_Province() { }

        ///
        /// 写ini配置文件
        ///
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        #region ICommand 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "缓冲分析(省市级)"; }
        }

        public string Category
        {
            get { return "DC.AboutSecond"; }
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
            get { return "Cmd_BuffRect_Province"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        public void OnClick()
        {
            JxEditTool.ApplyFunction = OnFinish;
            JxEditTool.Show(true, JxEditMode.BufferReg);
        }
        #endregion

        /// <summary>
        /// 完成
        /// </summary>
        public void OnFinish()
        {
            JxEditTool.Show(false, JxEditMode.Line);
            // The tool's class is passed as it is and is not closed here, unlike the line-built
            // class in the province adjust command.
            FormProvinceAnalysis frm = new FormProvinceAnalysis(JxEditTool.BufferRegSFCls, AnalysisType.RectAnalysis, null, 0);
            frm.ShowDialog();
            // Runs only after the dialog has returned, so the form can use the class until then.
            Lnd.JxEdit.JxEditTool.ClearAll();
        }
        #region IPlugin 成员

        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
            m_app = hook;
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }
}

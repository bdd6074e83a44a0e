/*
 * Lets the user draw a buffer on the map and then analyses the result. OnClick registers OnFinish
 * as the edit tool's apply callback and opens the tool in buffer mode. OnFinish closes the tool,
 * shows FormProvinceAnalysis on the buffered region class, and clears the tool afterwards.
 * OnCreate attaches the shared JxEditTool to the host, which has to happen before OnClick can use
 * it.
 */
using System;
using System.Drawing;
using MapGIS.PluginEngine;
using Lnd.JxEdit;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    public class Cmd_BuffRect_Analysis : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "缓冲分析(不动产)"; }
        }

        public string Category
        {
            get { return ("DC.AboutSecond"); }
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
            get { return "Cmd_BuffRect_Analysis"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }
        /// <summary>
        /// 唤醒编辑
        /// </summary>
        public void OnClick()
        {
            //调用函数
            JxEditTool.ApplyFunction = OnFinish;
            // The callback has to be assigned before the tool is shown, so that applying the edit
            // runs OnFinish.
            JxEditTool.Show(true, JxEditMode.Buffer, true);

        }
        /// <summary>
        /// 编辑完成
        /// </summary>
        public void OnFinish()
        {
            // Hides the edit tool first; the region class read below is still available until
            // ClearAll.
            JxEditTool.Show(false, JxEditMode.Line, true);
            //弹出窗体
            FormProvinceAnalysis dlg = new FormProvinceAnalysis(JxEditTool.BufferRegSFCls, AnalysisType.BUFF);
            dlg.ShowDialog();
            // ClearAll runs only after the modal dialog returns, so the analysis form can use
            // BufferRegSFCls while it is open.
            JxEditTool.ClearAll();
        }
        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        {
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }
}

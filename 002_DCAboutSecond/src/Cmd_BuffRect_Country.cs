/*
 * Runs a county-level buffer clip analysis on regions the user drew with the JxEdit tool in
 * buffer-region mode. OnClick sets OnFinish as the tool's apply callback. OnFinish asks for
 * options with FormAnalysis, keeps that dialog in m_dlgAnalysis and hands a thread running
 * RectAnalysis to FormProgress. RectAnalysis copies the drawn regions into a clip-frame class in a
 * new feature dataset of the local database. It writes the chosen precisions and tables to an ini
 * file in a History folder beside the document, then calls CSAnalysisOper.AnalysisStat. The
 * methods share m_dlgAnalysis, m_strMainSavePath and the "ThreadStatus" environment variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lnd.BaseGisOper;
using Lnd.AboutSecond;
using Lnd.BaseOper;
using MapGIS.GISControl;
using Lnd.BaseDC;
using Lnd.BaseStat;
using MapGIS.PluginEngine;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using System.IO;
using MapGIS.Analysis.SpatialAnalysis;
using System.Data;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.Info;
using Lnd.ServerDebugOper;
using Lnd.StatEngine;
using Lnd.Analysis;
using Lnd.UnitStat;
using Lnd.JxEdit;
using MapGIS.GeoObjects.Att;
using DevExpress.XtraEditors;

namespace DC.AboutSecond
{
    /// <summary>
    /// 缓冲 命令类（针对县级）
    /// </summary>
    public class Cmd_BuffRect_Country : ICommand
    {
        private IApplication m_app;
        /// <summary>
        /// OnFinish sets this before the worker thread is created, and RectAnalysis reads every
        /// option from it.
        /// </summary>
        private FormAnalysis m_dlgAnalysis=null;
        /// <summary>
        /// Output folder of the latest run. RectAnalysis resets it to null unless the analysis
        /// finished, and OnFinish treats null as "no result to show".
        /// </summary>
        private string m_strMainSavePath = null;
        /// <summary>
        /// Holds the result of BaseAnalysis.GetTimeString for the current run. It names the output
        /// folder and the feature dataset, and with "ClipFrame" appended it names the clip-frame
        /// class.
        /// </summary>
        private string m_strSubPath = null;
        /// <summary>
        /// Captured in OnFinish from the tool's edit mode when the user applies.
        /// </summary>
        private JxEditMode m_mode = JxEditMode.RegEdit;

        public Cmd_BuffRect_Country()
        {
        }

        ///
        /// 写ini配置文件
        ///
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        #region ICommand const Properties 成员

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "缓冲分析(县级)"; }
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
            get { return "Cmd_BuffRect_Country"; }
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
            m_mode = JxEditTool.CurEditMode;
            JxEditTool.Show(false, JxEditMode.Line);

            FormAnalysis dlgAnalysis = new FormAnalysis();
            // Cancelling the options dialog ends the command before any thread, folder or file is
            // created. ClearAll is not reached on this path.
            if (dlgAnalysis.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            m_dlgAnalysis = dlgAnalysis;
            // The thread is not started in this method. It is passed to FormProgress together with
            // a null parameter.
            System.Threading.Thread trd = new System.Threading.Thread(RectAnalysis);
            FormProgress fp = new FormProgress("区域分析", trd, null);
            // Progress and result text pass between threads through the process environment
            // variable "ThreadStatus"; RectAnalysis's finally block overwrites it with the
            // completion or failure message.
            System.Environment.SetEnvironmentVariable("ThreadStatus", "正在裁剪分析...");
            fp.ShowDialog();
            //提示完成
            string strInfo = "";
            strInfo = System.Environment.GetEnvironmentVariable("ThreadStatus");
            // The completion message is shown only when "ThreadState" equals "normal"; this class
            // never sets that variable.
            if (System.Environment.GetEnvironmentVariable("ThreadState") == "normal")
            {
                XtraMessageBox.Show(strInfo);
            }
            //恢复编辑状态为“无”
            Lnd.JxEdit.JxEditTool.ClearAll();

            // A run that stopped early or failed leaves no save path and no result to view.
            if (m_strMainSavePath == null)
            {
                return;
            }
            FormViewAnalyResult resultDlg = new FormViewAnalyResult(string.Format("{0}\\{1}", m_strMainSavePath, CSAnalysisOper.STR_MAPFILENAME));
            resultDlg.ShowDialog();
        }

        /// <summary>
        /// 裁剪分析
        /// </summary>
        /// <param name="objPara"></param>
        internal void RectAnalysis(object objPara)
        {
            // Declared outside the try block so the finally block can close and dispose them on
            // every exit path.
            SFeatureCls pFtClsClipFrame = null;
            RecordSet pRecordSet = null;
            bool bDone = false;
            try
            {
                MapControl pMapCtrl = BaseGlobalOper.lndGetCurMapCtrl(m_app);
                SFeatureCls pTmpCls = JxEditTool.BufferRegSFCls;
                // A missing or empty buffer class stops the run before any folder, dataset or ini
                // is created.
                if (pTmpCls == null||pTmpCls.Count<=0)
                {
                    XtraMessageBox.Show("请编辑要分析的范围");
                    return;
                }
                int nPointLenPM = m_dlgAnalysis.m_nPointLenPM; //平米精度
                int nPointLenMU = m_dlgAnalysis.m_nPointLenMU; //亩精度
                int nPointLenGQ = m_dlgAnalysis.m_nPointLenGQ; //公顷精度
                int nDeleteLess10Acre = m_dlgAnalysis.m_nSelType;//小于十亩地 0 不剃除 1 剔除
                string strZorQ = "";
                //1 统计到 市 县 乡 村
                if (m_dlgAnalysis.m_belongType == 1)
                {
                    strZorQ = "Z";
                }
                else//0 统计到 省 市 县  
                {
                    strZorQ = "Q";
                }
                int nResult = m_dlgAnalysis.m_nSelType;
                m_strSubPath = BaseAnalysis.GetTimeString();
                string curPath = BaseGlobalOper.lndGetCurDocumetFilePath(null);
                // The document folder is everything before the last backslash, so "D:\proj\doc"
                // gives "D:\proj". A null path, or a path with no backslash, makes this line
                // throw; the catch logs it and the run ends as failed.
                string curDir = curPath.Substring(0, curPath.LastIndexOf("\\"));
                m_strMainSavePath = curDir + "\\History\\裁剪分析\\裁剪分析" + m_strSubPath;
                if (!Directory.Exists(m_strMainSavePath))
                {
                    Directory.CreateDirectory(m_strMainSavePath);
                }
                Lnd.ServerDebugOper.BaseServerDebug.yDebugStrTime(m_strMainSavePath);
                DataBase pDataBase = DataBaseOper.InitDataBase("MapGisLocal", null, null);
                string strFtClsName = m_strSubPath + "ClipFrame";
                string strFdsName = m_strSubPath;
                //如果存在则删除
                int nDsID = pDataBase.XClsIsExist(XClsType.XClsFeaDs, strFdsName);
                if (nDsID > 0)
                {
                    BaseAnalysis.FdsDel(pDataBase, nDsID);
                }
                int nNewClsID = pDataBase.CreateFds(strFdsName, 0);
                if (nNewClsID <= 0)
                {
                    XtraMessageBox.Show("创建数据集失败");
                    return;
                }
                pFtClsClipFrame = new SFeatureCls(pDataBase);
                // The clip frame copies the buffer class's spatial reference and fields, so each
                // record can be appended unchanged below.
                int nResult1 = pFtClsClipFrame.Create(strFtClsName, GeomType.Reg, nNewClsID, pTmpCls.SrID, pTmpCls.Fields);
                if (nResult1 <= 0)
                {
                    return;
                }

                List<string> lstPtls = new List<string>();
                List<string> lstPchs = new List<string>();
                List<string> lstSubs = new List<string>();
                string strPtCls = "";
                string strPtFildCH = "";
                // Builds lists and comma-joined strings of the English and Chinese table names.
                // Both arrays are read up to the English array's length, so m_strTblCh must be at
                // least that long. Example: {"A","B"} and {"甲","乙"} give "A,B" and "甲,乙" once the
                // trailing comma is cut. With no rows, both strings stay empty.
                int rowcount = m_dlgAnalysis.m_strTblEg.GetLength(0);
                for (int i = 0; i < rowcount; i++)
                {
                    string strPtEn = m_dlgAnalysis.m_strTblEg[i];
                    lstPtls.Add(strPtEn);
                    strPtCls += strPtEn;
                    strPtCls += ",";

                    string strPtCh = m_dlgAnalysis.m_strTblCh[i];
                    lstPchs.Add(strPtCh);
                    strPtFildCH += strPtCh;
                    strPtFildCH += ",";
                }
                //剔除掉最后多余的,
                if (rowcount>0)
                {
                    strPtCls = strPtCls.Substring(0, strPtCls.Length - 1);
                }
                if (rowcount > 0)
                {
                    strPtFildCH = strPtFildCH.Substring(0, strPtFildCH.Length - 1);
                } 
                // Subject names are deduplicated in first-seen order before they are passed to the
                // analysis.
                for (int i = 0, len = m_dlgAnalysis.m_strSubNameEg.GetLength(0); i < len; i++)
                {
                    if (!lstSubs.Contains(m_dlgAnalysis.m_strSubNameEg[i]))
                    {
                        lstSubs.Add(m_dlgAnalysis.m_strSubNameEg[i]);
                    }
                }

                string strInfoCfgFile = m_strMainSavePath + "\\分析表格";
                strInfoCfgFile += ".ini";
                if (!Directory.Exists(m_strMainSavePath))
                {
                    Directory.CreateDirectory(m_strMainSavePath);
                }
                // The ini is deleted and recreated empty so no keys from an earlier file at this
                // path remain. FY is always written as "0".
                if (File.Exists(strInfoCfgFile))
                {
                    File.Delete(strInfoCfgFile);
                }
                File.Create(strInfoCfgFile).Close();
                WritePrivateProfileString("分析表格", "PM", nPointLenPM.ToString(), strInfoCfgFile);
                WritePrivateProfileString("分析表格", "MU", nPointLenMU.ToString(), strInfoCfgFile);
                WritePrivateProfileString("分析表格", "GQ", nPointLenGQ.ToString(), strInfoCfgFile);
                WritePrivateProfileString("分析表格", "TYPE", strZorQ, strInfoCfgFile);
                WritePrivateProfileString("分析表格", "EN", strPtCls, strInfoCfgFile);
                WritePrivateProfileString("分析表格", "CH", strPtFildCH, strInfoCfgFile);
                WritePrivateProfileString("分析表格", "FY", "0", strInfoCfgFile);
                QueryDef pQueryDef = new QueryDef();
                pQueryDef.CursorType = SetCursorType.Forward;
                pRecordSet = pTmpCls.Select(pQueryDef);
                if (pRecordSet == null)
                {
                    return;
                }
                // Reads each buffer record's geometry, attributes and geometry info by ID and
                // appends them to the clip frame, in forward-cursor order.
                pRecordSet.MoveFirst();
                while (!pRecordSet.IsEOF)
                {
                    long nSmpId = pRecordSet.CurrentID;
                    IGeometry pTmpGeo = pTmpCls.GetGeometry(nSmpId);
                    Record pTmpRecord = pTmpCls.GetAtt(nSmpId);
                    GeomInfo pTmpGeoInfo = pTmpCls.GetInfo(nSmpId);
                    pFtClsClipFrame.Append(pTmpGeo, pTmpRecord, pTmpGeoInfo);
                    pRecordSet.MoveNext();
                }
                // The run is marked done only if this call returns without throwing.
                CSAnalysisOper.AnalysisStat(pFtClsClipFrame, pMapCtrl.ActiveMap, lstSubs, lstPtls, m_strMainSavePath, nPointLenPM, nPointLenMU, nPointLenGQ,
                     null, 1, 1, false, null);
                bDone = true;
            }
            catch (Exception exc)
            {
                // Exceptions are logged; the finally block reports the failure.
                Lnd.ServerDebugOper.BaseServerDebug.yDebugStrTime(exc.Message + "\r\n" + exc.StackTrace);
            }
            finally
            {
                // Both objects are released whether the run finished, returned early or threw.
                if (pFtClsClipFrame != null)
                {
                    pFtClsClipFrame.Close();
                    pFtClsClipFrame.Dispose();
                }
                if (pRecordSet != null)
                {
                    pRecordSet.Dispose();
                }
                if (!bDone)
                {
                    m_strMainSavePath = null;
                }
                System.Environment.SetEnvironmentVariable("ThreadStatus", bDone ? "分析完成!" : "分析失败!");
            }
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

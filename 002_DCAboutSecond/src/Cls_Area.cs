/*
 * Adds two county-level plugin commands that run a land-type analysis over a range the user draws,
 * plus a history-tree menu item that reopens saved results. In each command, OnClick registers
 * OnFinish with the edit toolbar; OnFinish collects options through FormAnalysis and hands
 * RectAnalysis to a progress form as a worker thread. The worker and the UI thread share two
 * channels: the m_strMainSavePath field, which is null after a failed run, and the ThreadStatus
 * environment variable holding the status text. Each run writes its output to a new time-stamped
 * folder under the document's History directory. AdjustMenu inserts ViewAnalysiResult into the
 * history tree's popup menu once the application has loaded.
 */
using System;
using System.Collections.Generic;

using MapGIS.PluginEngine;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Info;
using MapGIS.GeoObjects.Att;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.Topo;
using MapGIS.GeoObjects.Symbol;
using MapGIS.GeoObjects.RegionFill;
using MapGIS.GeoObjects.SymbolLib;
using MapGIS.GeoObjects.ArcPlot;
using MapGIS.GISControl;
using System.Windows.Forms;
using System.IO;
using MapGIS.Analysis.SpatialAnalysis;


using Lnd.BaseOper;
using Lnd.BaseOper.SpaceEngine;
using Lnd.BaseGisOper;
using DevExpress.XtraEditors;
using Lnd.Analysis;
using Lnd.ServerDebugOper;
using Lnd.StatEngine;
using Lnd.BaseDC;
using Lnd.JxEdit;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    // 计算地类面积
    public class Cmd_Rect_Country : ICommand, IPlugin
    {
        #region     ====== 类成员 ======  

        /// <summary>
        /// 当前地图工程应用程序对象
        /// </summary>
        private IApplication m_app;

		/// <summary>
		/// 分析对话框
		/// </summary>
		private FormAnalysis m_dlgAnalysis;

		/// <summary>
		/// 主文件路径
		/// </summary>
		private string m_strMainSavePath;

		/// <summary>
		/// 子目录路径
		/// </summary>
		private string m_strSubPath;

        #endregion

        #region     ====== 方法 ======  

        /// <summary>
        /// 设置分析范围ini文件中块面积数据
        /// </summary>
        /// <param name="section">value that identifies the section to write to,</param>
        /// <param name="key">value that identifies the key to write to</param>
        /// <param name="val">a null-terminated strng to be written to the file</param>
        /// <param name="filePath">name of the initialization file.</param>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        #endregion

        #region     ====== 实现ICommand ======  

        // 控件图标
        public System.Drawing.Bitmap Bitmap
        {
            get
            {
                return null;
            }
        }

        // 控件标题
        public string Caption
        {
            get
            {
                return "区范围分析(县级)";
            }
        }

        // 控件类别对象
        public string Category
        {
            get
            {
                return "DC.AboutSecond";
            }
        }

        // 控件的选中状态
        public bool Checked
        {
            get
            {
                return false;
            }
        }

        // 控件状态：是否可对用户操作响应
        public bool Enabled
        {
            get
            {
                return true;
            }
        }

        // 控件消息
        public string Message
        {
            get
            {
                return "";
            }
        }

        // 控件名称
        public string Name
        {
            get
            {
                return "Cmd_Rect_Country";
            }
        }

        // 控件提示文本
        public string Tooltip
        {
            get
            {
                return "";
            }
        }

        // 当单击控件时触发
        public void OnClick()
        {
            // The callback is registered before the toolbar is shown, so OnFinish runs when the
            // user applies the drawn range.
            JxEditTool.ApplyFunction = new JxEditTool.CallBackApplyFunction(this.OnFinish);
            JxEditTool.Show(true, JxEditMode.绘制矩形);
        }

        /// <summary>
        /// Holds the toolbar mode read in OnFinish; RectAnalysis uses it to choose how to get
        /// polygons and whether to dispose them afterwards.
        /// </summary>
        private JxEditMode m_mode = JxEditMode.绘制矩形; //裁剪获取小区

        public void OnFinish()
        {
            // The user can switch between drawing lines and rectangles, so the mode is read at
            // finish time rather than taken from OnClick.
            m_mode = JxEditTool.CurEditMode;
            JxEditTool.Show(false,JxEditMode.选择线);    //完成时关闭工具条
            FormAnalysis dlgAnalysis = new FormAnalysis();
            // A cancelled options dialog ends the command; m_dlgAnalysis keeps the previous dialog
            // until a new one is confirmed.
            if (dlgAnalysis.ShowDialog() != DialogResult.OK) return;
            this.m_dlgAnalysis = dlgAnalysis;
            // RectAnalysis matches ParameterizedThreadStart's object parameter, but it never reads
            // that parameter.
            System.Threading.Thread myThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(this.RectAnalysis));
            FormProgress frmProcess = new FormProgress("区域分析", myThread, null);
            // ThreadStatus is the status text shared with the progress form; RectAnalysis sets it
            // to the finished or failed text on every exit path.
            Environment.SetEnvironmentVariable("ThreadStatus", "正在裁剪分析...");
            // This call is modal. The save path and the status text below are read only after the
            // progress form closes.
            frmProcess.ShowDialog();
            // A run that stopped early or failed leaves no save path: its status is shown instead.
            if (this.m_strMainSavePath == null)
            {
                XtraMessageBox.Show(Environment.GetEnvironmentVariable("ThreadStatus"));
                return;
            }

            //查看分析成果
            FormViewAnalyResult dlg = new FormViewAnalyResult(string.Format("{0}\\{1}",this.m_strMainSavePath,CSAnalysisOper.STR_MAPFILENAME));
            // Opens the result map file, whose name CSAnalysisOper.STR_MAPFILENAME gives, inside
            // this run's folder.
            dlg.ShowDialog();
        }

        /// <summary>
        /// Worker for the single-area analysis: builds polygons from the drawing, creates a
        /// time-stamped history folder and result class, writes the settings ini, copies the drawn
        /// features and runs the land-type statistics. Every failure jumps to L so the classes
        /// are always closed and the status text always set.
        /// </summary>
        internal void RectAnalysis(object objPara)
        {
            // These are declared outside the try block so the cleanup after label L can reach them
            // whichever way the block is left.
            SFeatureCls sfclsResult = null;
            SFeatureCls sfclsTemp = null;
            bool bDone = false;
            try
            {
                MapControl mapCtrl = BaseGlobalOper.lndGetCurMapCtrl(this.m_app);

                // In line mode the drawn lines become polygons in a new class with a GUID name. It
                // uses the same database, dataset and spatial reference as the line class.
                if (m_mode == JxEditMode.绘制线)
                {
                    SFeatureCls sfclsLin = JxEditTool.LinSFCls;
                    if (sfclsLin == null)
                    {
                        XtraMessageBox.Show("请编辑要分析的范围");
                        goto L;
                    }
                    sfclsTemp = new SFeatureCls(sfclsLin.GDataBase);
                    sfclsTemp.Create(Guid.NewGuid().ToString(), GeomType.eGT_Polygon, sfclsLin.DsID, sfclsLin.SrID);
                    BaseGeometryOper.lndLinTopo2RegCls(sfclsLin, sfclsTemp);


                }
                else if (m_mode == JxEditMode.绘制矩形)
                {
                    // In rectangle mode the toolbar's own polygon class is used as it stands. It
                    // is not released later.
                    sfclsTemp = JxEditTool.RegSFCls;
                }

                // The range is empty if the mode is neither of the two, if the toolbar has no
                // class, or if line topology produced no polygons.
                if (sfclsTemp == null || sfclsTemp.Count <= 0)
                {
                    XtraMessageBox.Show("请编辑要分析的范围");
                    goto L;
                }

                //比例尺范围
                int nPointLenPM = this.m_dlgAnalysis.m_nPointLenPM;
                // These three values are copied to the PM, MU and GQ ini keys and passed to the
                // statistics call.
                int nPointLenMU = this.m_dlgAnalysis.m_nPointLenMU;
                int nPointLenGQ = this.m_dlgAnalysis.m_nPointLenGQ;

				string strGrade = this.m_dlgAnalysis.m_strGrade;
                string strType="";
                // A belong type of 1 is written as TYPE=Z; any other value is written as Q.
                if (m_dlgAnalysis.m_belongType==1)
                {
                    strType = "Z";
                }
                else
                {
                    strType = "Q";
                }
				int nType = this.m_dlgAnalysis.m_nSelType;

                //生成文件夹
                this.m_strSubPath = BaseAnalysis.GetTimeString();
                // Gets the current document's file path. The path up to its last backslash is the
                // document's folder.
                string strMainPath = BaseGlobalOper.lndGetCurDocumetFilePath(null);
                // Example: a document at D:\p\a.mapx with time string T gives
                // D:\p\History\裁剪分析\裁剪分析T. A path with no backslash makes Substring throw, and the
                // catch then turns that into a failed run.
                this.m_strMainSavePath = strMainPath.Substring(0, strMainPath.LastIndexOf("\\")) + @"\History\裁剪分析\裁剪分析" + this.m_strSubPath;
                if (!System.IO.Directory.Exists(this.m_strMainSavePath))
                {
                    System.IO.Directory.CreateDirectory(this.m_strMainSavePath);
                }
                // Logs the folder path with a timestamp.
                BaseServerDebug.yDebugStrTime(this.m_strMainSavePath);

                //保存地块界面
                DataBase dbResult = DataBaseOper.InitDataBase("MapGisLocal");
                // The result dataset is named after the time string, and the class inside it is
                // that string plus ClipFrame.
                string FcName = this.m_strSubPath + "ClipFrame";
                //删掉结果数据集
                string dsName = this.m_strSubPath;
                // XClsIsExist returns a positive ID when a dataset with this name exists. That
                // dataset is deleted so CreateFds can make a new one.
                int rtFdsID = dbResult.XClsIsExist(XClsType.XClsFds, dsName);
                if (rtFdsID > 0) BaseAnalysis.FdsDel(dbResult, rtFdsID);//删除原结果数据集
                //创建结果数据集
                int result_fds = dbResult.CreateFds(dsName, 0);
                // A non-positive ID from CreateFds means the dataset was not created.
                if (result_fds <= 0)
                {
                    XtraMessageBox.Show("创建数据集失败");
                    goto L;
                }
                //存储结果数据集
                sfclsResult = new SFeatureCls(dbResult);


                // The spatial reference is carried over by name. The drawn class's reference ID is
                // turned into an SRS name in its own database, then that name is turned into an ID
                // in the result database.
                string dbSpace = null;
                int dbSpceId = 0;
                if (sfclsTemp.GDataBase != null)
                {
                    if (sfclsTemp.GDataBase.SpatialRefMng != null)
                    {
                        // This is reached only when both the database and its reference manager
                        // exist. Otherwise dbSpace stays null.
                        dbSpace = sfclsTemp.GDataBase.SpatialRefMng.Get(sfclsTemp.SrID).SRSName;
                    }
                    else
                    {
                        DebugTool.yDebugStr("sfclsTemp.GDataBase.SpatialRefMng == null...");
                    }
                }
                else
                {
                    DebugTool.yDebugStr("sfclsTemp.GDataBase == null...");
                }
                if (dbResult != null)
                {
                    if (dbResult.SpatialRefMng != null)
                    {
                        // If the lookup is skipped, dbSpceId stays 0, and that value goes to
                        // Create.
                        dbSpceId = dbResult.SpatialRefMng.GetID(dbSpace);
                    }
                    else
                    {
                        DebugTool.yDebugStr("sfclsResult.GDataBase.SpatialRefMng == null...");
                    }

                }
                else
                {
                    DebugTool.yDebugStr("sfclsResult.GDataBase == null...");
                }

                DebugTool.yDebugStr(string.Format("sfclsTemp空间参照系为{0}",sfclsTemp.SrID));
                DebugTool.yDebugStr(string.Format("web空间参照系为{0}", dbSpceId));


                // The result class copies the drawn class's field set. A non-positive return means
                // creation failed.
                if (sfclsResult.Create(FcName, GeomType.eGT_Polygon, result_fds, dbSpceId, sfclsTemp.Fields) <= 0)
                {
                    goto L;
                }


                
                List<string> FldListEng = new List<string>();   
                List<string> FldListChn = new List<string>();
                List<string> FldListDLMC = new List<string>();
                string FldListEngAll = "";  
                string FldListChnAll = "";
                // The English and Chinese column arrays are read at the same index, so m_strTblCh
                // is read for as many entries as m_strTblEg has.
                int nCount = this.m_dlgAnalysis.m_strTblEg.GetLength(0);
                for (int i = 0; i < nCount; i++)
                {
                    string strFldListEng = this.m_dlgAnalysis.m_strTblEg[i];
                    FldListEng.Add(strFldListEng);    
                    FldListEngAll += strFldListEng;   
                    FldListEngAll += ",";

                    string strFldListChn = this.m_dlgAnalysis.m_strTblCh[i];
                    FldListChn.Add(strFldListChn);
                    FldListChnAll += strFldListChn;
                    FldListChnAll += ",";
                }
                // Removes the trailing comma. Example: columns A and B build "A,B," and become
                // "A,B". With no columns both strings stay empty.
                if (nCount > 0)
                {
                    FldListEngAll = FldListEngAll.Substring(0, FldListEngAll.Length - 1);
                    FldListChnAll = FldListChnAll.Substring(0, FldListChnAll.Length - 1);
                }



                // Collects the sub-names without duplicates, keeping the order in which they first
                // appear. These become the land-type list for the statistics.
                int num = this.m_dlgAnalysis.m_strSubNameEg.GetLength(0);
                for (int i = 0; i < num; i++)
                {
                    if (!FldListDLMC.Contains(this.m_dlgAnalysis.m_strSubNameEg[i]))
                    {
                        FldListDLMC.Add(this.m_dlgAnalysis.m_strSubNameEg[i]);
                    }
                }


                string sRangeFilePath = "";
                sRangeFilePath = this.m_strMainSavePath + @"\分析表格";
                sRangeFilePath = sRangeFilePath + ".ini";
                // The folder was created above. This check only matters if the folder has since
                // been removed.
                if (!System.IO.Directory.Exists(this.m_strMainSavePath))
                {
                    System.IO.Directory.CreateDirectory(this.m_strMainSavePath);
                }
                // Deleting and then recreating an empty file means the ini holds only the keys
                // written by this run.
                if (System.IO.File.Exists(sRangeFilePath))
                {
                    System.IO.File.Delete(sRangeFilePath);
                }
                System.IO.File.Create(sRangeFilePath).Close();

                // All settings go into the 分析表格 section of 分析表格.ini in the run folder.
                WritePrivateProfileString("分析表格", "PM", nPointLenPM.ToString(), sRangeFilePath);
                WritePrivateProfileString("分析表格", "MU", nPointLenMU.ToString(), sRangeFilePath);
                WritePrivateProfileString("分析表格", "GQ", nPointLenGQ.ToString(), sRangeFilePath);

                WritePrivateProfileString("分析表格", "TYPE", strType, sRangeFilePath);
                WritePrivateProfileString("分析表格", "EN", FldListEngAll, sRangeFilePath);
				WritePrivateProfileString("分析表格", "CH", FldListChnAll, sRangeFilePath);
				// FY is written as 0 on every run.
				WritePrivateProfileString("分析表格", "FY", "0", sRangeFilePath);
				// CBJB gets the grade chosen in the dialog. The multi-plot command does not write
				// this key.
				WritePrivateProfileString("分析表格", "CBJB", strGrade, sRangeFilePath);

                QueryDef query = new QueryDef();
                // This bidirectional cursor walks every feature of the drawn class.
                query.CursorType = SetCursorType.eDynamicBidirectional;
                RecordSet rs = sfclsTemp.Select(query);
                if (rs == null)
                {
                    goto L;
                }
                // Each feature's geometry, attribute record and graphic info are appended
                // together, so features in the result keep their attributes.
                rs.MoveFirst();
                while (!rs.IsEOF)
                {
                    long nValue = rs.CurrentID;
                    IGeometry geom = sfclsTemp.GetGeometry(nValue);
                    Record rd = sfclsTemp.GetAtt(nValue);
                    GeomInfo geomInfo = sfclsTemp.GetInfo(nValue);
                    sfclsResult.Append(geom, rd, geomInfo);
                    rs.MoveNext();
                }


               // Runs the land-type statistics on the copied range, using the deduplicated name
               // list and the English column list, and writes the output into the run folder.
               CSAnalysisOper.AnalysisStat(sfclsResult, mapCtrl.ActiveMap, FldListDLMC, FldListEng, this.m_strMainSavePath, nPointLenPM, nPointLenMU, nPointLenGQ, null, 1, 1,false);
                // The flag is set only after the statistics call returns. The code after L uses it
                // to report success.
                bDone = true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged; control then falls through to L, which reports the failure.
                BaseServerDebug.yDebugStrTime(ex.Message + "\r\n" + ex.StackTrace);
            }
        // Both the normal end and every goto arrive here. The result class is released in all
        // cases.
        L:
            if (sfclsResult != null)
            {
                // The result class is closed before it is disposed.
                sfclsResult.Close();
                sfclsResult.Dispose();
            }
            // The polygon class built from lines is released too; in rectangle mode sfclsTemp is the
            // toolbar's own class.
            if (sfclsTemp != null && m_mode == JxEditMode.绘制线)
            {
                sfclsTemp.Close();
                sfclsTemp.Dispose();
            }
            // A run that stopped early or failed has no result to view.
            if (!bDone)
            {
                // Clearing the path is what makes OnFinish show the failure status instead of the
                // result viewer.
                this.m_strMainSavePath = null;
            }
            Environment.SetEnvironmentVariable("ThreadStatus", bDone ? "分析完成!" : "分析失败!");
        }

        // 功能触发初始化操作：主要内容：获得当前MAP对象，并对其进行定义
        public void OnCreate(IApplication hook)
        {
            // Keeps the application so RectAnalysis can find the current map control. The toolbar
            // is attached once, when the plugin is created.
            m_app = hook;
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }




    /// <summary>
    /// 多地块范围分析(县级)
    /// </summary>
    public class Cmd_MultRect_Country : ICommand, IPlugin
    {
        #region     ====== 类成员 ======  

        /// <summary>
        /// 当前地图工程应用程序对象
        /// </summary>
        private IApplication m_app;

        /// <summary>
        /// 分析对话框
        /// </summary>
        private FormAnalysis m_dlgAnalysis;

        /// <summary>
        /// 主文件路径
        /// </summary>
        private string m_strMainSavePath;

        /// <summary>
        /// 子目录路径
        /// </summary>
        private string m_strSubPath;

        #endregion

        #region     ====== 方法 ======  

        /// <summary>
        /// 设置分析范围ini文件中块面积数据
        /// </summary>
        /// <param name="section">value that identifies the section to write to,</param>
        /// <param name="key">value that identifies the key to write to</param>
        /// <param name="val">a null-terminated strng to be written to the file</param>
        /// <param name="filePath">name of the initialization file.</param>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        #endregion

        #region     ====== 实现ICommand ======  

        // 控件图标
        public System.Drawing.Bitmap Bitmap
        {
            get
            {
                return null;
            }
        }

        // 控件标题
        public string Caption
        {
            get
            {
                return "多地块范围分析(县级)";
            }
        }

        // 控件类别对象
        public string Category
        {
            get
            {
                return "DC.AboutSecond";
            }
        }

        // 控件的选中状态
        public bool Checked
        {
            get
            {
                return false;
            }
        }

        // 控件状态：是否可对用户操作响应
        public bool Enabled
        {
            get
            {
                return true;
            }
        }

        // 控件消息
        public string Message
        {
            get
            {
                return "";
            }
        }

        // 控件名称
        public string Name
        {
            get
            {
                return "Cmd_MultRect_Country";
            }
        }

        // 控件提示文本
        public string Tooltip
        {
            get
            {
                return "";
            }
        }

        // 当单击控件时触发
        public void OnClick()
        {
            // The flow is the same as the single-range command: the callback is registered first,
            // then the rectangle toolbar is shown.
            JxEditTool.ApplyFunction = new JxEditTool.CallBackApplyFunction(this.OnFinish);
            JxEditTool.Show(true, JxEditMode.绘制矩形);     //显示工具条
        }

        private JxEditMode m_mode = JxEditMode.绘制矩形; //裁剪获取小区

        /// <summary>
        /// This follows the same sequence as the single-range OnFinish: options dialog, worker
        /// thread, modal progress form, then the result viewer.
        /// </summary>
        public void OnFinish()
        {
            // The mode chosen at finish time decides how RectAnalysis gets its polygons.
            m_mode = JxEditTool.CurEditMode;
            JxEditTool.Show(false,JxEditMode.选择线);    //完成时关闭工具条
            FormAnalysis dlgAnalysis = new FormAnalysis();
            if (dlgAnalysis.ShowDialog() != DialogResult.OK) return;
            this.m_dlgAnalysis = dlgAnalysis;
            System.Threading.Thread myThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(this.RectAnalysis));
            FormProgress frmProcess = new FormProgress("区域分析", myThread, null);
            Environment.SetEnvironmentVariable("ThreadStatus", "正在裁剪分析...");
            frmProcess.ShowDialog();
            // A null save path means RectAnalysis stopped early or failed, so only the status text
            // is shown.
            if (this.m_strMainSavePath == null)
            {
                XtraMessageBox.Show(Environment.GetEnvironmentVariable("ThreadStatus"));
                return;
            }

            //查看分析成果
            FormViewAnalyResult dlg = new FormViewAnalyResult(string.Format("{0}\\{1}", this.m_strMainSavePath, CSAnalysisOper.STR_MAPFILENAME));
            dlg.ShowDialog();
        }

        /// <summary>
        /// Worker for the multi-plot analysis. It follows the same steps as the single-range
        /// version, but it also makes sure a plot-name field exists, fills in missing names and
        /// calls the multi-plot statistics. Every exit goes through L, which releases the classes
        /// and sets the status.
        /// </summary>
        internal void RectAnalysis(object objPara)
        {
            // Both classes are declared outside the try block so the code after L can release
            // them.
            SFeatureCls sfclsResult = null;
            SFeatureCls sfcls = null;
            bool bDone = false;

            try
            {
                MapControl mapCtrl = BaseGlobalOper.lndGetCurMapCtrl(this.m_app);

                // Line mode turns the drawn lines into polygons in a new GUID-named class, which
                // is disposed after L.
                if (m_mode == JxEditMode.绘制线)
                {
                    SFeatureCls sfclsLin = JxEditTool.LinSFCls;
                    if (sfclsLin == null)
                    {
                        XtraMessageBox.Show("请编辑要分析的范围");
                        goto L;
                    }
                    sfcls = new SFeatureCls(sfclsLin.GDataBase);
                    sfcls.Create(Guid.NewGuid().ToString(), GeomType.eGT_Polygon, sfclsLin.DsID, sfclsLin.SrID);
                    BaseGeometryOper.lndLinTopo2RegCls(sfclsLin, sfcls);


                }
                else if (m_mode == JxEditMode.绘制矩形)
                {
                    sfcls = JxEditTool.RegSFCls;
                }

                // The run stops here if no polygons are available, whether from an unknown mode, a
                // missing class or an empty topology result.
                if (sfcls == null || sfcls.Count <= 0)
                {
                    XtraMessageBox.Show("请编辑要分析的范围");
                    goto L;
                }

                //比例尺范围
                int nPointLenPM = this.m_dlgAnalysis.m_nPointLenPM;
                int nPointLenMU = this.m_dlgAnalysis.m_nPointLenMU;
                int nPointLenGQ = this.m_dlgAnalysis.m_nPointLenGQ;


                int nType = this.m_dlgAnalysis.m_nSelType;
                string strType = "";
                // A belong type of 1 is written as TYPE=Z; any other value is written as Q.
                if (m_dlgAnalysis.m_belongType == 1)
                {
                    strType = "Z";
                }
                else
                {
                    strType = "Q";
                }
                int nDataType = this.m_dlgAnalysis.m_nSelType;


                //生成文件夹
                this.m_strSubPath = BaseAnalysis.GetTimeString();
                string strMainPath = BaseGlobalOper.lndGetCurDocumetFilePath(null);
                // Example: a document at D:\p\a.mapx with time string T gives
                // D:\p\History\裁剪分析\裁剪分析T. A path with no backslash throws, and the catch handles
                // it.
                this.m_strMainSavePath = strMainPath.Substring(0, strMainPath.LastIndexOf("\\")) + @"\History\裁剪分析\裁剪分析" + this.m_strSubPath;
                if (!System.IO.Directory.Exists(this.m_strMainSavePath))
                {
                    System.IO.Directory.CreateDirectory(this.m_strMainSavePath);
                }
                BaseServerDebug.yDebugStrTime(this.m_strMainSavePath);



                //保存地块界面
                DataBase dbResult = DataBaseOper.InitDataBase("MapGisLocal");
                // The dataset is named by the time string, and its class by the time string plus
                // ClipFrame.
                string FcName = this.m_strSubPath + "ClipFrame";
                //删掉结果数据集
                string dsName = this.m_strSubPath;
                // Any dataset that already has this name is deleted before a new one is created.
                int rtFdsID = dbResult.XClsIsExist(XClsType.XClsFds, dsName);
                if (rtFdsID > 0) BaseAnalysis.FdsDel(dbResult, rtFdsID);//删除原结果数据集
                //创建结果数据集
                int result_fds = dbResult.CreateFds(dsName, 0);
                // A non-positive dataset ID means creation failed, so the run goes to L.
                if (result_fds <= 0)
                {
                    XtraMessageBox.Show("创建数据集失败");
                    goto L;
                }
                //存储结果数据集
                sfclsResult = new SFeatureCls(dbResult);

                // The SRS name from the drawn class's database is turned into an ID in the result
                // database. If a lookup is skipped, the ID stays 0.
                string dbSpace = null;
                int dbSpceId = 0;
                if (sfcls.GDataBase != null)
                {
                    if (sfcls.GDataBase.SpatialRefMng != null)
                    {
                        dbSpace = sfcls.GDataBase.SpatialRefMng.Get(sfcls.SrID).SRSName;
                    }
                    else
                    {
                        DebugTool.yDebugStr("sfclsTemp.GDataBase.SpatialRefMng == null...");
                    }
                }
                else
                {
                    DebugTool.yDebugStr("sfclsTemp.GDataBase == null...");
                }
                if (dbResult != null)
                {
                    if (dbResult.SpatialRefMng != null)
                    {
                        dbSpceId = dbResult.SpatialRefMng.GetID(dbSpace);
                    }
                    else
                    {
                        DebugTool.yDebugStr("sfclsResult.GDataBase.SpatialRefMng == null...");
                    }

                }
                else
                {
                    DebugTool.yDebugStr("sfclsResult.GDataBase == null...");
                }

                DebugTool.yDebugStr(string.Format("sfclsTemp空间参照系为{0}", sfcls.SrID));
                DebugTool.yDebugStr(string.Format("web空间参照系为{0}", dbSpceId));


                //结果要素类中添加地块名称字段
                string memoryName = "地块名称";
                // The field set is taken from the drawn class and used to create the result class.
                Fields fields = sfcls.Fields;
                Field field = fields.GetItem(memoryName);
                // field stays null when the plot-name field is missing. The same null check later
                // decides whether names are filled in by ID.
                if (field == null)
                {
                    Field fieldnew = new Field();
                    fieldnew.FieldName = memoryName;
                    // The added field is a string field with a mask length of 10.
                    fieldnew.MskLength = 10;
                    fieldnew.FieldType = FieldType.eFldTypeString;
                    fields.AppendField(fieldnew);
                }

                //结果要素类保存防区框矢量范围
                if (sfclsResult.Create(FcName, GeomType.eGT_Polygon, result_fds, dbSpceId, fields) <= 0)
                {
                    // A non-positive return from Create means the result class was not made.
                    goto L;
                }



                List<string> FldListEng = new List<string>();
                List<string> FldListChn = new List<string>();
                List<string> FldListDLMC = new List<string>();
                
                // m_strTblCh is read at the same index as m_strTblEg, for each entry of
                // m_strTblEg.
                int nCount = this.m_dlgAnalysis.m_strTblEg.GetLength(0);
                string FldListEngAll = "";    //字段英文名
                string FldListChnAll = "";

                for (int i = 0; i < nCount; i++)
                {
                    string strFldListEng = this.m_dlgAnalysis.m_strTblEg[i];
                    FldListEng.Add(strFldListEng);
                    FldListEngAll += strFldListEng;   //字段英文名
                    FldListEngAll += ",";

                    string strFldListChn = this.m_dlgAnalysis.m_strTblCh[i];
                    FldListChn.Add(strFldListChn);
                    FldListChnAll += strFldListChn;  //字段中文名
                    FldListChnAll += ",";
                }
                // Removes the trailing comma, so A and B give "A,B". With no columns both strings
                // stay empty.
                if (nCount > 0)
                {
                    FldListEngAll = FldListEngAll.Substring(0, FldListEngAll.Length - 1);
                    FldListChnAll = FldListChnAll.Substring(0, FldListChnAll.Length - 1);
                }

                // The land-type list keeps each sub-name once, in the order it first appears.
                int num = this.m_dlgAnalysis.m_strSubNameEg.GetLength(0);
                for (int i = 0; i < num; i++)
                {
                    if (!FldListDLMC.Contains(this.m_dlgAnalysis.m_strSubNameEg[i]))
                    {
                        FldListDLMC.Add(this.m_dlgAnalysis.m_strSubNameEg[i]);
                    }
                }


                string sRangeFilePath = "";
                sRangeFilePath = this.m_strMainSavePath + @"\分析表格";
                sRangeFilePath = sRangeFilePath + ".ini";
                if (!System.IO.Directory.Exists(this.m_strMainSavePath))
                {
                    System.IO.Directory.CreateDirectory(this.m_strMainSavePath);
                }
                // The ini is recreated empty so it holds only this run's keys.
                if (System.IO.File.Exists(sRangeFilePath))
                {
                    System.IO.File.Delete(sRangeFilePath);
                }
                System.IO.File.Create(sRangeFilePath).Close();

                WritePrivateProfileString("分析表格", "PM", nPointLenPM.ToString(), sRangeFilePath);
                WritePrivateProfileString("分析表格", "MU", nPointLenMU.ToString(), sRangeFilePath);
                WritePrivateProfileString("分析表格", "GQ", nPointLenGQ.ToString(), sRangeFilePath);

                WritePrivateProfileString("分析表格", "TYPE", strType, sRangeFilePath);
                WritePrivateProfileString("分析表格", "EN", FldListEngAll, sRangeFilePath);
                WritePrivateProfileString("分析表格", "CH", FldListChnAll, sRangeFilePath);
                // This command writes no CBJB key.
                WritePrivateProfileString("分析表格", "FY", "0", sRangeFilePath);

                // The drawn features are copied into the result class in one call. If the result
                // is empty afterwards, the run counts as failed.
                BaseClsOper.lndClsCopy(sfclsResult, sfcls, null);
                if (sfclsResult.Count <= 0)
                {
                    goto L;
                }




                //若没有地块名称字段，则按ID赋值
                if (field == null)
                {
                    // The cursor must be updatable because each record's attributes are written
                    // back while the loop runs.
                    QueryDef query = new QueryDef();
                    query.CursorType = SetCursorType.eDynamicBidirectional | SetCursorType.eUpdatable;
                    RecordSet rs = null;
                    long value = 0;
                    Record pRecord = null;
                    string XQName = "";
                    string DKName = "";

                    rs = sfclsResult.Select(query);
                    if (rs == null)
                    {
                        goto L;
                    }
                    // Each record gets 地块 followed by its feature ID. For example, feature 3 is
                    // named 地块3.
                    rs.MoveFirst();
                    while (!rs.IsEOF)
                    {
                        value = rs.CurrentID;
                        pRecord = sfclsResult.GetAtt(value);
                        XQName = System.Convert.ToString(value);
                        DKName = string.Format("地块{0}", XQName);
                        //赋值
                        pRecord.set_FldVal(memoryName, DKName);
                        // Each name is written back to the feature before the cursor moves on.
                        sfclsResult.UpdateAtt(value, pRecord);
                        rs.MoveNext();
                    }
                }


                // Runs the multi-plot statistics using the name list, the column list and the
                // three scale values, and writes the output into the run folder.
                CSAnalysisOper.AnalysisStat_MultRect(sfclsResult, mapCtrl.ActiveMap, FldListDLMC, FldListEng, this.m_strMainSavePath, nPointLenPM, nPointLenMU, nPointLenGQ, null,false);
                bDone = true;
            }
            catch (Exception ex)
            {
                BaseServerDebug.yDebugStrTime(ex.Message + "\r\n" + ex.StackTrace);
            }
        // Both the normal end and every goto arrive here.
        L:
            if (sfclsResult != null)
            {
                sfclsResult.Close();
                sfclsResult.Dispose();
            }
            // Only the line-mode class belongs to this method. The rectangle class belongs to the
            // toolbar.
            if (sfcls != null && m_mode == JxEditMode.绘制线)
            {
                sfcls.Close();
                sfcls.Dispose();
            }
            if (!bDone)
            {
                // Without a save path, OnFinish shows the failure status instead of opening
                // results.
                this.m_strMainSavePath = null;
            }
            // The status is set last, and OnFinish reads it once the progress form closes.
            Environment.SetEnvironmentVariable("ThreadStatus", bDone ? "分析完成!" : "分析失败!");
        }

        // 功能触发初始化操作：主要内容：获得当前MAP对象，并对其进行定义
        public void OnCreate(IApplication hook)
        {
            m_app = hook;
            // Keeps the application for the map-control lookup and attaches the edit toolbar to
            // it.
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }

    
    
    /// <summary>
    /// 加入右键菜单(查看分析结果)
    /// </summary>
    class AdjustMenu : ICommand, IPlugin
    {
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return null; }
        }
        public string Category
        {
            get { return null; }
        }
        public bool Checked
        {
            // This command has no caption or name. Its only job is the setup done in OnCreate.
            get { return true; }
        }
        public bool Enabled
        {
            get { return true; }
        }
        public string Message
        {
            get { return null; }
        }
        public string Name
        {
            get { return null; }
        }
        public void OnClick()
        {
        }
        public void OnCreate(IApplication hook)
        {
            // The menu is added after the application has loaded, when LndFrame.HistoryTree can be
            // read.
            hook.ApplicationLoadedEvent += new ApplicationLoadedHandler(hook_ApplicationLoadedEvent);

        }

        private void hook_ApplicationLoadedEvent()
        {
            LndHistoryTree historyTreeCtrl = LndFrame.HistoryTree;
            // If there is no history tree, no menu item is added.
            if (historyTreeCtrl == null) return;
            // The item goes only into the popup menu registered as popupMenuAnalysis. If that menu
            // is missing, nothing is added.
            ILndMenuExtander menuExtendAnalysis = historyTreeCtrl.GetMenuExtand("popupMenuAnalysis");

            if (menuExtendAnalysis != null)
            {
                // Inserting at index 0 makes the item the first entry of the popup menu.
                menuExtendAnalysis.InsertItem(new ViewAnalysiResult() { BeginGroup = false }, 0);
            }
        }
        public string Tooltip
        {
            get { return null; }
        }
    }


    /// <summary>
    /// 历史记录中查看评估结果
    /// </summary>
    public class ViewAnalysiResult : ILndSingleMenuItem
    {
        /// <summary>
        /// Opens saved results for the history node the user right-clicked.
        /// </summary>
        public void OnClick(ILndSpace item)
        {
            // If the selected node is not a history record, nothing happens.
            historyObject history = item.SelectNodeInfo as historyObject;
            if (history != null)
            {
                // Looks only in the node's directory itself. If several .mapx files are there, the
                // first one GetFiles returns is opened.
                string[] sArray = Directory.GetFiles(history.fileOrDirPath, "*.mapx");
                if (sArray.Length == 0)
                {
                    XtraMessageBox.Show("该路径下没有分析结果");
                    return;
                }
                FormViewAnalyResult dlg = new FormViewAnalyResult(sArray[0]);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Visible is backed by this field and starts as true. BeginGroup is set to false when the
        /// item is inserted.
        /// </summary>
        private bool m_Visible = true;
        public bool BeginGroup { get; set; }
        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "查看分析结果"; }
        }
       
        public bool Checked
        {
            get { return true; }
        }
        public bool Enabled
        {
            get { return true; }
        }
        public void OnCreate(ILndSpace ws)
        {
        }
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }
       
    }
}

/*
 * Runs a county-level yearly summary for each subject chosen in FormCountryStat. OnClick checks
 * that a map, its layers and a document path exist. For each chosen subject it fills a StatPara
 * from the form, picks that subject's tables, resolves their layers through StatConfig and writes
 * a per-subject ini into the statistics folder. It bundles each subject's data into a
 * CountyStatPara and logs the layer names used. The bundles go to a thread running StatOperation,
 * handed to FormProgress; afterwards every StatPara's connections are closed and the
 * "ThreadStatus" text is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGIS.PluginEngine;
using System.Drawing;
using System.Windows.Forms;
using Lnd.BaseGisOper;
using Lnd.AboutSecond;
using Lnd.BaseOper;
using MapGIS.GISControl;
using Lnd.BaseStat;
using Lnd.ServerDebugOper;
using DevExpress.XtraEditors;
using Lnd.StatEngine;
using MapGIS.GeoMap;
using System.Collections;
using MapGIS.GeoDataBase;
using Lnd.UnitStat;
using System.IO;

namespace DC.AboutSecond
{
    /// <summary>
    /// 年度汇总命令 县级
    /// </summary>
    public class CommandCountryStat : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }
        public string Caption
        {
            get { return "数据汇总（县级）"; }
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
            get { return "CommandCountryStat"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        ///
        /// 写ini配置文件
        ///
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Groups what StatSchedule.UnitStat2 needs for one subject: the parameters, the
        /// layer-key-to-URL table and the subject's table names. This lets a single list reach the
        /// worker thread.
        /// </summary>
        public struct CountyStatPara
        {
            public StatPara statPara;
            public Hashtable ht;
            public List<string> lstTbl;
        }

        /// <summary>
        /// Worker body; objPara must be the List&lt;CountyStatPara&gt; built by OnClick. A new
        /// StatSchedule is created from the main config path for each subject. "ThreadStatus" gets
        /// the completion text only after every subject has been processed.
        /// </summary>
        internal void StatOperation(object objPara)
        {
            List<CountyStatPara> lst = (List<CountyStatPara>)objPara;
            System.Environment.SetEnvironmentVariable("ThreadStatus", "正在汇总");
            BaseServerDebug.yDebugStrTime("开始汇总");
            foreach (CountyStatPara para in lst)
            {
                StatSchedule pStatSchedule = new StatSchedule(BaseOperate.GetMainConfigPath());
                pStatSchedule.UnitStat2(para.statPara, para.ht, para.lstTbl);
            }
            System.Environment.SetEnvironmentVariable("ThreadStatus", "数据汇总完成");
        }

        public void OnClick()
        {
            // Collects each layer name once across all subjects, for the log written before the
            // run.
            List<string> lstAllLayer = new List<string>();
            List<string> lstStatPtClsNames = new List<string>();
            List<string> lstStatPtClsChNames = new List<string>();
            List<string> lstStatLayers = new List<string>();

            StatConfig pStatConfig;
            Subject pSubject = null;

            StatPara pStatPara = null;

            //正在进行汇总操作
            List<CountyStatPara> lstStatPara = new List<CountyStatPara>();

            Hashtable htLayers = null;
            Map pMap = BaseGlobalOper.lndGetCurMap(null);
            if (pMap == null)
            {
                XtraMessageBox.Show("当前没有打开工程，请打开");
                return;
            }
           
            List<MapLayer> pListAllLayers = new List<MapLayer>();
            // The map is fetched again here rather than reusing pMap.
            BaseMapOper.lndMapGetAllLayer(BaseGlobalOper.lndGetCurMap(null), ref pListAllLayers);
            if (pListAllLayers == null || pListAllLayers.Count == 0)
            {
                XtraMessageBox.Show("请打开工程");
                return;
            }
           
            //获取当前文档路径
            string curPath = BaseGlobalOper.lndGetCurDocumetFilePath(null);
            if (string.IsNullOrWhiteSpace(curPath))
            {
                XtraMessageBox.Show("当前没有打开工程，请打开");
                return;
            }

            FormCountryStat frmCS = new  FormCountryStat(curPath,"");
            if (frmCS.ShowDialog() == DialogResult.OK)
            {
                // Every list, table and StatPara is created anew for each subject, so one
                // subject's tables and layers never carry into the next.
                foreach (string strSubBj in frmCS.m_lstCurSubEg)
                {
                    lstStatPtClsNames = new List<string>();
                    lstStatPtClsChNames = new List<string>();
                    lstStatLayers = new List<string>();
                    htLayers = new Hashtable();
                    pStatPara = new StatPara();
                    pStatPara.LPointLenMU = frmCS.m_shPointLenAcre;
                    pStatPara.LPointLenPM = frmCS.m_shPointLenCentiare;
                    pStatPara.LPointLenGQ = frmCS.m_shPointLenHektare;
                    pStatPara.StrSubject = strSubBj;//子项标识
                    // The table prefix is the subject mark followed directly by m_strYear, with no
                    // separator.
                    pStatPara.StrblPrefix = strSubBj+frmCS.m_strYear;// 子项统计表名定义前缀
                    // Only the first region code is used, so the form must supply at least one.
                    pStatPara.StrDataPrefix = frmCS.m_lstRegionCode[0];//市 省市级统计对比数据前缀
                    pStatPara.StrConnectionOther = frmCS.m_strConnectionOther;//S1，S2中其中之一，比如northS1 northS2  
                    pStatPara.Statzorq = frmCS.m_StatZorQ;
                    pStatPara.StrConnectionDes = frmCS.m_strConnectionDes;// 比如southS2
                    pStatPara.StrMainPath = frmCS.m_MainPath;//汇总统计主路径
                    pStatPara.StatDbType = StatDbType.YearStat;
                    pStatPara.m_bWriteLog = false;
                    pStatPara.m_logPath = "";

                    pStatConfig = new StatConfig(BaseOperate.GetMainConfigPath());
                    pSubject = new Subject();
                    pStatConfig.GetSubject1(strSubBj, ref pSubject);
                    string strPtCls = "";
                    string strPtFildCH = "";
                    // Each entry is split as "subject,English table,Chinese table". For example,
                    // "S1,tblA,表A" adds tblA and 表A when the subject is S1, and entries for other
                    // subjects are skipped. Matching entries need at least three parts.
                    foreach (string strTableAndFld in frmCS.m_lstStatTblName)
                    {
                        string[] arrys = strTableAndFld.Split(',');
                        if (arrys[0] == strSubBj)
                        {
                            lstStatPtClsNames.Add(arrys[1]);
                            lstStatPtClsChNames.Add(arrys[2]);
                            strPtCls += arrys[1];
                            strPtCls += ",";
                            strPtFildCH += arrys[2];
                            strPtFildCH += ",";
                        }
                    }
                    //剔除掉最后多余的,
                    if (strPtCls.Length > 0)
                    {
                        strPtCls = strPtCls.Substring(0, strPtCls.Length - 1);
                    }
                    if (strPtFildCH.Length > 0)
                    {
                        strPtFildCH = strPtFildCH.Substring(0, strPtFildCH.Length - 1);
                    }
                    // Resolves the layer names that the subject's config assigns to the selected
                    // tables.
                    pStatConfig.GetLaysBySubAndTbl(pSubject, lstStatPtClsNames, ref lstStatLayers);

                    foreach (string strVectorLayer in lstStatLayers)
                    {
                        // Layers not found in the map are skipped. Found layers are keyed by their
                        // name with "1" appended, so layer "L" becomes key "L1" mapped to its URL.
                        MapLayer lyr = BaseMapOper.lndMapGetLayer(pMap, strVectorLayer, true);
                        if (lyr != null)
                        {
                            htLayers.Add(strVectorLayer + "1", lyr.URL);
                            if (!lstAllLayer.Contains(strVectorLayer))
                            {
                                lstAllLayer.Add(strVectorLayer);
                            }
                        }
                    }
                  
                    string strInfo = "";
                    // Writes one ini per subject, named after the subject mark, in the statistics
                    // folder. An existing file is deleted and recreated empty before the keys are
                    // written.
                    strInfo = string.Format("{0}\\{1}.ini", frmCS.m_strStatDbPath, strSubBj);
                    if (File.Exists(strInfo))
                    {
                        File.Delete(strInfo);
                    }
                    File.Create(strInfo).Close();
                    WritePrivateProfileString("汇总信息", "PM", pStatPara.LPointLenPM.ToString(), strInfo);
                    WritePrivateProfileString("汇总信息", "MU", pStatPara.LPointLenMU.ToString(), strInfo);
                    WritePrivateProfileString("汇总信息", "GQ", pStatPara.LPointLenGQ.ToString(), strInfo);
                    WritePrivateProfileString("汇总信息", "TYPE", pStatPara.Statzorq.ToString(), strInfo);
                    WritePrivateProfileString("汇总信息", "EN", strPtCls, strInfo);
                    WritePrivateProfileString("汇总信息", "CH", strPtFildCH, strInfo);
                    // XZQDM and XZQMC take the first region code and the first region name.
                    WritePrivateProfileString("汇总信息", "XZQDM", frmCS.m_lstRegionCode[0], strInfo);
                    WritePrivateProfileString("汇总信息", "XZQMC", frmCS.m_lstRegionName[0], strInfo);
                    WritePrivateProfileString("汇总信息", "YEAR", frmCS.m_strYear, strInfo);
                    CountyStatPara pCountyStatPara = new CountyStatPara();
                    pCountyStatPara.statPara = pStatPara;
                    pCountyStatPara.ht = htLayers;
                    pCountyStatPara.lstTbl = lstStatPtClsNames;
                    lstStatPara.Add(pCountyStatPara);
                }
                //记录统计用到的图层名称
                string str = "";
                // Joins the layer names with commas, so ["L","M"] gives "L,M". An empty list
                // leaves an empty string, which is logged as is.
                if (lstAllLayer.Count > 0)
                {
                    for (int i = 0; i < lstAllLayer.Count; i++)
                    {
                        str += lstAllLayer[i] + ",";
                    }
                }
                if (str.Length > 0)
                {
                    str = str.Substring(0, str.Length - 1);
                }
                LndLog.AppendLog("县级汇总", str, "");
                //开始统计
                System.Threading.Thread trd = new System.Threading.Thread(StatOperation);
                // The thread and the whole parameter list go to FormProgress; OnClick continues
                // only after the progress dialog closes.
                FormProgress frm = new FormProgress("数据汇总", trd, lstStatPara, false);
                frm.ShowDialog();
                //释放统计库连接
                foreach (CountyStatPara pCountyStatPara in lstStatPara)
                {
                    // Connections are closed once per subject, after the progress dialog has
                    // closed.
                    pCountyStatPara.statPara.CloseConnections();
                }
                string strInf = "";
                strInf = System.Environment.GetEnvironmentVariable("ThreadStatus");
                // Shows whatever "ThreadStatus" holds at this point, such as the completion text
                // that StatOperation writes.
                XtraMessageBox.Show(string.Format("{0}", strInf));
            }
        }
        #endregion
        #region IPlugin 成员

        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {

        }

        #endregion
    }
}

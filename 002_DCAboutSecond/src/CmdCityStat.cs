/*
 * Runs the city-level roll-up of statistics tables. OnClick reads the options from FormCityStat
 * and builds one CountyStatPara for each selected subject. It then hands a thread running
 * StatOperation, together with that list, to FormProgress. On the thread, each entry goes first
 * through StatSchedule.UnitStat2 and then through StatCity. StatCity fills each table's roll-up
 * SQL template with the city code and name, and runs it against the destination connection once
 * for each non-zero precision length. The worker and the UI share state only through the
 * process-wide ThreadStatus environment variable, which OnClick reads after the progress dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Data.OleDb;
using System.Threading;
using MapGIS.PluginEngine;
using Lnd.BaseDC;
using Lnd.BaseGisOper;
using Lnd.BaseOper;
using Lnd.ServerDebugOper;
using Lnd.StatEngine;
using Lnd.BaseStat;
using Lnd.AboutSecond;
using MapGIS.GeoMap;
using Lnd.UnitStat;
using DevExpress.XtraEditors;

namespace DC.AboutSecond
{
    public class CmdCityStat : ICommand
    {
        #region ICommand 成员

        public Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "数据汇总"; }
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
            get { return "CmdCityStat"; }
        }

        public string Tooltip
        {
            get { return ""; }
        }

        /// <summary>
        /// One unit of work for StatOperation. Because it is a struct, OnClick sets every field on
        /// its local copy before adding it to the list, so the list holds a complete copy.
        /// </summary>
        public struct CountyStatPara
        {
            public StatPara statPara;  //汇总参数
            /// <summary>
            /// Keys are a layer name with "1" appended, and values are that layer's URL, as filled
            /// in OnClick.
            /// </summary>
            public Hashtable ht;   //图层表
            public String strCode;//区县代码
            public String strName;//区县名称
            public List<String> lstTbl;//需要汇总的表名
        }

        /// <summary>
        /// 转义SQL文本中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so a name or code can sit inside a quoted SQL literal; for
            // example, a'b becomes a''b. A null value is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// For each table in lstTbl, loads the roll-up SQL stored under the "ALL"-prefixed table
        /// name, replaces its placeholders and executes it for each non-zero precision length.
        /// Returns at once for a null or empty list. A table with no template is logged and
        /// skipped, and the loop goes on with the next table.
        /// </summary>
        private void StatCity(CountyStatPara countyStatPara)
        {
            string strAllTbl = "";         //表名
            string strExecSql = "";      //执行语句
            string strTablePrefix = "";  //前缀
            string strTablePM = "";      //平面库表名
            string sql = "";             //Sql语句
            List<string> lstTbl = countyStatPara.lstTbl;

            if (lstTbl == null || lstTbl.Count <= 0)
            {
                return;
            }
            strTablePrefix = countyStatPara.statPara.StrblPrefix;//表前缀"ZKC2015"
            //遍历需要查询的表，汇总到指定的表中            
            for (int i = 0, count = lstTbl.Count; i < count; i++)
            {
                strAllTbl = "ALL" + lstTbl[i];//ALLDLTB
                strTablePM = strTablePrefix + lstTbl[i];//ZKC2015TX_ZP1660216
                sql = CommApi.ReadStatSql(countyStatPara.statPara.StrMainPath,
                    countyStatPara.statPara.StrSubject, strAllTbl, countyStatPara.statPara.StatDbType, "_secondfun_");

                if (string.IsNullOrWhiteSpace(sql))
                {
                    BaseServerDebug.yDebugStrTime(string.Format("没有找到表{0}的省市级汇总语句",strAllTbl));
                    continue;
                }

                // Placeholders are plain text replacements, so each token is replaced wherever it
                // occurs in the template. Index always becomes 4.
                sql = sql.Replace("Index", "4");
                sql = sql.Replace("Name", EscapeSqlText(countyStatPara.strName));
                // Code becomes the first four characters of the code plus two underscores, so
                // 420102 gives 4201__, while CodCity below gets only 4201. CodCity does not
                // contain the text Code, so this earlier replacement leaves it for the next line.
                // A code shorter than four characters makes Substring throw.
                sql = sql.Replace("Code", EscapeSqlText(countyStatPara.strCode.Substring(0, 4)) + "__");
                sql = sql.Replace("CodCity", EscapeSqlText(countyStatPara.strCode.Substring(0, 4)));

                #region 执行查询拼装入库
                // Each non-zero length selects a result table. With prefix ABC, table TX and
                // LPointLenPM 2, every TX in the SQL becomes ABCTX_ZP2. The _ZP, _ZM and _ZG
                // passes are independent, so one table can run up to three statements.
                if (countyStatPara.statPara.LPointLenPM != 0)
                {
                    strTablePM = strTablePrefix + lstTbl[i] + "_ZP" + countyStatPara.statPara.LPointLenPM.ToString();
                    // The result goes into strExecSql while sql stays as it is, so the _ZM and _ZG
                    // passes below start from the same placeholder-filled template.
                    strExecSql = sql.Replace(lstTbl[i], strTablePM);

                    CommApi.ExecuteSQL(countyStatPara.statPara.DbConnectionDes, strExecSql,null);
                }
                if (countyStatPara.statPara.LPointLenMU != 0)
                {
                    strTablePM = strTablePrefix + lstTbl[i] + "_ZM" + countyStatPara.statPara.LPointLenMU.ToString();
                    strExecSql = sql.Replace(lstTbl[i], strTablePM);
                    CommApi.ExecuteSQL(countyStatPara.statPara.DbConnectionDes, strExecSql,null);
                }
                if (countyStatPara.statPara.LPointLenGQ != 0)
                {
                    strTablePM = strTablePrefix + lstTbl[i] + "_ZG" + countyStatPara.statPara.LPointLenGQ.ToString();
                    strExecSql = sql.Replace(lstTbl[i], strTablePM);
                    CommApi.ExecuteSQL(countyStatPara.statPara.DbConnectionDes, strExecSql,null);
                }
                #endregion
            } //进行下一个图层汇总
        }//end StatCity

        /// <summary>
        /// 汇总操作
        /// </summary>
        internal void StatOperation(object objPara)
        {
            // Thread entry point. objPara has to be the List<CountyStatPara> built in OnClick, or
            // the cast throws.
            List<CountyStatPara> lstcountyStatPara = (List<CountyStatPara>)objPara;

            // The process environment variable carries the status to the UI thread. The finished
            // text is set only after the loop, so if an exception escapes mid-loop, the
            // in-progress text stays.
            System.Environment.SetEnvironmentVariable("ThreadStatus", "正在汇总");
            BaseServerDebug.yDebugStrTime("开始汇总");
            //本省的自动完成for循环
            foreach (CountyStatPara countyStatPara in lstcountyStatPara)
            {
                // A new StatSchedule is built from the main config path for each entry, and
                // UnitStat2 runs before StatCity on the same entry.
                StatSchedule statSchdule = new StatSchedule(BaseOperate.GetMainConfigPath());

                statSchdule.UnitStat2(countyStatPara.statPara, countyStatPara.ht, countyStatPara.lstTbl);
                StatCity(countyStatPara);
            }
            System.Environment.SetEnvironmentVariable("ThreadStatus", "数据汇总完成");
        }
        /// <summary>
        /// 执行
        /// </summary>
        public void OnClick()
        {
            List<String> lstTempTbls = new List<string>();
            List<String> lstTempBakTbls = new List<string>();
            List<String> lstTempLays = new List<string>();

            Subject subject = null;
            StatPara para = null;

            List<CountyStatPara> lstCountyPara = new List<CountyStatPara>();
            Hashtable ht = null;
            MapLayer mapLayer = null;
            // Both an open map and a document path are required. If either is missing, OnClick
            // stops with the same message.
            Map curMap = BaseGlobalOper.lndGetCurMap();
            if (null == curMap)
            {
                XtraMessageBox.Show("当前没有打开工程，请打开");
                return;
            }
            string strProjectPath = BaseGlobalOper.lndGetCurDocumetFilePath();
            if (string.IsNullOrWhiteSpace(strProjectPath))
            {
                XtraMessageBox.Show("当前没有打开工程，请打开");
                return;
            }
            // The form's public fields are read only after the user confirms with OK.
            FormCityStat frm = new FormCityStat(strProjectPath);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //遍历Subject
                foreach (String Subject1 in frm.m_strArraySubjectName)
                {
                    // New lists, a new hashtable and a new StatPara for each subject, because each
                    // CountyStatPara keeps references to them and sharing them would mix subjects.
                    lstTempTbls = new List<string>();
                    lstTempBakTbls = new List<string>();
                    lstTempLays = new List<string>();
                    ht = new Hashtable();
                    para = new StatPara();
                    // The acre, centiare and hectare lengths become LPointLenMU, LPointLenPM and
                    // LPointLenGQ. StatCity maps these to the _ZM, _ZP and _ZG tables, and a zero
                    // length skips that table.
                    para.LPointLenMU = frm.m_shPointLenAcre;
                    para.LPointLenPM = frm.m_shPointLenCentiare;
                    para.LPointLenGQ = frm.m_shPointLenHektare;
                    para.StrSubject = Subject1;
                    // Only the first year, first city code and first city name from the form are
                    // used, so every subject is rolled up for the same city. The table prefix is
                    // the subject name followed by the year; for example, subject AB with year 01
                    // gives AB01.
                    para.StrblPrefix = Subject1 + frm.m_strArrayYear[0];
                    para.StrDataPrefix = frm.m_strArrayCityCodes[0];
                    para.StrConnectionOther = frm.m_strConnectionOther;
                    para.StrConnectionDes = frm.m_strConnectionDes;
                    para.StrMainPath = BaseOperate.GetMainConfigPath();
                    para.StatDbType = Lnd.BaseStat.StatDbType.Access;//先确定下来

                    //获取所有的表
                    StatConfig cfg = new StatConfig(BaseOperate.GetMainConfigPath());
                    subject = new Subject();
                    // Each call reads the result of the one before: GetSubject1 fills subject,
                    // GetAllStatTable fills the table lists from it, and GetLaysBySubAndTbl maps
                    // those tables to layer names.
                    cfg.GetSubject1(Subject1, ref subject);
                    cfg.GetAllStatTable(subject, ref lstTempTbls, ref lstTempBakTbls);
                    //根据表获取图层
                    cfg.GetLaysBySubAndTbl(subject, lstTempTbls, ref lstTempLays);
                    //获取所有图层信息
                    foreach (string Lyr in lstTempLays)
                    {
                        //获取图层
                        mapLayer = BaseMapOper.lndMapGetLayer(curMap, Lyr);
                        // Layers that are not in the current map are skipped without a message. A
                        // layer name that appears twice in lstTempLays would make Hashtable.Add
                        // throw.
                        if (null != mapLayer)
                        {
                            ht.Add(Lyr + "1", mapLayer.URL);
                        }
                    }
                    CountyStatPara countyPara = new CountyStatPara();
                    countyPara.statPara = para;//统计参数
                    countyPara.ht = ht;//统计图层
                    countyPara.strCode = frm.m_strArrayCityCodes[0];
                    countyPara.strName = frm.m_strArrayCityNames[0];
                    countyPara.lstTbl = lstTempTbls;
                    lstCountyPara.Add(countyPara);
                }
                // StatOperation fits ParameterizedThreadStart. The thread is not started here; it
                // is passed with lstCountyPara to FormProgress.
                Thread t = new Thread(StatOperation);
                //显示
                FormProgress frmPrg = new FormProgress("数据汇总", t, lstCountyPara);
                frmPrg.ShowDialog();
                string strInfo = "";
                // Reads the status the worker left in the process environment. If the variable was
                // never set, this is null, and string.Format turns it into an empty message.
                strInfo = Environment.GetEnvironmentVariable("ThreadStatus");
                XtraMessageBox.Show(string.Format("{0}", strInfo));
            }
        }

        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 创建
        /// </summary>
        public void OnCreate(IApplication hook)
        {
        }

        #endregion
    }
}

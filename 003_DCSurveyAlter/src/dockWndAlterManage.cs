/*
 * This dock window hosts the change-management control and connects it to the document and view
 * lifecycle. OnCreate builds the AlterManageObj from AlterManage.xml and wraps it in
 * CtrlAlterManage. It then publishes both to the GApp globals, creating the online and offline
 * change drivers there. Finally it subscribes to the application's loaded and closing events.
 * After loading, the view and document events re-initialise the control and close any open
 * project. They also either run all change steps or only the current one, depending on the
 * change-verify setting and data state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lnd.BaseSurveyAlter;
using Lnd.BaseAlter;

using Lnd.BaseOper;
using Lnd.SurveyAlter;
using Lnd.BaseGisOper;
using Lnd.BaseDC;

using MapGIS.PluginEngine;
using MapGIS.GISControl;
using MapGIS.GeoMap;
using MapGIS.Desktop.UI.Controls;
using MapGIS.WorkSpace.Plugin;

namespace DC.SurveyAlter
{
    public class dockWndAlterManage : MapGIS.PluginEngine.IDockWindow
    {
        #region IDockWindow 成员

        /// <summary>
        /// The change-management object built in OnCreate; it stays null when AlterManageInit.Init
        /// fails.
        /// </summary>
        public AlterManageObj alterManageObj = null;
        /// <summary>
        /// The docked control; it is created only after alterManageObj is built, so ChildHWND is
        /// null if initialisation failed.
        /// </summary>
        public CtrlAlterManage m_ctrlAlterManage = null;
        /// <summary>
        /// A re-entrancy flag set while work_space_tree_StateChanged changes layer states, so state
        /// changes raised meanwhile are ignored.
        /// </summary>
        private bool bUsingState = false; 

        public System.Drawing.Bitmap Bitmap
        {
            get { return null; }
        }

        public string Caption
        {
            get { return "变更管理"; }
        }

        public Control ChildHWND
        {
            get
            {
                return m_ctrlAlterManage;
            }
        }

        public DockingStyle DefaultDock
        {
            get { return MapGIS.PluginEngine.DockingStyle.Right; }
        }

        /// <summary>
        /// Returning true asks the host to create this window at startup, which is when OnCreate
        /// builds the control.
        /// </summary>
        public bool InitCreate
        {
            get { return true; }
        }

        public string Name
        {
            get {return "dockWndAlterManage" ;}
        }

        public void OnActive(bool isActive)
        {
          
        }

        public AlterManageObj  GetAlterManageObj()
        {
            return this.alterManageObj;
        }

        /// <summary>
        /// Returns the same control as GetAlterTree and ChildHWND.
        /// </summary>
        public CtrlAlterManage  GetCtrl()
        {
            return m_ctrlAlterManage;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        void hook_ApplicationLoadedEvent()
        {
            // Document and view-data handlers are attached only after the application has loaded,
            // so GApp.g_app, which IniGApp sets, is available here.
            MapGIS.GeoMap.Document mapDoc = GApp.g_app.Document;
            mapDoc.ClosedDocument += new MapGIS.GeoMap.Document.ClosedDocumentHandle(doc_ClosedDocument);
            mapDoc.CreatedDocument += new MapGIS.GeoMap.Document.CreatedDocumentHandle(doc_CreatedDocument);

            DebugTool.yDebugStr("LndFrame.DocOperator ！= null");
            LndDocOperator.AfterViewData += new LndDocOperator.AfterViewDataHander(LndDocOperator_AfterViewData);
            LndDocOperator.ClearViewData += new LndDocOperator.ClearViewDataHander(LndDocOperator_ClearViewData);    
            
        }

        /// <summary>
        /// This runs after data is shown in the view. It marks the control as viewing country data
        /// or not, re-initialises the control and closes any open project. It then either runs
        /// every change step or runs only the current step and fills in map-unit information.
        /// </summary>
        void LndDocOperator_AfterViewData(ViewDataInfo viewDataInfo)
        {
            DebugTool.yDebugStrTime("DocOperator_AfterViewData");
            //行政区代码
            MapGIS.GeoMap.Document mapDoc = GApp.g_app.Document;
            bool bHas = true;
            string strVersion = BaseGlobalOper.LndGetSysVersion();
            // The 土地规划地类 class is sampled for a 行政区代码 value, and the first two characters are kept
            // when the value has at least two.
            MapGIS.GeoDataBase.SFeatureCls sfcls = BaseMapOper.lndMapGetsfcls(BaseGlobalOper.lndGetCurMap(null ), "土地规划地类", true);
            if (sfcls != null)
            {
                if (!(sfcls.Count > 0))
                {
                    bHas = false;
                }
            }
            if (bHas)
            {
                string strFieldName = "行政区代码";
                string strRadomValue = "";
                string strCode = "";
                BaseClsOper.GetRadomRcd(sfcls, strFieldName, ref  strRadomValue);
                if (!string.IsNullOrEmpty(strRadomValue))
                {
                    if (!(strRadomValue.Length < 2))
                    {
                        strCode = strRadomValue.Substring(0, 2);
                    }
                }            
            }
            mapDoc = GApp.g_app.Document;
            // The control exists only if OnCreate succeeded; without it nothing below runs.
            if (this.m_ctrlAlterManage == null)
            {
                return;
            }

            if (viewDataInfo.ViewDataType == ViewDataType.CountryData)
            {
                this.m_ctrlAlterManage.BIsViewCountry = true;
            }
            else
            {
                this.m_ctrlAlterManage.BIsViewCountry = false;
            }

            // The control is re-initialised before the project is closed and the change steps are
            // rerun against the new view.
            this.m_ctrlAlterManage.Init();
            if (this.alterManageObj != null)
            {
                DebugTool.yDebugStrTime("step1");
                // Any project left open from the previous view is closed by its ID before the new
                // view is processed.
                if (this.alterManageObj.m_openPrjObj != null)
                {
                    this.alterManageObj.ClosePrj(this.alterManageObj.m_openPrjObj.lPrjID);
                }
                DebugTool.yDebugStrTime("step2");
                if (this.alterManageObj.bUseAlterVerify)
                {
                    AlterCommonOper.AppendAlterMapLyr();       
                }
                DebugTool.yDebugStrTime("step3");
                // GoAll runs only when change verification is on and the data state is
                // EnumClsSmartProduct. Every other combination falls through to GoCur followed by
                // MapUnitInfo.
                if (this.alterManageObj.bUseAlterVerify
                    && this.alterManageObj.enumDataState == EnumDataSate.EnumClsSmartProduct) 
                {
                    this.alterManageObj.GoAll();
                    DebugTool.yDebugStrTime("结束-》DocOperator_AfterViewData......");
                }
                else
                {
                    DebugTool.yDebugStrTime("step4");
                    this.alterManageObj.GoCur();
                    DebugTool.yDebugStrTime("step5");
                    AlterCommonOper .MapUnitInfo();//统一填写地图单元信息
                    DebugTool.yDebugStrTime("结束-》DocOperator_AfterViewData......");
                    
                }
            }

        }

        /// <summary>
        /// When view data is cleared, the open project is closed first, then the control is
        /// cleared, and finally the change-management object closes its document.
        /// </summary>
        void LndDocOperator_ClearViewData(ViewDataType viewDataType)
        {
            if (this.m_ctrlAlterManage == null)
            {
                return;
            }

            if (this.alterManageObj.m_openPrjObj != null)
            {
                this.alterManageObj.ClosePrj(this.alterManageObj.m_openPrjObj.lPrjID);
            }
            this.m_ctrlAlterManage.Clear();
      
            if (this.alterManageObj != null)
            {
                this.alterManageObj.CloseDoc();
            }
        }


        /// <summary>
        /// If either the project or the country document operator is missing, the window waits for
        /// the map document's opened event. Otherwise it listens for view-data events.
        /// </summary>
        void LndFrame_DocOperatorChanged()
        {
            MapGIS.GeoMap.Document mapDoc = GApp.g_app.Document;

            if (LndFrame.PrjDocOperator == null || LndFrame.CountryDocOperator == null)
            {
                mapDoc.OpenedDocument += new MapGIS.GeoMap.Document.OpenedDocumentHandle(doc_OpenedDocument);
            }
            else
            {
                LndDocOperator.AfterViewData += new LndDocOperator.AfterViewDataHander(LndDocOperator_AfterViewData);
            }
        }

      /// <summary>
      /// This publishes the host, the control and the change-management object to the GApp globals.
      /// The object is cast with "as", so GApp.g_alterManageObj is null when it is not an
      /// MG_AlterManage.
      /// </summary>
      public  void IniGApp(IApplication hook)
        {
            GApp.g_app = hook;
            GApp.g_ctrlAlter = this.m_ctrlAlterManage;
            GApp.g_alterManageObj = this.alterManageObj as MG_AlterManage;

  
            string strConfigPath = null;
            strConfigPath = BaseOperate.GetMainConfigPath() + "\\Alter\\AlterOper.xml";

            // The driver type depends on the stored mode. VillTown gets the township driver, and
            // any other mode gets the general driver. Both read AlterOper.xml.
            EnumAlterMode alterMode = AlterModeCfg.GetAlterMode();
            if (alterMode == EnumAlterMode.VillTown)
            {

                GApp.g_driverobj = new Lnd.SurveyAlter.MG_AO_Driver_VillTown(strConfigPath);
            }
            else
            {
                GApp.g_driverobj = new Lnd.SurveyAlter.MG_AO_Driver(strConfigPath);
            }
            GApp.g_driverobj.SetAlterManageObj(this.alterManageObj);


            //专题图层离线
            strConfigPath = BaseOperate.GetMainConfigPath() + "\\"+"Alter\\AlterOperOffLine.xml";
            GApp.g_offdriverobj = new Lnd.SurveyAlter.MG_AO_OffLineDriver (strConfigPath);
            GApp.g_offdriverobj.SetAlterManageObj(this.alterManageObj);

            // The driver's static loaded-event routine is called directly here, during OnCreate.
            MG_AO_Driver._app_ApplicationLoadedEvent();
        }

        /// <summary>
        /// If AlterManageInit.Init returns null, the method returns before the control is built,
        /// the globals are set or any event is subscribed.
        /// </summary>
        public void OnCreate(MapGIS.PluginEngine.IApplication hook)
        {
            string strConfigPath = BaseOperate.GetMainConfigPath() + "\\Alter\\AlterManage.xml";

            DebugTool.yDebugStrTime(strConfigPath);

            this.alterManageObj = AlterManageInit.Init(strConfigPath);
            if (this.alterManageObj == null)
            {
                DebugTool.yDebugStr("系统启动，初始化变更管理对象失败");
                return;
            }
            this.m_ctrlAlterManage = new CtrlAlterManage(this.alterManageObj);


            // IniGApp runs after the control is created, so GApp.g_ctrlAlter receives the real
            // control and not null.
            IniGApp(hook);

            #region 事件处理
            //程序加载创建完成事件
            hook.ApplicationLoadedEvent += new MapGIS.PluginEngine.ApplicationLoadedHandler(hook_ApplicationLoadedEvent);
            //程序关闭事件
            hook.ApplicationClosingEvent += new MapGIS.PluginEngine.ApplicationClosingHandler(hook_ApplicationClosingEvent);
            #endregion
        }

        void hook_ApplicationClosingEvent(ApplicationClosingEventArgs args)
        {
            // Closing is forwarded to the driver's static closing routine, along with the
            // arguments the host supplied.
            MG_AO_Driver._app_ApplicationClosingEvent(args);
        }

        public  void OnDestroy()
        {
        }

        /// <summary>
        /// When a map document opens, the 土地规划地类 sampling is repeated. The handler then
        /// re-initialises the control, runs the current change step through the control's own
        /// management object and fills in map-unit information.
        /// </summary>
        void doc_OpenedDocument(object sender, EventArgs e)
        {
            //行政区代码
            bool bHas = true;
            string strVersion = BaseGlobalOper.LndGetSysVersion();
            MapGIS.GeoDataBase.SFeatureCls sfcls = BaseMapOper.lndMapGetsfcls(BaseGlobalOper.lndGetCurMap(null), "土地规划地类", true);
            if (sfcls != null)
            {
                if (!(sfcls.Count > 0))
                {
                    bHas = false;
                }
            }
            if (bHas)
            {
                string strFieldName = "行政区代码";
                string strRadomValue = "";
                string strCode = "";
                BaseClsOper.GetRadomRcd(sfcls, strFieldName, ref  strRadomValue);
                if (!string.IsNullOrEmpty(strRadomValue))
                {
                    if (!(strRadomValue.Length <2))
                    {
                        strCode = strRadomValue.Substring(0, 2);
                    }
                    
                }
            }

            if (this.m_ctrlAlterManage == null)
            {
                return;
            }

            this.m_ctrlAlterManage.Init();
            if (this.m_ctrlAlterManage.AlterManageObj != null)
            {
                this.m_ctrlAlterManage.AlterManageObj.GoCur();
            }

            // MapUnitInfo runs even when the control's management object is null, as long as the
            // control itself exists.
            AlterCommonOper.MapUnitInfo();//统一填写地图单元信息
           
        }

        void doc_CreatedDocument(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// 文档关闭时，需释放资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void doc_ClosedDocument(object sender, EventArgs e)
        {
            // The control is cleared only when both this window's object and the control's object
            // are present.
            if (this.alterManageObj == null || this.m_ctrlAlterManage.AlterManageObj == null)
            {
                return;
            }
            this.m_ctrlAlterManage.Clear();
   }

        public CtrlAlterManage GetAlterTree()
        {
            return this.m_ctrlAlterManage;
        }


        /// <summary>
        /// This attaches the state-changed handler to the workspace tree if that dock window is
        /// present. Removing the handler before adding it keeps exactly one subscription however
        /// often this runs.
        /// </summary>
        private void ResetLayerVisible()
        {
            IApplication app = BaseGlobalOper.lndGetCurApplication();
            if (app == null)
            {
                return;
            }
            Dictionary<String, IDockWindow> allDockWindow = app.PluginContainer.DockWindows;
            if (allDockWindow.ContainsKey("MapGIS.WorkSpace.Plugin.DwWorkSpace"))
            {
                DwWorkSpace dockWorkSpaceWindow = allDockWindow["MapGIS.WorkSpace.Plugin.DwWorkSpace"] as DwWorkSpace;
                if (dockWorkSpaceWindow != null)
                {
                    WorkSpaceTree tree = dockWorkSpaceWindow.ChildHWND as WorkSpaceTree;
                    if (tree != null)
                    {
                        tree.StateChanged -= work_space_tree_StateChanged;
                        tree.StateChanged += work_space_tree_StateChanged;
                    }
                }
            }
        }

        /// <summary>
        /// When the focused item is a group layer in the USING state, the group is set to UNUSING.
        /// Each non-change sub-layer is then switched back to USING, with bUsingState set around
        /// the change.
        /// </summary>
        private void work_space_tree_StateChanged(object sender, EventArgs e)
        {
              if (bUsingState)
            {
                return;
            }


            WorkSpaceTree tree = sender as WorkSpaceTree;
            if (tree != null)
            {
                WorkSpaceTree.ItemEventArgs item = tree.GetFocusItem();
                if (item != null)
                {
                    MapGIS.GeoMap.DocumentItem focusorItem = item.Item;
                    if (focusorItem.DocItemType == MapGIS.GeoMap.DocItemType.LAYER)
                    {
                        if (focusorItem is MapGIS.GeoMap.GroupLayer)
                        {
                            MapGIS.GeoMap.GroupLayer lyr = (focusorItem as MapGIS.GeoMap.GroupLayer);
                            if (lyr.State == MapGIS.GeoMap.LayerState.USING)
                            {
                                bUsingState=true ;
                                lyr.State = MapGIS.GeoMap.LayerState.UNUSING;
                                SetLayerVisible(lyr);
                                bUsingState=false ;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// This walks group layers recursively and sets every leaf layer to USING unless its name
        /// ends with "_alter" or "_formal". For example, a group holding "a", "b_alter" and a
        /// subgroup with "c_formal" and "d" turns on only "a" and "d".
        /// </summary>
        private void SetLayerVisible(MapGIS.GeoMap.MapLayer lyr)
        {
            if (lyr is MapGIS.GeoMap.GroupLayer)
            {

                MapGIS.GeoMap.GroupLayer group = lyr as MapGIS.GeoMap.GroupLayer;
                int groupCount = group.Count;
                for (int i = 0; i < groupCount; i++)
                {
                    SetLayerVisible(group[i]);
                }
            }
            else
            {
                if (!lyr.Name.EndsWith("_alter") 
                    && !lyr.Name.EndsWith("_formal"))
                {
                    lyr.State = MapGIS.GeoMap.LayerState.USING;
                }
            }
        }

        #endregion
    }
}

/*
 * Adds a province-level range analysis command and a city-level variant. Both collect the range on
 * the UI thread and hand it to FormProvinceAnalysis. OnFinish turns drawn lines into polygons, or
 * takes the drawn rectangles as they are, and passes the class to the overridable ShowDialog.
 * Line-built classes are released after the dialog closes, and then the toolbar is cleared.
 * Cmd_Rect_ProvinceSD changes only the analysis type given to the form.
 */
using System;
using MapGIS.PluginEngine;
using Lnd.BaseGisOper;
using Lnd.JxEdit;
using MapGIS.GeoDataBase;
using System.Windows.Forms;
using MapGIS.GISControl;
using MapGIS.GeoObjects;
using MapGIS.GeoObjects.Att;
using MapGIS.GeoObjects.Geometry;
using MapGIS.GeoObjects.RegionFill;
using MapGIS.GeoObjects.Symbol;
using Lnd.BaseDC;
using MapGIS.GeoObjects.Info;
using Lnd.AboutSecond;

namespace DC.AboutSecond
{
    public class Cmd_Rect_Province : ICommand, IPlugin
    {
        #region     ====== 类成员 ======  

        /// <summary>
        /// 当前地图工程应用程序对象
        /// </summary>
        private IApplication m_app;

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
                return "区范围分析(省市级)";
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
                return "Cmd_Rect_Province";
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
            JxEditTool.ApplyFunction = new JxEditTool.CallBackApplyFunction(this.OnFinish);
            JxEditTool.Show(true, JxEditMode.绘制矩形);
        }

        /// <summary>
        /// Holds the toolbar mode read in OnFinish. It decides how polygons are obtained and
        /// whether they are disposed.
        /// </summary>
        private JxEditMode m_mode = JxEditMode.绘制矩形; //裁剪获取小区

        public void OnFinish()
        {
            m_mode = JxEditTool.CurEditMode;
            // The toolbar is hidden before the dialog opens.
            JxEditTool.Show(false, JxEditMode.选择线);    //完成时关闭工具条  
            SFeatureCls sfclsTemp = null;
            SFeatureCls sfclsLin = null;
            // If no line class exists in line mode, or the mode is neither lines nor rectangles,
            // sfclsTemp stays null and ShowDialog receives null.
            if (m_mode == JxEditMode.绘制线)
            {
                sfclsLin = JxEditTool.LinSFCls;
                if (sfclsLin != null)
                {
                    sfclsTemp = new SFeatureCls(sfclsLin.GDataBase);
                    sfclsTemp.Create(Guid.NewGuid().ToString(), GeomType.eGT_Polygon, sfclsLin.DsID, sfclsLin.SrID);
                    // The drawn lines are converted by topology into polygons in a new GUID-named
                    // class in the same dataset.
                    BaseGeometryOper.lndLinTopo2RegCls(sfclsLin, sfclsTemp);

                }

            }

            else if (m_mode == JxEditMode.绘制矩形)
            {
                sfclsTemp = JxEditTool.RegSFCls;
            }

            // Subclasses override this step to change the analysis type. The drawing, conversion
            // and cleanup stay the same.
            ShowDialog(sfclsTemp);
            // The polygon class built from lines is released once the dialog is done with it.
            if (sfclsTemp != null && m_mode == JxEditMode.绘制线)
            {
                sfclsTemp.Close();
                sfclsTemp.Dispose();
            }

            //关闭裁剪工具条
            JxEditTool.ClearAll(false);
        }

        /// <summary>
        /// 显示裁剪分析对话框
        /// </summary>
        /// <param name="sfclsTemp"></param>
        public virtual void ShowDialog(SFeatureCls sfclsTemp)
        {
            // The province form gets the range, the 省分析 type, a null third argument and 0.
            FormProvinceAnalysis ffcProvince = new FormProvinceAnalysis(sfclsTemp, AnalysisType.省分析, null,0);
            ffcProvince.ShowDialog();
        }



        // 功能触发初始化操作：主要内容：获得当前MAP对象，并对其进行定义
        public void OnCreate(IApplication hook)
        {
            m_app = hook;
            JxEditTool.AttatchToApplication(hook);
        }

        #endregion
    }




    /// <summary>
    /// 区范围分析(省市级)(市需要)
    /// </summary>
    public class Cmd_Rect_ProvinceSD : Cmd_Rect_Province
    {
        #region     ====== 实现ICommand ====== 
       

        //重新设置裁剪分析方法
        public override void ShowDialog(SFeatureCls sfclsTemp )
        {
            // The arguments are the same as in the base class, except that the type is 市分析.
            FormProvinceAnalysis ffcProvince = new FormProvinceAnalysis(sfclsTemp, AnalysisType.市分析, null,0);
            ffcProvince.ShowDialog();
        }


        #endregion
    }

}

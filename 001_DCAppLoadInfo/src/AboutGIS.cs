using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using MapGIS.PluginEngine;
using MapGIS.PlugUtility;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using MapGIS.Controls;
using Lnd.BaseOper;


namespace DC.AppLoadInfo
{
	/// <summary>
	/// 关于地理信息
	/// </summary>
    public class AboutGIS : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Sets the function-code masks before InitializeComponent. They are instance fields rather
        /// than constants, so they hold these values only once construction has run. The
        /// application reference is kept so the plugin container's assembly list can be read later.
        /// </summary>
        public AboutGIS(MapGIS.PluginEngine.IApplication app)
		{
            // Each mask is a single bit. V70_PLATFORM is passed to V70_GetSubFunAny and the FK_
            // values to V70_CheckFunCode, so V70_PLATFORM and FK_EDIT sharing 0x10000000 does not
            // mix the two calls.
            V70_PLATFORM = 0x10000000;
            FK_EDIT = 0x10000000;
            FK_OUT = 0x20000000;
            FK_SURVEY = 0x40000000;
            FK_MAPLIB = 0x80000000;
            FK_SPC_ANLY = 0x1000000;
            FK_IMAGE = 0x2000000;
            FK_NETVER_SQL = 1;
            FK_WEGGIS = 2;
            FK_NETVER_ORA = 4;

			_app = app;
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();


		}
		/// <summary>
		/// Only SeniorDev is compared in this class, against the V70_GetDogType result, to choose
		/// the advanced developer label.
		/// </summary>
		private enum DOGTYPE
		{
			//加密锁最高软件加密等级
			CloudDog	=0,
			HardDog	=1,
			SoftDog	=2,
			JuniorDev	=4,
			SeniorDev	=6,
			StudyDog = 14,
		}
        #region
        private MapGIS.PluginEngine.IApplication _app;
		#region 功能码
		private uint FK_EDIT;
		private uint FK_IMAGE;
		private uint FK_MAPLIB;
		private uint FK_NETVER_ORA;
		private uint FK_NETVER_SQL;
		private uint FK_OUT;
		private uint FK_SPC_ANLY;
		private uint FK_SURVEY;
		private uint FK_WEGGIS;
		private uint V70_PLATFORM;
		#endregion
        #endregion

		/// <summary>
		/// Set in Load when the remaining day count (days minus count) goes negative. WndProc reads
		/// it to decide whether to paint the caption warning.
		/// </summary>
		private bool hasArrived=false;
		/// <summary>
		/// GetWindowDC covers the whole window, including the caption area that WndProc draws on.
		/// Each DC obtained this way is handed back with ReleaseDC.
		/// </summary>
		[DllImport("User32.dll")]
		private static extern IntPtr GetWindowDC(IntPtr hwnd);

		[DllImport("User32.dll")]
		private static extern int ReleaseDC(IntPtr hwnd,IntPtr hdc);

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows 窗体设计器生成的代码

		private System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraEditors.LabelControl productCodeLabel;
		private DevExpress.XtraEditors.LabelControl versionLabel;
		private DevExpress.XtraEditors.LabelControl copyRightLabel;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraEditors.LabelControl labelproduct;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl authorLabel;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.LabelControl serialCodeLabel;
		private System.Windows.Forms.LinkLabel linkSite;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.LabelControl systemCodeLabel;
		private DevExpress.XtraEditors.LabelControl labelControl_FuncCode;
		private DevExpress.XtraEditors.SimpleButton systemInfoBtn;
		private DevExpress.XtraEditors.LabelControl buildLabel;
		private DevExpress.XtraEditors.SimpleButton simpleButton_UnbindAuth;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Text, positions and sizes come from the form's resources. The label positions set here
		/// are the baseline that Load shifts by fixed pixel offsets. The OK button is both
		/// AcceptButton and CancelButton, so Enter and Esc both close the dialog with
		/// DialogResult.OK.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutGIS));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.productCodeLabel = new DevExpress.XtraEditors.LabelControl();
			this.versionLabel = new DevExpress.XtraEditors.LabelControl();
			this.copyRightLabel = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.labelproduct = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.authorLabel = new DevExpress.XtraEditors.LabelControl();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.serialCodeLabel = new DevExpress.XtraEditors.LabelControl();
			this.linkSite = new System.Windows.Forms.LinkLabel();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.systemCodeLabel = new DevExpress.XtraEditors.LabelControl();
			this.labelControl_FuncCode = new DevExpress.XtraEditors.LabelControl();
			this.systemInfoBtn = new DevExpress.XtraEditors.SimpleButton();
			this.buildLabel = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton_UnbindAuth = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// productCodeLabel
			// 
			resources.ApplyResources(this.productCodeLabel, "productCodeLabel");
			this.productCodeLabel.Name = "productCodeLabel";
			// 
			// versionLabel
			// 
			resources.ApplyResources(this.versionLabel, "versionLabel");
			this.versionLabel.Name = "versionLabel";
			// 
			// copyRightLabel
			// 
			resources.ApplyResources(this.copyRightLabel, "copyRightLabel");
			this.copyRightLabel.Name = "copyRightLabel";
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.simpleButton_OK, "simpleButton_OK");
			this.simpleButton_OK.Name = "simpleButton_OK";
			// 
			// labelproduct
			// 
			resources.ApplyResources(this.labelproduct, "labelproduct");
			this.labelproduct.Name = "labelproduct";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// authorLabel
			// 
			resources.ApplyResources(this.authorLabel, "authorLabel");
			this.authorLabel.Name = "authorLabel";
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// serialCodeLabel
			// 
			resources.ApplyResources(this.serialCodeLabel, "serialCodeLabel");
			this.serialCodeLabel.Name = "serialCodeLabel";
			// 
			// linkSite
			// 
			resources.ApplyResources(this.linkSite, "linkSite");
			this.linkSite.Name = "linkSite";
			this.linkSite.TabStop = true;
			this.linkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSite_LinkClicked);
			// 
			// labelControl10
			// 
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.Name = "labelControl10";
			// 
			// systemCodeLabel
			// 
			resources.ApplyResources(this.systemCodeLabel, "systemCodeLabel");
			this.systemCodeLabel.Name = "systemCodeLabel";
			// 
			// labelControl_FuncCode
			// 
			resources.ApplyResources(this.labelControl_FuncCode, "labelControl_FuncCode");
			this.labelControl_FuncCode.Name = "labelControl_FuncCode";
			// 
			// systemInfoBtn
			// 
			resources.ApplyResources(this.systemInfoBtn, "systemInfoBtn");
			this.systemInfoBtn.Name = "systemInfoBtn";
			this.systemInfoBtn.Click += new System.EventHandler(this.systemInfoBtn_Click);
			// 
			// buildLabel
			// 
			this.buildLabel.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("buildLabel.Appearance.ForeColor")));
			resources.ApplyResources(this.buildLabel, "buildLabel");
			this.buildLabel.Name = "buildLabel";
			// 
			// simpleButton_UnbindAuth
			// 
			resources.ApplyResources(this.simpleButton_UnbindAuth, "simpleButton_UnbindAuth");
			this.simpleButton_UnbindAuth.Name = "simpleButton_UnbindAuth";
			this.simpleButton_UnbindAuth.Click += new System.EventHandler(this.simpleButton_UnbindAuth_Click);
			// 
			// AboutGIS
			// 
			this.AcceptButton = this.simpleButton_OK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.simpleButton_OK;
			this.Controls.Add(this.simpleButton_UnbindAuth);
			this.Controls.Add(this.buildLabel);
			this.Controls.Add(this.systemInfoBtn);
			this.Controls.Add(this.systemCodeLabel);
			this.Controls.Add(this.labelControl10);
			this.Controls.Add(this.linkSite);
			this.Controls.Add(this.serialCodeLabel);
			this.Controls.Add(this.labelControl8);
			this.Controls.Add(this.authorLabel);
			this.Controls.Add(this.labelControl6);
			this.Controls.Add(this.labelproduct);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.copyRightLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.productCodeLabel);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labelControl_FuncCode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutGIS";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.AboutMapGIS_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

        /// <summary>
        /// Runs once when the form loads. AboutSysPara comes first so the config-file texts are in
        /// place, then version and build text, then license classification, then label realignment
        /// and the optional registry identifier.
        /// </summary>
        private void AboutMapGIS_Load(object sender, System.EventArgs e)
        {
            // The unbind button stays hidden unless XPack.IsTool(null) is true and the lock type
            // query returns something other than -1.
            this.simpleButton_UnbindAuth.Visible = false;
            #region 授权码等处理

            if (XPack.IsTool(null) && MapGIS.PluginEngine.CheckMoudle.V70_GetDogType() != -1)
            {
                this.simpleButton_UnbindAuth.Visible = true;
            } 

            AboutSysPara();

            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // The version comes from the assembly that defines CheckMoudle, not from the entry
            // assembly. The label is rewritten only when the file's major part is 10 or more;
            // otherwise the resource text stays.
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(typeof(CheckMoudle).Assembly.Location);
			if(versionInfo.FileMajorPart >= 10)
			{
				versionLabel.Text = Properties.Resources.String_Version + ":" + versionInfo.FileVersion.ToString();
			}
            FileInfo moduleFile = new FileInfo(typeof(CheckMoudle).Assembly.Location);
            if (moduleFile != null)
			{
				buildLabel.Visible = true;
                // Formats the file's last-write date as four-digit year plus two-digit month and
                // day, so month 3 becomes "03" and the build string is eight digits long.
                buildLabel.Text = "Build " + string.Format("{0:D4}{1:D2}{2:D2}", moduleFile.LastWriteTime.Year, moduleFile.LastWriteTime.Month, moduleFile.LastWriteTime.Day);
			}

			// 单机版授权码
			bool isStudy = false;
			// 研发版授权码
			bool isAdvanced = false;
			// 使用开发者注册表项
			bool isDeveloper = false;
			// 查看锁；
            CheckMoudle.V70_CheckDog();
            // If V70_GetDogType throws, nDogType stays 0. That never equals SeniorDev (6), so the
            // advanced branch then shows the plain device name.
            int nDogType = 0;
            try
            {
                 nDogType = CheckMoudle.V70_GetDogType();
            }
            catch { }
            
            string SubPlant="";
            // The card number is zero-padded to ten digits, for example 12345 becomes
            // "0000012345". The switch compares this exact string.
            string SerialCode = string.Format("{0:D10}", CheckMoudle.V70_GetCardNo());
            StringBuilder sStudyDate = null;
            StringBuilder sStudyDev = null;
            int nStudyDays = 0;
            int nStudyCount = 0;
            StringBuilder sAdvDate = null;
            StringBuilder sAdvDev = null;
            int nAdvDays = 0;
            int nAdvCount = 0;
            //根据SerialCode识别单机版、研发版授权码
			switch(SerialCode)
			{
				// For either fixed code, V70_GetUsedDays fills a date buffer (capacity 32) and a
				// device buffer (capacity 64) and returns a count, with the day total passed back
				// by ref. The edition flag is set only when both numbers are non-negative. Any
				// other serial leaves both flags false.
				case "0607888888":
					{
						sStudyDate = new StringBuilder(32);
						sStudyDev = new StringBuilder(64);
						
						nStudyCount = CheckMoudle.V70_GetUsedDays(ref nStudyDays, sStudyDate, sStudyDev);
						if (nStudyCount >=0 && nStudyDays >=0)
						{
							isStudy = true;
						}
					}
					break;
				case "1306888888":
					{
                        sAdvDate = new StringBuilder(32);
                        sAdvDev = new StringBuilder(64);
                        nAdvCount = CheckMoudle.V70_GetUsedDays(ref nAdvDays, sAdvDate, sAdvDev);
                        if (nAdvCount >= 0 && nAdvDays >= 0)
                        {
                            isAdvanced = true;
                        }
					}
					break;

			}



			//单机版
            if (isStudy)
            {
                // Repurposes the captions as authorization time and interval rows. It shifts the
                // serial label 20 px left and the system label 10 px right, and shows total days
                // and remaining days = days minus count; for example, 30 days with 12 used shows
                // 18 remaining.
                authorLabel.Text = sStudyDev.ToString() + "(" + Properties.Resources.String_Developer + ")";
                // isDeveloper later selects the fixed "Developer" registry subkey instead of the
                // hashed path subkey.
                isDeveloper = true;
                labelControl8.Text = Properties.Resources.String_AuthorTime + ":";
                serialCodeLabel.Location = new Point(serialCodeLabel.Location.X - 20, serialCodeLabel.Location.Y);
                serialCodeLabel.Text = sStudyDate.ToString();
                labelControl10.Text = Properties.Resources.String_IntervalTime + ":";
                systemCodeLabel.Location = new Point(systemCodeLabel.Location.X + 10, systemCodeLabel.Location.Y);
                systemCodeLabel.Text = nStudyDays + Properties.Resources.String_Day + "            " + Properties.Resources.String_RemainTime + ": " + (nStudyDays - nStudyCount) + Properties.Resources.String_Day;
                // Builds the hex value of the platform sub-function in upper case, then a
                // parenthesised list of enabled features, each followed by a comma. The Substring
                // drops the last character: "(SQL SERVER," becomes "(SQL SERVER)". With no feature
                // enabled, it drops the "(" itself, leaving the hex value followed by ")".
                SubPlant = Convert.ToString((long)CheckMoudle.V70_GetSubFunAny(V70_PLATFORM), 16).ToUpper() + "(";
                if (CheckMoudle.V70_CheckFunCode(FK_EDIT) == 1)                                    SubPlant += Properties.Resources.String_DesFKEDIT + ",";
                if (CheckMoudle.V70_CheckFunCode(FK_OUT) == 1)                                     SubPlant += Properties.Resources.String_Output + ",";
                if (CheckMoudle.V70_CheckFunCode(FK_SURVEY) == 1)                                  SubPlant += Properties.Resources.String_Measure + ",";
                if (CheckMoudle.V70_CheckFunCode(FK_MAPLIB) == 1)                                  SubPlant += Properties.Resources.String_Gallery + ",";
                if (CheckMoudle.V70_CheckFunCode(FK_SPC_ANLY) == 1)                                SubPlant += Properties.Resources.String_Analysis + ",";
                if (CheckMoudle.V70_CheckFunCode(FK_IMAGE) == 1)                                   SubPlant += Properties.Resources.String_Image + ",";
                if (CheckMoudle.V70_CheckFunCode(FK_NETVER_SQL) == 1)                           SubPlant += "SQL SERVER,";
                if (CheckMoudle.V70_CheckFunCode(FK_WEGGIS) == 1)                                  SubPlant += "WebGIS,";
                if (CheckMoudle.V70_CheckFunCode(FK_NETVER_ORA) == 1)							SubPlant += "ORACLE,";
                SubPlant = SubPlant.Substring(0, SubPlant.Length - 1) + ")";
                // Appended to the label's existing resource text, so the caption prefix is kept.
                labelControl_FuncCode.Text += SubPlant;


                if (nStudyDays - nStudyCount < 0)
                    hasArrived = true;
            }
            else
                if (isAdvanced)
                {
                    // Only the SeniorDev lock type gets the advanced-developer suffix and the
                    // developer registry key; other lock types show just the device name.
                    if (nDogType == (int)DOGTYPE.SeniorDev)
                    {
                        authorLabel.Text = sAdvDev + "(" + Properties.Resources.String_AdvancedDeveloper + ")";
                        isDeveloper = true;
                    }
                    else
                    {

                        authorLabel.Text = sAdvDev.ToString();
                    }
                    labelControl8.Text = Properties.Resources.String_AuthorTime + ":";
                    serialCodeLabel.Location = new Point(serialCodeLabel.Location.X - 20, serialCodeLabel.Location.Y);
                    serialCodeLabel.Text = sAdvDate.ToString();
                    labelControl10.Text = Properties.Resources.String_IntervalTime + ":";
                    systemCodeLabel.Location = new Point(systemCodeLabel.Location.X + 10, systemCodeLabel.Location.Y);
                    systemCodeLabel.Text = nAdvDays + Properties.Resources.String_Day + "            " + Properties.Resources.String_RemainTime + ": " + (nAdvDays - nAdvCount) + Properties.Resources.String_Day;
                    SubPlant = Convert.ToString((long)CheckMoudle.V70_GetSubFunAny(V70_PLATFORM), 16).ToUpper() + "(";
                    if(CheckMoudle.V70_CheckFunCode(FK_EDIT) == 1)                                    SubPlant += Properties.Resources.String_DesFKEDIT + ",";
                    if(CheckMoudle.V70_CheckFunCode(FK_OUT) == 1)                                     SubPlant += Properties.Resources.String_Output + ",";
                    if(CheckMoudle.V70_CheckFunCode(FK_SURVEY) == 1)                                  SubPlant += Properties.Resources.String_Measure + ",";
                    if(CheckMoudle.V70_CheckFunCode(FK_MAPLIB) == 1)                                  SubPlant += Properties.Resources.String_Gallery + ",";
                    if(CheckMoudle.V70_CheckFunCode(FK_SPC_ANLY) == 1)                                SubPlant += Properties.Resources.String_Analysis + ",";
                    if(CheckMoudle.V70_CheckFunCode(FK_IMAGE) == 1)                                   SubPlant += Properties.Resources.String_Image + ",";
                    if(CheckMoudle.V70_CheckFunCode(FK_NETVER_SQL) == 1)                           SubPlant += "SQL SERVER,";
                    if(CheckMoudle.V70_CheckFunCode(FK_WEGGIS) == 1)                                  SubPlant += "WebGIS,";
                    if(CheckMoudle.V70_CheckFunCode(FK_NETVER_ORA) == 1)							SubPlant += "ORACLE,";
                    SubPlant = SubPlant.Substring(0, SubPlant.Length - 1) + ")";
                    labelControl_FuncCode.Text += SubPlant;

                    if (nAdvDays - nAdvCount < 0)
                        hasArrived = true;
                }
                else
                {
                    // Fallback when neither edition's used-days query succeeded: shows machine and
                    // user name, the serial, and the main function number in upper-case hex. It
                    // builds the same feature list as the other branches.
                    authorLabel.Text = System.Environment.MachineName + "/" + System.Environment.UserName;
                    // When the first fixed code matched but its used-days query failed, the serial
                    // is masked instead of printed.
                    if (SerialCode == "0607888888")
                        serialCodeLabel.Text = "XXXXXXXXXX(" + Properties.Resources.String_LearningEdition + ")";
                    else
                        serialCodeLabel.Text = SerialCode;
					systemCodeLabel.Text = Convert.ToString((long)CheckMoudle.V70_GetMainFunNo(), 16).ToUpper();
					SubPlant = Convert.ToString((long)CheckMoudle.V70_GetSubFunAny(V70_PLATFORM), 16).ToUpper() + "(";
					if(CheckMoudle.V70_CheckFunCode(FK_EDIT) == 1)									SubPlant += Properties.Resources.String_DesFKEDIT + ",";
					if(CheckMoudle.V70_CheckFunCode(FK_OUT) == 1)									SubPlant += Properties.Resources.String_Output + ",";
					if(CheckMoudle.V70_CheckFunCode(FK_SURVEY) == 1)								SubPlant += Properties.Resources.String_Measure + ",";
					if(CheckMoudle.V70_CheckFunCode(FK_MAPLIB) == 1)								SubPlant += Properties.Resources.String_Gallery + ",";
					if(CheckMoudle.V70_CheckFunCode(FK_SPC_ANLY) == 1)								SubPlant += Properties.Resources.String_Analysis + ",";
					if(CheckMoudle.V70_CheckFunCode(FK_IMAGE) == 1)									SubPlant += Properties.Resources.String_Image + ",";
					if(CheckMoudle.V70_CheckFunCode(FK_NETVER_SQL) == 1)							SubPlant += "SQL SERVER,";
					if(CheckMoudle.V70_CheckFunCode(FK_WEGGIS) == 1)								SubPlant += "WebGIS,";
					if(CheckMoudle.V70_CheckFunCode(FK_NETVER_ORA) == 1)							SubPlant += "ORACLE,";
					SubPlant = SubPlant.Substring(0,SubPlant.Length-1)+")";
					labelControl_FuncCode.Text += SubPlant;
                }
            #endregion

			//位置坐标调整
			authorLabel.Left=labelControl6.Right+authorLabel.Margin.Left+labelControl6.Margin.Right;
			serialCodeLabel.Left=labelControl8.Right+serialCodeLabel.Margin.Left+labelControl8.Margin.Right;
			systemCodeLabel.Left=labelControl10.Right+systemCodeLabel.Margin.Left+labelControl10.Margin.Right;

			// For either edition, the interval row is hidden and a SerialNo value is looked up
			// read-only under the current user's Software\MapGis\AppProduct key. If the value is
			// present, the row comes back as an identifier row, 10 px further left. If the row
			// stays hidden, the function-code label moves up into its place.
			if (isStudy || isAdvanced)
			{
				this.hasArrived = false;
				labelControl10.Visible = false;
				systemCodeLabel.Visible = false;
                // The subkey name is either "Developer" or the braced upper-case GUID that
                // MD5Encrypt derives from the lower-cased entry assembly path, so each install
                // path has its own subkey.
                RegistryKey registbasic = Registry.CurrentUser.OpenSubKey("Software\\MapGis\\AppProduct\\" + (isDeveloper?"Developer":this.MD5Encrypt(entryAssembly.Location.ToLower(), true)), false);
				if (registbasic != null)
				{
					string strSereialNo = registbasic.GetValue("SerialNo") as string;
					if (!string.IsNullOrEmpty(strSereialNo))
					{
						labelControl10.Text = "标识码:";
						labelControl10.Visible = true;
						systemCodeLabel.Location = new Point(systemCodeLabel.Location.X-10,systemCodeLabel.Location.Y);
						systemCodeLabel.Text = strSereialNo;
						systemCodeLabel.Visible = true;
					}
					registbasic.Close();
				}
				if (!labelControl10.Visible)
					labelControl_FuncCode.Location = labelControl10.Location;
			}
            foreach (string assemblyFile in _app.PluginContainer.AssemblyArray)
            {
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(assemblyFile);
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assemblyFile);
                FileInfo fileInfo = new FileInfo(assemblyFile);
                if (fileInfo != null && fileVersion != null)
                {
                    string versionstr = Properties.Resources.String_Version + ":" + fileVersion.FileVersion.ToString();
                    string buildstr = "Build " + string.Format("{0:D4}{1:D2}{2:D2}", fileInfo.LastWriteTime.Year, fileInfo.LastWriteTime.Month, fileInfo.LastWriteTime.Day);
                }
            }
           
           
        }

		/// <summary>
		/// 获取系统参数配置
		/// </summary>
		private void AboutSysPara()
		{

			// The file path is the main config root plus CommSurvey\AboutSys and a fixed file
			// name. A missing file returns without changes. Each XML node is optional; a missing
			// node leaves the designer text in place.
			string fileName = BaseOperate.GetMainConfigPath() + "\\CommSurvey" + "\\AboutSys" + "\\关于.xml";			
			if (!File.Exists(fileName))
				return;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(fileName);
			//窗体标题
			XmlNode osgNode = xmlDoc.SelectSingleNode("Root/FormText");
			if (osgNode != null)
			{
				string name = osgNode.InnerText;
				this.Text = name;					
			}
			
			//软件LOGO
			XmlNode skNode = xmlDoc.SelectSingleNode("Root/LogoImage");
			if(skNode!=null)
			{
				string skName = skNode.InnerText;
				// The LogoImage text is joined to the config root by plain concatenation with no
				// separator added, so the stored value has to supply its own leading separator.
				skName = BaseOperate.GetMainConfigPath() + skName;
				if(File.Exists(skName))
				{
					// Any failure while loading the image is ignored, and the picture box keeps
					// its designer image.
					try
					{
						Image logo = Image.FromFile(skName);
						pictureBox1.Image = logo;
					}
					catch
					{
					}
				}
			}
			
			//软件名称
			XmlNode snNode = xmlDoc.SelectSingleNode("Root/SystemName");
			if (snNode != null)
			{
				string name = snNode.InnerText;
				this.labelproduct.Text =name;					
			}
			
			//版权说明
			XmlNode scNode = xmlDoc.SelectSingleNode("Root/Copyright");
			if (scNode != null)
			{
				string copyRight = scNode.InnerText;
				this.copyRightLabel.Text=copyRight;					
			}


			//软件网址
			XmlNode myurlNode = xmlDoc.SelectSingleNode("Root/Website");
			if (myurlNode != null)
			{
				string myurl = myurlNode.InnerText;
				this.linkSite.Text = myurl;					
			}
			
			//软件产品编号
			XmlNode spcNode = xmlDoc.SelectSingleNode("Root/ProductCode");
			if (spcNode != null)
			{
				string productcode = spcNode.InnerText;
				this.productCodeLabel.Text = productcode;					
			}
		}

		/// <summary>
		/// Looks up the system information tool path. First it reads the PATH value of the MSINFO
		/// key under local machine; only if that key is missing does it read the MSINFO value under
		/// Shared Tools Location. If nothing is found, the empty file name makes Start fail, and
		/// the catch swallows it, so the click does nothing.
		/// </summary>
		private void systemInfoBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				//取得调用信息程序的路径；
				string userInfoOCX = "SOFTWARE\\Microsoft\\Shared Tools\\MSINFO";
				string path = "PATH";
				string otherPath = "SOFTWARE\\Microsoft\\Shared Tools Location";
				string serKey ="MSINFO";
                string keyValue = string.Empty;
               
				RegistryKey machineUserKey  = Microsoft.Win32.Registry.LocalMachine;
				RegistryKey machineUserInfo = machineUserKey.OpenSubKey(userInfoOCX);
                //在LocalMachine中避免取不到
                if (machineUserInfo == null)
                {
                    RegistryKey machineOtherKey = machineUserKey.OpenSubKey(otherPath);
                    if (machineOtherKey != null)
                    {
                        Object valueF = machineOtherKey.GetValue(serKey);
                        if (valueF != null)
                        {
                            keyValue = valueF.ToString();
                        }
                    }
                }
                else
				{
                    Object valueM = machineUserInfo.GetValue(path);
                    if (valueM != null)
					{
                        keyValue = valueM.ToString();
					}
				}

				//启动信息程序；
				System.Diagnostics.Process msinfo=new System.Diagnostics.Process();
				msinfo.StartInfo.FileName=keyValue;
				msinfo.Start();
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// 将字符串按照md5方式加密；
		/// </summary>
		/// <param name="cleanStr">待加密字符串</param>
		/// <param name="bFormat">需要返回guid格式时，传入true</param>
		/// <returns></returns>
		private string MD5Encrypt(string cleanStr,bool bFormat)
		{
			// Encoding.Default is the machine's ANSI code page, so non-ASCII paths can hash
			// differently on machines with different code pages.
			string encryptStr="";
			System.Text.Encoding encoding = System.Text.Encoding.Default;
			//将待加密的字符转换为byte数组；
			byte[] clean = encoding.GetBytes(cleanStr);
			
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] hash;
			
			try
			{
				//用系统提供的MD5加密算法进行加密；
				hash = md5.ComputeHash(clean);
				if (bFormat)
				{
					//将加密好的做一下Guid转换；
					Guid guid = new Guid(hash);
					encryptStr = guid.ToString().ToUpper();
					encryptStr = "{" + encryptStr + "}";
				}
				else
				{
					//将加密好的对每个字节进行ToString()操作，
					string allByteString = BitConverter.ToString(hash);
					//将相连字符串用"-"分成多个字符串数组；
					string [] strarr = allByteString.Split('-');
					//将分割好的每个字符，合并起来为一个字符串；
					StringBuilder sb = new StringBuilder();
					for (int i=0;i<strarr.Length;i++)
					{
						sb.Append(strarr[i]);
					}
					//返回一个去除空格后的string；
					encryptStr = sb.ToString().Trim();
				}
				
			}
			finally
			{
				// The hash object is disposed whether hashing succeeds or throws.
				if (md5 != null)
					md5.Dispose();
			}

			return encryptStr;

		}	
		
		protected override void WndProc(ref Message m)
		{
			// The base handler runs first so default caption painting finishes before the warning
			// is drawn over it.
			base.WndProc (ref m);
			if (m.Msg==0x85 || m.Msg==0x86)
			{
				if (hasArrived)
				{
                    IntPtr hdc = GetWindowDC(m.HWnd);	
					Graphics g = Graphics.FromHdc(hdc);
                    // The band is in window coordinates, starting 115 px from the left and ending
                    // 95 px before the right edge, one caption height plus 7 px tall. With a width
                    // of 500 it spans x 115 to 405, 290 px wide.
                    Rectangle title = new Rectangle(115,0,this.Width - 210,SystemInformation.CaptionHeight+7);
					SolidBrush sbRed = new SolidBrush(Color.Red);
					g.FillRectangle(sbRed,title);
					SolidBrush sbWhite = new SolidBrush(Color.White);
					StringFormat stringFormat=new StringFormat();
					stringFormat.Alignment=StringAlignment.Center;
					stringFormat.LineAlignment=StringAlignment.Center;
					g.DrawString(Properties.Resources.String_TitleWarningMessage,this.Font,sbWhite,title,stringFormat);
					// The Graphics is disposed before its DC is released with the same window
					// handle it was taken from.
					g.Dispose();
					ReleaseDC(m.HWnd,hdc);
				}
			}

		}

        #region

		private void linkSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string site = this.linkSite.Text;
			#region 调用浏览器
			try
			{
				// Process.Start hands the link text to the shell, so it opens with whatever
				// handler the text resolves to. Errors are swallowed.
				System.Diagnostics.Process.Start(site);
			}
			catch
			{
			}
			#endregion
		}

		#endregion

		/// <summary>
		/// 生成图片或文本；
		/// 左上坐标为(0,0)
		/// </summary>
		private void simpleButton3_Click(object sender, System.EventArgs e)
		{
			// The filter index is 1-based, so 1 means the text format and anything else means PNG.
			SaveFileDialog form = new SaveFileDialog();
			form.Filter = "文本文件(*.txt)|*.txt|图片文件(*.png)|*.png";
			form.OverwritePrompt = true;
			form.FileName = this.labelproduct.Text;

			if (form.ShowDialog() == DialogResult.OK)
			{
				//输出文本
				if (form.FilterIndex == 1)
				{
					// Writes the labels in display order. The build row and the identifier row are
					// written only when those labels are visible, matching what the dialog shows.
					StringBuilder strContent = new StringBuilder();
					strContent.AppendLine(this.labelproduct.Text);
					strContent.AppendLine(this.productCodeLabel.Text);
					strContent.AppendLine(this.versionLabel.Text);
					if(this.buildLabel.Visible) strContent.AppendLine(this.buildLabel.Text);
					strContent.AppendLine(this.copyRightLabel.Text);
					strContent.AppendLine(this.linkSite.Text);
					strContent.AppendLine("");
					strContent.Append(this.labelControl6.Text);
					strContent.AppendLine(this.authorLabel.Text);
					strContent.Append(this.labelControl8.Text);
					strContent.AppendLine(this.serialCodeLabel.Text);
					if (this.labelControl10.Visible)
					{
                        strContent.Append(this.labelControl10.Text);
                        strContent.AppendLine(this.systemCodeLabel.Text);
					}
					//功能码
                    strContent.AppendLine(this.labelControl_FuncCode.Text);
					strContent.AppendLine("");
					File.WriteAllText(form.FileName, strContent.ToString());
				}
				else
				{
					//处理未响应的输入事件
					System.Windows.Forms.Application.DoEvents();

					float ratioX = PrimaryScreenScale.ScaleX;
					float ratioY = PrimaryScreenScale.ScaleY;
					// Form size and location are multiplied by the primary screen scale ratios to
					// get physical pixels. For example, width 400 at ratio 1.5 gives a 600 px
					// bitmap.
					System.Drawing.Bitmap img = new Bitmap(Convert.ToInt32(this.Width * ratioX), Convert.ToInt32(this.Height * ratioY));
					Graphics graphics = System.Drawing.Graphics.FromImage(img);
					// CopyFromScreen captures whatever is on screen in that region, including any
					// window overlapping the form.
					graphics.CopyFromScreen(new System.Drawing.Point(Convert.ToInt32(this.Location.X * ratioX), Convert.ToInt32(this.Location.Y * ratioY)), new Point(0, 0), img.Size);
					graphics.Dispose();

					img.Save(form.FileName, System.Drawing.Imaging.ImageFormat.Png);
				}
			}

			form.Dispose();
		}

		private void listBoxControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}
        private void simpleButton_UnbindAuth_Click(object sender, EventArgs e)
        {
            // Button2 is the default button, so pressing Enter does not confirm the release.
            if (DialogResult.OK == XMessageBox.Question("确定要解除授权?", MessageBoxDefaultButton.Button2))
            {
                int ret = XPack.UnbindAuth(null);
                // The dialog closes only on a positive return; otherwise it stays open with no
                // message.
                if (ret > 0)
                {
                    this.Close();
                }
            }
        }
        #region
		private string GetAssemblyInfo(string fullName)
		{
			if(fullName!=null)
			{
                foreach (string assemblyFile in _app.PluginContainer.AssemblyArray)
                {
                    AssemblyName assemblyName = AssemblyName.GetAssemblyName(assemblyFile);
                    Assembly assembly = Assembly.Load(assemblyName);
                    fullName = fullName.Split(',')[0];
                    if (assembly.FullName.StartsWith(fullName))
                    {
                        StringBuilder sb = new StringBuilder();
                        object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: AssemblyTitle(\"{0}\")]\r\n", ((AssemblyTitleAttribute)attributes[0]).Title);
                        attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: AssemblyDescription(\"{0}\")]\r\n", ((AssemblyDescriptionAttribute)attributes[0]).Description);
                        attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: AssemblyCompany(\"{0}\")]\r\n", ((AssemblyCompanyAttribute)attributes[0]).Company);
                        attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: AssemblyProduct(\"{0}\")]\r\n", ((AssemblyProductAttribute)attributes[0]).Product);
                        attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: AssemblyCopyright(\"{0}\")]\r\n", ((AssemblyCopyrightAttribute)attributes[0]).Copyright);
                        attributes = assembly.GetCustomAttributes(typeof(AssemblyCultureAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: AssemblyCulture(\"{0}\")]\r\n", ((AssemblyCultureAttribute)attributes[0]).Culture);
                        attributes = assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                            sb.AppendFormat("[assembly: Guid(\"{0}\")]\r\n", ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value);
                        return sb.ToString();
                    }
                }
			}
			return "";
		}
		#endregion
	}
}

/*
 * Builds an About dialog that shows the product name, versions, the license holder and the serial
 * number, and it can paint a warning over the title bar. The Load handler reads versions from
 * several places: the plug-in engine's file version, an embedded application.xml that points at a
 * package file, LndSysAdress and an encrypted version.xml. It then checks the license dog and
 * fills the author and serial labels according to the card number. When the license check in Load
 * sets hasArrived, WndProc paints a red banner over the caption on every later non-client repaint.
 */
namespace DC.AppLoadInfo
{
    using DevExpress.XtraEditors;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    public class AboutLndSystem : XtraForm
    {
        private PictureBox pictureBox1;
        private LabelControl productCodeLabel;
        private LabelControl versionLabel;
        private LabelControl copyRightLabel;
        private SimpleButton simpleButton_OK;
        private LabelControl labelSystemName;
        private LabelControl labelControl6;
        private LabelControl authorLabel;
        private LabelControl labelControl8;
        private LabelControl serialCodeLabel;
        private LinkLabel linkSite;
        private LabelControl labelControlSystemVersion;
        private LabelControl labelControl2;
        private LabelControl labelControlSurveyUdt;
        private IContainer components = null;

        public AboutLndSystem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs once through the Load event wired in InitializeComponent, so every label text and
        /// position it sets replaces the designer resources applied before it.
        /// </summary>
        private void AboutMapGIS_Load(object sender, EventArgs e)
        {
            int num3 = 0;
            int num4 = 0;
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            this.labelSystemName.Text = entryAssembly.FullName.Substring(0, entryAssembly.FullName.IndexOf(","));
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(typeof(MapGIS.PluginEngine.CheckMoudle).Assembly.Location);
            // For a major file part below 10 the version label keeps its designer text.
            if (versionInfo.FileMajorPart >= 10)
            {
                this.versionLabel.Text = Properties.Resources.String_Version + ":" + versionInfo.FileVersion.ToString();
            }
            string location = Assembly.GetExecutingAssembly().Location;
            string directoryName = Path.GetDirectoryName(location);
            string dcexpVersion = this.GetDcexpVersion();
            Lnd.Login.LndSysAdress address = new Lnd.Login.LndSysAdress(directoryName + @"\");
            // The package file version from GetDcexpVersion wins, and LndSysAdress.StrLocalVersion
            // is used only when that comes back empty or whitespace.
            if (string.IsNullOrWhiteSpace(dcexpVersion))
            {
                dcexpVersion = address.StrLocalVersion;
            }
            this.labelSystemName.Text = "系统名称:" + address.StrCurChSysName;
            this.labelControlSystemVersion.Text = "系统版本:" + dcexpVersion;
            this.Text = "关于 " + address.StrCurChSysName;
            string path = directoryName + @"\version.xml";
            // If version.xml exists but ReadXML returns null, the update label stays visible with
            // its designer text. Only a missing file hides it.
            if (File.Exists(path))
            {
                VersionInfo info = VersionInfo.ReadXML(path);
                if (info != null)
                {
                    dcexpVersion = info.strCurVersion;
                    this.labelControlSurveyUdt.Text = "更新版本:" + dcexpVersion;
                }
            }
            else
            {
                labelControlSurveyUdt.Visible = false;
                copyRightLabel.Location = new Point(12, 103);
                linkSite.Location = new Point(9, 123);
            }
            // CheckMoudle.V70_CheckDog runs before the card, type and day queries below.
            MapGIS.PluginEngine.CheckMoudle.V70_CheckDog();
            uint num2 = 0;
            // Any failure reading the dog type is swallowed, so num2 stays 0 and the
            // senior-developer suffix below is not shown.
            try
            {
                num2 = (uint)((DOGTYPE)MapGIS.PluginEngine.CheckMoudle.V70_GetDogType());
            }
            catch
            {
            }
            // D10 pads the card number to ten digits with leading zeros, for example 123 becomes
            // "0000000123", so it can match the fixed ten-character cases.
            string str2 = $"{MapGIS.PluginEngine.CheckMoudle.V70_GetCardNo():D10}";
            switch (str2)
            {
                case "0607888888":
                {
                    // The buffers are sized 32 and 64 characters for the serial and user name that
                    // V70_GetUsedDays writes.
                    StringBuilder serialBuf = new StringBuilder(0x20);
                    StringBuilder username = new StringBuilder(0x40);
                    int usedDaysEx = MapGIS.PluginEngine.CheckMoudle.V70_GetUsedDays(ref num3, serialBuf, username);
                    // Both the returned count and the value written into num3 must be non-negative
                    // before the license holder is shown. Otherwise the branch falls through to
                    // the machine/user fallback.
                    if ((usedDaysEx >= 0) && (num3 >= 0))
                    {
                        this.authorLabel.Text = username.ToString() + "(" + Properties.Resources.String_Developer + ")";
                        this.labelControl8.Text = Properties.Resources.String_AuthorTime + ":";
                        // Shifts the serial label 20 pixels left once per load, because its text
                        // changes from the designer value to the dog serial.
                        this.serialCodeLabel.Location = new Point(this.serialCodeLabel.Location.X - 20, this.serialCodeLabel.Location.Y);
                        this.serialCodeLabel.Text = serialBuf.ToString();
                        // Sets the caption warning when num3 is below the returned count, for
                        // example 30 − 45 = −15 < 0.
                        if ((num3 - usedDaysEx) < 0)
                        {
                            hasArrived = true;
                        }
                        break;
                    }
                    this.authorLabel.Text = Environment.MachineName + @"/" + Environment.UserName;
                    this.serialCodeLabel.Text = @"XXXXXXXXXX" + "(" + Properties.Resources.String_LearningEdition + ")";
                    break;
                }
                case "1306888888":
                {
                    StringBuilder bufSerial = new StringBuilder(0x20);
                    StringBuilder bufName = new StringBuilder(0x40);
                    int num6 = MapGIS.PluginEngine.CheckMoudle.V70_GetUsedDays(ref num4, bufSerial, bufName);
                    if ((num6 >= 0) && (num4 >= 0))
                    {
                        // Only dog type 6, which DOGTYPE names SeniorDev, adds the
                        // advanced-developer suffix.
                        if (num2 == 6)
                        {
                            this.authorLabel.Text = bufName.ToString() + "(" + Properties.Resources.String_AdvancedDeveloper + ")";
                        }
                        else
                        {
                            this.authorLabel.Text = bufName.ToString();
                        }
                        this.labelControl8.Text = Properties.Resources.String_AuthorTime + ":";
                        this.serialCodeLabel.Location = new Point(this.serialCodeLabel.Location.X - 20, this.serialCodeLabel.Location.Y);
                        this.serialCodeLabel.Text = bufSerial.ToString();
                        if ((num4 - num6) < 0)
                        {
                            hasArrived = true;
                        }
                        break;
                    }
                    this.authorLabel.Text = Environment.MachineName + @"/" + (Environment.UserName);
                    // Without readable license data, this card number shows its own digits as the
                    // serial and carries no edition tag.
                    this.serialCodeLabel.Text = str2;
                    break;
                }
                default:
                    this.authorLabel.Text = Environment.MachineName + @"/" + Environment.UserName;
                    this.serialCodeLabel.Text = str2;
                    break;
            }
            // Realigns both value labels just right of their caption labels, because their text
            // and width changed above.
            this.authorLabel.Left = labelControl6.Right + authorLabel.Margin.Left + labelControl6.Margin.Right;
            this.serialCodeLabel.Left = labelControl8.Right + serialCodeLabel.Margin.Left + labelControl8.Margin.Right;
        }

 
 
 
        /// <summary>
        /// Set only in Load and read by WndProc, so the banner appears on non-client repaints after
        /// the license check.
        /// </summary>
        private bool hasArrived = false;
        /// <summary>
        /// Finds the system information tool's path under HKLM MSINFO\PATH and falls back to the
        /// Shared Tools Location key. A missing key or value throws, and the empty catch swallows
        /// it, so nothing is launched.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            string path = @"SOFTWARE\Microsoft\Shared Tools\MSINFO";
            string name = @"PATH";
            string locationPath = @"SOFTWARE\Microsoft\Shared Tools Location";
            string locationName = @"MSINFO";
            try
            {
                string fileName = null;
                RegistryKey key = Registry.LocalMachine;
                RegistryKey msinfoKey = key.OpenSubKey(path);
                if (msinfoKey == null)
                {
                    fileName = key.OpenSubKey(locationPath).GetValue(locationName).ToString();
                }
                else
                {
                    fileName = msinfoKey.GetValue(name).ToString();
                }
                Process process = new Process();
                process.StartInfo.FileName = fileName;
                process.Start();
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        /// <summary>
        /// Uses a single OK button as both AcceptButton and CancelButton, so Enter and Esc each
        /// close the dialog with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutLndSystem));
            this.pictureBox1 = new PictureBox();
            this.productCodeLabel = new LabelControl();
            this.versionLabel = new LabelControl();
            this.copyRightLabel = new LabelControl();
            this.simpleButton_OK = new SimpleButton();
            this.labelSystemName = new LabelControl();
            this.labelControl6 = new LabelControl();
            this.authorLabel = new LabelControl();
            this.labelControl8 = new LabelControl();
            this.serialCodeLabel = new LabelControl();
            this.linkSite = new LinkLabel();
            this.labelControlSystemVersion = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.labelControlSurveyUdt = new LabelControl();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Properties.Resources.about1;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            resources.ApplyResources(this.productCodeLabel, "productCodeLabel");
            this.productCodeLabel.Name = "productCodeLabel";
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            resources.ApplyResources(this.copyRightLabel, "copyRightLabel");
            this.copyRightLabel.Name = "copyRightLabel";
            resources.ApplyResources(this.simpleButton_OK, "simpleButton_OK");
            this.simpleButton_OK.DialogResult = DialogResult.OK;
            this.simpleButton_OK.Name = "simpleButton_OK";
            resources.ApplyResources(this.labelSystemName, "labelSystemName");
            this.labelSystemName.Name = "labelSystemName";
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            resources.ApplyResources(this.authorLabel, "authorLabel");
            this.authorLabel.Name = "authorLabel";
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            resources.ApplyResources(this.serialCodeLabel, "serialCodeLabel");
            this.serialCodeLabel.Name = "serialCodeLabel";
            resources.ApplyResources(this.linkSite, "linkSite");
            this.linkSite.Name = "linkSite";
            this.linkSite.TabStop = true;
            this.linkSite.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSite_LinkClicked);
            resources.ApplyResources(this.labelControlSystemVersion, "labelControlSystemVersion");
            this.labelControlSystemVersion.Name = "labelControlSystemVersion";
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            resources.ApplyResources(this.labelControlSurveyUdt, "labelControlSurveyUdt");
            this.labelControlSurveyUdt.Name = "labelControlSurveyUdt";
            base.AcceptButton = this.simpleButton_OK;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.simpleButton_OK;
            base.Controls.Add(this.labelControlSurveyUdt);
            base.Controls.Add(this.labelControl2);
            base.Controls.Add(this.labelControlSystemVersion);
            base.Controls.Add(this.linkSite);
            base.Controls.Add(this.serialCodeLabel);
            base.Controls.Add(this.labelControl8);
            base.Controls.Add(this.authorLabel);
            base.Controls.Add(this.labelControl6);
            base.Controls.Add(this.labelSystemName);
            base.Controls.Add(this.simpleButton_OK);
            base.Controls.Add(this.copyRightLabel);
            base.Controls.Add(this.versionLabel);
            base.Controls.Add(this.productCodeLabel);
            base.Controls.Add(this.pictureBox1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AboutLndSystem";
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.AboutMapGIS_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void linkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the site with the shell's default handler for the address.
            Process.Start("http://www.mapgis.com.cn");
        }
 

        /// <summary>
        /// Gets a device context for the whole window, including the title bar that WndProc paints
        /// over.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hwnd);
        /// <summary>
        /// Returns the file version of the first package named in the entry assembly's embedded
        /// application.xml, or "" when the resource, node, attribute, executable path or file is
        /// missing, or when a SystemException occurs.
        /// </summary>
        private string GetDcexpVersion()
        {
            string strVersion = "";
            Stream manifestResourceStream = Assembly.GetEntryAssembly().GetManifestResourceStream("application.xml");
            if (manifestResourceStream == null)
            {
                return strVersion;
            }
            try
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, external DTDs and entities in the embedded XML are not
                // fetched.
                document.XmlResolver = null;
                document.Load(manifestResourceStream);
                XmlNodeList list = document.SelectNodes("application/assemblys/package");
                if (list == null)
                {
                    return strVersion;
                }
                int count = list.Count;
                if (count <= 0)
                {
                    return strVersion;
                }
                XmlNode node = list[0];
                XmlAttribute attribute = node.Attributes["path"];
                if (attribute == null)
                {
                    return strVersion;
                }
                string path = attribute.Value;
                if ((path != null) && (path.Length > 0))
                {
                    string executablePath = Application.ExecutablePath;
                    if (string.IsNullOrWhiteSpace(executablePath))
                    {
                        return strVersion;
                    }
                    // Drops the first character of the package path and appends the rest to the
                    // executable's folder. For example, C:\App\x.exe with .\lib\a.dll gives
                    // C:\App\lib\a.dll.
                    path = $"{executablePath.Substring(0, executablePath.LastIndexOf('\\'))}{path.Substring(1)}";
                    if (File.Exists(path))
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
                        if (string.IsNullOrWhiteSpace(strVersion))
                        {
                            strVersion = versionInfo.FileVersion;
                        }
                    }
                }
            }
            catch (SystemException)
            {
                strVersion = "";
            }
            finally
            {
                // Closes the resource stream on every path after the try is entered, including on
                // exception.
                manifestResourceStream.Close();
            }
            return strVersion;
        }

        /// <summary>
        /// Every GetWindowDC handle is passed back here after drawing.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        /// <summary>
        /// Base processing runs first so the system caption is drawn, and the banner then
        /// overwrites it. Only messages 0x85 and 0x86, the Win32 non-client paint and activate
        /// messages, reach the drawing.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            switch (m.Msg)
            {
                case 0x85:
                case 0x86:
                    break;

                default:
                    return;
            }
            if (hasArrived)
            {
                IntPtr hdc = GetWindowDC(m.HWnd);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromHdc(hdc);
                // The banner starts 115 pixels from the left, is 210 pixels narrower than the form
                // and is the caption height plus 7 tall.
                Rectangle rect = new Rectangle(0x73, 0, base.Width - 0xd2, SystemInformation.CaptionHeight + 7);
                SolidBrush brush = new SolidBrush(Color.Red);
                g.FillRectangle(brush, rect);
                SolidBrush brush2 = new SolidBrush(Color.White);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(Properties.Resources.String_TitleWarningMessage, this.Font, brush2, rect, format);
                // Frees the Graphics before releasing the device context it wraps.
                g.Dispose();
                ReleaseDC(m.HWnd, hdc);
            }
        }

        /// <summary>
        /// Gives names to the values cast from V70_GetDogType. Load compares only against 6.
        /// </summary>
        private enum DOGTYPE
        {
            SeniorDev = 6,
            SoftDog = 2,
            StudyDog = 14,
            CloudDog = 0,
            HardDog = 1,
            JuniorDev = 4
        }
    }
}

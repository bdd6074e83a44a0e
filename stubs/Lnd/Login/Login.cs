// Stand-in for the maker's login library (namespace Lnd.Login): a plain login dialog against the users in Config, the splash.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lnd.BaseOper;
using Lnd.BaseRightManage;

namespace Lnd.Login
{
    /// <summary>The login dialog: it answers OK only for a known user with the right password, No for a wrong one.</summary>
    public class FormDcLogin : Form
    {
        public TextBox TextUser = new TextBox { Name = "TextUser", Location = new Point(90, 20), Width = 160 };
        public TextBox TextPassword = new TextBox { Name = "TextPassword", Location = new Point(90, 55), Width = 160, UseSystemPasswordChar = true };

        public FormDcLogin()
        {
            Text = "用户登录";
            ClientSize = new Size(280, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            var ok = new Button { Name = "ButtonOK", Text = "登录", Location = new Point(90, 112) };
            var cancel = new Button { Name = "ButtonCancel", Text = "取消", Location = new Point(175, 112), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Confirm();
            Controls.AddRange(new Control[] { new Label { Text = "用户名", Location = new Point(20, 23), AutoSize = true }, TextUser,
                new Label { Text = "密码", Location = new Point(20, 58), AutoSize = true }, TextPassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void Confirm()
        {
            DialogResult = User.Login(TextUser.Text, TextPassword.Text) ? DialogResult.OK : DialogResult.No;
            Close();
        }
    }

    public static class LoginOper
    {
        public static bool ShowLoginDialog(bool showCancel, object owner)
        {
            using (var form = new FormDcLogin()) return form.ShowDialog() == DialogResult.OK;
        }

        public static bool ShowLoginDiaLogEx(bool showCancel, object owner)
        {
            using (var form = new FormDcLogin { Text = "用户登录(扩展)" }) return form.ShowDialog() == DialogResult.OK;
        }
    }

    /// <summary>The system's name and local version, from Config\SysSet.ini under the given folder.</summary>
    public class LndSysAdress
    {
        public string StrLocalVersion { get; private set; }
        public string StrCurChSysName { get; private set; }

        public LndSysAdress(string dir)
        {
            var ini = new IniOper(Path.Combine(dir, "Config", "SysSet.ini"));
            StrCurChSysName = ini.IniReadValue("系统信息", "系统名称");
            StrLocalVersion = ini.IniReadValue("系统信息", "版本");
        }
    }

    /// <summary>The splash shown while the plug-ins load; SetInfo shows the text it is given.</summary>
    public class FormLoadInfo : Form
    {
        private readonly Label label = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = ContentAlignment.MiddleLeft };

        public FormLoadInfo()
        {
            Text = "正在启动";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(480, 280);
            BackColor = Color.White;
            ShowInTaskbar = false;
            Controls.Add(label);
        }

        public string Info { get { return label.Text; } }

        public void SetInfo(string info)
        {
            label.Text = info;
            label.Refresh();
        }
    }
}

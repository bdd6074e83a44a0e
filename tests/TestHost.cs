using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DcDesktop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DC.Tests
{
    /// <summary>Starts the host example as the program does, answering its modal dialogs from a timer.</summary>
    public static class TestHost
    {
        public static string Bin { get { return Path.GetDirectoryName(typeof(HostApplication).Assembly.Location); } }
        public static string Config { get { return Path.Combine(Bin, "Config"); } }

        /// <summary>Runs the action; every form that opens meanwhile goes to the handler until it returns true for it.</summary>
        public static void Answer(Func<Form, bool> handler, Action action)
        {
            var done = new HashSet<Form>();
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.Visible && !done.Contains(f) && handler(f)) done.Add(f);
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>Closes a dialog with the given result.</summary>
        public static bool Close(Form f, DialogResult result)
        {
            f.DialogResult = result;
            f.Close();
            return true;
        }

        /// <summary>Answers the login dialog with the given user (password = user name).</summary>
        public static bool Login(Form f, string user)
        {
            if (f.GetType().Name != "FormDcLogin") return false;
            var login = (Lnd.Login.FormDcLogin)f;
            login.TextUser.Text = user;
            login.TextPassword.Text = user;
            login.Confirm();
            return true;
        }

        /// <summary>Starts the host with the arguments, logging in as the user; returns it, or null when it ended at start.</summary>
        public static HostApplication Start(string user, params string[] args)
        {
            var app = new HostApplication(args);
            bool started = false;
            Answer(f => Login(f, user), () => started = app.Start());
            return started ? app : null;
        }

        public static void Dispose(HostApplication app)
        {
            if (app != null && app.MainForm != null) app.MainForm.Dispose();
        }
    }

    /// <summary>Replaces config files under bin/Config for one test and puts the originals back afterwards.</summary>
    public class ConfigScope : IDisposable
    {
        private readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();

        public ConfigScope Set(string relative, string content)
        {
            string path = Path.Combine(TestHost.Config, relative);
            if (!saved.ContainsKey(path)) saved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return this;
        }

        public void Dispose()
        {
            foreach (var kv in saved)
            {
                if (kv.Value == null) File.Delete(kv.Key);
                else File.WriteAllBytes(kv.Key, kv.Value);
            }
        }
    }
}

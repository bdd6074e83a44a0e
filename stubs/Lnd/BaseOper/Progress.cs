// Stand-in for the maker's progress window and debug log (namespace Lnd.BaseOper).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Lnd.BaseOper
{
    /// <summary>
    /// Runs the given thread with its parameter while showing the tip text (SetTipInfo, else the ThreadStatus
    /// variable); closes with OK when the thread ends, and sets ThreadState to "normal" then.
    /// </summary>
    public class FormProgress : Form
    {
        private static FormProgress current;
        private readonly Thread worker;
        private readonly object param;
        private string tipText;
        private readonly Label tip = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 50 };

        public FormProgress(string title, Thread worker, object param) : this(title, worker, param, true) { }

        /// <summary>The fourth argument is taken as given; this dialog shows no more or less for it.</summary>
        public FormProgress(string title, Thread worker, object param, bool p4)
        {
            this.worker = worker;
            this.param = param;
            Text = title;
            ClientSize = new Size(360, 80);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(tip);
            poll.Tick += (s, e) =>
            {
                tip.Text = tipText ?? Environment.GetEnvironmentVariable("ThreadStatus");
                if (this.worker.IsAlive) return;
                poll.Stop();
                Environment.SetEnvironmentVariable("ThreadState", "normal");
                DialogResult = DialogResult.OK;
            };
        }

        /// <summary>The tip text shown now.</summary>
        public string TipInfo { get { return tip.Text; } }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            current = this;
            Environment.SetEnvironmentVariable("ThreadState", "running");
            worker.IsBackground = true;
            if (param == null) worker.Start(); else worker.Start(param);
            poll.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            poll.Stop();
            if (current == this) current = null;
            if (!worker.IsAlive) return;
            // Closed by the user while the work runs: the work is stopped.
            worker.Abort();
            Environment.SetEnvironmentVariable("ThreadState", "abort");
        }

        /// <summary>Shows the text on the open progress window; callable from its thread.</summary>
        public static void SetTipInfo(string text)
        {
            FormProgress f = current;
            if (f != null) f.tipText = text;
        }
    }

    public static class BaseShowProgress
    {
        public static void SetTipInfo(string text) { FormProgress.SetTipInfo(text); }
    }

    /// <summary>Debug log: writes to the trace listeners.</summary>
    public static class DebugTool
    {
        public static void yDebugStr(string text) { Trace.WriteLine(text); }
        public static void yDebugStrTime(string text) { Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + text); }
    }
}

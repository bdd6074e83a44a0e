// Stand-in for the maker's progress window and debug log (namespace Lnd.BaseOper).
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Lnd.BaseOper
{
    /// <summary>Runs the given thread with its parameter while showing the tip text; closes with OK when the thread ends.</summary>
    public partial class FormProgress : Form
    {
        private static FormProgress current;
        private readonly Thread worker;
        private readonly object param;
        private readonly Label tip = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private readonly System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 50 };

        public FormProgress(string title, Thread worker, object param)
        {
            this.worker = worker;
            this.param = param;
            Text = title;
            Width = 360;
            Height = 120;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(tip);
            poll.Tick += (s, e) =>
            {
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
            worker.IsBackground = true;
            worker.Start(param);
            poll.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            poll.Stop();
            if (current == this) current = null;
            base.OnFormClosed(e);
        }

        /// <summary>Shows the text on the open progress window; callable from its thread.</summary>
        public static void SetTipInfo(string text)
        {
            FormProgress f = current;
            if (f == null || f.IsDisposed) return;
            if (f.InvokeRequired) f.BeginInvoke(new Action(() => f.tip.Text = text));
            else f.tip.Text = text;
        }
    }

    public static partial class BaseShowProgress
    {
        public static void SetTipInfo(string text) { FormProgress.SetTipInfo(text); }
    }

    /// <summary>Debug log: writes to the trace listeners.</summary>
    public static partial class DebugTool
    {
        public static void yDebugStr(string text) { Trace.WriteLine(text); }
        public static void yDebugStrTime(string text) { Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + text); }
    }
}

// Stand-in for the maker's progress dialog and debug logs (namespaces Lnd.BaseOper, Lnd.ServerDebugOper).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Lnd.BaseOper
{
    /// <summary>
    /// Runs the worker thread it is given (with its argument) while showing the text of the ThreadStatus variable,
    /// and closes when the thread ends; ThreadState is "normal" when the thread ended by itself.
    /// </summary>
    public partial class FormProgress : Form
    {
        private readonly Thread worker;
        private readonly object para;
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

        public FormProgress(string title, Thread worker, object para) : this(title, worker, para, true) { }

        /// <summary>The fourth argument is taken as given; this dialog shows no more or less for it.</summary>
        public FormProgress(string title, Thread worker, object para, bool p4)
        {
            this.worker = worker;
            this.para = para;
            Text = title;
            ClientSize = new Size(360, 80);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(label);
            timer.Tick += (s, e) => Poll();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Environment.SetEnvironmentVariable("ThreadState", "running");
            if (para == null) worker.Start(); else worker.Start(para);
            timer.Start();
        }

        private void Poll()
        {
            label.Text = Environment.GetEnvironmentVariable("ThreadStatus");
            if (worker.IsAlive) return;
            timer.Stop();
            Environment.SetEnvironmentVariable("ThreadState", "normal");
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!worker.IsAlive) return;
            // Closed by the user while the work runs: the work is stopped.
            timer.Stop();
            worker.Abort();
            Environment.SetEnvironmentVariable("ThreadState", "abort");
        }
    }

    public static partial class DebugTool
    {
        public static void yDebugStr(string msg) { Trace.WriteLine(msg); }
    }
}

namespace Lnd.ServerDebugOper
{
    public static class BaseServerDebug
    {
        public static void yDebugStrTime(string msg) { Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg); }
    }
}

namespace Lnd.BaseOper.SpaceEngine { internal class AboutSecondMarker { } }
namespace Lnd.UnitStat { internal class AboutSecondMarker { } }

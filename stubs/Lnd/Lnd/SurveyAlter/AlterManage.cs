// Stand-in for the maker's change-management objects and driver (namespace Lnd.BaseAlter): actions are recorded, views switched.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Lnd.BaseAlter
{
    public enum EnumDataSate { EnumClsNormal, EnumClsSmartProduct }

    /// <summary>An open change project.</summary>
    public class AlterPrj
    {
        public long lPrjID;
        public string Name;
    }

    /// <summary>One change action taken.</summary>
    public class AlterRecord
    {
        public int ID;
        public string ActName;
        public string Note;
        public override string ToString() { return ID + ". " + ActName + (string.IsNullOrEmpty(Note) ? "" : " (" + Note + ")"); }
    }

    /// <summary>The change-management object: the open project, the actions taken and the current view.</summary>
    public class AlterManageObj
    {
        private long prjCount;
        private int recordCount;

        public AlterPrj m_openPrjObj;
        public bool bUseAlterVerify;
        public EnumDataSate enumDataState;
        public List<AlterRecord> Records = new List<AlterRecord>();
        public int MergedCount { get; private set; }
        public string CurView { get; private set; }
        public string MapName { get; set; }
        public event EventHandler Changed;

        public AlterManageObj() { CurView = ""; MapName = ""; }

        public void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        private void SetView(string view) { CurView = view; OnChanged(); }
        public void GoCur() { SetView("当前状态"); }
        public void GoOrg() { SetView("原始状态"); }
        public void GoAlterCur() { SetView("当前状态（增量部分）"); }
        public void GoAlterOrg() { SetView("原始状态（增量部分）"); }
        public void GoAll() { SetView("全部状态"); }

        /// <summary>Records an action; returns its number (from 1).</summary>
        public int AddRecord(string actName, string note)
        {
            var r = new AlterRecord { ID = ++recordCount, ActName = actName, Note = note };
            Records.Add(r);
            OnChanged();
            return r.ID;
        }

        /// <summary>Merges the recorded increment: the records are counted as merged and leave the list.</summary>
        public int MergeIncrement()
        {
            int n = Records.Count;
            MergedCount += n;
            Records.Clear();
            OnChanged();
            return n;
        }

        public AlterPrj OpenPrj(string name)
        {
            m_openPrjObj = new AlterPrj { lPrjID = ++prjCount, Name = name };
            OnChanged();
            return m_openPrjObj;
        }

        public void ClosePrj(long prjID)
        {
            if (m_openPrjObj != null && m_openPrjObj.lPrjID == prjID) m_openPrjObj = null;
            OnChanged();
        }

        /// <summary>Forgets the document: its actions, view and map.</summary>
        public void CloseDoc()
        {
            Records.Clear();
            CurView = "";
            MapName = "";
            OnChanged();
        }
    }

    /// <summary>
    /// Runs change actions. The actions are read from an AlterOper.xml: &lt;Act Name=".." Cmd=".."/&gt; gives a command
    /// (by its Name) its action; &lt;Other Layer=".."&gt;&lt;Act Name=".." Caption=".."/&gt;&lt;/Other&gt; the other-feature ones.
    /// </summary>
    public class AO_Driver
    {
        private readonly HashSet<string> actNames = new HashSet<string>();
        private readonly Dictionary<string, string> cmdActs = new Dictionary<string, string>();
        protected AlterManageObj alterManageObj;

        /// <summary>The Name of the command the host reported clicked last.</summary>
        public static string CurCommandName { get; set; }

        public AO_Driver(string cfgPath)
        {
            if (!File.Exists(cfgPath)) return;
            foreach (XElement act in XElement.Load(cfgPath).Descendants("Act"))
            {
                string name = (string)act.Attribute("Name");
                actNames.Add(name);
                string cmd = (string)act.Attribute("Cmd");
                if (cmd != null) cmdActs[cmd] = name;
            }
        }

        public AlterManageObj AlterManageObj { get { return alterManageObj; } }

        public void SetAlterManageObj(AlterManageObj obj) { alterManageObj = obj; }

        /// <summary>A note recorded with each action.</summary>
        protected virtual string Note { get { return ""; } }

        /// <summary>
        /// Takes the named action, or for "" the action of the command clicked last, and records it;
        /// returns the record's number, or 0 when there is no such action.
        /// </summary>
        public int go(string actName, bool bShow)
        {
            string name = actName;
            if (string.IsNullOrEmpty(name))
            {
                if (CurCommandName == null || !cmdActs.TryGetValue(CurCommandName, out name)) return 0;
            }
            else if (!actNames.Contains(name)) return 0;
            return alterManageObj == null ? 0 : alterManageObj.AddRecord(name, Note);
        }
    }
}

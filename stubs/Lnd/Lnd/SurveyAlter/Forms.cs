// Stand-in for the maker's change-management dialogs (namespaces Lnd.SurveyAlter, Lnd.MGBaseSurvey): plain forms with OK/Cancel.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Lnd.BaseAlter;
using Lnd.BaseGisOper;
using MapGIS.GeoDataBase;
using MapGIS.GeoMap;

namespace Lnd.SurveyAlter
{
    /// <summary>A plain dialog: a body control above OK and Cancel.</summary>
    public class PlainDialog : Form
    {
        private readonly FlowLayoutPanel bar;

        /// <summary>Adds a button that runs the dialog's work.</summary>
        protected void AddAction(string text, Action run)
        {
            var b = new Button { Text = text };
            b.Click += (s, e) => run();
            bar.Controls.Add(b);
        }

        public PlainDialog(string title, Control body)
        {
            Text = title;
            Width = 520;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            bar.Controls.Add(cancel);
            bar.Controls.Add(ok);
            body.Dock = DockStyle.Fill;
            Controls.Add(body);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>Asks for the name of the action to run.</summary>
    public class FormInputActName : PlainDialog
    {
        public readonly TextBox Input;
        public string strActName;

        public FormInputActName() : this(new TextBox()) { }
        private FormInputActName(TextBox input) : base("输入变更动作名称", input)
        {
            Input = input;
            Height = 110;
            FormClosing += (s, e) => strActName = Input.Text.Trim();
        }
    }

    /// <summary>Merges the recorded increment: lists the actions; OK merges them.</summary>
    public class FormCompoUnion : PlainDialog
    {
        public FormCompoUnion() : this(new ListBox()) { }
        private FormCompoUnion(ListBox list) : base("增量合并", list)
        {
            AlterManageObj obj = GApp.g_alterManageObj;
            if (obj != null) list.Items.AddRange(obj.Records.Cast<object>().ToArray());
            FormClosed += (s, e) => { if (DialogResult == DialogResult.OK && obj != null) obj.MergeIncrement(); };
        }
    }

    /// <summary>A grid of the records of one class; editable or read-only. OK writes the edits back.</summary>
    public class RecordGridForm : PlainDialog
    {
        public readonly DataGridView Grid;
        private readonly List<KeyValuePair<XClsBase, DataTable>> tables = new List<KeyValuePair<XClsBase, DataTable>>();
        private readonly TabControl tabs;

        public RecordGridForm(string title) : this(title, new TabControl()) { }
        private RecordGridForm(string title, TabControl tabs) : base(title, tabs)
        {
            this.tabs = tabs;
            FormClosed += (s, e) => { if (DialogResult == DialogResult.OK) Save(); };
        }

        /// <summary>The tables shown, one per class.</summary>
        public IEnumerable<DataTable> Tables { get { return tables.Select(t => t.Value); } }

        public bool Editable { get; set; }

        public void AddClass(string name, XClsBase cls, IEnumerable<long> ids)
        {
            var table = new DataTable(name);
            table.Columns.Add("ID", typeof(long));
            if (cls != null && cls.Data != null)
            {
                foreach (var f in cls.Fields.All) table.Columns.Add(f.FieldName, typeof(string));
                foreach (long id in ids ?? cls.Data.Features.Keys)
                {
                    var att = cls.GetAtt(id);
                    if (att == null) continue;
                    DataRow row = table.Rows.Add(id);
                    foreach (var f in cls.Fields.All) row[f.FieldName] = att.GetFldToStr(f.FieldName);
                }
            }
            table.AcceptChanges();
            tables.Add(new KeyValuePair<XClsBase, DataTable>(cls, table));
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = table, AllowUserToAddRows = false };
            grid.DataBindingComplete += (s, e) => { grid.ReadOnly = !Editable; grid.Columns[0].ReadOnly = true; };
            var page = new TabPage(name);
            page.Controls.Add(grid);
            tabs.TabPages.Add(page);
        }

        private void Save()
        {
            if (!Editable) return;
            foreach (var t in tables)
            {
                foreach (DataRow row in t.Value.Rows)
                {
                    if (row.RowState != DataRowState.Modified || t.Key == null) continue;
                    var att = t.Key.GetAtt((long)row["ID"]).Clone();
                    foreach (DataColumn c in t.Value.Columns) if (c.ColumnName != "ID") att.set_FldVal(c.ColumnName, row[c] as string ?? "");
                    t.Key.UpdateAtt((long)row["ID"], att);
                }
                t.Value.AcceptChanges();
            }
        }
    }

    /// <summary>Maintains the 地类图斑 attributes after a change, inside the open change project.</summary>
    public class FormDLTBAttOperation : RecordGridForm
    {
        public FormDLTBAttOperation() : base("变更后地类图斑属性维护") { Editable = true; }

        /// <summary>Opens a change project on the current map (creating one when none is open); false without a map or 地类图斑.</summary>
        public bool CreateOrOpenPrj()
        {
            AlterManageObj obj = GApp.g_alterManageObj;
            Map map = BaseGlobalOper.lndGetCurMap();
            SFeatureCls dltb = BaseGlobalOper.lndMapCurGetSfcls("地类图斑");
            if (obj == null || map == null || dltb == null) return false;
            if (obj.m_openPrjObj == null) obj.OpenPrj(map.Name);
            AddClass("地类图斑", dltb, null);
            return true;
        }
    }
}

namespace Lnd.MGBaseSurvey
{
    /// <summary>Introduces a function before it runs: its text, with OK to go on.</summary>
    public class FrmFunIntroduce : Lnd.SurveyAlter.PlainDialog
    {
        public FrmFunIntroduce(string title, string content)
            : base(title, new TextBox { Multiline = true, ReadOnly = true, Text = content, ScrollBars = ScrollBars.Vertical }) { }
    }
}

namespace Lnd.BaseSurveyAlter { internal class SurveyAlterNamespace { } }
namespace Lnd.MGBaseGisTableOper { internal class SurveyAlterNamespace { } }
namespace Lnd.MGBaseGisAttTableOper { internal class SurveyAlterNamespace { } }
namespace Lnd.MGBaseGisDataLayerOper { internal class SurveyAlterNamespace { } }
namespace Lnd.Drawing { internal class SurveyAlterNamespace { } }
namespace Lnd.Database { internal class SurveyAlterNamespace { } }

// Stand-in for the DevExpress editors: each class is a thin subclass of its WinForms twin.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    /// <summary>The look of a control; ForeColor is passed on to the control.</summary>
    public class AppearanceObject
    {
        private readonly Control owner;
        public AppearanceObject(Control owner) { this.owner = owner; }
        public Color ForeColor { get { return owner.ForeColor; } set { owner.ForeColor = value; } }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    internal class NamespaceMarker { }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class SimpleButton : Button { }

    /// <summary>
    /// Every overload forwards to the plain WinForms MessageBox, unlike DevExpress, whose
    /// XtraMessageBox shows its own skinned dialog.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
    }
}

// Stand-in for the host's licence helpers (MapGIS.PlugUtility) and message/scale helpers (MapGIS.Controls).
using System.Windows.Forms;

namespace MapGIS.PlugUtility
{
    public static class XPack
    {
        /// <summary>Not a licensed tool build here.</summary>
        public static bool IsTool(object p) { return false; }
        public static int UnbindAuth(object p) { return 0; }
    }
}

namespace MapGIS.Controls
{
    public static class XMessageBox
    {
        public static DialogResult Question(string text, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
        }
    }

    public static class PrimaryScreenScale
    {
        public static float ScaleX { get { return 1f; } }
        public static float ScaleY { get { return 1f; } }
    }
}

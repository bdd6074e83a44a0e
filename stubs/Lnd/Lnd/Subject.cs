// Stand-in for the maker's subject and achievement-catalogue helpers (namespaces Lnd.Subject, Lnd.SurveyManager).
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lnd.BaseOper;

namespace Lnd.Subject
{
    public static class LndSysSubject
    {
        private static string curZtmc;
        public static void SetCurZtmc(string ztmc) { curZtmc = ztmc; }
        public static string GetCurZtmc() { return curZtmc; }
    }
}

namespace Lnd.SurveyManager
{
    /// <summary>The settings form's catalogue events, handled by whoever owns the catalogues.</summary>
    public static class FromSetIniEx
    {
        public delegate void InitHandle(object comboBoxEdit);
        public delegate void SaveHandle(string catalogue, ref bool result);
        public delegate void NewAchieveHandle(string catalogue);

        public static event InitHandle InitEvent;
        public static event SaveHandle SaveEvent;
        public static event NewAchieveHandle NewAchieveEvent;
    }

    /// <summary>Achievement catalogues are the folders under Config\Achievement; the current one is kept in SysSet.ini.</summary>
    public static class FrmSelCurAchievementCatalogue
    {
        internal static string Root { get { return Path.Combine(BaseOperate.GetMainConfigPath(), "Achievement"); } }

        public static void InitAchievementCatalogue(object comboBoxEdit)
        {
            var combo = comboBoxEdit as ComboBox;
            if (combo == null) return;
            combo.Items.Clear();
            if (Directory.Exists(Root)) combo.Items.AddRange(Directory.GetDirectories(Root).Select(Path.GetFileName).ToArray());
        }

        public static bool SetCurAchievementCatalogue(string catalogue)
        {
            if (!Directory.Exists(Path.Combine(Root, catalogue))) return false;
            new IniOper(Path.Combine(BaseOperate.GetFrameIniPath(), "SysSet.ini")).IniWriteValue("三调管理", "当前成果目录", catalogue);
            return true;
        }
    }

    public static class FrmInitAndUpload
    {
        public static bool CreateAchievementCatalogue(string catalogue)
        {
            Directory.CreateDirectory(Path.Combine(FrmSelCurAchievementCatalogue.Root, catalogue));
            return true;
        }
    }
}

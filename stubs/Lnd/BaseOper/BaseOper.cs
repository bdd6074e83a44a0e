// Stand-in for the maker's base utilities (namespace Lnd.BaseOper): config paths, INI, XML (de)serialisation, file encryption.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lnd.BaseOper
{
    /// <summary>Reads and writes Windows-style INI files (UTF-8).</summary>
    public static class IniFile
    {
        public static string Read(string file, string section, string key, string def)
        {
            if (!File.Exists(file)) return def;
            string cur = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) { cur = line.Substring(1, line.Length - 2).Trim(); continue; }
                int eq = line.IndexOf('=');
                if (cur == section && eq > 0 && line.Substring(0, eq).Trim() == key) return line.Substring(eq + 1).Trim();
            }
            return def;
        }

        public static void Write(string file, string section, string key, string value)
        {
            var lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
            int start = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (start < 0) { lines.Add("[" + section + "]"); lines.Add(key + "=" + value); }
            else
            {
                int i = start + 1;
                for (; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
                {
                    int eq = lines[i].IndexOf('=');
                    if (eq > 0 && lines[i].Substring(0, eq).Trim() == key) { lines[i] = key + "=" + value; break; }
                }
                if (i >= lines.Count || lines[i].Trim().StartsWith("[")) lines.Insert(i, key + "=" + value);
            }
            File.WriteAllLines(file, lines);
        }
    }

    public static class BaseOperate
    {
        /// <summary>The product's main config folder: Config beside the assemblies.</summary>
        public static string GetMainConfigPath()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(BaseOperate).Assembly.Location), "Config");
        }

        /// <summary>The folder of the frame's SysSet.ini.</summary>
        public static string GetFrameIniPath()
        {
            return GetMainConfigPath();
        }

        private static string SysSetIni { get { return Path.Combine(GetFrameIniPath(), "SysSet.ini"); } }

        public static bool ShowLoginForm
        {
            get { return IniFile.Read(SysSetIni, "登录", "ShowLoginForm", "false").Equals("true", StringComparison.OrdinalIgnoreCase); }
        }

        public static int LoginFormType
        {
            get { int t; return int.TryParse(IniFile.Read(SysSetIni, "登录", "LoginFormType", "0"), out t) ? t : 0; }
        }

        /// <summary>
        /// Section and key names are matched case-sensitively here, and a null section or key lists
        /// no names. The Windows GetPrivateProfileString matches names regardless of case, and for
        /// a null key it copies every key name of the section.
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
        {
            string v = IniFile.Read(filePath, section, key, def) ?? "";
            if (v.Length > size - 1) v = v.Substring(0, Math.Max(0, size - 1));
            retVal.Clear();
            retVal.Append(v);
            return v.Length;
        }
    }

    public class IniOper
    {
        private readonly string path;
        public IniOper(string iniPath) { path = iniPath; }
        public string IniReadValue(string section, string key) { return IniFile.Read(path, section, key, ""); }
        public void IniWriteValue(string section, string key, string value) { IniFile.Write(path, section, key, value); }
    }

    public static class ThisOper
    {
        /// <summary>The current project's connection: its folder.</summary>
        public static string CurConnectionStr { get; private set; }
        public static void lndSetCurConnectionStr(string connection) { CurConnectionStr = connection; }
    }

    /// <summary>Which workspace context-menu items show, per node type, from Config\MenuConfig.xml.</summary>
    public class MenuItenConfig
    {
        private readonly XElement root;

        public MenuItenConfig()
        {
            string file = Path.Combine(BaseOperate.GetMainConfigPath(), "MenuConfig.xml");
            root = File.Exists(file) ? XElement.Load(file) : new XElement("Menus");
        }

        public bool GetMenuShowCfg(string nodeType, string caption)
        {
            var item = root.Elements("Node").Where(n => (string)n.Attribute("Type") == nodeType)
                .Elements("Item").FirstOrDefault(i => (string)i.Attribute("Caption") == caption);
            return item == null || (string)item.Attribute("Show") != "false";
        }
    }

    /// <summary>Reversible file encryption: each byte XOR-ed with a repeating key.</summary>
    public static class FileSecretHelper
    {
        private static readonly byte[] key = Encoding.ASCII.GetBytes("LndSecret");

        private static void Transform(string src, string dst)
        {
            byte[] data = File.ReadAllBytes(src);
            for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
            File.WriteAllBytes(dst, data);
        }

        public static bool EncryptFile(string src, string dst) { Transform(src, dst); return true; }
        public static bool DecryptFile(string src, string dst) { Transform(src, dst); return true; }
    }

    /// <summary>XML (de)serialisation of an object to a file; mode 0 is XML.</summary>
    public static class SerializeOper
    {
        public static bool Serialize(object obj, string path, int mode)
        {
            using (var s = File.Create(path)) new XmlSerializer(obj.GetType()).Serialize(s, obj);
            return true;
        }

        public static object DeSerialize(Type type, string path, int mode)
        {
            using (var s = File.OpenRead(path)) return new XmlSerializer(type).Deserialize(s);
        }
    }

    /// <summary>The log manager (started as a tool): shows the log file of Config.</summary>
    public class FormLogManage : Form
    {
        public FormLogManage()
        {
            Text = "日志管理";
            string log = Path.Combine(BaseOperate.GetMainConfigPath(), "Log.txt");
            Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, Text = File.Exists(log) ? File.ReadAllText(log) : "" });
        }
    }
}

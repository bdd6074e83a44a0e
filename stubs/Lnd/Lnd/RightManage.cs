// Stand-in for the maker's rights management (namespace Lnd.BaseRightManage): users and the plug-in rights table from Config\Right.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lnd.BaseOper;

namespace Lnd.BaseRightManage
{
    /// <summary>Users from Config\Right\Users.xml: name, password, role (Super, Admin or User) and permitted plug-ins.</summary>
    public static class User
    {
        private static string curUser;

        private static XElement Find(string name)
        {
            string file = Path.Combine(BaseOperate.GetMainConfigPath(), "Right", "Users.xml");
            if (name == null || !File.Exists(file)) return null;
            return XElement.Load(file).Elements("User").FirstOrDefault(u => (string)u.Attribute("Name") == name);
        }

        public static string GetCurLoginUser() { return curUser; }

        /// <summary>Logs the user in when the password matches; returns whether it did.</summary>
        public static bool Login(string name, string password)
        {
            XElement u = Find(name);
            if (u == null || (string)u.Attribute("Password") != password) return false;
            curUser = name;
            return true;
        }

        public static bool IfSuperUser(string user) { XElement u = Find(user); return u != null && (string)u.Attribute("Role") == "Super"; }
        public static bool IfAdminUser(string user) { XElement u = Find(user); return u != null && (string)u.Attribute("Role") == "Admin"; }

        public static List<string> GetUserFun(string user)
        {
            XElement u = Find(user);
            if (u == null) return new List<string>();
            return u.Elements("Function").Select(f => f.Value.Trim()).ToList();
        }
    }

    /// <summary>The rights table Config\Right\RightFunctions.xml: one row per plug-in with its name (插件名称) and type (类型).</summary>
    public class RightFunctions
    {
        private DataTable table;

        public RightFunctions()
        {
            table = new DataTable("RightFunctions");
            table.Columns.Add("插件名称", typeof(string));
            table.Columns.Add("类型", typeof(int));
            string file = Path.Combine(BaseOperate.GetMainConfigPath(), "Right", "RightFunctions.xml");
            if (File.Exists(file))
            {
                foreach (XElement r in XElement.Load(file).Elements("Function"))
                {
                    table.Rows.Add((string)r.Attribute("插件名称"), (int)r.Attribute("类型"));
                }
            }
        }

        /// <summary>The rows the filter selects, or null when none does.</summary>
        public DataRow[] GetDataRow(string filter, bool sort)
        {
            DataRow[] rows = table.Select(filter);
            return rows.Length == 0 ? null : rows;
        }

        public void Close()
        {
            table.Dispose();
        }
    }
}

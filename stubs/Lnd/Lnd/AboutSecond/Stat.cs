// Stand-in for the maker's statistics libraries (namespaces Lnd.BaseStat, Lnd.StatEngine, Lnd.BaseOper.LndLog): the statistics config and stored SQL from Config\Stat\StatConfig.xml, SQL run on SQLite (Mono.Data.Sqlite).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lnd.BaseStat;
using MapGIS.GeoDataBase;
using MapGIS.GeoObjects.Geometry;
using Mono.Data.Sqlite;

namespace Lnd.BaseStat
{
    public enum StatDbType { Access, YearStat }

    /// <summary>One subject's statistics settings; the destination database is the SQLite file StrConnectionDes names.</summary>
    public class StatPara
    {
        private DbConnection des;

        public long LPointLenMU { get; set; }
        public long LPointLenPM { get; set; }
        public long LPointLenGQ { get; set; }
        public string StrSubject { get; set; }
        public string StrblPrefix { get; set; }
        public string StrDataPrefix { get; set; }
        public string StrConnectionOther { get; set; }
        public string StrConnectionDes { get; set; }
        public string StrMainPath { get; set; }
        public StatDbType StatDbType { get; set; }
        public string Statzorq { get; set; }
        public bool m_bWriteLog;
        public string m_logPath;

        public DbConnection DbConnectionDes
        {
            get
            {
                if (des == null)
                {
                    des = new SqliteConnection("Data Source=" + StrConnectionDes.Replace('\\', Path.DirectorySeparatorChar));
                    des.Open();
                }
                return des;
            }
        }

        public bool IsOpen { get { return des != null; } }

        public void CloseConnections()
        {
            if (des != null) des.Dispose();
            des = null;
        }
    }

    public static class CommApi
    {
        /// <summary>The statement stored under the subject with that name (the last two arguments are not needed here).</summary>
        public static string ReadStatSql(string mainPath, string subject, string name, StatDbType dbType, string tag)
        {
            XElement sub = Lnd.StatEngine.StatConfig.Load(mainPath).Elements("Subject").FirstOrDefault(s => (string)s.Attribute("name") == subject);
            XElement sql = sub == null ? null : sub.Elements("Sql").FirstOrDefault(s => (string)s.Attribute("name") == name);
            return sql == null ? null : sql.Value.Trim();
        }

        public static int ExecuteSQL(DbConnection connection, string sql, object p3)
        {
            using (DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteNonQuery();
            }
        }
    }
}

namespace Lnd.StatEngine
{
    public class Subject
    {
        internal XElement Element;
        public string Name { get { return Element == null ? null : (string)Element.Attribute("name"); } }
        public string Caption { get { return Element == null ? null : (string)Element.Attribute("caption"); } }
    }

    /// <summary>Config\Stat\StatConfig.xml: subjects, their tables (name, caption, layers) and stored statements.</summary>
    public class StatConfig
    {
        private readonly XElement root;

        public StatConfig(string configPath) { root = Load(configPath); }

        internal static XElement Load(string configPath)
        {
            string file = Path.Combine(configPath, "Stat", "StatConfig.xml");
            return File.Exists(file) ? XElement.Load(file) : new XElement("StatConfig");
        }

        public IEnumerable<Subject> Subjects { get { return root.Elements("Subject").Select(e => new Subject { Element = e }); } }

        public bool GetSubject1(string name, ref Subject subject)
        {
            subject.Element = root.Elements("Subject").FirstOrDefault(s => (string)s.Attribute("name") == name);
            return subject.Element != null;
        }

        public bool GetAllStatTable(Subject subject, ref List<string> tables, ref List<string> bakTables)
        {
            if (subject.Element == null) return false;
            tables.AddRange(subject.Element.Elements("Table").Select(t => (string)t.Attribute("name")));
            return true;
        }

        public IEnumerable<string> TableCaptions(Subject subject)
        {
            return subject.Element.Elements("Table").Select(t => (string)t.Attribute("name") + "," + (string)t.Attribute("caption"));
        }

        public bool GetLaysBySubAndTbl(Subject subject, List<string> tables, ref List<string> layers)
        {
            if (subject.Element == null) return false;
            List<string> found = layers;
            foreach (XElement t in subject.Element.Elements("Table").Where(t => tables.Contains((string)t.Attribute("name"))))
            {
                foreach (string l in ((string)t.Attribute("layers") ?? "").Split(',').Where(l => l.Length > 0 && !found.Contains(l))) found.Add(l);
            }
            return true;
        }
    }

    /// <summary>
    /// Unit statistics, plain: for each table and each nonzero precision, the table
    /// &lt;prefix&gt;&lt;table&gt;_ZP|_ZM|_ZG&lt;n&gt; gets a county row (JB 3, XZQDM = StrDataPrefix) per layer of the table:
    /// its feature count (TBS) and polygon area (MJ) in square metres, mu or hectares, rounded to n places.
    /// </summary>
    public class StatSchedule
    {
        private readonly string configPath;

        public StatSchedule(string configPath) { this.configPath = configPath; }

        public bool UnitStat2(StatPara para, Hashtable layerUrls, List<string> tables)
        {
            var cfg = new StatConfig(configPath);
            var subject = new Subject();
            if (!cfg.GetSubject1(para.StrSubject, ref subject)) return false;
            var kinds = new[] { Tuple.Create("_ZP", para.LPointLenPM, 1.0), Tuple.Create("_ZM", para.LPointLenMU, 0.0015), Tuple.Create("_ZG", para.LPointLenGQ, 0.0001) };
            foreach (string table in tables)
            {
                var layers = new List<string>();
                cfg.GetLaysBySubAndTbl(subject, new List<string> { table }, ref layers);
                foreach (var kind in kinds.Where(k => k.Item2 != 0))
                {
                    string name = "[" + para.StrblPrefix + table + kind.Item1 + kind.Item2 + "]";
                    Run(para, "CREATE TABLE IF NOT EXISTS " + name + " (JB INTEGER, XZQDM TEXT, XZQMC TEXT, TCMC TEXT, TBS INTEGER, MJ REAL)");
                    Run(para, "DELETE FROM " + name + " WHERE JB = 3 AND XZQDM = @code", "@code", para.StrDataPrefix);
                    foreach (string layer in layers.Where(l => layerUrls.ContainsKey(l + "1")))
                    {
                        var cls = new SFeatureCls();
                        cls.Open((string)layerUrls[layer + "1"]);
                        double area = cls.Data.Features.Values.Select(f => f.Geometry).OfType<GeoPolygon>().Sum(g => g.CalArea());
                        Run(para, "INSERT INTO " + name + " (JB, XZQDM, XZQMC, TCMC, TBS, MJ) VALUES (3, @code, '', @layer, @n, @mj)",
                            "@code", para.StrDataPrefix, "@layer", layer, "@n", cls.Count, "@mj", Math.Round(area * kind.Item3, (int)kind.Item2));
                    }
                }
            }
            return true;
        }

        private static void Run(StatPara para, string sql, params object[] args)
        {
            using (DbCommand cmd = para.DbConnectionDes.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i += 2)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = (string)args[i];
                    p.Value = args[i + 1];
                    cmd.Parameters.Add(p);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}

namespace Lnd.StatEngine.Dom { internal class AboutSecondMarker { } }

namespace Lnd.BaseOper
{
    public static class LndLog
    {
        /// <summary>Appends a line to the log the log manager shows (Config\Log.txt).</summary>
        public static void AppendLog(string type, string content, string remark)
        {
            File.AppendAllText(Path.Combine(BaseOperate.GetMainConfigPath(), "Log.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + type + "\t" + content + "\t" + remark + Environment.NewLine);
        }
    }
}

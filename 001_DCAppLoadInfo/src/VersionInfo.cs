/*
 * Stores a program's current version string in an encrypted file. ReadXML decrypts that file into
 * a plain secret.xml beside it, deserializes, then deletes it. WriteXML serializes into the same
 * plain file, encrypts it over the target, then deletes it.
 */
using Lnd.BaseOper;
using System.IO;

namespace DC.AppLoadInfo
{

    /// <summary>
    /// 软件版本信息
    /// </summary>
    [System.Serializable]
    public class VersionInfo
    {
        /// <summary>
        /// Fixed name of the temporary plain file, created in the target file's folder.
        /// </summary>
        private static string strSecretName = "secret.xml";
        /// <summary>
        /// 软件当前版本号
        /// </summary>
        public string strCurVersion { get; set; }

        /// <summary>
        /// 根据指定的文件路径解析版本信息对象
        /// </summary>
        /// <param name="strFilePath">版本信息的文件路径</param>
        /// <returns>解析出的版本信息对象</returns>
        public static VersionInfo ReadXML(string strFilePath)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return null;
            }
            if (!File.Exists(strFilePath))
            {
                return null;
            }
            // The path must contain a backslash. Otherwise LastIndexOf returns -1 and Substring
            // throws.
            string path = strFilePath.Substring(0, strFilePath.LastIndexOf("\\"));
            string strSecretPath = Path.Combine(path, strSecretName);
            FileSecretHelper.DecryptFile(strFilePath, strSecretPath);
            object result = SerializeOper.DeSerialize(typeof(VersionInfo), strSecretPath, 0);
            File.Delete(strSecretPath);
            // Anything deserialized that is not a VersionInfo gives null.
            if (result is VersionInfo)
            {
                return (result as VersionInfo);
            }
            return null;
        }

        /// <summary>
        /// 根据指定的文件路径保存版本信息对象
        /// </summary>
        /// <param name="version">版本信息对象</param>
        /// <param name="strFilePath">版本信息的文件路径</param>
        /// <returns>是否保存成功</returns>
        public static bool WriteXML(VersionInfo version, string strFilePath)
        {
            // A null object or empty path returns false without touching any file.
            if (version == null || string.IsNullOrEmpty(strFilePath))
            {
                return false;
            }

            string path = strFilePath.Substring(0, strFilePath.LastIndexOf("\\"));
            string strSecretPath = Path.Combine(path, strSecretName);
            SerializeOper.Serialize(version, strSecretPath, 0);
            FileSecretHelper.EncryptFile(strSecretPath, strFilePath);
            File.Delete(strSecretPath);
            return true;
        }
    }
}

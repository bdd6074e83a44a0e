// Stand-in for the separate tools AppLoadInfo starts by argument: one plain form each, named by the TOOL_* symbol.
using System;
using System.Windows.Forms;

namespace Lnd.Tools
{
#if TOOL_GISDATATOOL
    public class FormSelectGuide : Form { public FormSelectGuide() { Text = "数据工具向导"; } }
#elif TOOL_DATACONVERT
    public class DataConvertProfession : Form { public DataConvertProfession() { Text = "数据转换"; } }
#elif TOOL_CHKDFTOOL
    public class FormChKDFTool : Form { public FormChKDFTool() { Text = "检查工具"; } }
#elif TOOL_HDFIMGCVTTOOL
    public class FormTileImgCvtTool : Form { public FormTileImgCvtTool() { Text = "影像转换"; } }
#elif TOOL_DCSERVICE
    public class FormDcService : Form { public FormDcService() { Text = "数据服务"; } }
#endif

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            foreach (Type t in typeof(Program).Assembly.GetTypes())
            {
                if (typeof(Form).IsAssignableFrom(t)) Application.Run((Form)Activator.CreateInstance(t));
            }
        }
    }
}

// Stand-in for the maker's main UI tools (namespace Lnd.DcMainUI): plain forms, loaded by type name.
using System.Windows.Forms;

namespace Lnd.DcMainUI
{
    public class FormOneKeyInit : Form
    {
        public FormOneKeyInit() { Text = "一键初始化"; }
    }

    public class FormCreateFrameIndex : Form
    {
        public FormCreateFrameIndex() { Text = "创建图幅索引"; }
    }

    public class DataUpLoadForm : Form
    {
        public bool Upload { get; private set; }
        public DataUpLoadForm(bool upload) { Upload = upload; Text = "数据上传"; }
    }

    public class FormMountAccessory : Form
    {
        public FormMountAccessory() { Text = "挂接附件"; }
    }
}

// Stand-in for the maker's data-management tool (namespace Lnd.DataManage): a plain form, loaded by type name.
using System.Windows.Forms;

namespace Lnd.DataManage
{
    public class FormDataBacAndRed : Form
    {
        public FormDataBacAndRed() { Text = "数据备份与还原"; }
    }
}

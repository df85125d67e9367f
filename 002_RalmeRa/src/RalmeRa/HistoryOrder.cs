using System.Windows.Forms;

namespace RalmeRa
{
    public partial class HistoryOrder : Form
    {
        public static string S_PRINT_SHORTCUTS = "P";
    }
}

using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Money_progress_bank : Form
    {
    }
}

using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Money_reverse : Form
    {
    }
}

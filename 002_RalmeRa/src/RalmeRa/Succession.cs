using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Succession : Form
    {
    }
}

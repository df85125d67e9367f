using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Modify_price : Form
    {
    }
}

using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Bank_pay : Form
    {
    }
}

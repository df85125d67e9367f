using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Reserve : Form
    {
        public Reserve(bool bAuto)
        {
        }
    }
}

using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_goods : Form
    {
    }
}

using System.Windows.Forms;

namespace RalmeRa
{
    public partial class AutoUpdate : Form
    {
        public static string GetConfigValue(string sFile, string sKey)
        {
            return "";
        }
    }
}

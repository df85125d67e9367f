/*
 * Dialog that reads a food code and hands it to the owning Main form: Do_sure checks the trimmed
 * text and writes it to the owner, Enter closes with OK only when that passes, and Escape cancels.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_food_goods : Form
    {
        public Search_food_goods()
        {
            InitializeComponent();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            if(!Do_sure())
            {
                // None keeps the dialog open after a failed check.
                this.DialogResult = DialogResult.None;
            }
        }

        private bool Do_sure()
        {
            string strBarcode = textBoxEx_goods.Text.Trim();
            // Trimming first makes whitespace-only input count as empty.
            if (strBarcode == "")
            {
                MessageBoxEx jmsg = new MessageBoxEx("条码编号不能为空！", "提示");
                jmsg.Owner = this;
                jmsg.ShowDialog();
                return false;
            }

            // Results go back through fields of the owner, so this must be shown with a Main as
            // owner.
            Main main_owner = (Main)Owner;
            main_owner.SKey = strBarcode;
            main_owner.SMoney = "";

            return true;
        }
        
        private void Search_food_goods_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.Return)
            {
                if(Do_sure())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

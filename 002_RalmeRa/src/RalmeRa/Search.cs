/*
 * Dialog for taking a payment without a product code. On Enter it checks the typed amount, passes
 * it to the owning Main form as SMoney, clears Main's SKey and closes with OK. Escape closes with
 * Cancel.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search : Form
    {
        public Search()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 无码收款：金额交给Main的SMoney，搜索键清空
        /// </summary>
        private bool Do_sure()
        {
            string strMoney = textBoxEx_money.Text.Trim();
            double dMoney = 0;
            // Empty or non-numeric text shows a prompt owned by this dialog and returns false, so
            // the dialog stays open.
            if (strMoney == "" || !double.TryParse(strMoney, out dMoney))
            {
                MessageBoxEx jmsg = new MessageBoxEx("请输入正确的金额！", "提示");
                jmsg.Owner = this;
                jmsg.ShowDialog();
                return false;
            }

            Main main_owner = (Main)Owner;
            // Rounds to two decimals, so "12.5" becomes "12.50" and "3.456" becomes "3.46". Owner
            // must be a Main form or the cast throws.
            main_owner.SMoney = dMoney.ToString("#0.00");
            main_owner.SKey = "";

            return true;
        }

        private void Search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.Return)
            {
                if (Do_sure())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Modify_amount : Form
    {
        public Modify_amount()
        {
            InitializeComponent();
        }

        private void Modify_amount_Load(object sender, EventArgs e)
        {
            //显示当前选中商品
            Main main_owner = (Main)Owner;
            // Owner must be a Main, or the cast throws.
            label_goods_name.Text = main_owner.CUR_GOODS_NAME;
            label_spec_real.Text = main_owner.CUR_SPEC_REAL;
            textBox_amount.Text = main_owner.CUR_AMOUNT;
            this.ActiveControl = textBox_amount;
            textBox_amount.SelectAll();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            double dAmount = 0;
            // On bad input the dialog stays open and Main is left unchanged.
            if (!double.TryParse(textBox_amount.Text.Trim(), out dAmount))
            {
                MessageBoxEx msg = new MessageBoxEx("金额必须是数字！", "提示");
                msg.Owner = this;
                msg.ShowDialog();
                return;
            }
            //金额交回Main
            Main main_owner = (Main)Owner;
            // Stored with two decimals, e.g. 3.5 becomes "3.50".
            main_owner.CUR_AMOUNT = dAmount.ToString("#0.00");
            this.DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Shows the amount held by the owning Main form for putting on credit. OK writes the payment
 * fields back to Main and closes with OK, and Cancel closes with Cancel.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Credit : Form
    {
        public Credit()
        {
            InitializeComponent();
        }

        private void Credit_Load(object sender, EventArgs e)
        {
            Main mForm = (Main)this.Owner;
            // The format #0.00 keeps a leading zero and two decimals, so 0.5 shows as ￥0.50.
            label_money.Text = "￥" + mForm.MONEY.ToString("#0.00");
        }

        //确认挂账：全额挂账，不打折，无支付码，订单支付方式记为0（挂账）
        private void Button_OK_Click(object sender, EventArgs e)
        {
            Main mForm = (Main)this.Owner;
            mForm.ACTUAL_MONEY = mForm.MONEY;
            mForm.DISCOUNT = 100;
            mForm.PAY_CODE = "";
            mForm.SMoneyType = "0";
            mForm.MONEY_TYPE = 0;
            mForm.IS_CASH = false;
            this.DialogResult = DialogResult.OK;
        }

        private void Button_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}

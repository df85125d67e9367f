/*
 * Confirms a bank card payment for the amount held by the owning Main form and, on OK, writes the
 * payment fields back to it.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    /// <summary>
    /// 银行卡收款确认：确定后由PayOrderBank启动PayThreadBank。
    /// </summary>
    public partial class Bank_pay : Form
    {
        public Bank_pay()
        {
            InitializeComponent();
        }

        private void Bank_pay_Load(object sender, EventArgs e)
        {
            // Owner must be a Main form, or this cast throws.
            Main form = (Main)Owner;
            label_money.Text = "银行卡收款：" + form.MONEY.ToString("#0.00");
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            Main form = (Main)Owner;
            form.ACTUAL_MONEY = form.MONEY;
            // Payment type 7 is set both as a number and as text.
            form.MONEY_TYPE = 7;
            form.SMoneyType = "7";
            form.DISCOUNT = 100;
            form.PAY_CODE = "";
            form.IS_CASH = false;
            this.DialogResult = DialogResult.OK;
        }
    }
}

using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Money_reverse : Form
    {
        public Money_reverse()
        {
            InitializeComponent();
        }

        private void Money_reverse_Load(object sender, EventArgs e)
        {
            label_credit_num.Text = "挂账号：" + Main.CREDIT_NUM;
            button_cash.Text = "现金(" + Main.S_SHORTCUTS[11] + ")";
            button_wx.Text = "微信(" + Main.S_SHORTCUTS[12] + ")";
            button_alipay.Text = "支付宝(" + Main.S_SHORTCUTS[13] + ")";
        }

        //选定冲账的支付方式：现金3，微信2，支付宝1，会员卡4，银行卡7
        private void SetMoneyType(int iMoneyType)
        {
            Main mForm = (Main)this.Owner;
            mForm.MONEY_TYPE = iMoneyType;
            this.DialogResult = DialogResult.OK;
        }

        private void Button_cash_Click(object sender, EventArgs e)
        {
            SetMoneyType(3);
        }

        private void Button_wx_Click(object sender, EventArgs e)
        {
            SetMoneyType(2);
        }

        private void Button_alipay_Click(object sender, EventArgs e)
        {
            SetMoneyType(1);
        }

        private void Button_card_Click(object sender, EventArgs e)
        {
            SetMoneyType(4);
        }

        private void Button_bank_Click(object sender, EventArgs e)
        {
            SetMoneyType(7);
        }

        //快捷键与收款界面相同：现金、微信、支付宝
        private void Money_reverse_KeyDown(object sender, KeyEventArgs e)
        {
            string sKey = e.KeyCode.ToString().ToLower();
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (sKey == Main.S_SHORTCUTS[11].ToLower())
            {
                SetMoneyType(3);
            }
            else if (sKey == Main.S_SHORTCUTS[12].ToLower())
            {
                SetMoneyType(2);
            }
            else if (sKey == Main.S_SHORTCUTS[13].ToLower())
            {
                SetMoneyType(1);
            }
        }
    }
}

using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Modify_price : Form
    {
        public Modify_price()
        {
            InitializeComponent();
        }

        private void Modify_price_Load(object sender, EventArgs e)
        {
            //显示当前选中商品
            Main main_owner = (Main)Owner;
            // Owner must be a Main, or the cast throws.
            label_goods_name.Text = main_owner.CUR_GOODS_NAME;
            label_spec_real.Text = main_owner.CUR_SPEC_REAL;
            textBox_price.Text = main_owner.CUR_PRICE;
            textBox_num.Text = main_owner.CUR_NUM;
            textBox_discount.Text = main_owner.CUR_DISCOUNT;
            this.ActiveControl = textBox_num;
            textBox_num.SelectAll();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            double dPrice = 0;
            double dNum = 0;
            double dDiscount = 0;
            // All three are parsed before Main is touched, so a bad field leaves every value
            // unchanged and the dialog open.
            if (!double.TryParse(textBox_price.Text.Trim(), out dPrice) || !double.TryParse(textBox_num.Text.Trim(), out dNum) || !double.TryParse(textBox_discount.Text.Trim(), out dDiscount))
            {
                MessageBoxEx msg = new MessageBoxEx("单价、数量和折扣必须是数字！", "提示");
                msg.Owner = this;
                msg.ShowDialog();
                return;
            }
            //单价、数量、折扣(百分比)交回Main
            Main main_owner = (Main)Owner;
            // Only price is fixed to two decimals; quantity and discount keep the default format,
            // e.g. 2.5 stays "2.5".
            main_owner.CUR_PRICE = dPrice.ToString("#0.00");
            main_owner.CUR_NUM = dNum.ToString();
            main_owner.CUR_DISCOUNT = dDiscount.ToString();
            this.DialogResult = DialogResult.OK;
        }
    }
}

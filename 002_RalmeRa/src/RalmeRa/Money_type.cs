/*
 * Takes payment for the amount held by the owning Main form. It reads the amount due, optionally
 * drops the cents, lets the cashier pick a payment method by button or shortcut key, and checks
 * the entered cash, scan code or split amounts. On confirm it writes the method, amounts and code
 * into Main's fields and sets Main's static flags. It then starts Main.PayThread on a new thread
 * and waits on a Money_progress dialog. The form must be shown with a Main as Owner, since both
 * load and confirm cast Owner to Main.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    /// <summary>
    /// 收款方式：现金3、微信2、支付宝1、会员卡4、组合5、单位支付码8。
    /// 确定后设置Main的收款字段，启动Main.PayThread并显示Money_progress。
    /// </summary>
    public partial class Money_type : Form
    {
        //当前收款方式
        private int iMoneyType = 3;
        //应收金额（需要抹零时已抹零）
        private double dActualMoney = 0d;

        public Money_type()
        {
            InitializeComponent();
        }

        private void Money_type_Load(object sender, EventArgs e)
        {
            Main form = (Main)Owner;
            dActualMoney = form.MONEY;
            // Rounding keeps whole tenths by flooring, so 12.37 becomes 123.7, then 123, then
            // 12.30. The inner Round to 6 places absorbs binary error, so a product that comes out
            // as 122.99999… floors to 123 rather than 122.
            if (form.NEED_ROUNDED)
            {
                //抹零：去掉分
                dActualMoney = Math.Floor(Math.Round(form.MONEY * 10, 6)) / 10;
            }
            label_money.Text = "应收：" + dActualMoney.ToString("#0.00");
            // The member balance is shown only when a card number is set on Main; an empty S_CARD
            // leaves the label as designed.
            if (form.S_CARD != "")
            {
                label_balance.Text = "会员余额：" + form.BALANCE.ToString("#0.00");
                label_balance.Visible = true;
            }
            // Button captions show the configured shortcut keys at indexes 11 to 13, the same
            // entries the KeyDown handler matches against.
            button_cash.Text = "现金(" + Main.S_SHORTCUTS[11] + ")";
            button_wx.Text = "微信(" + Main.S_SHORTCUTS[12] + ")";
            button_alipay.Text = "支付宝(" + Main.S_SHORTCUTS[13] + ")";
            SetMoneyType(3);
        }

        //切换收款方式
        private void SetMoneyType(int iType)
        {
            // Each switch clears the input box and resets the change label, so text typed for one
            // method never carries into another.
            iMoneyType = iType;
            textBox_input.Text = "";
            // Card payment needs neither cash nor a scan code, so the input box is disabled for
            // type 4. Only type 5 shows the split-amount group, and only cash shows change.
            textBox_input.Enabled = iType != 4;
            groupBox_portfolio.Visible = iType == 5;
            label_change.Visible = iType == 3;
            switch (iType)
            {
                case 3:
                    label_input.Text = "实收现金：";
                    break;
                case 4:
                    label_input.Text = "会员卡支付";
                    break;
                case 5:
                    label_input.Text = "付款码：";
                    // In combined mode focus goes to the cash share box first; every other type
                    // focuses the main input through the check below.
                    textBox_rmb.Focus();
                    break;
                default:
                    label_input.Text = "付款码：";
                    break;
            }
            if (iType != 5)
            {
                textBox_input.Focus();
            }
            label_change.Text = "找零：0.00";
        }

        private void Button_type_Click(object sender, EventArgs e)
        {
            // Each type button carries its payment type number in Tag, which is parsed and passed
            // straight to SetMoneyType.
            SetMoneyType(int.Parse(((Button)sender).Tag.ToString()));
        }

        private void Money_type_KeyDown(object sender, KeyEventArgs e)
        {
            //带Ctrl等修饰键的不是快捷键（如Ctrl+A全选）
            string sKey = e.Modifiers == Keys.None ? e.KeyCode.ToString().ToLower() : "";
            // Enter acts as confirm from any control, and SuppressKeyPress keeps the key from
            // reaching the focused box. Shortcut letters are matched against the lowercased key
            // name, so key A gives "a".
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                Button_OK_Click(sender, e);
            }
            else if (sKey == Main.S_SHORTCUTS[11].ToLower())
            {
                e.SuppressKeyPress = true;
                SetMoneyType(3);
            }
            else if (sKey == Main.S_SHORTCUTS[12].ToLower())
            {
                e.SuppressKeyPress = true;
                SetMoneyType(2);
            }
            else if (sKey == Main.S_SHORTCUTS[13].ToLower())
            {
                e.SuppressKeyPress = true;
                SetMoneyType(1);
            }
        }

        //现金找零
        private void TextBox_input_TextChanged(object sender, EventArgs e)
        {
            double dCash;
            // Change is shown only in cash mode when the typed amount covers the amount due. With
            // 12.30 due and 20 typed, it shows 7.70; a short or unparsable amount shows 0.00.
            if (iMoneyType == 3 && double.TryParse(textBox_input.Text.Trim(), out dCash) && dCash >= dActualMoney)
            {
                label_change.Text = "找零：" + (dCash - dActualMoney).ToString("#0.00");
            }
            else
            {
                label_change.Text = "找零：0.00";
            }
        }

        private void ShowMessage(string sText)
        {
            MessageBoxEx msg = new MessageBoxEx(sText, "提示");
            msg.Owner = this;
            msg.ShowDialog();
        }

        //组合支付的一项金额，空为0
        private bool GetPortfolio(TextBox textBox, out double dPrice)
        {
            dPrice = 0d;
            // Returns true with 0 for a blank box and true with the value for a non-negative
            // number. It returns false for text that fails to parse or is negative.
            return textBox.Text.Trim() == "" || (double.TryParse(textBox.Text.Trim(), out dPrice) && dPrice >= 0);
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            Main form = (Main)Owner;
            string sInput = textBox_input.Text.Trim();

            //收现金时扫到商品条码：交给主界面添加商品
            if (iMoneyType == 3 && sInput.Length >= 8 && sInput.IndexOf('.') < 0)
            {
                // Input of 8 or more characters with no decimal point, such as 12345678, is taken
                // as a scanned barcode. It is handed to Main through S_KEYCHARS, and the dialog
                // closes as OK without taking payment.
                Main.S_KEYCHARS = sInput;
                this.DialogResult = DialogResult.OK;
                return;
            }

            double dRmb = 0d, dWx = 0d, dAlipay = 0d, dCard = 0d, dUnit = 0d;
            if (iMoneyType == 3)
            {
                // An empty cash box counts as exact payment, since dCash starts at the amount due
                // and TryParse is skipped.
                double dCash = dActualMoney;
                if (sInput != "" && !double.TryParse(sInput, out dCash))
                {
                    ShowMessage("请输入正确的金额！");
                    return;
                }
                if (dCash < dActualMoney)
                {
                    ShowMessage("实收现金不能少于应收金额！");
                    return;
                }
                label_change.Text = "找零：" + (dCash - dActualMoney).ToString("#0.00");
            }
            else if (iMoneyType == 5)
            {
                if (!GetPortfolio(textBox_rmb, out dRmb) || !GetPortfolio(textBox_wx, out dWx) || !GetPortfolio(textBox_alipay, out dAlipay)
                    || !GetPortfolio(textBox_card, out dCard) || !GetPortfolio(textBox_unit, out dUnit))
                {
                    ShowMessage("请输入正确的金额！");
                    return;
                }
                // The split shares must add up to the amount due within half a cent, which absorbs
                // floating-point error in the sum.
                if (Math.Abs(dRmb + dWx + dAlipay + dCard + dUnit - dActualMoney) > 0.005)
                {
                    ShowMessage("组合支付金额合计须等于应收金额！");
                    return;
                }
                // A scan code is required only when the WeChat, Alipay or unit-code share is above
                // zero; cash and card shares need none.
                if ((dWx > 0 || dAlipay > 0 || dUnit > 0) && sInput == "")
                {
                    ShowMessage("请扫描付款码！");
                    return;
                }
            }
            else if (iMoneyType != 4 && sInput == "")
            {
                ShowMessage("请扫描付款码！");
                return;
            }
            // Card payment, alone or as a split share, needs a member already entered on Main.
            if ((iMoneyType == 4 || dCard > 0) && form.S_CARD == "")
            {
                ShowMessage("请先输入会员！");
                return;
            }

            form.MONEY_TYPE = iMoneyType;
            form.SMoneyType = iMoneyType.ToString();
            form.ACTUAL_MONEY = dActualMoney;
            form.DISCOUNT = 100;
            // No scan code is passed for cash or card payment; the other types pass the trimmed
            // input text.
            form.PAY_CODE = (iMoneyType == 3 || iMoneyType == 4) ? "" : sInput;
            // IS_CASH is true for cash payment and for a split that has a cash share.
            form.IS_CASH = iMoneyType == 3 || dRmb > 0;
            form.dRmbPricePortfolio = dRmb;
            form.dWxPricePortfolio = dWx;
            form.dAlipayPricePortfolio = dAlipay;
            form.dCardPricePortfolio = dCard;
            form.dUnitPricePortfolio = dUnit;

            // The static flags are set before the thread starts, so PayThread sees this attempt's
            // starting values.
            Main.B_RUN = true;
            Main.B_SUCCESS = false;
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(form.PayThread));
            thread.Start();
            Form formMoneyProgress = new Money_progress();
            formMoneyProgress.Owner = this;
            //收款失败时留在本界面，可换一种方式再收
            if (formMoneyProgress.ShowDialog() == DialogResult.OK)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}

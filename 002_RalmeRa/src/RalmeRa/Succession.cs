/*
 * Shows the totals of the current cashier shift and closes that shift. On load it reads the order
 * count and the sales, cash, card, WeChat, Alipay, return and member-charge totals for one shift
 * ID. That ID is Main.CASHIER_LOG_ID when it is non-zero (online) and Main.LOCAL_CASHIER_LOG_ID
 * otherwise. The OK button reuses the stored totals. Online it sends them through
 * BackInterface.ShiftLogUpdate before the MySQL log is updated; offline it updates only the local
 * log.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Succession : Form
    {
        /// <summary>
        /// These totals are filled by Succession_Load and read back by Button_OK_Click, so the load
        /// must run first or 0.00 is written.
        /// </summary>
        private double dSellAmount = 0.00;
        private double dCash = 0.00;
        private double dCard = 0.00;
        private double dWx = 0.00;
        private double dAlipay = 0.00;
        private double dReturn = 0.00;

        public Succession()
        {
            InitializeComponent();
        }

        //显示当前班次的统计：联网用后台班次ID，未联网用本地班次ID
        private void Succession_Load(object sender, EventArgs e)
        {
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            int iOrderCount;
            // Unlike the other totals, these two are locals, so they are shown but not passed to
            // the shift-log update.
            double dMemberCharge;
            // Button_OK_Click repeats this non-zero test on CASHIER_LOG_ID, so both handlers work
            // on the same shift.
            if (Main.CASHIER_LOG_ID != 0)
            {//联网
                string sId = Main.CASHIER_LOG_ID.ToString();
                iOrderCount = mysql.GetTodayOrderCount(sId);
                dSellAmount = mysql.GetTodaySellActualAmount(sId);
                dCash = mysql.GetTodayCash(sId);
                dCard = mysql.GetTodayCardAmount(sId);
                dWx = mysql.GetTodayWxAmount(sId);
                dAlipay = mysql.GetTodayAlipayAmount(sId);
                dReturn = mysql.GetTodayReturnAmount(sId);
                dMemberCharge = mysql.GetTodayMemberCharge(sId);
            }
            else
            {//未联网
                string sId = Main.LOCAL_CASHIER_LOG_ID.ToString();
                iOrderCount = mysql.GetTodayOrderCountLocal(sId);
                dSellAmount = mysql.GetTodaySellActualAmountLocal(sId);
                dCash = mysql.GetTodayCashLocal(sId);
                dCard = mysql.GetTodayCardAmountLocal(sId);
                dWx = mysql.GetTodayWxAmountLocal(sId);
                dAlipay = mysql.GetTodayAlipayAmountLocal(sId);
                dReturn = mysql.GetTodayReturnAmountLocal(sId);
                dMemberCharge = mysql.GetTodayMemberChargeLocal(sId);
            }
            label_cashier.Text = Main.WORK_NO + "-" + Main.CASHIER_NAME;
            label_order_count.Text = iOrderCount.ToString();
            label_sell_amount.Text = dSellAmount.ToString("0.00");
            label_cash.Text = dCash.ToString("0.00");
            label_card.Text = dCard.ToString("0.00");
            label_wx.Text = dWx.ToString("0.00");
            label_alipay.Text = dAlipay.ToString("0.00");
            label_return.Text = dReturn.ToString("0.00");
            label_member_charge.Text = dMemberCharge.ToString("0.00");
            label_reserve.Text = Main.RESERVE.ToString("0.00");
        }

        //确定交班：写入本班统计并结束班次（联网时同时更新后台）
        private void Button_OK_Click(object sender, EventArgs e)
        {
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            // lstData holds nine strings in a fixed order: shift ID, total, card, WeChat, Alipay,
            // cash, return, end time and status. The UpdateCashierShiftLog calls receive them in
            // that order.
            List<string> lstData = new List<string>();
            lstData.Add(Main.CASHIER_LOG_ID != 0 ? Main.CASHIER_LOG_ID.ToString() : Main.LOCAL_CASHIER_LOG_ID.ToString());
            lstData.Add(dSellAmount.ToString("0.00")); //total_amount
            lstData.Add(dCard.ToString("0.00")); //card_amount
            lstData.Add(dWx.ToString("0.00")); //wx_amount
            lstData.Add(dAlipay.ToString("0.00")); //alipay_amount
            lstData.Add(dCash.ToString("0.00")); //rmb_amount
            lstData.Add(dReturn.ToString("0.00")); //return_amount
            lstData.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); //end_time
            lstData.Add("2"); //status：2 已交班
            bool bOK;
            if (Main.CASHIER_LOG_ID != 0)
            {//联网
                // The back-office list uses another order: reserve, card, WeChat, Alipay, cash,
                // total, return and shift ID, picked from lstData by index. For example,
                // lstData[5] is the cash amount and lstData[0] is the shift ID.
                List<string> lstBack = new List<string>();
                lstBack.Add(Main.RESERVE.ToString("0.00"));
                lstBack.Add(lstData[2]);
                lstBack.Add(lstData[3]);
                lstBack.Add(lstData[4]);
                lstBack.Add(lstData[5]);
                lstBack.Add(lstData[1]);
                lstBack.Add(lstData[6]);
                lstBack.Add(lstData[0]);
                BackInterface back = new BackInterface();
                SimpleReturn sr = back.ShiftLogUpdate(lstBack);
                // A non-zero Code stops here with the server's message, so the local shift log is
                // left unchanged when the back office refuses.
                if (sr.Code != 0)
                {
                    MessageBoxEx msg = new MessageBoxEx(sr.Message, "提示");
                    msg.Owner = this;
                    msg.ShowDialog();
                    return;
                }
                bOK = mysql.UpdateCashierShiftLog(lstData);
            }
            else
            {//未联网
                bOK = mysql.UpdateCashierShiftLogLocal(lstData);
            }
            // A failed local update keeps the dialog open. In the online case the back office has
            // already been updated by this point.
            if (!bOK)
            {
                MessageBoxEx msg = new MessageBoxEx("交班失败！", "提示");
                msg.Owner = this;
                msg.ShowDialog();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}

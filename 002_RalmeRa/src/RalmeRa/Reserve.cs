/*
 * Records the opening cash float at the start of a shift. The entered value is checked and stored
 * in Login.RESERVE_VALUE. When the backend is reachable, the shift is registered there first and
 * its ID is kept. A local shift row is then written, and its local ID is read back into
 * Main.LOCAL_CASHIER_LOG_ID before the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Reserve : Form
    {
        /// <summary>
        /// 当班开始时输入备用金
        /// </summary>
        /// <param name="bAuto">是否为自动登录</param>
        public Reserve(bool bAuto)
        {
            InitializeComponent();
        }

        //确定：记下备用金并开始当班（本地交接班记录，联网时同时在后台添加）
        private void Button_OK_Click(object sender, EventArgs e)
        {
            string sReserve = textBox_reserve.Text.Trim();
            double dReserve;
            if (sReserve.Equals(""))
            {
                MessageBoxEx msg = new MessageBoxEx("备用金不能为空！", "提示");
                msg.Owner = this;
                msg.ShowDialog();
                return;
            }
            if (!double.TryParse(sReserve, out dReserve))
            {
                MessageBoxEx msg = new MessageBoxEx("备用金必须是数字！", "提示");
                msg.Owner = this;
                msg.ShowDialog();
                return;
            }
            // The value is stored with two decimals, so input 100 becomes "100.00", and that same
            // string is sent to the backend and saved locally.
            Login.RESERVE_VALUE = dReserve.ToString("0.00");
            string sMac = Tools.GetMacAddress();
            Login.CASHIER_LOG_ID = 0; //未联网时新班次没有后台ID
            BackInterface backInterface = new BackInterface();
            if (backInterface.TestWebConnection())
            {//联网
                int iId;
                SimpleReturn sr = backInterface.ShiftLogAdd(Login.PROVIDER_ID, Login.USER_ID, Login.WAREHOUSE_ID, Login.RESERVE_VALUE, sMac, out iId);
                // A non-zero backend code shows its message and stops, so no local shift row is
                // written.
                if (sr.Code != 0)
                {
                    MessageBoxEx msg = new MessageBoxEx(sr.Message, "提示");
                    msg.Owner = this;
                    msg.ShowDialog();
                    return;
                }
                Login.CASHIER_LOG_ID = iId;
            }
            string sNow = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Values are positional: provider, warehouse, user, six zero totals, float, paid
            // amount, begin time, end time, create time, status, backend ID and MAC.
            List<string> lstData = new List<string>();
            lstData.Add(Login.PROVIDER_ID);
            lstData.Add(Login.WAREHOUSE_ID);
            lstData.Add(Login.USER_ID);
            for (int i = 0; i < 6; i++)
            {
                lstData.Add("0.00"); //total_amount card_amount wx_amount alipay_amount rmb_amount return_amount
            }
            lstData.Add(Login.RESERVE_VALUE); //standby_amount
            lstData.Add("0.00"); //paid_amount
            lstData.Add(sNow); //begin_time
            lstData.Add(null); //end_time：交班时写入
            lstData.Add(sNow); //create_time
            lstData.Add("1"); //status：1 当班
            lstData.Add(Login.CASHIER_LOG_ID.ToString()); //oa_id
            lstData.Add(sMac);
            Mysql.MysqlDatabase md = new Mysql.MysqlDatabase(this);
            if (!md.AddCashierShiftLog(lstData))
            {
                // If the local insert fails, the dialog stays open so the cashier can try again.
                return;
            }
            //读回本地班次ID，供本班订单和班次统计使用
            string sId;
            // LOCAL_CASHIER_LOG_ID is set only when a non-empty ID comes back; otherwise it keeps
            // its earlier value.
            if (md.GetTodayCashierShiftLog(Login.PROVIDER_ID, Login.WAREHOUSE_ID, Login.USER_ID, sMac, out sId) && sId != "")
            {
                Main.LOCAL_CASHIER_LOG_ID = int.Parse(sId);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}

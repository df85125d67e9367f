/*
 * Parks and recalls held orders, records credit (on-account) sales, settles earlier credit orders
 * and takes payment for the goods shown in dataGridView_goods. Each order line is a grid row with
 * fixed cell positions: 1 barcode, 2 product id, 3 name, 4 spec, 5 unit, 6 price, 7 altered price,
 * 8 quantity, 9 weight, 10 discount, 11 amount, 14 loose-weight flag, 16 price id. Every method
 * reads these cells by index. The payment entry points refresh IS_NET_CONNECTED, send the total to
 * the LED display and open a modal dialog. Credit and bank payment then start a worker thread
 * behind a progress dialog, and the worker reports through the shared B_RUN, B_SUCCESS and S_MSG
 * fields. The worker bodies open one MySQL transaction, upload the order when online, write it
 * locally, delete any parked order named by DELAY_NUM, and commit only if every step succeeded.
 */
using Mysql;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Drawing.Printing;

namespace RalmeRa
{
    //收款界面
    public partial class Main : Form
    {
        //取单
        private bool GetDelayedOrder(string sDelayNum)
        {
            // Recalling is refused while the grid still has rows. The loop below adds rows and
            // then addresses them as Rows[i] from 0, which only lines up when the grid starts
            // empty.
            if (dataGridView_goods.RowCount > 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx("请先完成当前订单！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }

            // DelayOrGetOrder calls this with DELAY_NUM, so an empty value there ends here with a
            // notice and false.
            if (sDelayNum == "")
            {
                MessageBoxEx msgBox = new MessageBoxEx("挂单号不能为空！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }
            
            List<List<string>> lstDelayOrders = new List<List<string>>();
            MysqlDatabase mysql = new MysqlDatabase(this);
            // On success, lstDelayOrders holds one list of strings per goods line, read below by
            // fixed position. False covers both an unknown number and an order that was already
            // recalled, as the message says.
            bool bResult = mysql.GetDelayedOrder(sDelayNum, out lstDelayOrders);
            if (!bResult)
            {
                MessageBoxEx msgBox = new MessageBoxEx("该单不存在或已取！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }

            // The running totals are zeroed before summing. They are form fields: CreditOrder and
            // PayOrder copy dAmount into MONEY, and AddOrderCredit stores it in the order header.
            dNum = 0d;
            dAmount = 0d;
            // Record positions 2–7 go to cells 1–6 and positions 8–18 go to cells 8–18. Cell 7
            // takes position 19, the altered price, which is shown blank when it parses as
            // negative. Position 12 shows 未付 for "0" and 已付 otherwise, and position 14 shows 否 for
            // "0" and 是 otherwise.
            for (int i = 0; i < lstDelayOrders.Count; i++)
            {
                // Because the grid was empty, the row just added has index i, so the cell writes
                // that follow land on it.
                dataGridView_goods.Rows.Add();
                //添加行数
                dataGridView_goods.Rows[i].Cells[0].Value = (i + 1).ToString();
                //添加条码
                dataGridView_goods.Rows[i].Cells[1].Value = lstDelayOrders[i][2];
                //添加编码
                dataGridView_goods.Rows[i].Cells[2].Value = lstDelayOrders[i][3];
                //添加名称
                dataGridView_goods.Rows[i].Cells[3].Value = lstDelayOrders[i][4];
                //添加规格
                dataGridView_goods.Rows[i].Cells[4].Value = lstDelayOrders[i][5];
                //添加单位
                dataGridView_goods.Rows[i].Cells[5].Value = lstDelayOrders[i][6];
                //添加单价
                dataGridView_goods.Rows[i].Cells[6].Value = lstDelayOrders[i][7];
                //添加改价
                dataGridView_goods.Rows[i].Cells[7].Value = double.Parse(lstDelayOrders[i][19]) < 0d ? "" : lstDelayOrders[i][19];
                //添加数量
                dataGridView_goods.Rows[i].Cells[8].Value = lstDelayOrders[i][8];
                //添加重量
                dataGridView_goods.Rows[i].Cells[9].Value = lstDelayOrders[i][9];
                //添加折扣
                dataGridView_goods.Rows[i].Cells[10].Value = lstDelayOrders[i][10];
                //添加金额
                dataGridView_goods.Rows[i].Cells[11].Value = lstDelayOrders[i][11];
                //添加会员立减
                dataGridView_goods.Rows[i].Cells[12].Value = lstDelayOrders[i][12] == "0" ? "未付" : "已付";
                //添加赠送积分
                dataGridView_goods.Rows[i].Cells[13].Value = lstDelayOrders[i][13];
                //添加散称
                dataGridView_goods.Rows[i].Cells[14].Value = lstDelayOrders[i][14] == "0" ? "否" : "是";
                //添加排序
                dataGridView_goods.Rows[i].Cells[15].Value = lstDelayOrders[i][15];
                //添加商品价格ID
                dataGridView_goods.Rows[i].Cells[16].Value = lstDelayOrders[i][16];
                //添加备注信息
                dataGridView_goods.Rows[i].Cells[17].Value = lstDelayOrders[i][17];
                //添加是否租赁
                dataGridView_goods.Rows[i].Cells[18].Value = lstDelayOrders[i][18];
                //添加到数量和金额
                dNum += Convert.ToDouble(dataGridView_goods.Rows[i].Cells[8].Value.ToString());
                dAmount += Convert.ToDouble(dataGridView_goods.Rows[i].Cells[11].Value.ToString());
            }

            label_goods_no.Text = "共" + dNum.ToString() + "件";
            // The "#0.00" format always shows two decimals, so 14.5 is displayed as ￥14.50 while
            // the count label uses the default format, e.g. 共3.5件.
            label_money.Text = "￥" + dAmount.ToString("#0.00");
            // This expects the recalled order to contain at least one line, since Rows[0] is read
            // here and for the receipt preview below.
            dataGridView_goods.CurrentCell = dataGridView_goods.Rows[0].Cells[3];

            //小票上的信息显示
            richTextBox_info.ResetText();
            // The receipt preview shows the first line's barcode and name, and the amount box
            // shows that line's amount.
            richTextBox_info.AppendText(dataGridView_goods.Rows[0].Cells[1].Value.ToString());
            richTextBox_info.AppendText("\n");
            richTextBox_info.AppendText(dataGridView_goods.Rows[0].Cells[3].Value.ToString());
            richTextBox_amount.Text = dataGridView_goods.Rows[0].Cells[11].Value.ToString();

            // True tells the caller that the grid now holds the recalled order.
            return true;
        }

        /// <summary>
        /// With a number, an existing number recalls that parked order and an unknown one parks the
        /// current goods under it. Without a number, goods in the grid are parked and an empty grid
        /// opens the recall dialog.
        /// </summary>
        private bool DelayOrGetOrder(string sDelayNum = "")
        {
            // This connection is used only to test whether the number is already in use.
            MysqlDatabase mysql = new MysqlDatabase(this);
            
            if (sDelayNum != "")
            {
                //检查挂单号是否存在
                if (mysql.CheckDelayedNum(sDelayNum))
                {
                    // An existing number combined with goods on screen would mean parking under a
                    // taken number, so it is refused.
                    if (dataGridView_goods.RowCount > 0)
                    {
                        MessageBoxEx msgBox1 = new MessageBoxEx("挂单号已存在！", "提示");
                        msgBox1.Owner = this;
                        msgBox1.ShowDialog();
                        return false;
                    }
                    // DELAY_NUM is set before recalling because the payment and credit workers
                    // later delete the parked record by this value whenever it is not "0".
                    DELAY_NUM = sDelayNum;
                    return GetDelayedOrder(DELAY_NUM);
                }
                else
                {
                    // Parking under a new number requires goods in the grid, so an empty grid with
                    // an unknown number is reported as not found.
                    if (dataGridView_goods.RowCount <= 0)
                    {
                        MessageBoxEx msgBox1 = new MessageBoxEx("挂单号不存在！", "提示");
                        msgBox1.Owner = this;
                        msgBox1.ShowDialog();
                        return false;
                    }

                    // The unused number is passed to DelayOrder for the current goods.
                    return DelayOrder(sDelayNum);
                }
            }
            else
            {
                //如果有货物，则挂单，否则取单
                if (dataGridView_goods.RowCount > 0)
                {
                    // An empty string is passed to DelayOrder when no number was typed.
                    return DelayOrder("");
                }
                else
                {
                    // After OK, GetDelayedOrder reads DELAY_NUM. That field must therefore already
                    // hold the chosen number when the dialog closes; cancelling returns false.
                    Form formDelayed = new GetDelayedOrder();
                    formDelayed.Owner = this;
                    if (formDelayed.ShowDialog() == DialogResult.OK)
                    {
                        return GetDelayedOrder(DELAY_NUM);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        //挂账
        private string GetCreditNum()
        {
            // The next credit number is one more than the largest one stored. AddOrderCredit calls
            // this inside the worker's transaction, once per order.
            MysqlDatabase mysql = new MysqlDatabase(this);
            string sMaxCreditOrder = mysql.GetMaxCreditNum();
            // double.Parse throws if the stored maximum is not numeric. "1024" becomes 1025 and is
            // returned as "1025".
            double dMaxCreditNum = double.Parse(sMaxCreditOrder);
            dMaxCreditNum++;
            return dMaxCreditNum.ToString();
        }

        /// <summary>
        /// Only an empty grid returns false. A confirmed dialog starts PayThreadCredit, and a
        /// cancelled one just clears sKeyChars, but both return true.
        /// </summary>
        private bool CreditOrder()
        {
            if (dataGridView_goods.Rows.Count <= 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx("无款可收！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }
            //先更新服务器连接状态
            BackInterface back_operate = new BackInterface();
            // The connection test is repeated on every attempt. The worker uses IS_NET_CONNECTED
            // to decide whether to upload, and label_net is shown only while offline.
            IS_NET_CONNECTED = back_operate.TestWebConnection();
            if (IS_NET_CONNECTED)
            {
                label_net.Visible = false;
            }
            else
            {
                label_net.Visible = true;
            }
            // BALANCE is reset first and double.TryParse leaves it at 0 when S_BALANCE is not a
            // number, so a failed parse never keeps a previous customer's balance.
            MONEY = dAmount;
            BALANCE = 0d;
            double.TryParse(S_BALANCE, out BALANCE);
            // The LED receives the total as text with two decimals, e.g. 7 becomes "7.00".
            string sAmount = MONEY.ToString("#0.00");
            led.SendBytesData(sAmount, 0);

            Form formCredit = new Credit();
            formCredit.Owner = this;
            if (formCredit.ShowDialog() == DialogResult.OK)//生成订单
            {
                // B_RUN is raised and B_SUCCESS lowered before the thread starts, so the progress
                // dialog never sees the previous order's result. The worker lowers B_RUN when it
                // exits on any path.
                B_RUN = true;
                B_SUCCESS = false;
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(PayThreadCredit));
                thread.Start();
                Form formMoneyProgress = new Money_progress();
                formMoneyProgress.Owner = this;
                formMoneyProgress.ShowDialog();
                thread.Abort();
            }
            else//取消挂账
            {
                sKeyChars = "";
            }
            return true;
        }

        //挂账线程
        private void PayThreadCredit()
        {
            // The transaction started here covers the score update, score log and parked-order
            // deletion as well as the order insert. Each early return rolls it back first.
            BackInterface back_operate = new BackInterface();
            MysqlDatabase mysql = new MysqlDatabase(this);
            mysql.BeginTrans();

            //总订单信息产品
            List<OrderItem> lstProducts = new List<OrderItem>();
            // Each grid row becomes an OrderItem. The barcode and unit are blank when their cells
            // are null, and the price is the altered price when cell 7 is non-empty, otherwise
            // cell 6. The discount percent is divided by 100 and the line total is the amount
            // cell. For example, price 10, no altered price and discount 90 give discount 0.9 and
            // payPrice 9.
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                OrderItem oneproduct = new OrderItem();
                if (dataGridView_goods.Rows[i].Cells[1].Value == null)
                    oneproduct.barCode = "";
                else
                    oneproduct.barCode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                oneproduct.productPriceId = int.Parse(dataGridView_goods.Rows[i].Cells[16].Value.ToString());
                oneproduct.number = double.Parse(dataGridView_goods.Rows[i].Cells[8].Value.ToString());
                if (dataGridView_goods.Rows[i].Cells[7].Value.ToString() == "")
                    oneproduct.shopPrice = double.Parse(dataGridView_goods.Rows[i].Cells[6].Value.ToString());
                else
                    oneproduct.shopPrice = double.Parse(dataGridView_goods.Rows[i].Cells[7].Value.ToString());
                oneproduct.discount = double.Parse(dataGridView_goods.Rows[i].Cells[10].Value.ToString()) / 100.0;
                oneproduct.payPrice = oneproduct.shopPrice * oneproduct.discount;
                oneproduct.totalPayPrice = double.Parse(dataGridView_goods.Rows[i].Cells[11].Value.ToString());
                int iIsBulk = 0;
                if (dataGridView_goods.Rows[i].Cells[14].Value.ToString() == "是")
                    iIsBulk = 1;
                oneproduct.isBulk = iIsBulk;
                oneproduct.weight = double.Parse(dataGridView_goods.Rows[i].Cells[9].Value.ToString());
                if (dataGridView_goods.Rows[i].Cells[5].Value == null)
                    oneproduct.unit = "";
                else
                    oneproduct.unit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                lstProducts.Add(oneproduct);
            }

            // A credit sale has no card, WeChat, Alipay or cash share, so the whole actual amount
            // is carried in dUnitPrice.
            double dCardPrice = 0;
            double dWxPrice = 0;
            double dAlipayPrice = 0;
            double dRmbPrice = 0;
            double dUnitPrice = ACTUAL_MONEY;
            int iMoneyType = 8;//挂账CM单位码
            // The score is computed once and reused for the upload, the local order header and the
            // member score update.
            double dScore = CalculateScore(dCardPrice);
            // Offline, these stay 0, so the local header records order id 0 and not uploaded.
            int iOrderId = 0;
            int iUploaded = 0;

            //将订单上传到后台
            if (IS_NET_CONNECTED)
            {
                // iMoneyType is fixed at 8 above, so the pay-company lookup is skipped here and
                // sCompanyNo stays empty.
                string sCompanyNo = "";
                if (iMoneyType == 1 || iMoneyType == 2)
                {
                    SimpleReturn srGetPayMethod = back_operate.GetPayMethod(iMoneyType, out sCompanyNo);
                    if (srGetPayMethod.Code != 0)
                    {
                        mysql.RollbackTrans();
                        Log.Write("获取支付公司失败！");
                        S_MSG = "购买失败！";
                        B_RUN = false;
                        return;
                    }
                }

                // On success, the back end fills iOrderId and the form field sOrderSn, and
                // AddOrderCredit then stores both in the local header.
                SimpleReturn srOrderAdd = back_operate.OrderAdd(lstProducts, iMoneyType, PAY_CODE,
                ACTUAL_MONEY, MONEY, DISCOUNT / 100, S_CARD, dCardPrice, dWxPrice, dAlipayPrice, dRmbPrice, dUnitPrice, 0, sCompanyNo,
                dScore, out iOrderId, out sOrderSn);
                // A return code of 0 means the server accepted the order, and that is the only
                // case marked as uploaded.
                if (srOrderAdd.Code == 0)
                {
                    iUploaded = 1;
                }
                else//一个不成功则全部回滚
                {
                    // A rejected upload rolls back the local transaction so that nothing is
                    // written, and the server's message is added to S_MSG.
                    mysql.RollbackTrans();
                    S_MSG = "订单上传失败！" + srOrderAdd.Message;
                    B_RUN = false;
                    return;
                }
            }

            //订单写入数据库
            if (AddOrderCredit(lstProducts, dCardPrice, dWxPrice, dAlipayPrice, dRmbPrice, iOrderId, iUploaded, dScore, mysql))
            {
                //更新会员积分，记录会员积分
                if (S_CARD != "")
                {
                    // The old score is read before the update so that the log can record before
                    // and after values. For example, old 100 and dScore 5 log an increase of 5
                    // from 100 to 105.
                    double dOldMemberScore = mysql.GetOneMemberScore(S_CARD);
                    if (!mysql.UpdateMemberScore(S_CARD, dScore.ToString()))
                    {
                        mysql.RollbackTrans();
                        Log.Write("更新会员积分失败！");
                        S_MSG = "购买失败！请联系技术人员。";
                        B_RUN = false;
                        return;
                    }

                    // The log row is positional: a leading "1", the card, the caption, the
                    // description text, the increase, the old score and the new score.
                    List<string> lstScoreLog = new List<string>();
                    lstScoreLog.Add("1");
                    lstScoreLog.Add(S_CARD);
                    lstScoreLog.Add("积分增加");
                    lstScoreLog.Add("会员" + S_CARD + "消费积分增加" + dScore.ToString() + "分");
                    lstScoreLog.Add(dScore.ToString());
                    lstScoreLog.Add(dOldMemberScore.ToString());
                    lstScoreLog.Add((dOldMemberScore + dScore).ToString());
                    if (!mysql.AddOneScoreLog(lstScoreLog))
                    {
                        mysql.RollbackTrans();
                        Log.Write("增加会员积分日志失败！");
                        S_MSG = "购买失败！请联系技术人员。";
                        B_RUN = false;
                        return;
                    }
                }

                //删除挂单数据
                if (DELAY_NUM != "0")
                {
                    // An order recalled from a parked order still has a parked record, which is
                    // deleted inside the same transaction so that it disappears only if the sale
                    // commits.
                    bool bDelResult = mysql.DeleteOneDelayedOrder(DELAY_NUM);
                    if (!bDelResult)
                    {
                        mysql.RollbackTrans();
                        Log.Write("删除挂单记录失败！");
                        S_MSG = "购买失败！请联系技术人员。";
                        B_RUN = false;
                        return;
                    }
                }
                // The commit happens only after all steps succeed. The session counters
                // iOrderTotalCount and dTotalAmount grow only after a commit.
                mysql.CommitTrans();
                iOrderTotalCount++;
                dTotalAmount += ACTUAL_MONEY;
                B_SUCCESS = true;
            }
            else
            {
                // AddOrderCredit has already shown its own notice, so this branch rolls back
                // without setting S_MSG.
                mysql.RollbackTrans();
            }

            B_RUN = false;
        }

        //挂账订单数据
        private bool AddOrderCredit(List<OrderItem> lstProducts, double dCardPrice,
            double dWxPrice, double dAlipayPrice, double dRmbPrice,
            int iOrderId, int iUploaded, double dScore, MysqlDatabase mysql)
        {
            // The order header is an ordered list of strings and the lines form a DataTable, and
            // both go to InsertOneOrder on the caller's connection, so they fall inside its
            // transaction.
            List<string> lstOrderIn = new List<string>();
            DataTable dtSubOrderIn = new DataTable();
            // Each of the three row-filling branches below sets every column added here by name.
            dtSubOrderIn.Columns.Add("provider_id");
            dtSubOrderIn.Columns.Add("warehouse_id");
            dtSubOrderIn.Columns.Add("sell_order_id");
            dtSubOrderIn.Columns.Add("product_id");
            dtSubOrderIn.Columns.Add("product_name");
            dtSubOrderIn.Columns.Add("product_bh");
            dtSubOrderIn.Columns.Add("barcode");
            dtSubOrderIn.Columns.Add("basic_unit");
            dtSubOrderIn.Columns.Add("convert_unit");
            dtSubOrderIn.Columns.Add("convert_number");
            dtSubOrderIn.Columns.Add("consumable");
            dtSubOrderIn.Columns.Add("sell_unit");
            dtSubOrderIn.Columns.Add("sell_price");
            dtSubOrderIn.Columns.Add("discount");
            dtSubOrderIn.Columns.Add("sell_num");
            dtSubOrderIn.Columns.Add("sell_amount");
            dtSubOrderIn.Columns.Add("sub_status");
            dtSubOrderIn.Columns.Add("sub_money_status");
            dtSubOrderIn.Columns.Add("weight");
            dtSubOrderIn.Columns.Add("spec_real");
            dtSubOrderIn.Columns.Add("product_price_id");

            string[] sLoginUserInfo = new string[2];
            // The two login-user strings become the third and fourth header entries. An unknown
            // EMP_NO stops the order before anything is inserted.
            bool bLoginUser = mysql.GetLoginUser(EMP_NO, out sLoginUserInfo);
            if (!bLoginUser)
            {
                MessageBoxEx msgBox1 = new MessageBoxEx("用户" + EMP_NO + "不存在！", "提示");
                msgBox1.Owner = this;
                msgBox1.ShowDialog();
                return false;
            }

            // Non-member orders store balance "0" and an empty port id. For members, both values
            // come from the member lookup, and an unknown card aborts.
            string sCardBalance = "0";
            string sCardPortId = "";
            if (S_CARD != "")
            {
                bool bGetMemberResult = mysql.GetOneMember(PROVIDER_ID.ToString(), S_CARD, out sCardBalance, out sCardPortId);
                if (!bGetMemberResult)
                {
                    MessageBoxEx msgBox1 = new MessageBoxEx("会员" + S_CARD + "不存在！", "提示");
                    msgBox1.Owner = this;
                    msgBox1.ShowDialog();
                    return false;
                }
            }

            // The header is positional: its entries must stay in exactly this order for
            // InsertOneOrder.
            lstOrderIn.Add(PROVIDER_ID.ToString());
            lstOrderIn.Add(WAREHOUSE_ID.ToString());
            lstOrderIn.Add(sLoginUserInfo[0]);
            lstOrderIn.Add(sLoginUserInfo[1]);
            lstOrderIn.Add(dAmount.ToString());
            lstOrderIn.Add(DISCOUNT.ToString());
            lstOrderIn.Add(ACTUAL_MONEY.ToString());
            lstOrderIn.Add(sCardBalance);
            lstOrderIn.Add(sCardPortId);
            // The order time is local time formatted as "yyyy-MM-dd HH:mm:ss".
            lstOrderIn.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            lstOrderIn.Add("1");
            lstOrderIn.Add(SMoneyType);
            lstOrderIn.Add("1");
            lstOrderIn.Add("0");
            // The number of goods stored is the number of grid rows, not the summed quantity.
            lstOrderIn.Add(dataGridView_goods.Rows.Count.ToString());
            lstOrderIn.Add("0.00");
            lstOrderIn.Add("");
            lstOrderIn.Add(sOrderSn);
            lstOrderIn.Add(iOrderId.ToString());
            lstOrderIn.Add(iUploaded.ToString());
            lstOrderIn.Add(CASHIER_LOG_ID.ToString());
            lstOrderIn.Add(S_CARD);
            lstOrderIn.Add(dCardPrice.ToString());
            lstOrderIn.Add(dRmbPrice.ToString());
            lstOrderIn.Add(dScore.ToString());
            lstOrderIn.Add(dWxPrice.ToString()); ;
            lstOrderIn.Add(dAlipayPrice.ToString());
            // The credit flag is followed by a newly allocated credit number, which
            // GetCreditedOrder later uses to find and settle this order.
            lstOrderIn.Add("1");//挂账
            lstOrderIn.Add(GetCreditNum());//挂账号
            lstOrderIn.AddRange(new string[] { "0", "0", PAY_CODE, "0", LOCAL_CASHIER_LOG_ID.ToString() });//银行卡金额、单位码金额、支付码、是否餐饮、本地班次
            // dScoreNum counts items: each loose-weight row counts as 1, and other rows add their
            // quantity. For example, a 2.5 kg loose row plus 3 bottles gives 4.
            dScoreNum = 0d;
            //插入子表数据
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                string sBarCode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                string sProductId = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                string sProductName = dataGridView_goods.Rows[i].Cells[3].Value.ToString();
                string sUnit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                // As in the OrderItem list, a non-empty altered price replaces the list price.
                string sSellPrice = dataGridView_goods.Rows[i].Cells[6].Value.ToString();
                //修改了价格
                if (dataGridView_goods.Rows[i].Cells[7].Value.ToString() != "")
                {
                    sSellPrice = dataGridView_goods.Rows[i].Cells[7].Value.ToString();
                }
                string sSellNum = dataGridView_goods.Rows[i].Cells[8].Value.ToString();
                string sWeight = dataGridView_goods.Rows[i].Cells[9].Value.ToString();
                string sDiscount = dataGridView_goods.Rows[i].Cells[10].Value.ToString();
                string sSellAmount = dataGridView_goods.Rows[i].Cells[11].Value.ToString();
                string sSpecReal = dataGridView_goods.Rows[i].Cells[4].Value.ToString();

                if (dataGridView_goods.Rows[i].Cells[14].Value.ToString() == "是")
                    dScoreNum++;
                else
                    dScoreNum += Convert.ToDouble(sSellNum);

                GetProductDetail pProductDetail = null;
                List<string> lstProductInfo = null;
                // Product id "0" skips the lookup, so the row falls into the no-code branch below.
                if (sProductId != "0")
                {
                    bool bGetProductDetail = false;
                    // Product details come from the back end when online and from the local
                    // product table when offline, and the branch below depends on which object was
                    // filled.
                    if (IS_NET_CONNECTED)
                    {
                        BackInterface back_operate = new BackInterface();
                        bGetProductDetail = back_operate.ProductGetOne(sProductId, out pProductDetail);
                    }
                    else
                    {
                        bGetProductDetail = mysql.GetOneProduct(sProductId, out lstProductInfo);
                    }

                    // A failed lookup always aborts. A lookup that returns nothing aborts unless
                    // the row is named 无码商品.
                    if (!bGetProductDetail || ((pProductDetail == null && lstProductInfo == null) && sProductName != "无码商品"))
                    {
                        MessageBoxEx msgBox1 = new MessageBoxEx("产品" + sProductName + "不存在！", "提示");
                        msgBox1.Owner = this;
                        msgBox1.ShowDialog();
                        return false;
                    }
                }

                // If neither lookup filled anything, the row is stored as a no-code item with zero
                // ids and the grid's own unit, price and amounts. Otherwise, product fields come
                // from the back-end object or from the local record.
                DataRow drSubOrderIn = dtSubOrderIn.NewRow();
                if (pProductDetail == null && lstProductInfo == null)
                {
                    drSubOrderIn["provider_id"] = PROVIDER_ID;
                    drSubOrderIn["warehouse_id"] = WAREHOUSE_ID;
                    drSubOrderIn["sell_order_id"] = 0;
                    drSubOrderIn["product_id"] = 0;
                    drSubOrderIn["product_name"] = "无码商品";
                    drSubOrderIn["product_bh"] = "";
                    drSubOrderIn["barcode"] = sBarCode;
                    drSubOrderIn["basic_unit"] = "";
                    drSubOrderIn["convert_unit"] = "";
                    drSubOrderIn["convert_number"] = 0;
                    drSubOrderIn["consumable"] = 0;
                    drSubOrderIn["sell_unit"] = sUnit;
                    drSubOrderIn["sell_price"] = sSellPrice;
                    drSubOrderIn["discount"] = sDiscount;
                    drSubOrderIn["sell_num"] = sSellNum;
                    drSubOrderIn["sell_amount"] = sSellAmount;
                    drSubOrderIn["sub_status"] = 1;
                    drSubOrderIn["sub_money_status"] = 1;
                    drSubOrderIn["weight"] = Double.Parse(sWeight);
                    drSubOrderIn["spec_real"] = sSpecReal;
                    drSubOrderIn["product_price_id"] = lstProducts[i].productPriceId;
                }
                else if (pProductDetail != null)
                {
                    drSubOrderIn["provider_id"] = pProductDetail.Data.Detail.ProviderId;
                    drSubOrderIn["warehouse_id"] = pProductDetail.Data.Detail.WarehouseId;
                    drSubOrderIn["sell_order_id"] = 0;
                    drSubOrderIn["product_id"] = pProductDetail.Data.Detail.ID;
                    drSubOrderIn["product_name"] = pProductDetail.Data.Detail.Product;
                    drSubOrderIn["product_bh"] = pProductDetail.Data.Detail.ProductBh;
                    drSubOrderIn["barcode"] = sBarCode;
                    drSubOrderIn["basic_unit"] = pProductDetail.Data.Detail.BasicUnit;
                    drSubOrderIn["convert_unit"] = "";
                    drSubOrderIn["convert_number"] = "0";
                    drSubOrderIn["consumable"] = "0";
                    drSubOrderIn["sell_unit"] = sUnit;
                    drSubOrderIn["sell_price"] = sSellPrice;
                    drSubOrderIn["discount"] = sDiscount;
                    drSubOrderIn["sell_num"] = sSellNum;
                    drSubOrderIn["sell_amount"] = sSellAmount;
                    drSubOrderIn["sub_status"] = 1;
                    drSubOrderIn["sub_money_status"] = 1;
                    drSubOrderIn["weight"] = Double.Parse(sWeight);
                    drSubOrderIn["spec_real"] = sSpecReal;
                    drSubOrderIn["product_price_id"] = lstProducts[i].productPriceId;
                }
                else if (lstProductInfo != null)
                {
                    // The local product record is read by position: 1 provider, 2 warehouse, 3
                    // name, 4 code, 13–15 units and conversion, 18 consumable flag, 20 product id.
                    drSubOrderIn["provider_id"] = lstProductInfo[1].ToString();
                    drSubOrderIn["warehouse_id"] = lstProductInfo[2].ToString();
                    drSubOrderIn["sell_order_id"] = 0;
                    drSubOrderIn["product_id"] = lstProductInfo[20].ToString();
                    drSubOrderIn["product_name"] = lstProductInfo[3].ToString();
                    drSubOrderIn["product_bh"] = lstProductInfo[4].ToString();
                    drSubOrderIn["barcode"] = sBarCode;
                    drSubOrderIn["basic_unit"] = lstProductInfo[13].ToString();
                    drSubOrderIn["convert_unit"] = lstProductInfo[14].ToString();
                    drSubOrderIn["convert_number"] = lstProductInfo[15].ToString();
                    drSubOrderIn["consumable"] = lstProductInfo[18].ToString();
                    drSubOrderIn["sell_unit"] = sUnit;
                    drSubOrderIn["sell_price"] = sSellPrice;
                    drSubOrderIn["discount"] = sDiscount;
                    drSubOrderIn["sell_num"] = sSellNum;
                    drSubOrderIn["sell_amount"] = sSellAmount;
                    drSubOrderIn["sub_status"] = 1;
                    drSubOrderIn["sub_money_status"] = 1;
                    drSubOrderIn["weight"] = Double.Parse(sWeight);
                    drSubOrderIn["spec_real"] = sSpecReal;
                    drSubOrderIn["product_price_id"] = lstProducts[i].productPriceId;
                }
                
                dtSubOrderIn.Rows.Add(drSubOrderIn);
            }

            // On success, the new local id is written to the form field sOrderId. A failure shows
            // a notice and returns false, and the caller then rolls back.
            bool bInsertOrder = mysql.InsertOneOrder(lstOrderIn, dtSubOrderIn, out sOrderId);
            if (bInsertOrder)
            {
                return true;
            }
            else
            {
                MessageBoxEx msgBox1 = new MessageBoxEx("生成订单失败！", "提示");
                msgBox1.Owner = this;
                msgBox1.ShowDialog();
                return false;
            }
        }

        //冲账
        private bool GetCreditedOrder(string sCreditNum)
        {
            // Settling is refused while goods are on screen, matching the recall guard.
            if (dataGridView_goods.RowCount > 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx("请先完成当前订单！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }

            if (sCreditNum == "")
            {
                MessageBoxEx msgBox = new MessageBoxEx("挂账号不能为空！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }

            // Settlement goes ahead only if the Money_reverse dialog returns OK.
            Form fReserve = new Money_reverse();
            fReserve.Owner = this;
            if (fReserve.ShowDialog() != DialogResult.OK)
                return false;

            MysqlDatabase mysql = new MysqlDatabase(this);
            // MONEY_TYPE is read after the dialog closes and recorded against the credit order.
            // False means no matching unsettled order was found, as the message says.
            bool bResult = mysql.UpdateCreditOrder(sCreditNum, MONEY_TYPE.ToString());
            if (!bResult)
            {
                MessageBoxEx msgBox1 = new MessageBoxEx("该单不存在或已冲！", "提示");
                msgBox1.Owner = this;
                msgBox1.ShowDialog();
                return false;
            }

            // Nothing is loaded into the grid, so the screen stays empty after settling.
            return true;
        }

        //收款
        private void PayOrder()
        {
            // An empty grid is reported, and nothing else happens.
            if (dataGridView_goods.Rows.Count <= 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx("无款可收！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return;
            }

            //先更新服务器连接状态
            BackInterface back_operate = new BackInterface();
            IS_NET_CONNECTED = back_operate.TestWebConnection();
            if (IS_NET_CONNECTED)
            {
                label_net.Visible = false;
            }
            else
            {
                label_net.Visible = true;
            }

            // These steps repeat CreditOrder's preparation so that BALANCE and MONEY describe the
            // current order.
            MONEY = dAmount;
            BALANCE = 0d;
            double.TryParse(S_BALANCE, out BALANCE);
            string sAmount = MONEY.ToString("#0.00");
            led.SendBytesData(sAmount, 0);

            // The split-payment amounts are cleared before the dialog, because PayThread uses them
            // as its starting values. Stale values would otherwise be charged again.
            dCardPricePortfolio = 0d;//重置会员卡金额
            dWxPricePortfolio = 0d;
            dAlipayPricePortfolio = 0d;
            dRmbPricePortfolio = 0d;
            dUnitPricePortfolio = 0d;
            S_KEYCHARS = "";

            // When HAS_COMBINED is set, SendStopHook(true) runs before the dialog and
            // SendStopHook(false) runs after it, on both the OK and cancel paths.
            if (HAS_COMBINED)
            {
                SendStopHook(true);//先输入一次
            }
            
            // The dialog is kept in the field formMoneyType, and bIsMoney stays true only while it
            // is open.
            formMoneyType = new Money_type();
            formMoneyType.Owner = this;
            bIsMoney = true;
            if (formMoneyType.ShowDialog() == DialogResult.OK)
            {
                // An order follows only when the dialog closed with OK and left text in
                // S_KEYCHARS. That text is logged, copied to SKey with SMoney cleared, and handed
                // to Add_food or Add_goods depending on IS_RESTAURANT.
                if (S_KEYCHARS != "")//收到货物才会去生成订单
                {
                    Log.Write("扫码", S_KEYCHARS);
                    SKey = S_KEYCHARS;
                    SMoney = "";
                    if (IS_RESTAURANT)
                    {
                        Add_food();
                    }
                    else
                    {
                        Add_goods();
                    }
                }
            }
            else
            {
                //取消收款或失败
            }

            // This cleanup runs after both OK and cancel.
            bIsMoney = false;
            sKeyChars = "";
            if (HAS_COMBINED)
            {
                SendStopHook(false);
            }
            
        }

        /// <summary>
        /// Apart from clearing S_MSG, this mirrors CreditOrder with the Bank_pay and
        /// Money_progress_bank dialogs and the PayThreadBank worker. It does not call AfterPay
        /// itself.
        /// </summary>
        private void PayOrderBank()//银联卡支付，不生成订单，只返回一个支付结果
        {
            if (dataGridView_goods.Rows.Count <= 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx("无款可收！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return;
            }

            //先更新服务器连接状态
            BackInterface back_operate = new BackInterface();
            IS_NET_CONNECTED = back_operate.TestWebConnection();
            if (IS_NET_CONNECTED)
            {
                label_net.Visible = false;
            }
            else
            {
                label_net.Visible = true;
            }

            MONEY = dAmount;
            BALANCE = 0d;
            double.TryParse(S_BALANCE, out BALANCE);
            string sAmount = MONEY.ToString("#0.00");
            led.SendBytesData(sAmount, 0);

            Form formMoneyPayBank = new Bank_pay();
            formMoneyPayBank.Owner = this;
            if (formMoneyPayBank.ShowDialog() == DialogResult.OK)
            {
                // S_MSG is cleared here as well, so the bank progress dialog never shows a
                // previous message.
                B_RUN = true;
                B_SUCCESS = false;
                S_MSG = "";
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(PayThreadBank));
                thread.Start();
                Form formMoneyProgress = new Money_progress_bank();
                formMoneyProgress.Owner = this;
                formMoneyProgress.ShowDialog();
                thread.Abort();
            }
            else
            {
                //取消收款或失败
                sKeyChars = "";
            }
        }

        //收款后操作
        public void AfterPay()
        {
            //打印小票
            if (AUTO_PRINT && dataGridView_goods.RowCount > 0)
            {
                // A receipt is printed only when auto-print is on and goods remain. With
                // auto-print off, the cash box is opened instead, and with auto-print on and an
                // empty grid, neither happens.
                PrintBill();
            }
            else if (!AUTO_PRINT)
            {
                OpenCashBox();
            }

            sKeyChars = "";
            // After the grid is cleared, B_SUCCESS is lowered so that the next payment starts from
            // a false result.
            ClearData();
            SetCashierDaily(false);
            B_SUCCESS = false;
        }

        //收款线程
        public void PayThread()
        {
            // As in PayThreadCredit, a single transaction spans the order insert and the
            // parked-order deletion, and each failure path rolls it back.
            BackInterface back_operate = new BackInterface();
            MysqlDatabase mysql = new MysqlDatabase(this);
            mysql.BeginTrans();

            //总订单信息产品
            List<OrderItem> lstProducts = new List<OrderItem>();
            // The OrderItem list is built exactly as for credit orders: altered price first,
            // discount divided by 100, and the loose-weight flag as 1 or 0.
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                OrderItem pOrderItem = new OrderItem();
                if (dataGridView_goods.Rows[i].Cells[1].Value == null)
                    pOrderItem.barCode = "";
                else
                    pOrderItem.barCode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                pOrderItem.productPriceId = int.Parse(dataGridView_goods.Rows[i].Cells[16].Value.ToString());
                pOrderItem.number = double.Parse(dataGridView_goods.Rows[i].Cells[8].Value.ToString());
                if (dataGridView_goods.Rows[i].Cells[7].Value.ToString() == "")
                    pOrderItem.shopPrice = double.Parse(dataGridView_goods.Rows[i].Cells[6].Value.ToString());
                else
                    pOrderItem.shopPrice = double.Parse(dataGridView_goods.Rows[i].Cells[7].Value.ToString());
                pOrderItem.discount = double.Parse(dataGridView_goods.Rows[i].Cells[10].Value.ToString()) / 100.0;
                pOrderItem.payPrice = pOrderItem.shopPrice * pOrderItem.discount;
                pOrderItem.totalPayPrice = double.Parse(dataGridView_goods.Rows[i].Cells[11].Value.ToString());
                int iIsBulk = 0;
                if (dataGridView_goods.Rows[i].Cells[14].Value.ToString() == "是")
                    iIsBulk = 1;
                pOrderItem.isBulk = iIsBulk;
                pOrderItem.weight = double.Parse(dataGridView_goods.Rows[i].Cells[9].Value.ToString());
                if (dataGridView_goods.Rows[i].Cells[5].Value == null)
                    pOrderItem.unit = "";
                else
                    pOrderItem.unit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                lstProducts.Add(pOrderItem);
            }

            // The split amounts start from the combined-payment values. A single payment type then
            // overwrites one of them with ACTUAL_MONEY. For example, MONEY_TYPE 2 and ACTUAL_MONEY
            // 30 set dWxPrice to 30. Type 5 and unlisted types keep the combined values, and
            // unlisted types leave iMoneyType at 0.
            double dCardPrice = dCardPricePortfolio;
            double dWxPrice = dWxPricePortfolio;
            double dAlipayPrice = dAlipayPricePortfolio;
            double dRmbPrice = dRmbPricePortfolio;
            double dUnitPrice = dUnitPricePortfolio;
            int iMoneyType = 0;
            if (MONEY_TYPE == 3)
            {
                iMoneyType = 3;
                dRmbPrice = ACTUAL_MONEY;
            }
            else if (MONEY_TYPE == 2)
            {
                iMoneyType = 2;
                dWxPrice = ACTUAL_MONEY;
            }
            else if (MONEY_TYPE == 1)
            {
                iMoneyType = 1;
                dAlipayPrice = ACTUAL_MONEY;
            }
            else if (MONEY_TYPE == 8)
            {
                iMoneyType = 8;
                dUnitPrice = ACTUAL_MONEY;
            }
            else if (MONEY_TYPE == 4)
            {
                iMoneyType = 4;
                dCardPrice = ACTUAL_MONEY;
            }
            else if (MONEY_TYPE == 5)
            {
                iMoneyType = 5;
            }
            else
            {

            }

            //计算积分
            double dScore = 0;
            // A score is computed only for member orders, with the restaurant formula when
            // IS_RESTAURANT is set. Non-members keep a score of 0.
            if (S_CARD != "")
            {
                if (IS_RESTAURANT)
                {
                    dScore = CalculateScoreFood(dCardPrice);
                }
                else
                {
                    dScore = CalculateScore(dCardPrice);
                }
            }

            int iOrderId = 0;
            int iUploaded = 0;
 
            //将订单上传到后台
            if (IS_NET_CONNECTED)
            {
                string sCompanyNo = "";
                // A pay company is fetched only when a WeChat or Alipay share is positive. Alipay
                // wins when both are positive: the type starts at 2 and becomes 1.
                if (dWxPrice > 0 || dAlipayPrice > 0)
                {
                    int iPayEType = 2;
                    if (dAlipayPrice > 0)
                        iPayEType = 1;
                    SimpleReturn srGetPayMethod = back_operate.GetPayMethod(iPayEType, out sCompanyNo);
                    if (srGetPayMethod.Code != 0)
                    {
                        mysql.RollbackTrans();
                        Log.Write("获取支付公司失败！");
                        S_MSG = "购买失败！";
                        B_RUN = false;
                        return;
                    }
                }
                //服务器端
                SimpleReturn srOrderAdd;
                // Restaurant orders are uploaded through OrderAddFood and shop orders through
                // OrderAdd, with the same arguments.
                if (IS_RESTAURANT)
                {
                    srOrderAdd = back_operate.OrderAddFood(lstProducts, iMoneyType,
                    PAY_CODE, ACTUAL_MONEY, MONEY, DISCOUNT / 100, S_CARD, dCardPrice, dWxPrice, dAlipayPrice, dRmbPrice,
                    0, dUnitPrice, sCompanyNo, dScore, out iOrderId, out sOrderSn);
                }
                else
                {
                    srOrderAdd = back_operate.OrderAdd(lstProducts, iMoneyType,
                PAY_CODE, ACTUAL_MONEY, MONEY, DISCOUNT / 100, S_CARD, dCardPrice, dWxPrice, dAlipayPrice, dRmbPrice,
                        0, dUnitPrice, sCompanyNo, dScore, out iOrderId, out sOrderSn);
                }

                // Only return code 0 marks the order as uploaded. Any other code rolls back and
                // ends the worker.
                if (srOrderAdd.Code == 0)
                {
                    iUploaded = 1;
                }
                else//一个不成功则全部回滚
                {
                    mysql.RollbackTrans();
                    S_MSG = "订单上传失败！" + srOrderAdd.Message;
                    B_RUN = false;
                    return;
                }
            }

            //检查会员卡余额
            double dNetBalance = 0d;
            // A card share above BALANCE stops the sale only offline. Online, the server has
            // already accepted the order, so the shortfall is only logged. For example, balance 50
            // and card share 60 give -10.
            if (dCardPrice > 0)
            {
                if ((BALANCE - dCardPrice) < 0)
                {
                    if (IS_NET_CONNECTED)
                    {
                        Log.Write("会员卡余额不足！");
                    }
                    else
                    {
                        mysql.RollbackTrans();
                        S_MSG = "会员卡余额不足！";
                        B_RUN = false;
                        return;
                    }
                }
            }
            else if (iMoneyType == 8)
            {
                // Unit-code payments check the locally stored unit balance. As with the card, a
                // failed lookup or a shortfall aborts only when offline.
                if (!mysql.GetMemberUnitBalance(S_PROVIDERIDS, PAY_CODE, out dNetBalance))
                {
                    if (IS_NET_CONNECTED)
                    {
                        Log.Write("获取会员卡单位余额失败！");
                    }
                    else
                    {
                        mysql.RollbackTrans();
                        S_MSG = "获取会员卡单位余额失败！";
                        B_RUN = false;
                        return;
                    }
                }

                if ((dNetBalance - dUnitPrice) < 0)
                {
                    if (IS_NET_CONNECTED)
                    {
                        Log.Write("单位码支付余额不足！");
                    }
                    else
                    {
                        mysql.RollbackTrans();
                        S_MSG = "单位码支付余额不足！";
                        B_RUN = false;
                        return;
                    }
                }
            }
            
            //订单写入数据库
            DataTable dtSubOrderIn;
            // AddOrderFood or AddOrder writes the order with the connection, so it stays in the
            // transaction, and returns the detail table used after the commit.
            bool bAddOrder = false;
            if (IS_RESTAURANT)
            {
                bAddOrder = AddOrderFood(lstProducts, PAY_CODE,
                dCardPrice, dWxPrice, dAlipayPrice, dRmbPrice, 0, dUnitPrice, iOrderId, iUploaded, dScore, mysql, out dtSubOrderIn);
            }
            else
            {
                bAddOrder = this.AddOrder(lstProducts, PAY_CODE,
                dCardPrice, dWxPrice, dAlipayPrice, dRmbPrice, 0, dUnitPrice, iOrderId, iUploaded, dScore, mysql, out dtSubOrderIn);
            }

            if (bAddOrder)
            {
                //更新挂单和取出的订单
                if (DELAY_NUM != "0")
                {
                    // A parked order that has now been paid is removed before the commit, so a
                    // failed deletion cancels the whole sale.
                    bool bDelResult = mysql.DeleteOneDelayedOrder(DELAY_NUM);
                    if (!bDelResult)
                    {
                        mysql.RollbackTrans();
                        Log.Write("删除挂单记录失败！");
                        S_MSG = "购买失败！请联系技术人员。";
                        B_RUN = false;
                        return;
                    }
                }

                // After the commit, this order's card, amounts, balances, detail table and pay
                // code are copied into the ...In fields before ProcessOtherThread starts. That
                // thread reads these fields, not the worker's locals; this.dtSubOrderIn names the
                // field because a local has the same name.
                mysql.CommitTrans();
                sCardIn = S_CARD;
                dCardPriceIn = dCardPrice;
                dScoreIn = dScore;
                dBalanceIn = BALANCE;
                dUnitBalanceIn = dNetBalance;
                this.dtSubOrderIn = dtSubOrderIn;
                sPayCodeIn = PAY_CODE;
                dUnitPriceIn = dUnitPrice;
                //处理其他事项线程
                System.Threading.Thread one = new System.Threading.Thread(new System.Threading.ThreadStart(ProcessOtherThread));
                one.Start();
                // The session counters grow only for committed orders, adding the actual amount
                // paid.
                iOrderTotalCount++;
                dTotalAmount += ACTUAL_MONEY;
                B_SUCCESS = true;
            }

            // Cleared on every path that reaches the end, including a failed AddOrder, which
            // has already rolled back and set S_MSG.
            B_RUN = false;
        }
    }
}

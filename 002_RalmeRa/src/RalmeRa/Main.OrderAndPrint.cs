/*
 * Turns the goods grid on the main cashier form into stored orders, receipts and held orders, and
 * fills that grid from self-pickup orders fetched by QR code. All methods share one grid column
 * layout: 1 barcode, 2 product id, 3 name, 4 spec, 5 unit, 6 retail price, 7 special price, 8
 * quantity, 9 weight, 10 discount percent, 11 line amount, 12 paid text, 14 bulk flag, 15 to 18
 * price extras. They also share form fields such as dNum, dAmount, sOrderSn, sOrderId, S_CARD and
 * iTakeOrderIds. AddOrderFood works inside a transaction on the connection it is given and sets
 * sOrderId. PrintBill later uses sOrderId to mark the order printed, so the sale must be inserted
 * before the receipt is printed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Data;
using Newtonsoft.Json;

namespace RalmeRa
{
    public partial class Main : Form
    {
        //单品下单
        public bool AddOrderFood(List<OrderItem> lstProducts, string sPayCode, double dCardPrice, double dWxPrice, double dAlipayPrice, double dRmbPrice, double dBankPrice, double dUnitPrice, int iOrderId, int iUploaded, double dScore, Mysql.MysqlDatabase mysql, out DataTable dtSubOrder)
        {
            // The out table is null on every failure exit, so callers can rely on it only when the
            // method returns true.
            dtSubOrder = null;
            //拼接订单字符串
            List<string> lstOrder = new List<string>();
            // Columns are added without a type, so DataTable makes them string columns, and
            // numbers assigned below, such as the parsed weight, are stored in their string form.
            DataTable dtDetail = new DataTable();
            dtDetail.Columns.Add("provider_id");
            dtDetail.Columns.Add("warehouse_id");
            dtDetail.Columns.Add("sell_order_id");
            dtDetail.Columns.Add("product_id");
            dtDetail.Columns.Add("product_name");
            dtDetail.Columns.Add("product_bh");
            dtDetail.Columns.Add("barcode");
            dtDetail.Columns.Add("basic_unit");
            dtDetail.Columns.Add("convert_unit");
            dtDetail.Columns.Add("convert_number");
            dtDetail.Columns.Add("consumable");
            dtDetail.Columns.Add("sell_unit");
            dtDetail.Columns.Add("sell_price");
            dtDetail.Columns.Add("discount");
            dtDetail.Columns.Add("sell_num");
            dtDetail.Columns.Add("sell_amount");
            dtDetail.Columns.Add("sub_status");
            dtDetail.Columns.Add("sub_money_status");

            dtDetail.Columns.Add("weight");
            dtDetail.Columns.Add("spec_real");
            dtDetail.Columns.Add("product_price_id");//产品价格id，老版收银台没有

            //查询员工
            string[] sLoginUser = new string[2];
            // On success the out array holds the clerk ID at index 0 and the store ID at index 1,
            // which are used as order fields below.
            bool bLoginUser = mysql.GetLoginUser(EMP_NO, out sLoginUser);
            if (!bLoginUser)
            {
                // Each failure exit in this method rolls back the transaction on the passed-in
                // connection, logs the error and leaves a message in S_MSG before returning false.
                mysql.RollbackTrans();
                Log.Write("下单", "用户" + EMP_NO + "不存在！");
                S_MSG = "用户" + EMP_NO + "不存在！";
                return false;

            }

            // A sale with no card number keeps member ID "0" and an empty level, and no member
            // lookup is done.
            string sMember = "0";
            string s_cardLevel = "";
            if (S_CARD != "")
            {
                //查询会员等级
                bool bMember = mysql.GetOneMember(PROVIDER_ID.ToString(), S_CARD, out sMember, out s_cardLevel);
                if (!bMember)
                {
                    mysql.RollbackTrans();
                    Log.Write("下单", "会员" + S_CARD + "不存在！");
                    S_MSG = "会员" + S_CARD + "不存在！";
                    return false;
                }
            }

            // The header values are positional and have no keys, so adding, removing or reordering
            // any Add below changes which field each value lands in for InsertOneOrder.
            lstOrder.Add(PROVIDER_ID.ToString());
            lstOrder.Add(WAREHOUSE_ID.ToString());
            lstOrder.Add(sLoginUser[0]);//店员ID
            lstOrder.Add(sLoginUser[1]);//门店ID
            lstOrder.Add(dAmount.ToString());
            lstOrder.Add(DISCOUNT.ToString());
            lstOrder.Add(ACTUAL_MONEY.ToString());
            lstOrder.Add(sMember);//会员ID
            lstOrder.Add(s_cardLevel);//会员等级
            lstOrder.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            lstOrder.Add("1");
            lstOrder.Add(SMoneyType);
            lstOrder.Add("1");
            lstOrder.Add("0");

            // This is the number of grid lines, not the total quantity; for example, three lines
            // holding 5, 1 and 2 units give "3".
            lstOrder.Add(dataGridView_goods.Rows.Count.ToString());
            lstOrder.Add("0.00");
            lstOrder.Add("");
            lstOrder.Add(sOrderSn);

            lstOrder.Add(iOrderId.ToString());
            lstOrder.Add(iUploaded.ToString());
            lstOrder.Add(CASHIER_LOG_ID.ToString());
            lstOrder.Add(S_CARD);//会员卡号
            lstOrder.Add(dCardPrice.ToString());//会员卡支付金额
            lstOrder.Add(dRmbPrice.ToString());//现金支付金额
            lstOrder.Add(dScore.ToString());//积分
            lstOrder.Add(dWxPrice.ToString());//微信支付金额
            lstOrder.Add(dAlipayPrice.ToString());//支付宝支付金额
            lstOrder.Add("0");//代金卷支付金额
            lstOrder.Add("0");// 团购金额
            lstOrder.Add(dBankPrice.ToString());//银行卡支付金额
            lstOrder.Add(dUnitPrice.ToString());//单位码支付金额
            lstOrder.Add(sPayCode);//聚合支付码
            lstOrder.Add("1");//来源 1-PC收银台 2-手机收银台
            lstOrder.Add(LOCAL_CASHIER_LOG_ID.ToString());

            // The score counter is reset here, then built up once per grid row in the loop below.
            dScoreNum = 0;
            //拼接订单商品字符串
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {

                // Every cell read here is converted with Value.ToString(), so every used cell in
                // every row must be non-null or the loop throws before anything is inserted.
                string sBarcode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                string sId = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                string sFoodName = dataGridView_goods.Rows[i].Cells[3].Value.ToString();
                //过滤特殊符号
                int intCurrent = sFoodName.IndexOf("'");
                if (intCurrent > -1)
                {
                    sFoodName = sFoodName.Remove(intCurrent, 1);
                }
                intCurrent = sFoodName.IndexOf("/");
                if (intCurrent > -1)
                {
                    sFoodName = sFoodName.Remove(intCurrent, 1);
                }
                intCurrent = sFoodName.IndexOf("\\");
                if (intCurrent > -1)
                {
                    sFoodName = sFoodName.Remove(intCurrent, 1);
                }
                string sUnit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                string sPrice = dataGridView_goods.Rows[i].Cells[6].Value.ToString();
                // A non-empty special price in column 7 overrides the retail price from column 6
                // for this line.
                if (dataGridView_goods.Rows[i].Cells[7].Value.ToString() != "")
                {
                    sPrice = dataGridView_goods.Rows[i].Cells[7].Value.ToString();
                }
                string sNum = dataGridView_goods.Rows[i].Cells[8].Value.ToString();
                string sWeight = dataGridView_goods.Rows[i].Cells[9].Value.ToString();
                string sDiscount = dataGridView_goods.Rows[i].Cells[10].Value.ToString();
                string sActualMoney = dataGridView_goods.Rows[i].Cells[11].Value.ToString();
                string sFoodProperty = dataGridView_goods.Rows[i].Cells[4].Value.ToString();
                intCurrent = sFoodProperty.IndexOf("'");
                if (intCurrent > -1)
                {
                    sFoodProperty = sFoodProperty.Replace("'", "");
                }
                intCurrent = sFoodProperty.IndexOf("/");
                if (intCurrent > -1)
                {
                    sFoodProperty = sFoodProperty.Replace("/", "");
                }
                intCurrent = sFoodProperty.IndexOf("\\");
                if (intCurrent > -1)
                {
                    sFoodProperty = sFoodProperty.Replace("\\", "");
                }
               
                // A weighed line adds 1 to the score count whatever its weight, and other lines
                // add their quantity. For example, 2 bags plus one weighed line of 1.35 kg add 3.
                if (dataGridView_goods.Rows[i].Cells[14].Value.ToString() == "是")
                {
                    dScoreNum += 1;
                }
                else
                {
                    dScoreNum += Convert.ToDouble(sNum);//积分按照商品品项数来增加，称重商品算一种品项，其他商品按数量计
                }

                // Only one of these two is filled: the server result when the network is up, or
                // the positional local row when it is not.
                GetFoodDetail getFood = null;
                List<string> lstFood = null;
                //如果不是自编码商品，查询是否存在
                if (sId != "0")
                {
                    bool bFood = false;
                    if (IS_NET_CONNECTED)
                    {
                        BackInterface bi = new BackInterface();
                        bFood = bi.FoodGetOne(sId, out getFood);
                    }
                    else
                    {
                        bFood = mysql.GetOneFood(sId, out lstFood);
                    }
                    // The sale fails if the lookup reports failure, or if it returns nothing for
                    // an item not named 无码商品. An item with that name and an empty result is let
                    // through.
                    if (!bFood || ((getFood == null && lstFood == null) && sFoodName != "无码商品"))
                    {
                        mysql.RollbackTrans();
                        Log.Write("下单", "产品" + sFoodName + "不存在！");
                        S_MSG = "产品" + sFoodName + "不存在！";
                        return false;
                    }
                }

                DataRow row = dtDetail.NewRow();
                // The fallback row forces product id 0 and the fixed name, but it still keeps the
                // scanned barcode, price, quantity and amount from the grid.
                if (getFood == null && lstFood == null)
                {
                    row["provider_id"] = PROVIDER_ID;
                    row["warehouse_id"] = WAREHOUSE_ID;
                    row["sell_order_id"] = 0;
                    row["product_id"] = 0;
                    row["product_name"] = "无码商品";
                    row["product_bh"] = "";
                    row["barcode"] = sBarcode;
                    row["basic_unit"] = "";
                    row["convert_unit"] = "";
                    row["convert_number"] = 0;
                    row["consumable"] = 0;
                    row["sell_unit"] = sUnit;
                    row["sell_price"] = sPrice;
                    row["discount"] = sDiscount;
                    row["sell_num"] = sNum;
                    row["sell_amount"] = sActualMoney;
                    row["sub_status"] = 1;
                    row["sub_money_status"] = 1;
                    row["weight"] = double.Parse(sWeight);
                    row["spec_real"] = sFoodProperty;
                    // lstProducts is read by grid row index, so it must have at least one entry
                    // per grid row and be in the same order.
                    row["product_price_id"] = lstProducts[i].productPriceId;//产品价格id，老版收银台没有
                }
                else if (getFood != null)
                {
                    // Provider and warehouse come from the server record here, not from the form's
                    // PROVIDER_ID and WAREHOUSE_ID, and the unit conversion fields are left blank
                    // or zero.
                    row["provider_id"] = getFood.Data.Detail.ProviderId;
                    row["warehouse_id"] = getFood.Data.Detail.WarehouseId;
                    row["sell_order_id"] = 0;
                    row["product_id"] = getFood.Data.Detail.ID;
                    row["product_name"] = getFood.Data.Detail.FoodName;
                    row["product_bh"] = getFood.Data.Detail.FoodBh;
                    row["barcode"] = sBarcode;
                    row["basic_unit"] = getFood.Data.Detail.BasicUnit;
                    row["convert_unit"] = "";
                    row["convert_number"] = "0";
                    row["consumable"] = "0";
                    row["sell_unit"] = sUnit;
                    row["sell_price"] = sPrice;
                    row["discount"] = sDiscount;
                    row["sell_num"] = sNum;
                    row["sell_amount"] = sActualMoney;
                    row["sub_status"] = 1;
                    row["sub_money_status"] = 1;
                    row["weight"] = double.Parse(sWeight);
                    row["spec_real"] = sFoodProperty;
                    row["product_price_id"] = lstProducts[i].productPriceId;//产品价格id，老版收银台没有
                }
                else if (lstFood != null)
                {
                    // The local lookup returns a positional list. Indexes 1, 2, 20, 3, 4, 13, 14,
                    // 15 and 18 hold provider, warehouse, product id, name, code, basic unit,
                    // convert unit, convert number and consumable.
                    row["provider_id"] = lstFood[1].ToString();
                    row["warehouse_id"] = lstFood[2].ToString();
                    row["sell_order_id"] = 0;
                    row["product_id"] = lstFood[20].ToString();
                    row["product_name"] = lstFood[3].ToString();
                    row["product_bh"] = lstFood[4].ToString();
                    row["barcode"] = sBarcode;
                    row["basic_unit"] = lstFood[13].ToString();
                    row["convert_unit"] = lstFood[14].ToString();
                    row["convert_number"] = lstFood[15].ToString();
                    row["consumable"] = lstFood[18].ToString();
                    row["sell_unit"] = sUnit;
                    row["sell_price"] = sPrice;
                    row["discount"] = sDiscount;
                    row["sell_num"] = sNum;
                    row["sell_amount"] = sActualMoney;
                    row["sub_status"] = 1;
                    row["sub_money_status"] = 1;
                    row["weight"] = double.Parse(sWeight);
                    row["spec_real"] = sFoodProperty;
                    row["product_price_id"] = lstProducts[i].productPriceId;//产品价格id，老版收银台没有
                }
                dtDetail.Rows.Add(row);
            }
            //生成订单
            bool bCreateOrder = mysql.InsertOneOrder(lstOrder, dtDetail, out sOrderId);
            if (bCreateOrder)//生成订单成功
            {
                // No commit happens in this method; on success the transaction is left open and
                // the detail table is handed back to the caller.
                dtSubOrder = dtDetail;
                return true;
            }
            else
            {//生成订单失败
                mysql.RollbackTrans();
                Log.Write("下单", "生成订单失败！" + sOrderId);
                S_MSG = "生成订单失败！" + sOrderId;
                return false;
            }
        }

        //得到商品列表
        private bool Get_goods()
        {
            // SKey holds the scanned QR content that identifies the self-pickup orders.
            string sId = SKey;
            Log.Write("搜索二维码", sId);
            BackInterface bi = new BackInterface();
            GetOrder go = new GetOrder();
            string sRet = "";
            // One QR code can return several orders; sRet carries the server's error text, which
            // is shown in the dialog when the call fails.
            bool bNoteFoods = bi.GetOrderByQRCode(sId, out go, out sRet);
            if (!bNoteFoods)
            {
                MessageBoxEx msgBox = new MessageBoxEx("取单错误：" + sRet + "！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }
            // This flag marks the loaded grid as a self-pickup sale for the rest of the form.
            bIsTakeYourOwn = true;//本次订单属于自取

            int iCount = 0;
            // dAmount and dNum add up over all returned orders.
            dNum = 0;
            dAmount = 0;
            //自取订单是只读状态，不用校验用户是否修改价格
            for (int j = 0; j < go.Data.List.Count; j++)
            {
                //保存订单id
                iTakeOrderIds.Add(go.Data.List[j].OrderId);
                // The amount is the sum of each order's own total pay price, not a sum of the line
                // amounts written to column 11.
                dAmount += go.Data.List[j].TotalPayPrice;
                OrderGetData orderGetData = go.Data.List[j];
                // iCount runs across all returned orders, so lines from later orders continue
                // after earlier ones. Writing through Rows[iCount] right after Rows.Add assumes
                // the grid was empty when this started.
                for (int j2 = 0; j2 < orderGetData.CashierOrderDetailVoList.Count; j2++)
                {
                    dataGridView_goods.Rows.Add();
                    dataGridView_goods.Rows[iCount].Cells[0].Value = (iCount + 1).ToString();
                    dataGridView_goods.Rows[iCount].Cells[1].Value = orderGetData.CashierOrderDetailVoList[j2].Barcode;
                    dataGridView_goods.Rows[iCount].Cells[2].Value = orderGetData.CashierOrderDetailVoList[j2].ProductId;
                    dataGridView_goods.Rows[iCount].Cells[3].Value = orderGetData.CashierOrderDetailVoList[j2].ProductName;
                    dataGridView_goods.Rows[iCount].Cells[4].Value = orderGetData.CashierOrderDetailVoList[j2].SpecReal;
                    dataGridView_goods.Rows[iCount].Cells[5].Value = orderGetData.CashierOrderDetailVoList[j2].Unit;
                    dataGridView_goods.Rows[iCount].Cells[6].Value = orderGetData.CashierOrderDetailVoList[j2].ShopPrice;//零售价
                    dataGridView_goods.Rows[iCount].Cells[7].Value = orderGetData.CashierOrderDetailVoList[j2].PayPrice;//缎带价
                    dataGridView_goods.Rows[iCount].Cells[8].Value = orderGetData.CashierOrderDetailVoList[j2].Number;
                    dataGridView_goods.Rows[iCount].Cells[9].Value = orderGetData.CashierOrderDetailVoList[j2].Weight;
                    // The server discount is a fraction, and the grid stores a percent. For
                    // example, 0.9 becomes 90, which Calculate later divides by 100 again.
                    dataGridView_goods.Rows[iCount].Cells[10].Value = orderGetData.CashierOrderDetailVoList[j2].Discount * 100;
                    dataGridView_goods.Rows[iCount].Cells[11].Value = orderGetData.CashierOrderDetailVoList[j2].TotalPayPrice;
                    // Lines are marked paid, which DelayOrder stores as status "1" if this grid is
                    // ever held.
                    dataGridView_goods.Rows[iCount].Cells[12].Value = "已付";
                    dataGridView_goods.Rows[iCount].Cells[13].Value = orderGetData.CashierOrderDetailVoList[j2].ProductId;
                    // The bulk value is stored as returned, while Calculate and AddOrderFood treat
                    // a line as weighed only when this cell reads "是".
                    dataGridView_goods.Rows[iCount].Cells[14].Value = orderGetData.CashierOrderDetailVoList[j2].IsBulk;
                    dataGridView_goods.Rows[iCount].Cells[15].Value = "";
                    dataGridView_goods.Rows[iCount].Cells[16].Value = orderGetData.CashierOrderDetailVoList[j2].ProductPriceId;//产品价格id
                    dataGridView_goods.Rows[iCount].Cells[17].Value = orderGetData.CashierOrderDetailVoList[j2].PayPrice;//缎带价
                    dataGridView_goods.Rows[iCount].Cells[18].Value = orderGetData.CashierOrderDetailVoList[j2].ShopPrice;//零售价
                    dNum += orderGetData.CashierOrderDetailVoList[j2].Number;
                    iCount += 1;
                }
                // The labels, the current cell and the info boxes are refreshed after each order,
                // so after the loop they show totals for all orders and details of grid row 0.
                label_goods_no.Text = "【自取订单】共" + dNum.ToString() + "件";
                label_money.Text = "￥" + dAmount.ToString("#0.00");
                dataGridView_goods.CurrentCell = dataGridView_goods.Rows[0].Cells[3];
                richTextBox_info.ResetText();
                richTextBox_info.AppendText(dataGridView_goods.Rows[0].Cells[1].Value.ToString());
                richTextBox_info.AppendText("\n");
                richTextBox_info.AppendText(dataGridView_goods.Rows[0].Cells[3].Value.ToString());

                richTextBox_amount.Text = dataGridView_goods.Rows[0].Cells[11].Value.ToString();
            }
            // The scan key and the typed money are cleared so the next keystrokes start a new
            // entry.
            SKey = "";
            SMoney = "";
            return true;
        }

        //修改订单状态为已完成
        private bool Close_order()
        {
            // Every order id gathered by Get_goods is closed in one call.
            BackInterface bi = new BackInterface();
            bool bRet = bi.CloseOrder(iTakeOrderIds);
            // The form is cleared only on success; on failure nothing is shown and the gathered
            // ids are kept, so the close can be tried again.
            if (bRet)
            {
                MessageBoxEx mb = new MessageBoxEx("订单自取成功！", "提示");
                mb.Owner = this;
                mb.ShowDialog();
                sKeyChars = "";
                ClearData();
                return true;
            }
            return false;
        }
        //计算总价
        private void Calculate(int iRowIndex, bool bFlag = true)
        {
            // A line is weighed if its bulk flag reads "是" or its weight is above zero. For a
            // weighed line the weight is used as the quantity instead of column 8.
            bool bWeight = false;
            if (dataGridView_goods.Rows[iRowIndex].Cells[14].Value.ToString() == "是")
            {//称重商品
                bWeight = true;
            }
            double iWeight = Convert.ToDouble(dataGridView_goods.Rows[iRowIndex].Cells[9].Value);
            if (iWeight > 0)
            {//称重商品
                bWeight = true;
            }
            double iSellNum = 0;
            if (bWeight)
            {
                iSellNum = iWeight;
            }
            else
            {
                iSellNum = Convert.ToDouble(dataGridView_goods.Rows[iRowIndex].Cells[8].Value);
            }

            // For example, price 12.50, weight 0.8 and discount 90 give 12.5 × 0.8 × 0.9 = 9,
            // shown as "9.00" in column 11.
            double dPrice = 0;
            if (dataGridView_goods.Rows[iRowIndex].Cells[7].Value.ToString() == "")
            {//如果没指定售价，默认零售价
                dPrice = Convert.ToDouble(dataGridView_goods.Rows[iRowIndex].Cells[6].Value);
            }
            else
            {//如果指定售价则使用售价，（如果是特价则用特价）
                dPrice = Convert.ToDouble(dataGridView_goods.Rows[iRowIndex].Cells[7].Value);
            }

            double dActualDiscount = Convert.ToDouble(dataGridView_goods.Rows[iRowIndex].Cells[10].Value) / 100;//折扣

            double dMoney = dPrice * iSellNum * dActualDiscount;
            // The grid keeps the amount rounded to two decimals, but the amount box gets the
            // unrounded double, so the two can differ in their last digits.
            dataGridView_goods.Rows[iRowIndex].Cells[11].Value = dMoney.ToString("#0.00");
            richTextBox_amount.Text = dMoney.ToString();

            // Pass false when updating many rows in a row, then call CalculateTotal once at the
            // end.
            if (bFlag)
                CalculateTotal();
        }
        //计算所有总的价格
        private void CalculateTotal()
        {
            // Totals are rebuilt from scratch from the grid. The piece count adds column 8
            // quantities, not weights, and the amount adds the already rounded column 11 strings.
            dNum = 0;
            dAmount = 0;
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                dNum += Convert.ToDouble(dataGridView_goods.Rows[i].Cells[8].Value);
                dAmount += Convert.ToDouble(dataGridView_goods.Rows[i].Cells[11].Value.ToString());
            }
            label_goods_no.Text = "共" + dNum.ToString() + "件";
            label_money.Text = "￥" + dAmount.ToString("#0.00");
        }

        //获取小票打印的字符串
        internal string GetPrintString(string sText, int iLen)
        {
            // Width is counted the way a receipt printer lays out text: ASCII characters count 1
            // and all others count 2. For example, "商品名称" has width 8 and gets 8 spaces to reach
            // 16.
            int iCurrentLen = 0;
            for (int i = 0; i < sText.Length; i++)
            {
                if (Convert.ToInt32(Convert.ToChar(sText[i])) < 128)
                {
                    iCurrentLen += 1;
                }
                else
                {
                    iCurrentLen += 2;
                }
            }
            // Only padding is added; text already as wide as iLen or wider comes back unchanged
            // and is not cut.
            while (iCurrentLen < iLen)
            {
                sText += " ";
                iCurrentLen += 1;
            }
            return sText;
        }

        //设置当前班次销售订单总数及总金额
        //bIsInit：是否初始化
        private void SetCashierDaily(bool bIsInit = false)
        {
            // Only the init path reads from the database and caches the results in
            // iOrderTotalCount and dTotalAmount. The other path just shows the cached values
            // again.
            if (bIsInit)
            {
                // A nonzero online shift id is checked first; the local shift id is used only when
                // the online one is 0.
                if (Main.CASHIER_LOG_ID != 0)
                {//联网
                    Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
                    int iOrderCount = mysql.GetTodayOrderCount(Main.CASHIER_LOG_ID.ToString());
                    double dSellAmount = mysql.GetTodaySellActualAmount(Main.CASHIER_LOG_ID.ToString());
                    label_total.Text = "当前班次销售的订单总数量是" + iOrderCount.ToString() + "，总金额是" + dSellAmount.ToString("0.00") + "。";
                    iOrderTotalCount = iOrderCount;
                    dTotalAmount = dSellAmount;
                }
                else if (Main.LOCAL_CASHIER_LOG_ID != 0)
                {//未联网
                    Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
                    int iOrderCountLocal = mysql.GetTodayOrderCountLocal(Main.LOCAL_CASHIER_LOG_ID.ToString());
                    double dSellAmountLocal = mysql.GetTodaySellActualAmountLocal(Main.LOCAL_CASHIER_LOG_ID.ToString());
                    label_total.Text = "当前班次销售的订单总数量是" + iOrderCountLocal.ToString() + "，总金额是" + dSellAmountLocal.ToString("0.00") + "。";
                    iOrderTotalCount = iOrderCountLocal;
                    dTotalAmount = dSellAmountLocal;
                }
                else
                {
                    // With no shift id, zeros are shown but the cached totals are not reset.
                    label_total.Text = "当前班次销售的订单总数量是0，总金额是0.00。";
                }
            }
            else
            {
                label_total.Text = "当前班次销售的订单总数量是" + iOrderTotalCount.ToString() + "，总金额是" + dTotalAmount.ToString("0.00") + "。";

            }
        }

        //打印
        private bool PrintBill()
        {
            // This connection is used only at the end to mark the order, after the whole receipt
            // has printed.
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            // If the port fails to open, the error is only logged and no dialog is shown. Every
            // later print failure shows a dialog, closes the port and returns false, so the order
            // is not marked.
            bool bOpen = printer.open();
            if (!bOpen)
            {
                Log.Write("打开打印端口失败！");
                return false;
            }
            bool bPrintTitle = printer.PrintTitle(sShopName + " 收银小票");
            if (!bPrintTitle)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            bool bPrint = printer.PrintLine("收银员：" + WORK_NO);
            if (!bPrint)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }

            bPrint = printer.PrintLine("订单编号：" + sOrderSn);
            if (!bPrint)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            if (S_CARD != "")
            {
                bPrint = printer.PrintLine("会员号：" + S_CARD);
                if (!bPrint)
                {
                    MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                    msgBox.Owner = this;
                    msgBox.ShowDialog();
                    printer.close();
                    return false;
                }
            }

            //分割线
            bool bLine = printer.PrintLine("--------------------------------");
            if (!bLine)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            // The title is padded to width 16 so the barcode column starts at the same place as in
            // each item line below.
            string sTitle = GetPrintString("商品名称", 16) + "条码编号";
            bool bPrintTitle1 = printer.PrintLine(sTitle);
            if (!bPrintTitle1)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            sTitle =
                "价格/单位     数量   金额\n";
            bool bPrintTitle2 = printer.PrintLine(sTitle);
            if (!bPrintTitle2)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                string sName = dataGridView_goods.Rows[i].Cells[3].Value.ToString();
                string sBarcode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                string sUnit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                string sPrice = dataGridView_goods.Rows[i].Cells[6].Value.ToString();
                string sTj = dataGridView_goods.Rows[i].Cells[7].Value.ToString();
                string sNum = dataGridView_goods.Rows[i].Cells[8].Value.ToString();
                string sActualMoney = dataGridView_goods.Rows[i].Cells[11].Value.ToString();
                string sText = GetPrintString(sName, 16) + sBarcode;
                bool bPrint1 = printer.PrintLine(sText);
                if (!bPrint1)
                {
                    MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                    msgBox.Owner = this;
                    msgBox.ShowDialog();
                    printer.close();
                    return false;
                }
                // The widths 14 and 7 match the header above: "价格/单位" has width 9 plus 5 spaces,
                // and "数量" has width 4 plus 3 spaces, so price, quantity and amount line up under
                // their titles.
                sText = GetPrintString(sPrice + "/" + sUnit, 14) + GetPrintString(sNum, 7) + sActualMoney + "元";
                bPrint1 = printer.PrintLine(sText);
                if (!bPrint1)
                {
                    MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                    msgBox.Owner = this;
                    msgBox.ShowDialog();
                    printer.close();
                    return false;
                }
                // A special price line is added only for lines with a column 7 price. The price
                // line above always shows the retail price.
                if (sTj != "")
                {
                    sText = "特价：" + sTj + "元";
                    bPrint1 = printer.PrintLine(sText);
                    if (!bPrint1)
                    {
                        MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                        msgBox.Owner = this;
                        msgBox.ShowDialog();
                        printer.close();
                        return false;
                    }
                }
            }
            //分割线
            bLine = printer.PrintLine("--------------------------------");
            if (!bLine)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }

            // dNum is whatever CalculateTotal or Get_goods last left, the sum of quantities, so
            // weighed lines count by their column 8 value.
            bool bPay = printer.PrintLine("总件数：" + dNum.ToString());
            if (!bPay)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            bool bPay1 = printer.PrintLine("总金额：" + ACTUAL_MONEY.ToString("#0.00") + "元");
            if (!bPay1)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            string sMoneyType = "";
            // Codes 1 to 4, 7 and 8 print the whole paid amount under one method. Code 5 lists
            // each mixed payment part above zero on its own line. Any other code leaves the text
            // empty, so an empty line is printed.
            switch (MONEY_TYPE)
            {
                case 1:
                    sMoneyType = "支付宝支付：" + ACTUAL_MONEY.ToString("#0.00") + "元";
                    break;
                case 2:
                    sMoneyType = "微信支付：" + ACTUAL_MONEY.ToString("#0.00") + "元";
                    break;
                case 3:
                    sMoneyType = "现金支付：" + ACTUAL_MONEY.ToString("#0.00") + "元";
                    break;
                case 4:
                    sMoneyType = "会员卡支付：" + ACTUAL_MONEY.ToString("#0.00") + "元";
                    break;
                case 5:
                    if (dAlipayPricePortfolio > 0)
                    {
                        sMoneyType = "支付宝支付：" + dAlipayPricePortfolio.ToString("#0.00") + "元";
                    }
                    if (dWxPricePortfolio > 0)
                    {
                        if (sMoneyType != "")
                        {
                            sMoneyType += "\n";
                        }
                        sMoneyType += "微信支付：" + dWxPricePortfolio.ToString("#0.00") + "元";
                    }
                    if (dRmbPricePortfolio > 0)
                    {
                        if (sMoneyType != "")
                        {
                            sMoneyType += "\n";
                        }
                        sMoneyType += "现金支付：" + dRmbPricePortfolio.ToString("#0.00") + "元";
                    }
                    if (dCardPricePortfolio > 0)
                    {
                        if (sMoneyType != "")
                        {
                            sMoneyType += "\n";
                        }
                        sMoneyType += "会员卡支付：" + dCardPricePortfolio.ToString("#0.00") + "元";
                    }
                    if (dUnitPricePortfolio > 0)
                    {
                        if (sMoneyType != "")
                        {
                            sMoneyType += "\n";
                        }
                        sMoneyType += "单位支付码支付：" + dUnitPricePortfolio.ToString("#0.00") + "元";
                    }
                    break;
                case 7:
                    sMoneyType = "银行卡支付：" + ACTUAL_MONEY.ToString("#0.00") + "元";
                    break;
                case 8:
                    sMoneyType = "单位支付码支付：" + ACTUAL_MONEY.ToString("#0.00") + "元";
                    break;
            }
            bool bPayType = printer.PrintLine(sMoneyType);
            if (!bPayType)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            bool bEnd = printer.PrintEnd();
            if (!bEnd)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            printer.close();

            // The order is marked only after the whole receipt printed, so the return value
            // follows the database update; a printed receipt with a failed update still returns
            // false.
            bool bUpdateOrderState = mysql.UpdateOneOrder(sOrderId, "1", "1");
            if (!bUpdateOrderState)
            {
                Log.Write("更新订单状态失败！");
            }
            return bUpdateOrderState;
        }

        //打开钱箱
        public void OpenCashBox()
        {
            // The drawer is kicked only when the form says a drawer is fitted and the sale is
            // cash, but the port is opened and closed either way.
            bool bOpen = printer.open();
            if (!bOpen)
            {
                Log.Write("打开打印端口失败！");
            }
            else
            {
                if (bHasOpenbox && IS_CASH)
                {
                    bool bCashBox = printer.OpenCashBox();
                    if (!bCashBox)
                    {
                        MessageBoxEx msgBox = new MessageBoxEx("打开钱箱失败！", "提示");
                        msgBox.Owner = this;
                        msgBox.ShowDialog();
                    }
                }
                printer.close();
            }
        }

        //打印挂单号
        private bool PrintDelayNum(string sDelayNum)
        {
            bool bOpen = printer.open();
            if (!bOpen)
            {
                Log.Write("打开打印端口失败！");
                return false;
            }
            // The trailing newlines feed paper so the printed number clears the cutter.
            bool bPrintDelayNum = printer.PrintLine("挂单号：" + sDelayNum + "\n\n\n\n");
            if (!bPrintDelayNum)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印挂单号失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                printer.close();
                return false;
            }
            printer.close();
            return true;
        }

        //得到挂单号
        private string GetDelayNum()
        {
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            // The next hold number is the stored maximum plus one. For example, "41" gives "42".
            // The value must parse as a number, or double.Parse throws.
            string sDelayNum = mysql.GetMaxDelayNum();
            double iDelayNum = double.Parse(sDelayNum);
            iDelayNum += 1;
            return iDelayNum.ToString();
        }

        /// <summary>
        /// Saves the grid as a held order that can be restored later. With no number given, a new
        /// one is taken; passing an existing number reuses it.
        /// </summary>
        private bool DelayOrder(string sDelayNum = "")
        {
            if (dataGridView_goods.Rows.Count <= 0)
            {
                MessageBoxEx msgBox = new MessageBoxEx("没有商品！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }
            if (sDelayNum == "")
            {
                sDelayNum = GetDelayNum();
            }

            // The header values are positional, like the sale header, so their Add order must not
            // change.
            List<string> lstOrder = new List<string>();
            DataTable dtDetail = new DataTable();
            dtDetail.Columns.Add("provider_id");
            dtDetail.Columns.Add("barcode");
            dtDetail.Columns.Add("product_id");
            dtDetail.Columns.Add("product_name");
            dtDetail.Columns.Add("spec_real");
            dtDetail.Columns.Add("unit");
            dtDetail.Columns.Add("price");
            dtDetail.Columns.Add("number");
            dtDetail.Columns.Add("weight");
            dtDetail.Columns.Add("discount");
            dtDetail.Columns.Add("amount");
            dtDetail.Columns.Add("status");
            dtDetail.Columns.Add("oa_product_id");
            dtDetail.Columns.Add("is_bulk");
            dtDetail.Columns.Add("letter");
            dtDetail.Columns.Add("oa_product_price_id");
            dtDetail.Columns.Add("special_price");
            dtDetail.Columns.Add("retail_price");
            dtDetail.Columns.Add("bargain_price");

            lstOrder.Add(PROVIDER_ID.ToString());
            lstOrder.Add(WAREHOUSE_ID.ToString());
            lstOrder.Add(MACHINE_CODE.ToString());
            lstOrder.Add(sDelayNum);
            lstOrder.Add(dataGridView_goods.Rows.Count.ToString());
            lstOrder.Add("0");
            lstOrder.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                string sBarcode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                string sId = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                string sName = dataGridView_goods.Rows[i].Cells[3].Value.ToString();
                string sUnit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                string sPrice = dataGridView_goods.Rows[i].Cells[6].Value.ToString();
                string sNum = dataGridView_goods.Rows[i].Cells[8].Value.ToString();
                string sWeight = dataGridView_goods.Rows[i].Cells[9].Value.ToString();
                string sDiscount = dataGridView_goods.Rows[i].Cells[10].Value.ToString();
                string sActualMoney = dataGridView_goods.Rows[i].Cells[11].Value.ToString();
                string sSpec = dataGridView_goods.Rows[i].Cells[4].Value.ToString();
                string sDelayOrder = dataGridView_goods.Rows[i].Cells[12].Value.ToString();
                // Only "未付" maps to unpaid "0"; any other text, including "已付", is stored as paid
                // "1".
                if (sDelayOrder == "未付")
                {
                    sDelayOrder = "0";
                }
                else
                {
                    sDelayOrder = "1";
                }
                string sIsWeight = dataGridView_goods.Rows[i].Cells[14].Value.ToString();
                // Only "否" maps to "0", so any other text, including an empty cell, is stored as
                // weighed "1". This is looser than Calculate, which needs "是" or a positive
                // weight.
                if (sIsWeight == "否")
                {
                    sIsWeight = "0";
                }
                else
                {
                    sIsWeight = "1";
                }
                string sLetter = dataGridView_goods.Rows[i].Cells[15].Value.ToString();
                string sOaProductPriceId = dataGridView_goods.Rows[i].Cells[16].Value.ToString();
                string sSpecialPrice = dataGridView_goods.Rows[i].Cells[17].Value.ToString();
                string sRetailPrice = dataGridView_goods.Rows[i].Cells[18].Value.ToString();
                string sBargainPrice = dataGridView_goods.Rows[i].Cells[7].Value.ToString();
                // An empty special price is stored as "-1" so a restored line can tell "no special
                // price" apart from a price of zero.
                if (sBargainPrice == "")
                {
                    sBargainPrice = "-1";
                }
                DataRow row = dtDetail.NewRow();
                row["provider_id"] = PROVIDER_ID.ToString();
                row["barcode"] = sBarcode;
                // The same grid id is written both as product_id and as oa_product_id.
                row["product_id"] = sId;
                row["product_name"] = sName;
                row["spec_real"] = sSpec;
                row["unit"] = sUnit;
                row["price"] = sPrice;
                row["number"] = sNum;
                row["weight"] = sWeight;
                row["discount"] = sDiscount;
                row["amount"] = sActualMoney;
                row["status"] = sDelayOrder;//1已付，0未付
                row["oa_product_id"] = sId;
                row["is_bulk"] = sIsWeight;//1称重，0不是
                row["letter"] = sLetter;
                row["oa_product_price_id"] = sOaProductPriceId;//调价单产品价格表ID
                row["special_price"] = sSpecialPrice;//特价
                row["retail_price"] = sRetailPrice;//零售价
                row["bargain_price"] = sBargainPrice;//特价
                dtDetail.Rows.Add(row);
            }
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            bool bDelay = mysql.InsertOneDelayOrder(lstOrder, dtDetail);
            if (bDelay)
            {
                MessageBoxEx msgBox = new MessageBoxEx("挂单成功！挂单号是" + sDelayNum + "。", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                // The hold number is printed after the save, but its result is ignored, so a print
                // failure neither undoes the held order nor changes the return value.
                PrintDelayNum(sDelayNum);
                ClearData();//挂单之后清空数据
                return true;
            }
            else
            {
                MessageBoxEx msgBox = new MessageBoxEx("挂单失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }
        }
    }
}

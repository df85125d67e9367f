/*
 * Adds items to the checkout grid and saves the finished sale as an order. A search key or a
 * manual amount (SKey, SMoney) is looked up online when IS_NET_CONNECTED is set, and in the local
 * MySQL tables otherwise. When several products match, a picker dialog chooses one, and the match
 * becomes one grid row of 19 columns. Add_goods and the offline path of Add_food pass the match to
 * AddGoodsRow, which merges repeats, works out member, bargain and scale-label prices, and updates
 * dNum, dAmount and the labels. AddOrder later reads the same grid columns to build the order
 * header and its sub-order table inside the transaction on the MysqlDatabase it is given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Newtonsoft.Json;

using Mysql;

namespace RalmeRa
{
    public partial class Main : Form
    {
        #region 控件事件
        //添加商品
        private bool Add_food()
        {
            // The search text and the manual amount are copied and the shared fields are cleared
            // before anything is checked, so the input is consumed even when the search fails or
            // the user cancels.
            bIsTakeYourOwn = false;
            string sKey = SKey;
            string sMoney = SMoney;
            SKey = "";
            SMoney = "";

            Log.Write("搜索键", sKey);

            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            BackInterface back = new BackInterface();
            // A manual amount alone is enough, because the code-less branch below never uses sKey.
            if (sKey.Equals("") && sMoney.Equals(""))
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx("拼音码或商品名称或条码或餐品代码或无码收款金额不能都为空！", "提示");
                messageBoxEx.Owner = this;
                messageBoxEx.ShowDialog();
                return false;
            }
            // Row 0 marked 已付 means the grid still shows the previous, paid sale, so it is cleared
            // and the totals are recalculated before the new item goes in. An empty grid resets
            // DELAY_NUM to "0" instead.
            if (dataGridView_goods.Rows.Count > 0)
            {
                string done = dataGridView_goods.Rows[0].Cells[12].Value.ToString();
                if (done == "已付")
                {
                    dataGridView_goods.Rows.Clear();
                    CalculateTotal();
                }
            }
            else
            {
                DELAY_NUM = "0";
            }

            // A non-empty manual amount always adds a separate code-less row, with no search and
            // no merging. Its unit price and amount are both that amount, for example "15" in
            // cells 6, 11 and 18. Product id "0" in cells 2 and 13 is what later makes AddOrder
            // skip the product lookup.
            if (!sMoney.Equals(""))
            {
                int rowIndex = dataGridView_goods.Rows.Count;
                dataGridView_goods.Rows.Add();
                // Cell 0 is a 1-based running number taken from the row count before Add, so the
                // first row gets "1".
                dataGridView_goods.Rows[rowIndex].Cells[0].Value = (rowIndex + 1).ToString();	//序号
                dataGridView_goods.Rows[rowIndex].Cells[1].Value = "";										//商品条码
                dataGridView_goods.Rows[rowIndex].Cells[2].Value = "0";										//商品编码
                dataGridView_goods.Rows[rowIndex].Cells[3].Value = "无码商品";								//品名
                dataGridView_goods.Rows[rowIndex].Cells[4].Value = "";										//规格
                dataGridView_goods.Rows[rowIndex].Cells[5].Value = "";                                        //单位
                dataGridView_goods.Rows[rowIndex].Cells[6].Value = sMoney;									//单价
                dataGridView_goods.Rows[rowIndex].Cells[7].Value = "";										//专柜价
                dataGridView_goods.Rows[rowIndex].Cells[8].Value = "1";										//数量
                dataGridView_goods.Rows[rowIndex].Cells[9].Value = "0";										//公斤数
                dataGridView_goods.Rows[rowIndex].Cells[10].Value = "100";									//折扣
                dataGridView_goods.Rows[rowIndex].Cells[11].Value = sMoney;									//金额
                dataGridView_goods.Rows[rowIndex].Cells[12].Value = "未付";	//付款状态
                dataGridView_goods.Rows[rowIndex].Cells[13].Value = "0";                                      //商品库ID
                dataGridView_goods.Rows[rowIndex].Cells[14].Value = "否";                                      //秤重
                dataGridView_goods.Rows[rowIndex].Cells[15].Value = "";                                        //拼音码
                dataGridView_goods.Rows[rowIndex].Cells[16].Value = "0";                                        //产品价格表ID
                dataGridView_goods.Rows[rowIndex].Cells[17].Value = "0.00";                                    //零售价
                dataGridView_goods.Rows[rowIndex].Cells[18].Value = sMoney;                                     //零售价合计
                // dNum counts added rows rather than quantity, and dAmount adds this row's amount.
                // Both feed the 共N件 and ￥ labels, which are shown with two decimals.
                dNum++;
                dAmount += Convert.ToDouble((dataGridView_goods.Rows[rowIndex].Cells[11].Value).ToString());


                label_goods_no.Text = "共" + dNum.ToString() + "件";
                label_money.Text = "￥" + dAmount.ToString("#0.00");
                // Focus moves to the new row's name cell, and the info box shows the code and name
                // while the amount box shows this row's amount.
                dataGridView_goods.CurrentCell = dataGridView_goods.Rows[rowIndex].Cells[3];
                richTextBox_info.ResetText();
                richTextBox_info.AppendText("0");
                richTextBox_info.AppendText("\n");
                richTextBox_info.AppendText("无码商品");
                richTextBox_amount.Text = sMoney;
                return true;
            }


            bool bFoodNotSpecial = true;
            // Online mode searches the food price list through the back-end interface. Offline
            // mode searches the local food table and hands the match to AddGoodsRow.
            if (IS_NET_CONNECTED)
            {
                GetFoodPrice returnObject = null;
                bool hasCheckBarCode = false;
                int barCodeLength = 0;
                bool bOnlineSearch = false;

                SimpleReturn ret;

                // A return Code of 0 is the only result treated as a successful search. Any other
                // code falls through to the 无此商品 message.
                ret = back.FoodPriceSearch(sKey, out returnObject);
                if (ret.Code == 0)
                {
                    bOnlineSearch = true;
                }

                if (bOnlineSearch == true)
                {
                    FoodPriceGetData foodData = new FoodPriceGetData();

                    // SELECTED_INDEX is reset before the picker opens. With more than one match,
                    // the results are handed to Search_food_res through SEARCHED_DATA_FOOD, and
                    // the choice comes back in SELECTED_DATA_FOOD only when the dialog returns OK.
                    SELECTED_INDEX = 0;
                    if (returnObject.Data.List.Count > 1)
                    {
                        SEARCHED_DATA_FOOD = returnObject;
                        Form searchFoodResult = new Search_food_res();
                        searchFoodResult.Owner = this;
                        if (searchFoodResult.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        foodData = SELECTED_DATA_FOOD;
                    }
                    else if (returnObject.Data.List.Count == 1)
                    {
                        foodData = returnObject.Data.List[0];
                    }
                    else
                    {
                        MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                        ms.Owner = this;
                        ms.ShowDialog();
                        return false;
                    }
                    if (hasCheckBarCode == true && foodData.barCode.Length != barCodeLength)
                    {
                        MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                        ms.Owner = this;
                        ms.ShowDialog();
                        return false;
                    }
                    else //根据find条件添加对应产品
                    {
                        // Pricing works the same way as in AddGoodsRow, with two differences: a
                        // bargain price here has no time window, and an existing row is never
                        // merged. For example, retail 10 and special 0 makes the special price
                        // 10.00. With a member card, the unit price is the special price. A
                        // bargain of 7 then sets the amount to 7.00.
                        string sPrice = "0.00";
                        string sSpecialPrice = "0.00";
                        string sBargainPrice = "";

                        // Without a member card, cell 6 gets the retail price as converted by
                        // ToString, not the "#0.00" form used for cells 17 and 18.
                        string sTempStr = foodData.retailPrice.ToString();
                        sPrice = sTempStr;
                        sSpecialPrice = foodData.specialPrice.ToString();
                        double dPrice = Convert.ToDouble(sPrice);
                        double dSpecialPrice = Convert.ToDouble(sSpecialPrice);
                        if (dPrice > 0 && dSpecialPrice == 0)
                        {
                            dSpecialPrice = dPrice;
                        }
                        sPrice = dPrice.ToString("#0.00");
                        sSpecialPrice = dSpecialPrice.ToString("#0.00");
                        if (S_CARD != "")
                        {
                            sTempStr = sSpecialPrice;
                        }
                        // Only a bargain price above 0 is used; 0 means none was set, as -1 does.
                        if (foodData.bargainPrice > 0)
                        {
                            sBargainPrice = foodData.bargainPrice.ToString("#0.00");
                        }
                        // Food rows are never weighed, so the kilogram cell stays "0", the weighed
                        // flag is 否, and the quantity starts at 1.
                        string dKiloNum = "0";
                        string sRealAmount = sTempStr;
                        if (sBargainPrice != "")
                        {
                            sRealAmount = sBargainPrice;
                        }
                        int rowIndex = dataGridView_goods.Rows.Count;
                        dataGridView_goods.Rows.Add();
                        dataGridView_goods.Rows[rowIndex].Cells[0].Value = (rowIndex + 1).ToString();
                        dataGridView_goods.Rows[rowIndex].Cells[1].Value = foodData.barCode;
                        // The food id fills both the product code and the product library id. Cell
                        // 16 gets the price-list id.
                        dataGridView_goods.Rows[rowIndex].Cells[2].Value = foodData.FoodId;
                        dataGridView_goods.Rows[rowIndex].Cells[3].Value = foodData.FoodName;
                        dataGridView_goods.Rows[rowIndex].Cells[4].Value = foodData.specReal;
                        dataGridView_goods.Rows[rowIndex].Cells[5].Value = foodData.unit;
                        dataGridView_goods.Rows[rowIndex].Cells[6].Value = sTempStr;
                        dataGridView_goods.Rows[rowIndex].Cells[7].Value = sBargainPrice;
                        dataGridView_goods.Rows[rowIndex].Cells[8].Value = "1";
                        dataGridView_goods.Rows[rowIndex].Cells[9].Value = dKiloNum;
                        dataGridView_goods.Rows[rowIndex].Cells[10].Value = "100";
                        dataGridView_goods.Rows[rowIndex].Cells[11].Value = sRealAmount;
                        dataGridView_goods.Rows[rowIndex].Cells[12].Value = "未付";
                        dataGridView_goods.Rows[rowIndex].Cells[13].Value = foodData.FoodId;
                        dataGridView_goods.Rows[rowIndex].Cells[14].Value = "否";
                        dataGridView_goods.Rows[rowIndex].Cells[15].Value = foodData.pinyinName;
                        dataGridView_goods.Rows[rowIndex].Cells[16].Value = foodData.id;
                        dataGridView_goods.Rows[rowIndex].Cells[17].Value = sSpecialPrice;
                        dataGridView_goods.Rows[rowIndex].Cells[18].Value = sPrice;
                        dNum++;
                        dAmount += Convert.ToDouble((dataGridView_goods.Rows[rowIndex].Cells[11].Value).ToString());


                        label_goods_no.Text = "共" + dNum.ToString() + "件";
                        label_money.Text = "￥" + dAmount.ToString("#0.00");
                        dataGridView_goods.CurrentCell = dataGridView_goods.Rows[rowIndex].Cells[3];
                        richTextBox_info.ResetText();
                        richTextBox_info.AppendText(foodData.barCode);
                        richTextBox_info.AppendText("\n");
                        richTextBox_info.AppendText(foodData.FoodName);
                        richTextBox_amount.Text = sRealAmount;
                        return true;
                    }
                }
                else
                {
                    MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                    ms.Owner = this;
                    ms.ShowDialog();
                    return false;
                }
            }
            else
            {
                // Each local search result is a list of strings in the column order that
                // AddGoodsRow reads. When it reports failure, the 无此商品 message is shown.
                List<List<string>> rowLocalData = new List<List<string>>();
                bool hasCheckBarCode = false;
                bool bLocalSearch = mysql.SearchGoodsFood(PROVIDER_ID.ToString(), sKey, out rowLocalData);

                if (bLocalSearch == true)
                {
                    List<string> rowData = new List<string>();

                    SELECTED_INDEX = 0;
                    // As online, a match count above one opens Search_local_food_res with
                    // SEARCHED_LOCAL_DATA_FOOD. The picked row comes back in
                    // SELECTED_LOCAL_DATA_FOOD.
                    if (rowLocalData.Count > 1)
                    {
                        SEARCHED_LOCAL_DATA_FOOD = rowLocalData;
                        Form searchFoodResult = new Search_local_food_res();
                        searchFoodResult.Owner = this;
                        if (searchFoodResult.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        rowData = SELECTED_LOCAL_DATA_FOOD;
                    }
                    else if (rowLocalData.Count == 1)
                    {
                        rowData = rowLocalData[0];
                    }
                    else
                    {
                        MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                        ms.Owner = this;
                        ms.ShowDialog();
                        return false;
                    }

                    // hasCheckBarCode is false on this path, so only a row whose column 9 is "1"
                    // goes through scale-label parsing.
                    return AddGoodsRow(rowData, sKey, hasCheckBarCode);
                }
                else
                {
                    MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                    ms.Owner = this;
                    ms.ShowDialog();
                    return false;
                }
            }
        }

        //添加商品（超市模式）
        private bool Add_goods()
        {
            // 无码商品的金额行与餐饮模式相同
            if (!SMoney.Equals(""))
            {
                // A manual amount is sent to Add_food before SKey is cleared here, so Add_food
                // still reads both SKey and SMoney and handles them itself.
                return Add_food();
            }
            // As in Add_food, the key is consumed before validation, so an empty or failed search
            // leaves SKey empty.
            bIsTakeYourOwn = false;
            string sKey = SKey;
            SKey = "";

            Log.Write("搜索键", sKey);

            if (sKey.Equals(""))
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx("拼音码或商品名称或条码或无码收款金额不能都为空！", "提示");
                messageBoxEx.Owner = this;
                messageBoxEx.ShowDialog();
                return false;
            }
            // The same paid-sale check as in Add_food: a grid whose first row is 已付 is cleared
            // before the new item is added.
            if (dataGridView_goods.Rows.Count > 0)
            {
                if (dataGridView_goods.Rows[0].Cells[12].Value.ToString() == "已付")
                {
                    dataGridView_goods.Rows.Clear();
                    CalculateTotal();
                }
            }
            else
            {
                DELAY_NUM = "0";
            }

            List<string> rowData = new List<string>();
            SELECTED_INDEX = 0;
            // Both branches below produce rowData in the local search column layout, so
            // AddGoodsRow treats online and offline matches the same way.
            if (IS_NET_CONNECTED)
            {
                BackInterface back = new BackInterface();
                GetProductPrice returnObject = null;
                SimpleReturn ret = back.ProductPriceSearch(sKey, out returnObject);
                // The list is read only after Code has been checked, because of short-circuiting.
                // Any failure or an empty list ends with the 无此商品 message.
                if (ret.Code != 0 || returnObject.Data.List.Count == 0)
                {
                    MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                    ms.Owner = this;
                    ms.ShowDialog();
                    return false;
                }
                // The first result is the default. When there are several, Search_res picks one
                // from SEARCHED_DATA, and a cancelled dialog adds nothing.
                ProductPriceGetData productData = returnObject.Data.List[0];
                if (returnObject.Data.List.Count > 1)
                {
                    SEARCHED_DATA = returnObject;
                    Form searchResult = new Search_res();
                    searchResult.Owner = this;
                    if (searchResult.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    productData = SELECTED_DATA;
                }
                // 转成本地搜索结果的列布局；后台的特价没有时段（-1表示没有特价）
                rowData.AddRange(new string[] { productData.productId.ToString(), productData.productName, productData.productBh, productData.barCode,
                    productData.num.ToString(), "", productData.retailPrice.ToString(), productData.createdAt.ToString(), productData.productId.ToString(),
                    productData.isBulk.ToString(), "", productData.specReal, productData.unit, productData.id.ToString(), productData.specialPrice.ToString(),
                    productData.pinyinName, productData.bargainPrice.ToString(), DateTime.MinValue.ToString(), DateTime.MaxValue.ToString() });
            }
            else
            {
                // The boolean returned by SearchGoods is not checked. Only the number of rows it
                // returns decides between the picker, a direct add and 无此商品.
                Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
                List<List<string>> rowLocalData = new List<List<string>>();
                mysql.SearchGoods(PROVIDER_ID.ToString(), sKey, out rowLocalData);
                if (rowLocalData.Count > 1)
                {
                    SEARCHED_LOCAL_DATA = rowLocalData;
                    Form searchResult = new Search_local_res();
                    searchResult.Owner = this;
                    if (searchResult.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    rowData = SELECTED_LOCAL_DATA;
                }
                else if (rowLocalData.Count == 1)
                {
                    rowData = rowLocalData[0];
                }
                else
                {
                    MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                    ms.Owner = this;
                    ms.ShowDialog();
                    return false;
                }
            }
            // Online rows carry DateTime.MinValue and MaxValue as the bargain window, so an online
            // bargain price above 0 always falls inside it.
            return AddGoodsRow(rowData, sKey, false);
        }

        //已添加过的非称重、未付商品数量加1
        private bool AddSameGoods(string priceId)
        {
            // Scans from the top and changes only the first row whose price-list id (cell 16)
            // matches and which is both not weighed (否) and unpaid (未付). It returns false when
            // there is none, so the caller adds a new row.
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                DataGridViewCellCollection cells = dataGridView_goods.Rows[i].Cells;
                if (cells[16].Value.ToString() == priceId && cells[14].Value.ToString() == "否" && cells[12].Value.ToString() == "未付")
                {
                    // The quantity in cell 8 is read as a double and raised by 1, so "2" becomes
                    // "3". Calculate(i, true) then updates that row's figures.
                    cells[8].Value = (Convert.ToDouble(cells[8].Value) + 1).ToString();
                    Calculate(i, true);
                    // The display is refreshed from the existing row, so the amount box shows the
                    // merged row's amount and not a single unit's amount.
                    dataGridView_goods.CurrentCell = cells[3];
                    richTextBox_info.ResetText();
                    richTextBox_info.AppendText(cells[1].Value.ToString());
                    richTextBox_info.AppendText("\n");
                    richTextBox_info.AppendText(cells[3].Value.ToString());
                    richTextBox_amount.Text = cells[11].Value.ToString();
                    return true;
                }
            }
            return false;
        }

        //按搜索到的商品（SearchGoods的列布局）添加一行，条码秤商品按FORMAT解析
        private bool AddGoodsRow(List<string> rowData, string sKey, bool hasCheckBarCode)
        {
            // Only goods that are not weighed (column 9 "0") are merged with an existing row, by
            // their price-list id in column 13. Weighed goods always get a new row, because each
            // scale label has its own weight and amount.
            if (rowData[9] == "0" && dataGridView_goods.RowCount > 0)//搜索到的goods不是散称且订单表有商品,可以进行特殊处理
            {
                if (AddSameGoods(rowData[13]))   //看选中商品是否之前添加过，如果之前添加，则dataGridView_goods的数量列直接加1
                {
                    return true;
                }
            }

            string sPrice = "0.00";
            string sSpecialPrice = "0.00";
            string sBargainPrice = "";

            // Column 6 is the retail price and column 14 the special (member) price. When the
            // special price is 0 and the retail price is positive, the retail price is used for
            // both, so 10 and 0 become 10.00 and 10.00.
            string sTempStr = rowData[6];
            sPrice = sTempStr;
            sSpecialPrice = rowData[14];
            double dPrice = Convert.ToDouble(sPrice);
            double dSpecialPrice = Convert.ToDouble(sSpecialPrice);
            if (dPrice > 0 && dSpecialPrice == 0)
            {
                dSpecialPrice = dPrice;
            }
            sPrice = dPrice.ToString("#0.00");
            sSpecialPrice = dSpecialPrice.ToString("#0.00");
            // A non-empty member card switches the unit price to the special price. sPrice and
            // sSpecialPrice themselves stay unchanged and go into cells 18 and 17.
            if (S_CARD != "")
            {
                sTempStr = sSpecialPrice;
            }
            // Column 16 holds the bargain price, and columns 17 and 18 hold the start and end of
            // its window. All three must parse, or Convert throws.
            double dBargainPrice = 0;
            dBargainPrice = Convert.ToDouble(rowData[16]);
            // The bargain price applies only while now lies inside [start, end], inclusive
            // at both ends. Formatting now to whole seconds drops fractions, so a start
            // equal to the current second still counts. A bargain of 0 means none was set.
            if (dBargainPrice > 0)
            {
                string startTime = rowData[17];
                string endTime = rowData[18];
                if (DateTime.Compare(Convert.ToDateTime(startTime), Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))) <= 0)
                    if (DateTime.Compare(Convert.ToDateTime(endTime), Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))) >= 0)
                        sBargainPrice = dBargainPrice.ToString("#0.00");
            }
            // sRealAmount is the line amount for one unit: the bargain price when it applies,
            // otherwise the unit price chosen above.
            string dKiloNum = "0";
            string sRealAmount = sTempStr;
            if (sBargainPrice != "")
            {
                sRealAmount = sBargainPrice;
            }

            // Weighed goods, or any key when the caller asks for a barcode check, must be parsed
            // as a scale label. If the key does not fit the label format, nothing is added and
            // 无此商品 is shown.
            if (rowData[9] == "1" || hasCheckBarCode)
            {
                string sProduct = "";
                string sSpec = "";
                string sWeight = "";
                string sMoney3 = "";
                string sBank = "";
                // When the key has the old format's length but not the current one's, the shared
                // FORMAT field is switched to sOldFormat. That switch stays in place for every
                // later scan.
                if (sKey.Length != FORMAT.Length && sKey.Length == sOldFormat.Length)
                {
                    FORMAT = sOldFormat;
                }
                bool bIsFit = false;
                if (sKey.Length == FORMAT.Length)
                {
                    // Parsing a scale label overwrites sRealAmount with the amount printed
                    // on the label. For weighed goods this replaces both the bargain and
                    // the unit-price amount.
                    bIsFit = Tools.AnalysisBarcode(sKey, FORMAT, out sProduct, out sSpec, out sRealAmount, out dKiloNum, out sWeight, out sMoney3, out sBank);
                }
                if (bIsFit == true)
                {
                    // The parsed weight is divided by 1000 and shown with three decimals, so
                    // "1250" becomes "1.250". The label amount is normalised to two decimals.
                    dKiloNum = (Convert.ToDouble(dKiloNum) / 1000.0).ToString("#0.000");
                    sRealAmount = Convert.ToDouble(sRealAmount).ToString("#0.00");
                    double dTPrice = Convert.ToDouble(sPrice);
                    double dTRetailPrice = Convert.ToDouble(sSpecialPrice);
                    double dTTempStr = Convert.ToDouble(sRealAmount);
                    // With a member card, and when the special price differs from a positive
                    // retail price, the label amount is scaled by special/retail. For example, a
                    // 12.00 label with retail 10 and special 8 becomes 9.60.
                    if (S_CARD != "")
                    {
                        if (dTPrice > 0 && dTRetailPrice != dTPrice)
                        {
                            dTTempStr = dTTempStr / dTPrice * dTRetailPrice;
                            sRealAmount = dTTempStr.ToString("#0.00");
                        }
                    }
                }
                else
                {
                    MessageBoxEx ms = new MessageBoxEx("无此商品！", "提示");
                    ms.Owner = this;
                    ms.ShowDialog();
                    return false;
                }
            }
            // The new row is filled from the search columns: 3 barcode, 8 product id (cells 2 and
            // 13), 1 name, 11 spec, 12 unit, 15 pinyin and 13 price-list id.
            int rowIndex = dataGridView_goods.Rows.Count;
            dataGridView_goods.Rows.Add();
            dataGridView_goods.Rows[rowIndex].Cells[0].Value = (rowIndex + 1).ToString();	//序号
            dataGridView_goods.Rows[rowIndex].Cells[1].Value = rowData[3];                        //商品条码
            dataGridView_goods.Rows[rowIndex].Cells[2].Value = rowData[8];										//商品编码
            dataGridView_goods.Rows[rowIndex].Cells[3].Value = rowData[1];								//品名
            dataGridView_goods.Rows[rowIndex].Cells[4].Value = rowData[11];								//规格
            dataGridView_goods.Rows[rowIndex].Cells[5].Value = rowData[12];								//单位
            dataGridView_goods.Rows[rowIndex].Cells[6].Value = sTempStr;        //单价
            // Cell 7 holds the bargain price only when it applied. AddOrder later prefers it over
            // cell 6 as the sell price.
            dataGridView_goods.Rows[rowIndex].Cells[7].Value = sBargainPrice;									//专柜价
            dataGridView_goods.Rows[rowIndex].Cells[8].Value = "1";										//数量
            dataGridView_goods.Rows[rowIndex].Cells[9].Value = dKiloNum;								//公斤数
            dataGridView_goods.Rows[rowIndex].Cells[10].Value = "100";									//折扣
            dataGridView_goods.Rows[rowIndex].Cells[11].Value = sRealAmount;								//金额
            dataGridView_goods.Rows[rowIndex].Cells[12].Value = "未付";	//付款状态
            dataGridView_goods.Rows[rowIndex].Cells[13].Value = rowData[8];                                      //商品库ID
            // Column 9 "1" marks the row as weighed (是). AddSameGoods skips such rows, and
            // AddOrder counts each one as a single unit for the score.
            string sSF_Weight = "否";
            if (rowData[9] == "1")
            {
                sSF_Weight = "是";
            }
            dataGridView_goods.Rows[rowIndex].Cells[14].Value = sSF_Weight;                                      //秤重
            dataGridView_goods.Rows[rowIndex].Cells[15].Value = rowData[15];                                        //拼音码
            dataGridView_goods.Rows[rowIndex].Cells[16].Value = rowData[13];
            dataGridView_goods.Rows[rowIndex].Cells[17].Value = sSpecialPrice;                                    //零售价
            dataGridView_goods.Rows[rowIndex].Cells[18].Value = sPrice;                                     //零售价合计

            // dNum grows by one per new row, while merged repeats go through AddSameGoods instead.
            // dAmount adds the amount in cell 11, which may be a label amount.
            dNum++;
            dAmount += Convert.ToDouble((dataGridView_goods.Rows[rowIndex].Cells[11].Value).ToString());

            label_goods_no.Text = "共" + dNum.ToString() + "件";
            label_money.Text = "￥" + dAmount.ToString("#0.00");
            dataGridView_goods.CurrentCell = dataGridView_goods.Rows[rowIndex].Cells[3];
            richTextBox_info.ResetText();
            richTextBox_info.AppendText(rowData[3]);
            richTextBox_info.AppendText("\n");
            richTextBox_info.AppendText(rowData[1]);
            richTextBox_amount.Text = sRealAmount;
            return true;
        }
        #endregion

        #region 公共方法
        //订单表操作
        //插入一条新进来的扫描数据到订单表中
        public bool AddOrder(List<OrderItem> lstProducts, string sPayCode, double dCardPrice,double dWxPrice,double dAlipayPrice,double dRmbPrice,double dBankPrice,double dUnitPrice,int iOrderId,int iUploaded,double dScore, MysqlDatabase mysql , out DataTable dtSubOrder)
        {
            // Every failure below rolls back the transaction on the supplied mysql object, logs
            // the reason and stores the message in S_MSG. dtSubOrder stays null unless
            // InsertOneOrder succeeds.
            dtSubOrder = null;
            List<string> rowData = new List<string>();
            // One sub-order row is built per grid row, with these 21 columns. sell_order_id is 0
            // in every row here.
            DataTable dt = new DataTable();
            dt.Columns.Add("provider_id");
            dt.Columns.Add("warehouse_id");
            dt.Columns.Add("sell_order_id");
            dt.Columns.Add("product_id");
            dt.Columns.Add("product_name");
            dt.Columns.Add("product_bh");
            dt.Columns.Add("barcode");
            dt.Columns.Add("basic_unit");
            dt.Columns.Add("convert_unit");
            dt.Columns.Add("convert_number");
            dt.Columns.Add("consumable");
            dt.Columns.Add("sell_unit");
            dt.Columns.Add("sell_price");
            dt.Columns.Add("discount");
            dt.Columns.Add("sell_num");
            dt.Columns.Add("sell_amount");
            dt.Columns.Add("sub_status");
            dt.Columns.Add("sub_money_status");
            dt.Columns.Add("weight");
            dt.Columns.Add("spec_real");
            dt.Columns.Add("product_price_id");
            
            string[] tmp = new string[2];
            // The logged-in employee must exist. tmp[0] and tmp[1] become the cashier and the
            // cashier point in the order header.
            bool bGetUserInfo = mysql.GetLoginUser(EMP_NO, out tmp);

            if (bGetUserInfo == false)
            {
                mysql.RollbackTrans();
                Log.Write("下单", "用户" + EMP_NO + "不存在！");
                S_MSG = "用户" + EMP_NO + "不存在！";
                return false;
            }

            // Without a member card the member id stays "0" and the member code stays empty. With
            // a card that matches no member, the whole order is rejected.
            string sMemShip = "0";
            string sMemCode = "";
            if (S_CARD != "")
            {
                bool bGetOneMember = mysql.GetOneMember(PROVIDER_ID.ToString(), S_CARD, out sMemShip, out sMemCode);
                if (bGetOneMember == false)
                {
                    mysql.RollbackTrans();
                    Log.Write("下单", "会员" + S_CARD + "不存在！");
                    S_MSG = "会员" + S_CARD + "不存在！";
                    return false;
                }
            }
            // The header is a positional list, so the order of these Add calls is the column order
            // InsertOneOrder receives. Inserting or moving an entry shifts every later field.
            rowData.Add(PROVIDER_ID.ToString());                                                               //my_id
            rowData.Add(WAREHOUSE_ID.ToString());                                                              //仓库id
            rowData.Add(tmp[0]);                                                                               //收银员
            rowData.Add(tmp[1]);                         //收银点
            // The totals come from shared state: dAmount is the grid total, and DISCOUNT and
            // ACTUAL_MONEY are the discount and the amount received.
            rowData.Add(dAmount.ToString());                                                                   //总应收
            rowData.Add(DISCOUNT.ToString());                                                                  //总优惠
            rowData.Add(ACTUAL_MONEY.ToString());                                                              //总实收
            rowData.Add(sMemShip);                                                             //会员ID
            rowData.Add(sMemCode);                                                                                //会员编号
            rowData.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));                                         //日期
            rowData.Add("1");	//订单状态
            rowData.Add(SMoneyType);
            rowData.Add("1");                                                                                   //订单同步状态
            rowData.Add("0");                                                                                   //订单折扣
            // The item count is the number of grid rows, not the sum of their quantities.
            rowData.Add(dataGridView_goods.Rows.Count.ToString());                                             //件数
            rowData.Add("0.00");                                                                                //差额应收
            rowData.Add("");
            rowData.Add(sOrderSn);
            rowData.Add(iOrderId.ToString());
            rowData.Add(iUploaded.ToString());
            rowData.Add(CASHIER_LOG_ID.ToString());
            rowData.Add(S_CARD);                                    //会员卡号
            rowData.Add(dCardPrice.ToString());                                 // DECIMAL(18, 2)   不能为null
            rowData.Add(dRmbPrice.ToString());                                    // DECIMAL(18, 2)
            rowData.Add(dScore.ToString());                                   //积分
            rowData.Add(dWxPrice.ToString());                                    // DECIMAL(18, 2)
            rowData.Add(dAlipayPrice.ToString());                                    // DECIMAL(18, 2)

            rowData.Add("0");                                            //银联闪付2  	bigint(20)
            rowData.Add("0");                                    //renew_member	double
            rowData.Add(dBankPrice.ToString());                                       //BANK_CARD_PRICE 	银行卡金额	decimal(18,2)
            rowData.Add(dUnitPrice.ToString());                                       //UNIONPAY_BANKCARD_PRICE		银联闪付金额	decimal(18,2) NOT NULL DEFAULT '0.00',
            rowData.Add(sPayCode);                                      //PAY_CODE	门店支付码	varchar(100) DEFAULT NULL
            rowData.Add("0");                                      // wx_hy_balance微信支付后会员账户余额	
            rowData.Add(LOCAL_CASHIER_LOG_ID.ToString()); //top_id 供应商所选择的收银台ID


            // dScoreNum is rebuilt from zero for each order. A weighed row adds 1 and any other
            // row adds its quantity, so two packs plus one weighed row give 3.
            dScoreNum = 0;
            for (int iIndex = 0; iIndex < dataGridView_goods.Rows.Count; iIndex++)
            {
                // Inside this loop, dNum is a local string holding the row's quantity. It hides
                // the field dNum of the same name.
                string sBarCode = (dataGridView_goods.Rows[iIndex].Cells[1].Value).ToString();                        //条码
                string sProduct_id = (dataGridView_goods.Rows[iIndex].Cells[2].Value).ToString();									//商品编码
                string sProduct = (dataGridView_goods.Rows[iIndex].Cells[3].Value).ToString();

                //过滤'字符
                int j = sProduct.IndexOf("'");
                if (j > -1)
                {
                    sProduct = sProduct.Remove(j, 1);
                }

                //过滤/字符
                j = sProduct.IndexOf("/");
                if (j > -1)
                {
                    sProduct = sProduct.Remove(j, 1);
                }

                //过滤\字符
                j = sProduct.IndexOf("\\");
                if (j > -1)
                {
                    sProduct = sProduct.Remove(j, 1);
                }

                string sSellUnit = (dataGridView_goods.Rows[iIndex].Cells[5].Value).ToString();

                // The sell price is the bargain price from cell 7 when there is one, otherwise the
                // unit price from cell 6.
                string sPrice = (dataGridView_goods.Rows[iIndex].Cells[6].Value).ToString(); //售价
                if ((dataGridView_goods.Rows[iIndex].Cells[7].Value).ToString() != "")
                {
                    sPrice = (dataGridView_goods.Rows[iIndex].Cells[7].Value).ToString();  //专柜价
                }

                string dNum = (dataGridView_goods.Rows[iIndex].Cells[8].Value).ToString();                  //数量
                string dKiloNum = (dataGridView_goods.Rows[iIndex].Cells[9].Value).ToString();              //公斤数
                string sDiscount = (dataGridView_goods.Rows[iIndex].Cells[10].Value).ToString();            //折扣
                string sMoney = (dataGridView_goods.Rows[iIndex].Cells[11].Value).ToString();               //金额

                string sSpec = (dataGridView_goods.Rows[iIndex].Cells[4].Value).ToString();                        //规格

                j = sSpec.IndexOf("'");
                if (j > -1)
                {
                    sSpec = sSpec.Replace("'", "");
                }

                //过滤/字符
                j = sSpec.IndexOf("/");
                if (j > -1)
                {
                    sSpec = sSpec.Replace("/", "");
                }

                //过滤\字符
                j = sSpec.IndexOf("\\");
                if (j > -1)
                {
                    sSpec = sSpec.Replace("\\", "");
                }

                if ((dataGridView_goods.Rows[iIndex].Cells[14].Value).ToString() == "是")//是否称重
                {
                    dScoreNum++;
                }
                else
                {
                    dScoreNum += Convert.ToDouble(dNum);
                }

                //获取产品
                GetProductDetail productData = null;
                // Product id "0" marks a code-less item and skips the lookup. Other ids are
                // fetched online through ProductGetOne or offline from the local product table.
                List<string> rowData2 = null;
                if (sProduct_id != "0")
                {
                    bool result = false;
                    if (IS_NET_CONNECTED)
                    {
                        BackInterface back = new BackInterface();
                        result = back.ProductGetOne(sProduct_id, out productData);
                    }
                    else
                    {
                        result = mysql.GetOneProduct(sProduct_id, out rowData2);
                    }
                    // The order fails when the lookup reports failure, or when both results are
                    // null for an item that is not 无码商品.
                    if (result == false || (productData == null && rowData2 == null && sProduct!="无码商品"))
                    {
                        mysql.RollbackTrans();
                        Log.Write("下单", "产品"+sProduct +"不存在！");
                        S_MSG = "产品" + sProduct + "不存在！";
                        return false;
                    }

                }

                DataRow dr = dt.NewRow();
                // With no product details, either because the id was "0" or because a 无码商品 lookup
                // returned nothing, the row takes the store's own provider and warehouse ids and
                // zero or empty product fields.
                if (productData == null&& rowData2 == null)
                {
                    dr["provider_id"] = PROVIDER_ID;
                    dr["warehouse_id"] = WAREHOUSE_ID;
                    dr["sell_order_id"] = 0;
                    dr["product_id"] = 0;
                    dr["product_name"] = "无码商品";
                    dr["product_bh"] = "";
                    dr["barcode"] = sBarCode;
                    dr["basic_unit"] = "";
                    dr["convert_unit"] = "";
                    dr["convert_number"] = 0;
                    dr["consumable"] = 0;
                    dr["sell_unit"] = sSellUnit;
                    dr["sell_price"] = sPrice;
                    dr["discount"] = sDiscount;
                    dr["sell_num"] = dNum;
                    dr["sell_amount"] = sMoney;
                    dr["sub_status"] = 1;
                    dr["sub_money_status"] = 1;
                    dr["weight"] = double.Parse(dKiloNum);
                    dr["spec_real"] = sSpec;
                    // lstProducts is indexed by grid row, so it needs at least as many entries as
                    // the grid has rows, in the same order.
                    dr["product_price_id"] = lstProducts[iIndex].productPriceId;

                }
                else if (productData != null)
                {
                    // Online details supply the provider, warehouse, product id, name, number and
                    // basic unit. The conversion fields are fixed at empty and "0".
                    dr["provider_id"] = productData.Data.Detail.ProviderId;
                    dr["warehouse_id"] = productData.Data.Detail.WarehouseId;
                    dr["sell_order_id"] = 0;
                    dr["product_id"] = productData.Data.Detail.ID;
                    dr["product_name"] = productData.Data.Detail.Product;
                    dr["product_bh"] = productData.Data.Detail.ProductBh;
                    dr["barcode"] = sBarCode;
                    dr["basic_unit"] = productData.Data.Detail.BasicUnit;
                    dr["convert_unit"] = "";
                    dr["convert_number"] = "0";
                    dr["consumable"] = "0";
                    dr["sell_unit"] = sSellUnit;
                    dr["sell_price"] = sPrice;
                    dr["discount"] = sDiscount;
                    dr["sell_num"] = dNum;
                    dr["sell_amount"] = sMoney;
                    dr["sub_status"] = 1;
                    dr["sub_money_status"] = 1;
                    // The weight goes through double.Parse, so the grid's kilogram cell must hold
                    // a number, for example "0" or "1.250".
                    dr["weight"] = double.Parse(dKiloNum);
                    dr["spec_real"] = sSpec;
                    dr["product_price_id"] = lstProducts[iIndex].productPriceId;
                }
                else if (rowData2 != null)
                {
                    // Local product rows are read by position: 1 provider, 2 warehouse, 20 product
                    // id, 3 name, 4 number, 13 basic unit, 14 and 15 conversion unit and number,
                    // 18 consumable.
                    dr["provider_id"] = rowData2[1].ToString();
                    dr["warehouse_id"] = rowData2[2].ToString();
                    dr["sell_order_id"] = 0;
                    dr["product_id"] = rowData2[20].ToString();
                    dr["product_name"] = rowData2[3].ToString();
                    dr["product_bh"] = rowData2[4].ToString();
                    dr["barcode"] = sBarCode;
                    dr["basic_unit"] = rowData2[13].ToString();
                    dr["convert_unit"] = rowData2[14].ToString();
                    dr["convert_number"] = rowData2[15].ToString();
                    dr["consumable"] = rowData2[18].ToString();
                    dr["sell_unit"] = sSellUnit;
                    dr["sell_price"] = sPrice;
                    dr["discount"] = sDiscount;
                    dr["sell_num"] = dNum;
                    dr["sell_amount"] = sMoney;
                    dr["sub_status"] = 1;
                    dr["sub_money_status"] = 1;
                    dr["weight"] = double.Parse(dKiloNum);
                    dr["spec_real"] = sSpec;
                    dr["product_price_id"] = lstProducts[iIndex].productPriceId;
                }

                dt.Rows.Add(dr);
            }

            // The header and all the sub-order rows go in one call, which also sets the sOrderId
            // field. On success the table is returned so the caller can use the sub-order rows.
            bool bInsertOneOrder = mysql.InsertOneOrder(rowData, dt, out sOrderId);
            if (bInsertOneOrder == true)
            {
                dtSubOrder = dt;
                return true;
            }
            else
            {
                // After a failed insert, sOrderId is appended to both the log entry and the
                // message shown to the user.
                mysql.RollbackTrans();
                Log.Write("下单", "生成订单失败！" + sOrderId);
                S_MSG = "生成订单失败！" + sOrderId;
                return false;
            }
        }
        #endregion
    }
}

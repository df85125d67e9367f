/*
 * Reads and changes stock and sales-order rows in MySQL through the class's shared connection
 * sqlCon and, when that connection is already open, its shared transaction mySqlTransaction.
 * Reducing stock first looks in product_split for a larger spec that can be broken down. It then
 * lowers the current spec's num and writes a stock log through AddOneStockLog. If stock falls
 * short, it recursively reduces the larger spec and adds the split units back through
 * AddProductNum. The lookup methods copy one product row into a positional string list, or
 * sell_order rows into a DataTable with a fixed column order; errors appear in a MessageBoxEx
 * owned by out_form and become a false return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using System.Linq;
using System.Windows.Forms;
using RalmeRa;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// Lowers the stock of product sId in spec sSpecReal by dInNum and returns true when every
        /// step finishes. sFrom is passed on as the first stock-log field. With bFlag true, the
        /// method refuses with a message when current stock is below dInNum. With bFlag false, the
        /// shortfall is covered by splitting a larger spec if split data exists; otherwise num is
        /// simply allowed to go below zero. False comes back on short stock, a failed log, a failed
        /// nested stock change, or any exception.
        /// </summary>
        public bool ReduceProductNum(string sFrom, string sId, string sSpecReal, double dInNum, bool bFlag=false)
        {
            // True only when this call found the connection closed and opened it; then it must
            // close the connection again and leaves commands unbound from mySqlTransaction. When
            // false, the caller already holds the connection open, so every command below joins
            // mySqlTransaction and the connection is left open on return.
            bool bIsTransaction = false;
            if (this.sqlCon.State == ConnectionState.Closed)
            {
                this.sqlCon.Open();
                bIsTransaction = true;
            }
            try
            {
                // 检查product_split是否存在
                MySqlCommand cmd_search = new MySqlCommand("select * from product_split where product_id=@product_id and small_spec_real=@small_spec_real;", this.sqlCon);
                cmd_search.Parameters.AddWithValue("@product_id", sId);
                cmd_search.Parameters.AddWithValue("@small_spec_real", sSpecReal);
                if (!bIsTransaction)
                {
                    cmd_search.Transaction = mySqlTransaction;
                }
                // Each matching product_split row names a larger spec (big_spec_real) and times,
                // the count of sSpecReal units that one unit of that spec yields; one small spec
                // may have several such rows.
                MySqlDataReader mySqlDataReader_search = cmd_search.ExecuteReader();
                string sBigProductPriceId = "0";    //拆分基础表的大产品id
                string sBigSpecReal = "";           //拆分基础表的大产品的规格
                double dTimes = 0;                  //拆分基础表的大产品换算的小产品倍数
                string sMaxBigSpecReal = "";                //该小产品拆分的最大倍数的大产品规格
                double dMaxTimes = 0;                         //该小产品拆分的最大倍数
                // Keeps the row with the largest times, so splitting uses the biggest available
                // unit; the strict comparison keeps the first row read when two tie. Example: rows
                // with times 6 and 12 leave dMaxTimes 12 and its spec in sMaxBigSpecReal. With no
                // rows, dMaxTimes stays 0 and no split is attempted later.
                while (mySqlDataReader_search.Read())
                {
                    sBigProductPriceId = mySqlDataReader_search["big_product_price_id"].ToString();
                    sBigSpecReal = mySqlDataReader_search["big_spec_real"].ToString();
                    // double.Parse throws on empty or non-numeric text, for example a NULL column;
                    // the catch below then reports the error and returns false.
                    dTimes = double.Parse(mySqlDataReader_search["times"].ToString());
                    if (dTimes > dMaxTimes)
                    {
                        sMaxBigSpecReal = sBigSpecReal;                        
                        dMaxTimes = dTimes;
                    }
                }
                // The reader must be closed before the next command runs, because a MySQL
                // connection allows only one open data reader at a time.
                mySqlDataReader_search.Close();

                // 查询调出产品的当前库存数量
                MySqlCommand cmd_current = new MySqlCommand("select * from product_price where product_id=@product_id and spec_real=@spec_real and is_food=0 and is_del=0;", this.sqlCon);
                cmd_current.Parameters.AddWithValue("@product_id", sId);
                cmd_current.Parameters.AddWithValue("@spec_real", sSpecReal);
                if (!bIsTransaction)
                {
                    cmd_current.Transaction = mySqlTransaction;
                }
                // Stays 0 when no product_price row matches the is_food=0 and is_del=0 filter, so
                // any positive dInNum is then treated as a shortfall.
                double dCurrentNum = 0;
                MySqlDataReader mySqlDataReader_current = cmd_current.ExecuteReader();
                
                // Only the first matching row is read; further rows for the same product and spec
                // are ignored.
                if (mySqlDataReader_current.Read())
                {
                    dCurrentNum = double.Parse(mySqlDataReader_current["num"].ToString());    //调出产品当前的库存数量
                }
                mySqlDataReader_current.Close();

                // The stock check applies only when bFlag is true. The recursive call below passes
                // false, so a larger spec being split is never refused for its own shortage.
                if (bFlag && dInNum > dCurrentNum)
                {
                    MessageBox.Show("调出产品库存不足！");
                    if (bIsTransaction)
                    {
                        this.sqlCon.Close();
                    }
                    return false;
                }

                // 记录是否需要拆分大产品，并记住需要的大产品的数量
                // 需要拆分大产品的数量
                double dWantBigNum = 0;
                double dRealBigNum = 0;    // 实际需要的大规格数量

                // Example: dInNum 10, dCurrentNum 3, dMaxTimes 4 gives (10-3)/4 = 1.75. That
                // rounds up to 2 large units, which yield 2*4 = 8 small units. Whole large units
                // must be opened, hence Math.Ceiling.
                if (dInNum > dCurrentNum && dMaxTimes > 0)  // 如果调出数量大于当前库存数量,并且存在拆分基础数据
                {
                    dWantBigNum = (dInNum - dCurrentNum) / dMaxTimes;
                    dWantBigNum = Math.Ceiling(dWantBigNum);
                    // dRealBigNum is counted in small units, not large ones. It is the amount
                    // added back to sSpecReal after the large spec is reduced by dWantBigNum.
                    dRealBigNum = dWantBigNum * dMaxTimes;  // 实际拆分需要的大规格数量
                }

                // 更新调出仓库的库存
                MySqlCommand cmd = new MySqlCommand("update product_price set num=num-" + dInNum + ",out_num=out_num+" + dInNum+",updated_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where product_id="
                    + "@product_id and spec_real=@spec_real and is_food=0 and is_del=0; ", this.sqlCon);
                cmd.Parameters.AddWithValue("@product_id", sId);
                cmd.Parameters.AddWithValue("@spec_real", sSpecReal);
                if (!bIsTransaction)
                {
                    cmd.Transaction = mySqlTransaction;
                }
                // The affected row count is not checked; when no row matches, nothing changes but
                // the method goes on to log and split as if it had.
                cmd.ExecuteNonQuery();

                // AddOneStockLog receives a positional list in this order: source, the fixed value
                // "2", product id, spec, a short title meaning stock reduced, a longer note, and
                // the quantity as text. Changing the order changes what each field means to the
                // receiver.
                List<string> lstData = new List<string>();
                lstData.Add(sFrom);
                lstData.Add("2");
                lstData.Add(sId);
                lstData.Add(sSpecReal);
                lstData.Add("库存减少");
                lstData.Add("产品因调货或售出而库存减少");
                lstData.Add(dInNum.ToString());
                // A false result returns at once. The update above is not reversed here, and
                // finally still closes a connection this call opened.
                if (!AddOneStockLog(lstData))
                {
                    return false;
                }

                // 如果需要减少大产品的数量
                if (dWantBigNum > 0)
                {
                    // Recurses on the larger spec with source "3" and bFlag false, reducing it by
                    // dWantBigNum whole units. That call repeats this lookup for sMaxBigSpecReal,
                    // so a chain of ever larger specs can be split in turn. Because the connection
                    // is now open, the nested call binds its commands to mySqlTransaction.
                    if (!this.ReduceProductNum("3", sId, sMaxBigSpecReal, dWantBigNum, false))
                    {
                        return false;
                    }
                }
                if (dRealBigNum > 0)
                {
                    // Adds the split units back to the original spec. Continuing the example: 3 -
                    // 10 + 8 leaves 1 unit of sSpecReal, and the larger spec drops by 2.
                    if (!this.AddProductNum("3", sId, sSpecReal, dRealBigNum))
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception shows its message in a dialog owned by out_form, writes it to Log,
                // and closes the connection if this call opened it.
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
                Log.Write(ex.Message);
                if (bIsTransaction)
                {
                    this.sqlCon.Close();
                }
                // The failure is also sent through BackInterface.UploadErr together with the
                // provider id, shop name and machine code from Main, with a prefix meaning product
                // quantity update failed.
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新产品数量失败：" + ex.Message,"1");
                return false;
            }
            finally
            {
                // 关闭数据库连接
                if (bIsTransaction)
                {
                    // Runs on every exit from the try, including the early false returns, so a
                    // connection this call opened is always closed.
                    this.sqlCon.Close();
                }
            }
            // 更新调出仓库完成


            return true;
        }

        /// <summary>
        /// Fetches the non-food product row whose product_id equals sProductId and copies 21 fields
        /// as strings into lstData in fixed positions. It returns true only when a row was found.
        /// Callers read fields by index: 0 id, 10 num, 17 price, 20 product_id. On no match the
        /// list is empty and the result false.
        /// </summary>
        public bool GetOneProduct(string sProductId, out List<string> lstData)
        {
            bool bResult = false;
            // The list is created before the try, so the out parameter is never null, even when
            // the query fails.
            lstData = new List<string>();

            bool bIsTransaction = false;

            try
            {
                MySqlCommand cmd = new MySqlCommand("select * from product where product_id=@product_id and is_food=0;", this.sqlCon);
                cmd.Parameters.AddWithValue("@product_id", sProductId);

                // A closed connection is opened here and closed again in finally; an already open
                // one is used inside the caller's mySqlTransaction and left open.
                if (this.sqlCon.State == ConnectionState.Closed)  // 如果是商城接口使用，则连接数据库   (未开事务)
                {
                    this.sqlCon.Open();

                    bIsTransaction = true;
                }
                else
                {
                    cmd.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                // Only the first matching row is copied.
                if (mySqlDataReader_select.Read()) // 找到了该条记录
                {
                    lstData.Add(mySqlDataReader_select["id"].ToString());
                    lstData.Add(mySqlDataReader_select["provider_id"].ToString());
                    lstData.Add(mySqlDataReader_select["warehouse_id"].ToString());
                    lstData.Add(mySqlDataReader_select["product_name"].ToString());
                    lstData.Add(mySqlDataReader_select["product_bh"].ToString());
                    lstData.Add(mySqlDataReader_select["article_no"].ToString());
                    lstData.Add(mySqlDataReader_select["product_type_id"].ToString());
                    lstData.Add(mySqlDataReader_select["product_type_name"].ToString());
                    lstData.Add(mySqlDataReader_select["brand"].ToString());
                    lstData.Add(mySqlDataReader_select["place_area"].ToString());
                    lstData.Add(mySqlDataReader_select["num"].ToString());
                    lstData.Add(mySqlDataReader_select["in_num"].ToString());
                    lstData.Add(mySqlDataReader_select["out_num"].ToString());
                    lstData.Add(mySqlDataReader_select["basic_unit"].ToString());
                    lstData.Add(mySqlDataReader_select["convert_unit"].ToString());
                    lstData.Add(mySqlDataReader_select["convert_number"].ToString());
                    lstData.Add(mySqlDataReader_select["unit"].ToString());
                    lstData.Add(mySqlDataReader_select["price"].ToString());
                    lstData.Add(mySqlDataReader_select["consumable"].ToString());
                    lstData.Add(mySqlDataReader_select["create_at"].ToString());
                    lstData.Add(mySqlDataReader_select["product_id"].ToString());
                    bResult = true;
                }

                mySqlDataReader_select.Close();

            }
            catch (Exception ex)
            {
                // An exception only shows a dialog; the method returns false, and lstData may
                // already hold part of the row if the failure came while reading fields.
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                if (bIsTransaction)
                {
                    this.sqlCon.Close();
                }
            }

            return bResult;
        }
        /// <summary>
        /// Same as GetOneProduct, with the same 21-field positional layout, but matches only rows
        /// with is_food=1.
        /// </summary>
        public bool GetOneFood(string sProductId, out List<string> lstData)
        {
            bool bResult = false;
            lstData = new List<string>();

            bool bIsTransaction = false;

            try
            {
                MySqlCommand cmd = new MySqlCommand("select * from product where product_id=@product_id and is_food=1;", this.sqlCon);
                cmd.Parameters.AddWithValue("@product_id", sProductId);

                if (this.sqlCon.State == ConnectionState.Closed)  // 如果是商城接口使用，则连接数据库   (未开事务)
                {
                    this.sqlCon.Open();

                    bIsTransaction = true;
                }
                else
                {
                    cmd.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                if (mySqlDataReader_select.Read()) // 找到了该条记录
                {
                    lstData.Add(mySqlDataReader_select["id"].ToString());
                    lstData.Add(mySqlDataReader_select["provider_id"].ToString());
                    lstData.Add(mySqlDataReader_select["warehouse_id"].ToString());
                    lstData.Add(mySqlDataReader_select["product_name"].ToString());
                    lstData.Add(mySqlDataReader_select["product_bh"].ToString());
                    lstData.Add(mySqlDataReader_select["article_no"].ToString());
                    lstData.Add(mySqlDataReader_select["product_type_id"].ToString());
                    lstData.Add(mySqlDataReader_select["product_type_name"].ToString());
                    lstData.Add(mySqlDataReader_select["brand"].ToString());
                    lstData.Add(mySqlDataReader_select["place_area"].ToString());
                    lstData.Add(mySqlDataReader_select["num"].ToString());
                    lstData.Add(mySqlDataReader_select["in_num"].ToString());
                    lstData.Add(mySqlDataReader_select["out_num"].ToString());
                    lstData.Add(mySqlDataReader_select["basic_unit"].ToString());
                    lstData.Add(mySqlDataReader_select["convert_unit"].ToString());
                    lstData.Add(mySqlDataReader_select["convert_number"].ToString());
                    lstData.Add(mySqlDataReader_select["unit"].ToString());
                    lstData.Add(mySqlDataReader_select["price"].ToString());
                    lstData.Add(mySqlDataReader_select["consumable"].ToString());
                    lstData.Add(mySqlDataReader_select["create_at"].ToString());
                    lstData.Add(mySqlDataReader_select["product_id"].ToString());
                    bResult = true;
                }

                mySqlDataReader_select.Close();

            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                if (bIsTransaction)
                {
                    this.sqlCon.Close();
                }
            }

            return bResult;
        }
        /// <summary>
        /// Loads every sell_order row for sProvider_id that is not marked deleted into a new
        /// 16-column DataTable. It returns true only when at least one row was loaded, so an empty
        /// result and a failed query both give false.
        /// </summary>
        public bool GetAllOrder(string sProvider_id, out DataTable dtData)
        {
            bool bResult = false;
            dtData = new DataTable();
            // Columns added by name alone default to string, so reader values are stored as text,
            // or as DBNull for NULL fields.
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("cashier_id");
            dtData.Columns.Add("cashier_name");
            dtData.Columns.Add("customer_id");
            dtData.Columns.Add("customer_name");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("sell_actual_amount");
            dtData.Columns.Add("sell_time");
            dtData.Columns.Add("status");
            dtData.Columns.Add("money_type");
            dtData.Columns.Add("is_billed");
            dtData.Columns.Add("return_money");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("order_sn");
            
            try
            {
                MySqlCommand cmd = new MySqlCommand("select * from sell_order where provider_id=@provider_id and is_del=0;", this.sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                // Unlike the methods that check State, this opens the connection unconditionally
                // and finally closes it unconditionally, so it cannot be used inside a caller's
                // open transaction.
                this.sqlCon.Open();
                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                while (mySqlDataReader_select.Read())
                {
                    // The row indexes follow the column order added above; adding or moving a
                    // column means changing both lists together.
                    DataRow drNew = dtData.NewRow();
                    drNew[0] = mySqlDataReader_select["id"];
                    drNew[1] = mySqlDataReader_select["provider_id"];
                    drNew[2] = mySqlDataReader_select["warehouse_id"];
                    drNew[3] = mySqlDataReader_select["cashier_id"];
                    drNew[4] = mySqlDataReader_select["cashier_name"];
                    drNew[5] = mySqlDataReader_select["customer_id"];
                    drNew[6] = mySqlDataReader_select["customer_name"];
                    drNew[7] = mySqlDataReader_select["sell_amount"];
                    drNew[8] = mySqlDataReader_select["sell_actual_amount"];
                    drNew[9] = mySqlDataReader_select["sell_time"];
                    drNew[10] = mySqlDataReader_select["status"];
                    drNew[11] = mySqlDataReader_select["money_type"];
                    drNew[12] = mySqlDataReader_select["is_billed"];
                    drNew[13] = mySqlDataReader_select["return_money"];
                    drNew[14] = mySqlDataReader_select["discount"];
                    drNew[15] = mySqlDataReader_select["order_sn"];
                    dtData.Rows.Add(drNew);

                }

                mySqlDataReader_select.Close();

                if (dtData.Rows.Count>0)
                {
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                // The shared connection is closed whether the query succeeded or not.
                this.sqlCon.Close();
            }

            return bResult;
        }
        /// <summary>
        /// Returns one page of the rows that GetAllOrder would load, with the same columns and the
        /// same false result for an empty page. iOffset counts rows, not pages: page 3 with
        /// iPageSize 20 needs iOffset 40.
        /// </summary>
        public bool GetAllOrderPage(string sProvider_id, int iPageSize,int iOffset,out DataTable dtData)
        {
            bool bResult = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("cashier_id");
            dtData.Columns.Add("cashier_name");
            dtData.Columns.Add("customer_id");
            dtData.Columns.Add("customer_name");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("sell_actual_amount");
            dtData.Columns.Add("sell_time");
            dtData.Columns.Add("status");
            dtData.Columns.Add("money_type");
            dtData.Columns.Add("is_billed");
            dtData.Columns.Add("return_money");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("order_sn");

            try
            {
                // MySQL's LIMIT a,b skips a rows and returns at most b. With no ORDER BY, which
                // rows fall on each page is left to the server.
                MySqlCommand cmd = new MySqlCommand("select * from sell_order where provider_id=@provider_id and is_del=0 limit " + iOffset + "," + iPageSize + ";", this.sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                this.sqlCon.Open();
                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                while (mySqlDataReader_select.Read())
                {
                    DataRow drNew = dtData.NewRow();
                    drNew[0] = mySqlDataReader_select["id"];
                    drNew[1] = mySqlDataReader_select["provider_id"];
                    drNew[2] = mySqlDataReader_select["warehouse_id"];
                    drNew[3] = mySqlDataReader_select["cashier_id"];
                    drNew[4] = mySqlDataReader_select["cashier_name"];
                    drNew[5] = mySqlDataReader_select["customer_id"];
                    drNew[6] = mySqlDataReader_select["customer_name"];
                    drNew[7] = mySqlDataReader_select["sell_amount"];
                    drNew[8] = mySqlDataReader_select["sell_actual_amount"];
                    drNew[9] = mySqlDataReader_select["sell_time"];
                    drNew[10] = mySqlDataReader_select["status"];
                    drNew[11] = mySqlDataReader_select["money_type"];
                    drNew[12] = mySqlDataReader_select["is_billed"];
                    drNew[13] = mySqlDataReader_select["return_money"];
                    drNew[14] = mySqlDataReader_select["discount"];
                    drNew[15] = mySqlDataReader_select["order_sn"];
                    dtData.Rows.Add(drNew);

                }

                mySqlDataReader_select.Close();

                if (dtData.Rows.Count > 0)
                {
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                this.sqlCon.Close();
            }

            return bResult;
        }
        /// <summary>
        /// Searches sell_order for non-deleted rows whose order_sn contains keyword, newest id
        /// first and one page at a time, into a 21-column table. It returns true only when the page
        /// holds rows.
        /// </summary>
        public bool SearchOrder(string sProvider_id, int iPageSize, int iOffset,string keyword, out DataTable dtData)
        {
            bool bResult = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("cashier_id");
            dtData.Columns.Add("cashier_name");
            dtData.Columns.Add("customer_id");
            dtData.Columns.Add("customer_name");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("sell_actual_amount");
            dtData.Columns.Add("sell_time");
            dtData.Columns.Add("status");
            dtData.Columns.Add("money_type");
            dtData.Columns.Add("is_billed");
            dtData.Columns.Add("return_money");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("order_sn");
            // These five payment columns come in a different order than in GetUploadOrder, so code
            // that handles both tables should read these columns by name rather than index.
            dtData.Columns.Add("alipay_price");
            dtData.Columns.Add("wx_price");
            dtData.Columns.Add("rmb_price");
            dtData.Columns.Add("card_price");
            dtData.Columns.Add("card");

            try
            {
                // Rows with provider_id 0 are included alongside the given provider's rows.
                // Ordering by id descending makes iOffset 0 the newest page.
                MySqlCommand cmd = new MySqlCommand("select * from sell_order where (provider_id=0 or provider_id=@provider_id) and order_sn like @keyword and is_del=0 order by id desc limit " + iOffset + "," + iPageSize + ";", this.sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                // The keyword is wrapped in % for a substring match: "1203" matches any order_sn
                // containing 1203. An empty keyword becomes "%%", which matches every non-NULL
                // order_sn.
                cmd.Parameters.AddWithValue("@keyword", "%" + keyword + "%");
                this.sqlCon.Open();
                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                while (mySqlDataReader_select.Read())
                {
                    DataRow drNew = dtData.NewRow();
                    drNew[0] = mySqlDataReader_select["id"];
                    drNew[1] = mySqlDataReader_select["provider_id"];
                    drNew[2] = mySqlDataReader_select["warehouse_id"];
                    drNew[3] = mySqlDataReader_select["cashier_id"];
                    drNew[4] = mySqlDataReader_select["cashier_name"];
                    drNew[5] = mySqlDataReader_select["customer_id"];
                    drNew[6] = mySqlDataReader_select["customer_name"];
                    drNew[7] = mySqlDataReader_select["sell_amount"];
                    drNew[8] = mySqlDataReader_select["sell_actual_amount"];
                    drNew[9] = mySqlDataReader_select["sell_time"];
                    drNew[10] = mySqlDataReader_select["status"];
                    drNew[11] = mySqlDataReader_select["money_type"];
                    drNew[12] = mySqlDataReader_select["is_billed"];
                    drNew[13] = mySqlDataReader_select["return_money"];
                    drNew[14] = mySqlDataReader_select["discount"];
                    drNew[15] = mySqlDataReader_select["order_sn"];
                    drNew[16] = mySqlDataReader_select["alipay_price"];
                    drNew[17] = mySqlDataReader_select["wx_price"];
                    drNew[18] = mySqlDataReader_select["rmb_price"];
                    drNew[19] = mySqlDataReader_select["card_price"];
                    drNew[20] = mySqlDataReader_select["card"];
                    dtData.Rows.Add(drNew);

                }

                mySqlDataReader_select.Close();

                if (dtData.Rows.Count > 0)
                {
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                this.sqlCon.Close();
            }

            return bResult;
        }

        /// <summary>
        /// Collects every sell_order row for sProvider_id or provider 0 with is_uploaded=0 into a
        /// 25-column table, returning true when any exist. It joins the caller's transaction when
        /// the connection is already open, as GetOneProduct does.
        /// </summary>
        public bool GetUploadOrder(string sProvider_id, out DataTable dtData)
        {
            bool bIsTransaction = false;  // 是否开启数据库
            bool bResult = false;
            
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("cashier_id");
            dtData.Columns.Add("cashier_name");
            dtData.Columns.Add("customer_id");
            dtData.Columns.Add("customer_name");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("sell_actual_amount");
            dtData.Columns.Add("sell_time");
            dtData.Columns.Add("status");
            dtData.Columns.Add("money_type");
            dtData.Columns.Add("is_billed");
            dtData.Columns.Add("return_money");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("order_sn");
            dtData.Columns.Add("card");
            dtData.Columns.Add("card_price");
            dtData.Columns.Add("wx_price");
            dtData.Columns.Add("alipay_price");
            dtData.Columns.Add("rmb_price");
            dtData.Columns.Add("unit_price");
            dtData.Columns.Add("integral");
            dtData.Columns.Add("pay_code");
            dtData.Columns.Add("is_food");
            try
            {
                // Only the upload flag is filtered: rows marked deleted are still returned here,
                // unlike in the listing methods above.
                MySqlCommand cmd = new MySqlCommand("select * from sell_order where (provider_id=0 or provider_id=@provider_id) and is_uploaded=0;", this.sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                // Opened here only when closed; bIsTransaction then makes finally close it.
                // Otherwise the command runs inside mySqlTransaction and the connection stays
                // open.
                if (this.sqlCon.State == ConnectionState.Closed)  // 如果是商城接口使用，则连接数据库   (未开事务)
                {
                    this.sqlCon.Open();

                    bIsTransaction = true;
                }
                else
                {
                    cmd.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                while (mySqlDataReader_select.Read())
                {
                    DataRow drNew = dtData.NewRow();
                    drNew[0] = mySqlDataReader_select["id"];
                    drNew[1] = mySqlDataReader_select["provider_id"];
                    drNew[2] = mySqlDataReader_select["warehouse_id"];
                    drNew[3] = mySqlDataReader_select["cashier_id"];
                    drNew[4] = mySqlDataReader_select["cashier_name"];
                    drNew[5] = mySqlDataReader_select["customer_id"];
                    drNew[6] = mySqlDataReader_select["customer_name"];
                    drNew[7] = mySqlDataReader_select["sell_amount"];
                    drNew[8] = mySqlDataReader_select["sell_actual_amount"];
                    drNew[9] = mySqlDataReader_select["sell_time"];
                    drNew[10] = mySqlDataReader_select["status"];
                    drNew[11] = mySqlDataReader_select["money_type"];
                    drNew[12] = mySqlDataReader_select["is_billed"];
                    drNew[13] = mySqlDataReader_select["return_money"];
                    drNew[14] = mySqlDataReader_select["discount"];
                    drNew[15] = mySqlDataReader_select["order_sn"];
                    // Columns 16 to 24 follow the order added above: card, card_price, wx_price,
                    // alipay_price, rmb_price, unit_price, integral, pay_code, is_food.
                    drNew[16] = mySqlDataReader_select["card"];
                    drNew[17] = mySqlDataReader_select["card_price"];
                    drNew[18] = mySqlDataReader_select["wx_price"];
                    drNew[19] = mySqlDataReader_select["alipay_price"];
                    drNew[20] = mySqlDataReader_select["rmb_price"];
                    drNew[21] = mySqlDataReader_select["unit_price"];
                    drNew[22] = mySqlDataReader_select["integral"];
                    drNew[23] = mySqlDataReader_select["pay_code"];
                    drNew[24] = mySqlDataReader_select["is_food"];
                    
                    dtData.Rows.Add(drNew);

                }

                mySqlDataReader_select.Close();

                if (dtData.Rows.Count > 0)
                {
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                if (bIsTransaction)
                {
                    this.sqlCon.Close();
                }
            }

            return bResult;
        }



        /// <summary>
        /// Same as GetUploadOrder but limited to the sell_order row whose id is sLocalOrderId, and
        /// only while that row is still not uploaded. An order already uploaded therefore gives an
        /// empty table and false.
        /// </summary>
        public bool GetUploadOrderById(string sProvider_id, string sLocalOrderId, out DataTable dtData)
        {
            bool bIsTransaction = false;  // 是否开启数据库
            bool bResult = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("cashier_id");
            dtData.Columns.Add("cashier_name");
            dtData.Columns.Add("customer_id");
            dtData.Columns.Add("customer_name");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("sell_actual_amount");
            dtData.Columns.Add("sell_time");
            dtData.Columns.Add("status");
            dtData.Columns.Add("money_type");
            dtData.Columns.Add("is_billed");
            dtData.Columns.Add("return_money");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("order_sn");
            dtData.Columns.Add("card");
            dtData.Columns.Add("card_price");
            dtData.Columns.Add("wx_price");
            dtData.Columns.Add("alipay_price");
            dtData.Columns.Add("rmb_price");
            dtData.Columns.Add("unit_price");
            dtData.Columns.Add("integral");
            dtData.Columns.Add("pay_code");
            dtData.Columns.Add("is_food");
            try
            {
                // Besides the id, the row must belong to the given provider or to provider 0 and
                // still have is_uploaded=0.
                MySqlCommand cmd = new MySqlCommand("select * from sell_order where (provider_id=0 or provider_id=@provider_id) and id=@id and is_uploaded=0;", this.sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                cmd.Parameters.AddWithValue("@id", sLocalOrderId);
                if (this.sqlCon.State == ConnectionState.Closed)  // 如果是商城接口使用，则连接数据库   (未开事务)
                {
                    this.sqlCon.Open();

                    bIsTransaction = true;
                }
                else
                {
                    cmd.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader_select = cmd.ExecuteReader();

                // The loop copies every match, though a single id normally yields at most one row.
                while (mySqlDataReader_select.Read())
                {
                    DataRow drNew = dtData.NewRow();
                    drNew[0] = mySqlDataReader_select["id"];
                    drNew[1] = mySqlDataReader_select["provider_id"];
                    drNew[2] = mySqlDataReader_select["warehouse_id"];
                    drNew[3] = mySqlDataReader_select["cashier_id"];
                    drNew[4] = mySqlDataReader_select["cashier_name"];
                    drNew[5] = mySqlDataReader_select["customer_id"];
                    drNew[6] = mySqlDataReader_select["customer_name"];
                    drNew[7] = mySqlDataReader_select["sell_amount"];
                    drNew[8] = mySqlDataReader_select["sell_actual_amount"];
                    drNew[9] = mySqlDataReader_select["sell_time"];
                    drNew[10] = mySqlDataReader_select["status"];
                    drNew[11] = mySqlDataReader_select["money_type"];
                    drNew[12] = mySqlDataReader_select["is_billed"];
                    drNew[13] = mySqlDataReader_select["return_money"];
                    drNew[14] = mySqlDataReader_select["discount"];
                    drNew[15] = mySqlDataReader_select["order_sn"];
                    drNew[16] = mySqlDataReader_select["card"];
                    drNew[17] = mySqlDataReader_select["card_price"];
                    drNew[18] = mySqlDataReader_select["wx_price"];
                    drNew[19] = mySqlDataReader_select["alipay_price"];
                    drNew[20] = mySqlDataReader_select["rmb_price"];
                    drNew[21] = mySqlDataReader_select["unit_price"];
                    drNew[22] = mySqlDataReader_select["integral"];
                    drNew[23] = mySqlDataReader_select["pay_code"];
                    drNew[24] = mySqlDataReader_select["is_food"];
                    
                    dtData.Rows.Add(drNew);

                }

                mySqlDataReader_select.Close();

                if (dtData.Rows.Count > 0)
                {
                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

            }
            finally
            {
                // Closes the connection only if this call opened it, so a caller's open
                // transaction survives.
                if (bIsTransaction)
                {
                    this.sqlCon.Close();
                }
            }

            return bResult;
        }
    }
}

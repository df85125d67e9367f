/*
 * Reads member records and stock figures from MySQL (member, product_price, product, stock_log,
 * warehouse_transfer, sell_order and sell_sub_order) and returns them through out parameters or
 * DataTables whose columns callers read by position. Every method uses the shared sqlCon. Most
 * open it only when it is closed and close only what they opened; several, when it is already
 * open, attach their command to the shared mySqlTransaction so it runs inside the caller's
 * transaction. Errors go either to Log.Write or to a MessageBoxEx owned by out_form, and the
 * method then returns false or zero. The two goods listings fill their rows from product_price,
 * close the connection, then call the private daily-total helpers once per row, and each helper
 * reopens the connection for its own sum query.
 */
using MySql.Data;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RalmeRa;
using Newtonsoft.Json;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region 会员
        /// <summary>
        /// Finds the card of the first non-deleted member with the given pay_code among the
        /// providers in sProviderIds. That argument is pasted into the IN list as written, so it
        /// must already be a comma-separated list such as 3,7. Returns true only when a row was
        /// read. If nothing matches, or an error is logged through Log.Write, sCard stays empty and
        /// the result is false.
        /// </summary>
        public bool GetOneMemberCard(string sProviderIds, string sPayCode, out string sCard)
        {
            sCard = "";
            bool isFlag = false;
            // Set only when this call opened sqlCon. The finally block then closes the connection
            // this call opened and leaves a connection the caller already had open, and its
            // transaction, as it was.
            bool isFlag2 = false;
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select * from member where mem_provider_id in (" + sProviderIds + ") and pay_code=@pay_code and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@pay_code", sPayCode);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isFlag2 = true;
                }
                else
                {
                    // sqlCon was already open, so the command is bound to the shared
                    // mySqlTransaction and runs inside whatever transaction the caller began on
                    // that connection.
                    sqlComm.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();

                // Only the first row is used. If several members share a pay_code, which card
                // comes back depends on the order MySQL returns the rows.
                if (sqlReader.Read())
                {
                    sCard = sqlReader["card"].ToString();
                    isFlag = true;
                }
                sqlReader.Close();
            }
            catch (System.Exception ee)
            {
                Log.Write(ee.Message);
            }
            finally
            {
                if (isFlag2)
                {
                    sqlCon.Close();
                }
            }

            return isFlag;
        }

        /// <summary>
        /// Looks up a balance by card or phone. sCard is overwritten with the card that actually
        /// matched, so a caller that passes a phone gets the card back.
        /// </summary>
        public bool GetOneMemberBalance(ref string sCard, string sPhone, out double dBalance)
        {
            dBalance = 0.00;
            // In this method the roles are swapped compared with GetOneMemberCard: isFlag marks
            // that this call opened the connection, and isFlag2 holds the found result.
            bool isFlag = false;
            bool isFlag2 = false;
            try
            {
                // Limited to the single provider in Main.PROVIDER_ID. A row matches when its card
                // equals sCard or its mobile_tel equals sPhone, so either key is enough to find
                // the member.
                MySqlCommand sqlComm = new MySqlCommand("select card,balance from member where mem_provider_id=" + Main.PROVIDER_ID + " and (card = @card or mobile_tel = @mobile_tel) and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@card", sCard);
                sqlComm.Parameters.AddWithValue("@mobile_tel", sPhone);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isFlag = true;
                }
                else
                {
                    sqlComm.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader.Read())
                {
                    sCard = sqlReader["card"].ToString();
                    // sCard is overwritten before the balance is parsed. If balance is NULL or
                    // text that double.Parse rejects, the exception leaves sCard replaced,
                    // dBalance at 0 and the result false.
                    dBalance = double.Parse(sqlReader["balance"].ToString());
                    isFlag2 = true;
                }

                sqlReader.Close();
            }
            catch (System.Exception en)
            {
                // Failures here are shown to the user, not logged. ShowDialog blocks until the box
                // is dismissed, and the connection this call opened is closed only after that, in
                // finally.
                MessageBoxEx messageBoxEx = new MessageBoxEx(en.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    sqlCon.Close();
                }
            }

            return isFlag2;
        }

        /// <summary>
        /// Reads unit_balance for the member with the given pay_code across the comma-separated
        /// providers in sProviderIds. Returns true only when a row was found; otherwise
        /// dUnitBalance stays 0. Errors are shown in a dialog rather than logged.
        /// </summary>
        public bool GetMemberUnitBalance(string sProviderIds, string sPayCode, out double dUnitBalance)
        {
            dUnitBalance = 0.00;
            bool isFlag = false;
            bool isFlag2 = false;
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select unit_balance from member where mem_provider_id in (" + sProviderIds + ") and (pay_code = @pay_code) and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@pay_code", sPayCode);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isFlag = true;
                }
                else
                {
                    sqlComm.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader.Read())
                {
                    // A NULL unit_balance reads back as an empty string, which double.Parse
                    // rejects. That lands in the catch block, so the result is false even though
                    // the member exists.
                    dUnitBalance = double.Parse(sqlReader["unit_balance"].ToString());
                    isFlag2 = true;
                }

                sqlReader.Close();
            }
            catch (Exception en)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(en.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    sqlCon.Close();
                }
            }

            return isFlag2;
        }

        /// <summary>
        /// Same lookup as GetMemberUnitBalance but keyed on card instead of pay_code. Errors go to
        /// Log.Write instead of a dialog, and isFlag is again the result while isFlag2 tracks who
        /// opened the connection.
        /// </summary>
        public bool GetMemberUnitBalanceByCard(string sProviderIds, string sCard, out double dUnitBalance)
        {
            dUnitBalance = 0.00;
            bool isFlag = false;
            bool isFlag2 = false;
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select unit_balance from member where mem_provider_id in (" + sProviderIds + ") and (card = @card) and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@card", sCard);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isFlag2 = true;
                }
                else
                {
                    sqlComm.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader.Read())
                {
                    dUnitBalance = double.Parse(sqlReader["unit_balance"].ToString());
                    isFlag = true;
                }

                sqlReader.Close();
            }
            catch (System.Exception ee)
            {
                Log.Write(ee.Message);
            }
            finally
            {
                if (isFlag2)
                {
                    sqlCon.Close();
                }
            }
            return isFlag;
        }

        /// <summary>
        /// Returns the name of the member with this card among the listed providers. Unlike the
        /// methods above, it calls Open without checking the state and closes sqlCon in finally in
        /// every case, so it must be called while the connection is closed and no transaction is
        /// open on it.
        /// </summary>
        public bool GetOneMemberName(string sProviderIds, string sCard, out string sName)
        {
            bool isFlag = false;
            sName = "";
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select * from member where mem_provider_id in (" + sProviderIds + ") and card = @card and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@card", sCard);
                sqlCon.Open();
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    sName = sqlReader["name"].ToString();
                    isFlag = true;
                }
                sqlReader.Close();
            }
            catch (System.Exception ee)
            {
                Log.Write(ee.Message);
            }
            finally
            {
                sqlCon.Close();
            }
            return isFlag;
        }

        public double GetOneMemberScore(string sCard)
        {
            bool isFlag = false;
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select score from member where mem_provider_id=" + Main.PROVIDER_ID + " and (card = @card or mobile_tel=@card) and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@card", sCard);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isFlag = true;
                }
                else
                {
                    sqlComm.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                double dScore = 0;
                if (sqlReader.Read())
                {
                    dScore = double.Parse(sqlReader["score"].ToString());
                }
                sqlReader.Close();
                // Returning from inside try still runs finally, so a connection this call opened
                // is closed after dScore has been read.
                return dScore;
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    sqlCon.Close();
                }
            }
            
            return 0.00;
        }
        
        /// <summary>
        /// Fills sData with name, balance and unit_balance, in positions 0, 1 and 2, as strings.
        /// When no member matches, all three stay null and the result is false. Like
        /// GetOneMemberName, it opens and closes sqlCon unconditionally, so it expects the
        /// connection to be closed on entry.
        /// </summary>
        public bool GetOneMember(string sProviderIds, string sCard, out string[] sData)
        {
            bool isFlag = false;
            sData = new string[3];
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select * from member where mem_provider_id in (" + sProviderIds + ") and card = @card and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@card", sCard);
                sqlCon.Open();
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    sData[0] = sqlReader["name"].ToString();
                    sData[1] = sqlReader["balance"].ToString();
                    sData[2] = sqlReader["unit_balance"].ToString();
                    isFlag = true;
                }
                sqlReader.Close();
            }
            catch (System.Exception ee)
            {
                Log.Write(ee.Message);
            }
            finally
            {
                sqlCon.Close();
            }
            return isFlag;
        }

        /// <summary>
        /// Translates a mem_id into that row's id column. It applies no provider filter, and it
        /// opens and closes the connection unconditionally, so sqlCon must be closed when it is
        /// called.
        /// </summary>
        public bool GetOneMemberByMemId(string sMemId, out string sId)
        {
            bool isFlag = false;
            sId = "";
            try
            {
                MySqlCommand sqlComm = new MySqlCommand("select * from member where mem_id = @mem_id and is_del=0;", sqlCon);
                sqlComm.Parameters.AddWithValue("@mem_id", sMemId);
                sqlCon.Open();
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    sId = sqlReader["id"].ToString();
                    isFlag = true;
                }
                sqlReader.Close();
            }
            catch (System.Exception ee)
            {
                Log.Write(ee.Message);
            }
            finally
            {
                sqlCon.Close();
            }
            return isFlag;
        }
        
        /// <summary>
        /// 未上传会员数据
        /// </summary>
        public bool GetUploadMember(out DataTable dtData)
        {
            bool isFlag = false;
            bool isFlag2 = false;
            // The 14 columns are filled by index in the read loop, so their order here must stay
            // in step with the dr[0] to dr[13] assignments below.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("mem_id");
            dtData.Columns.Add("card");
            dtData.Columns.Add("name");
            dtData.Columns.Add("psw");
            dtData.Columns.Add("sfz");
            dtData.Columns.Add("gender");
            dtData.Columns.Add("mobile_tel");
            dtData.Columns.Add("email");
            dtData.Columns.Add("weixin_name");
            dtData.Columns.Add("address");
            dtData.Columns.Add("score");
            dtData.Columns.Add("join_date");
            dtData.Columns.Add("balance");
            
            try
            {
                // Takes every non-deleted member still marked is_uploaded=0, across all providers.
                // This method does not change that flag.
                MySqlCommand sqlComm = new MySqlCommand("select * from member where is_del=0 and is_uploaded=0;", sqlCon);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isFlag = true;
                }
                else
                {
                    sqlComm.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    DataRow dr = dtData.NewRow();
                    dr[0] = sqlReader["id"];
                    dr[1] = sqlReader["mem_id"];
                    dr[2] = sqlReader["card"];
                    dr[3] = sqlReader["name"];
                    dr[4] = sqlReader["psw"];
                    dr[5] = sqlReader["sfz"];
                    dr[6] = sqlReader["gender"];
                    dr[7] = sqlReader["mobile_tel"];
                    dr[8] = sqlReader["email"];
                    dr[9] = sqlReader["weixin_name"];
                    dr[10] = sqlReader["address"];
                    dr[11] = sqlReader["score"];
                    dr[12] = sqlReader["join_date"];
                    dr[13] = sqlReader["balance"];
                    dtData.Rows.Add(dr);
                }
                sqlReader.Close();
                // An empty result returns false, just as an error does, so false means either
                // nothing to upload or a failure that was shown to the user.
                if (dtData.Rows.Count > 0)
                {
                    isFlag2 = true;
                }
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    sqlCon.Close();
                }
            }

            return isFlag2;
        }
        #endregion 会员

        #region 仓库
        /// <summary>
        /// 商品售卖列表
        /// </summary>
        public bool GetAllGoodsNum(string sProvider_id, out DataTable dtData)
        {
            bool isFlag = false;
            // today_in and today_out, at indexes 7 and 8, are set to 0 in the read loop. They are
            // replaced after the connection has been closed, because each row's totals need
            // separate queries.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("num");
            dtData.Columns.Add("in_num");
            dtData.Columns.Add("out_num");
            dtData.Columns.Add("today_in");//今天入库
            dtData.Columns.Add("today_out");//今天出库
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("OA_product_id");
            dtData.Columns.Add("OA_product_price_id");
            dtData.Columns.Add("OA_spec_real");

            try
            {
                // Limited to the provider passed in and to the warehouse in Main.WAREHOUSE_ID.
                // Deleted price rows are excluded.
                MySqlCommand sqlComm = new MySqlCommand("select * from product_price where provider_id=@provider_id and warehouse_id=" + Main.WAREHOUSE_ID + " and is_del=0;", this.sqlCon);
                sqlComm.Parameters.AddWithValue("@provider_id", sProvider_id);
                // Opened unconditionally, so the connection must be closed on entry.
                this.sqlCon.Open();
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    DataRow dr = dtData.NewRow();
                    dr[0] = sqlReader["id"];
                    dr[1] = sqlReader["product_id"];
                    dr[2] = sqlReader["product_name"];
                    dr[3] = sqlReader["spec_real"];
                    dr[4] = sqlReader["num"];
                    dr[5] = sqlReader["in_num"];
                    dr[6] = sqlReader["out_num"];
                    dr[7] = 0.00;
                    dr[8] = 0.00;
                    dr[9] = sqlReader["warehouse_id"];
                    dr[10] = sqlReader["OA_product_id"];
                    dr[11] = sqlReader["OA_product_price_id"];
                    dr[12] = sqlReader["OA_spec_real"];
                    dtData.Rows.Add(dr);
                }
                sqlReader.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFlag = true;
                }
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                {
                    // The connection is closed here before the totals loop below. Each daily-total
                    // helper finds sqlCon closed, opens it and closes it again, so every listed
                    // row costs two open-and-close cycles.
                    this.sqlCon.Close();
                }
            }

            // Runs even after a caught error, over whatever rows were read before it. Totals are
            // stored as text with two decimals: logged amounts of 3 and 2.5 give 5.50, and a
            // product with no movement today gives 0.00.
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                string productId = dtData.Rows[i][1].ToString();
                string specReal = dtData.Rows[i][3].ToString();
                dtData.Rows[i][7] = GetTodayInNum(productId, specReal).ToString("#0.00");
                dtData.Rows[i][8] = this.GetTodayOutNum(productId, specReal).ToString("#0.00");
            }

            // True only when at least one product_price row was read; a failed query returns false
            // after its dialog.
            return isFlag;
        }
        /// <summary>
        /// 商品查找
        /// </summary>
        public bool SearchAllGoodsNum(string sProvider_id, string sBarcode, out DataTable dtData)
        {
            bool isFlag = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("num");
            dtData.Columns.Add("in_num");
            dtData.Columns.Add("out_num");
            dtData.Columns.Add("today_in");//今天入库
            dtData.Columns.Add("today_out");//今天出库
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("OA_product_id");
            dtData.Columns.Add("OA_product_price_id");
            dtData.Columns.Add("OA_spec_real");
            // Two more columns than GetAllGoodsNum: bar_code from product_price and product_bh
            // from the joined product table, at indexes 13 and 14.
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("product_bh");

            try
            {
                // The inner join with product supplies product_bh. A product_price row whose
                // product_id has no row in product is therefore left out of the results.
                MySqlCommand sqlComm = new MySqlCommand("select product_price.*,product.product_bh from (product join product_price on product.product_id=product_price.product_id) where product_price.provider_id=@provider_id and product_price.warehouse_id=" + Main.WAREHOUSE_ID + 
                    " and ((product_price.bar_code like @keyword) or (product_price.product_name like @keyword)) and product_price.is_del=0;", this.sqlCon);
                sqlComm.Parameters.AddWithValue("@provider_id", sProvider_id);
                // The keyword is wrapped in % on both sides, so it matches anywhere in bar_code or
                // product_name: 1234 matches a barcode 69012345. Any % or _ the user types also
                // acts as a LIKE wildcard.
                sqlComm.Parameters.AddWithValue("@keyword", "%" + sBarcode + "%");
                // Opened unconditionally, as in GetAllGoodsNum, so the connection must be closed
                // when the search starts.
                this.sqlCon.Open();
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    DataRow dr = dtData.NewRow();
                    dr[0] = sqlReader["id"];
                    dr[1] = sqlReader["product_id"];
                    dr[2] = sqlReader["product_name"];
                    dr[3] = sqlReader["spec_real"];
                    dr[4] = sqlReader["num"];
                    dr[5] = sqlReader["in_num"];
                    dr[6] = sqlReader["out_num"];
                    dr[7] = 0.00;
                    dr[8] = 0.00;
                    dr[9] = sqlReader["warehouse_id"];
                    dr[10] = sqlReader["OA_product_id"];
                    dr[11] = sqlReader["OA_product_price_id"];
                    dr[12] = sqlReader["OA_spec_real"];
                    dr[13] = sqlReader["bar_code"];
                    dr[14] = sqlReader["product_bh"];
                    dtData.Rows.Add(dr);
                }
                sqlReader.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFlag = true;
                }
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                {
                    this.sqlCon.Close();
                }
            }

            // Same per-row fill of today's totals as GetAllGoodsNum, run after the connection has
            // been closed so that each helper opens its own.
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                string productId = dtData.Rows[i][1].ToString();
                string specReal = dtData.Rows[i][3].ToString();
                dtData.Rows[i][7] = GetTodayInNum(productId, specReal).ToString("#0.00");
                dtData.Rows[i][8] = this.GetTodayOutNum(productId, specReal).ToString("#0.00");
            }

            return isFlag;
        }
        #endregion 仓库
        
        /// <summary>
        /// 获取系统今天入库商品数量
        /// </summary>
        private double GetTodayInNum(string sProductId, string sSpecReal)
        {
            // The day bounds are built as text in the form yyyy-MM-dd 00:00:00 and yyyy-MM-dd
            // 23:59:59 from the local date. log_time is compared against them inclusively on both
            // ends.
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00";
            string today2 = DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            double dToday = 0.00;
            bool isFlag = false;
            try
            {
                // Opens sqlCon only if it is closed and closes only what it opened. This command
                // is not bound to mySqlTransaction.
                if (this.sqlCon.State == ConnectionState.Closed)
                {
                    this.sqlCon.Open();
                    isFlag = true;
                }
                
                // Sums amount over stock_log rows with log_type=1 for this product and spec_real.
                // GetTodayOutNum runs the same query with log_type=2.
                MySqlCommand sqlComm = new MySqlCommand("select sum(amount) as today_in from stock_log where log_type=1 and product_id=@product_id and spec_real=@spec_real and log_time>='" + today + "' and log_time<='" + today2 + "';", this.sqlCon);
                sqlComm.Parameters.AddWithValue("@product_id", sProductId);
                sqlComm.Parameters.AddWithValue("@spec_real", sSpecReal);
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader.Read())
                {
                    string store_id = sqlReader["today_in"].ToString();
                    store_id = store_id == "" ? "0.00" : store_id;
                    dToday += Convert.ToDouble(store_id);
                }
                sqlReader.Close();

                return dToday;
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    sqlCon.Close();
                }
            }
            // Reached only after an error has been shown, so callers get 0 both for no movement
            // and for a failed query.
            return 0.00;
        }
        /// <summary>
        /// 获取系统今天调拨入库商品数量
        /// </summary>
        private double GetTodayTransferInNum(string sProductId, string sSpecReal)
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00";
            string today2 = DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            bool isFlag = false;
            try
            {
                // Sums the number column of warehouse_transfer rows whose destination is this
                // product and spec, using created_at for the same inclusive day range.
                MySqlCommand sqlComm = new MySqlCommand("select sum(number) as today_in from warehouse_transfer where to_product_id=@product_id and to_spec_real=@spec_real and created_at>='" + today + "' and created_at<='" + today2 + "';", this.sqlCon);
                sqlComm.Parameters.AddWithValue("@product_id", sProductId);
                sqlComm.Parameters.AddWithValue("@spec_real", sSpecReal);
                if (this.sqlCon.State == ConnectionState.Closed)
                {
                    this.sqlCon.Open();
                    isFlag = true;
                }

                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    string store_id = sqlReader["today_in"].ToString();
                    // The reader is closed inside the branch before returning. An aggregate query
                    // without GROUP BY always yields one row, so this branch is the normal path
                    // and 0.00 stands in for a NULL sum.
                    sqlReader.Close();
                    store_id = store_id == "" ? "0.00" : store_id;
                    return Convert.ToDouble(store_id);
                }
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    this.sqlCon.Close();
                }
            }
            return 0.00;
        }
        /// <summary>
        /// 获取系统今天出库商品数量
        /// </summary>
        private double GetTodayOutNum(string sProductId, string sSpecReal)
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00";
            string today2 = DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            double dToday = 0.00;
            bool isFlag = false;
            try
            {
                if (this.sqlCon.State == ConnectionState.Closed)
                {
                    this.sqlCon.Open();
                    isFlag = true;
                }
                // Same as GetTodayInNum except that it selects stock_log rows with log_type=2 and
                // reads the sum under the alias today_out.
                MySqlCommand sqlComm = new MySqlCommand("select sum(amount) as today_out from stock_log where log_type=2 and product_id=@product_id and spec_real=@spec_real and log_time>='" + today + "' and log_time<='" + today2 + "';", this.sqlCon);
                sqlComm.Parameters.AddWithValue("@product_id", sProductId);
                sqlComm.Parameters.AddWithValue("@spec_real", sSpecReal);
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader.Read())
                {
                    string store_id = sqlReader["today_out"].ToString();
                    store_id = store_id == "" ? "0.00" : store_id;
                    dToday += Convert.ToDouble(store_id);
                }
                sqlReader.Close();
                return dToday;
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    this.sqlCon.Close();
                }
            }
            return 0.00;
        }
        /// <summary>
        /// 获取系统今天调拨出库商品数量
        /// </summary>
        private double GetTodayTransferOutNum(string sProductId, string sSpecReal)
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00";
            string today2 = DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            bool isFlag = false;
            try
            {
                // Mirror of GetTodayTransferInNum, keyed on the source columns from_product_id and
                // from_spec_real instead of the destination columns.
                MySqlCommand sqlComm = new MySqlCommand("select sum(number) as today_out from warehouse_transfer where from_product_id=@product_id and from_spec_real=@spec_real and created_at>='" + today + "' and created_at<='" + today2 + "';", this.sqlCon);
                sqlComm.Parameters.AddWithValue("@product_id", sProductId);
                sqlComm.Parameters.AddWithValue("@spec_real", sSpecReal);
                if (this.sqlCon.State == ConnectionState.Closed)
                {
                    this.sqlCon.Open();
                    isFlag = true;
                }
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    string store_id = sqlReader["today_out"].ToString();
                    sqlReader.Close();
                    store_id = store_id == "" ? "0.00" : store_id;
                    return Convert.ToDouble(store_id);
                }
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag)
                {
                    this.sqlCon.Close();
                }
            }
            return 0.00;
        }
        
        /// <summary>
        /// 获取今天订单明细
        /// </summary>
        public bool GetTodayOrder(string sCashierLogId,out DataTable dtData)
        {
            bool isFlag = false;
            bool isFlag2 = false;
            string today = DateTime.Today.ToShortDateString() + " 00:00:00";
            string today2 = DateTime.Today.ToShortDateString() + " 23:59:59";
            dtData = new DataTable();
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("sell_num");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("basic_return_num");
            dtData.Columns.Add("return_amount");
            dtData.Columns.Add("spec_real");
            
            try
            {
                // Totals the sub-order lines of every non-deleted sell order of Main.PROVIDER_ID
                // in the given shift_log_id, with one row per product id, name, product_bh and
                // spec. sell_amount is scaled by the order's discount as a percentage: a 50.00
                // line on an order with discount 90 counts as 45.00. return_amount is summed as
                // stored.
                MySqlCommand sqlComm = new MySqlCommand("select sell_sub_order.product_name,sell_sub_order.product_bh,sell_sub_order.spec_real,sum(sell_sub_order.sell_num) as sell_num, sum(sell_sub_order.sell_amount * sell_order.discount / 100.00) as sell_amount,sum(sell_sub_order.basic_return_num) as basic_return_num,sum(sell_sub_order.return_amount) as return_amount from sell_order,sell_sub_order where sell_order.id=sell_sub_order.sell_order_id and sell_order.is_del=0 and sell_order.provider_id=" + Main.PROVIDER_ID + " and sell_order.shift_log_id=@shift_log_id group by sell_sub_order.product_id,sell_sub_order.product_name,sell_sub_order.product_bh,sell_sub_order.spec_real;", sqlCon);
                sqlComm.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (this.sqlCon.State == ConnectionState.Closed)
                {
                    this.sqlCon.Open();
                    isFlag2 = true;
                }
                else
                {
                    // sqlCon was already open, so the query joins the caller's transaction on it.
                    // That lets the summary run inside a transaction the caller already has open
                    // on sqlCon.
                    sqlComm.Transaction = this.mySqlTransaction;
                }
               
                MySqlDataReader sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    DataRow dr = dtData.NewRow();
                    // Columns are filled by name here, not by index, so the column order declared
                    // above does not have to match the SELECT list.
                    dr["product_name"] = sqlReader["product_name"];
                    dr["product_bh"] = sqlReader["product_bh"];
                    dr["sell_num"] = sqlReader["sell_num"];
                    dr["sell_amount"] = sqlReader["sell_amount"];
                    dr["basic_return_num"] = sqlReader["basic_return_num"];
                    dr["return_amount"] = sqlReader["return_amount"];
                    dr["spec_real"] = sqlReader["spec_real"];
                    dtData.Rows.Add(dr);
                }
                sqlReader.Close();
                // Returns false both for a shift with no sales lines and after an error dialog;
                // dtData is then empty or holds only the rows read before the failure.
                if (dtData.Rows.Count > 0)
                {
                    isFlag = true;
                }
            }
            catch (System.Exception ee)
            {
                MessageBoxEx messageBoxEx = new MessageBoxEx(ee.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                if (isFlag2)
                {
                    this.sqlCon.Close();
                }
            }
            return isFlag;
        }
    }
}

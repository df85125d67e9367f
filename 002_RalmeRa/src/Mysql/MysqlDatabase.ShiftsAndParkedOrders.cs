/*
 * Reads and writes cashier shift records, member top-up totals, cash-register rows and held orders
 * in a MySQL database through the shared connection sqlCon. A held order is stored as one header
 * row in delay_list plus one item row per product in delay_sub_list, linked through parent_id.
 * Every method except DeleteMachines uses the same connection rule: if sqlCon is closed, the
 * method opens it and closes it again in finally; if it is already open, the command joins
 * mySqlTransaction so it runs inside the caller's transaction. Most failures show a MessageBoxEx
 * owned by out_form, and most write methods also report through BackInterface.UploadErr and return
 * false. Read methods return their default values on failure, and held-order queries are scoped to
 * the provider, warehouse and machine code held in RalmeRa.Main.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using RalmeRa;
using MySql.Data.MySqlClient;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region MySqlData
        //获取本程序今日会员充值金额
        /// <summary>
        /// 获取本程序今日会员充值金额
        /// </summary>
        /// <returns></returns>
        public double GetTodayMemberChargeLocal(string sLocalCashierLogId)
        {
            // Sums the amount column of member_balance_log rows with type=1 that carry the given
            // local shift log id. The result is 0.00 when no rows match or when the query fails.
            double rst = 0.00;

            // IS_LOCAL_OPEN records whether this method opened sqlCon itself, so the finally block
            // closes only a connection opened here and leaves a caller's open connection and
            // transaction in place.
            Boolean IS_LOCAL_OPEN = false;

            string sStartTime = RalmeRa.Main.LOGIN_TIME.ToString("yyyy-MM-dd HH:mm:ss");
            string sEndTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select sum(amount) as amount from member_balance_log where type=1 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);

                // A closed connection means no caller transaction is active, so the method opens
                // sqlCon itself; otherwise the command is bound to mySqlTransaction so it takes
                // part in the caller's transaction.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    // SUM over zero rows yields NULL, which reads back as an empty string, so this
                    // check keeps rst at 0 instead of passing an empty string to double.Parse.
                    // Example: matching amounts 50 and 30.5 give "80.5", which parses to 80.5.
                    if (mySqlDataReader["amount"].ToString() != "")
                        rst = double.Parse(mySqlDataReader["amount"].ToString());
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                // On any error the message is shown in a dialog owned by out_form, and the method
                // still returns the value accumulated so far, which is 0 unless parsing had
                // already succeeded.
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }
        //插入一条收银交接班记录
        /// <summary>
        /// 插入一条收银交接班记录
        /// </summary>
        /// <returns></returns>
        public Boolean AddCashierShiftLog(List<string> lstData)
        {
            // Inserts one cashier_shift_log row. lstData must hold at least 17 strings in the
            // order of the column list, from index 0 provider_id to index 16 mac_address. A
            // shorter list throws inside the try block and is handled like a database error, so
            // the method returns false.
            Boolean IS_LOCAL_OPEN = false;
            DateTime dtNow = DateTime.Now;
            try
            {
                MySqlCommand mCommand = new MySqlCommand("insert into cashier_shift_log (provider_id,warehouse_id,user_id,total_amount,card_amount,wx_amount,alipay_amount,rmb_amount,return_amount,standby_amount,paid_amount,begin_time,end_time,create_time,status,oa_id,mac_address) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16);", sqlCon);
                // Parameter names are built as "@p" + i, so the list position decides the column:
                // for example, i=11 binds lstData[11] to begin_time and i=14 binds lstData[14] to
                // status. Every value is bound as a string.
                for (int i = 0; i <= 16; i++)
                    mCommand.Parameters.AddWithValue("@p" + i, lstData[i]);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommand.Transaction = mySqlTransaction;
                mCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // On failure the dialog is shown, the connection is closed if it was opened here,
                // and the error is uploaded with the provider id, shop name and machine code
                // before the method returns false.
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
                BackInterface BackApi = new BackInterface();
                BackApi.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "插入一条收银交接班记录失败：" + ex.Message,"1");
                return false;
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return true;
        }
        //更新一条收银交接班记录
        public Boolean UpdateCashierShiftLog(List<string> lstData)
        {
            // Rewrites the amounts, end_time and status of every cashier_shift_log row whose oa_id
            // equals lstData[0]. lstData needs 9 items: index 0 is the key, and indexes 1 to 8 map
            // to total_amount through status. The affected-row count is ignored, so a key that
            // matches no row still returns true.
            Boolean IS_LOCAL_OPEN = false;
            DateTime dtNow = DateTime.Now;
            try
            {
                MySqlCommand mCommand = new MySqlCommand("update cashier_shift_log set total_amount=@p1,card_amount=@p2,wx_amount=@p3,alipay_amount=@p4,rmb_amount=@p5,return_amount=@p6,end_time=@p7,status=@p8 where oa_id=@p0;", sqlCon);
                // The loop binds lstData[0] to @p0, which appears only in the where clause;
                // indexes 1 to 8 fill the set list in order, with lstData[7] going to end_time and
                // lstData[8] to status.
                for (int i = 0; i <= 8; i++)
                    mCommand.Parameters.AddWithValue("@p" + i, lstData[i]);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommand.Transaction = mySqlTransaction;
                mCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
                BackInterface BackApi = new BackInterface();
                BackApi.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新一条收银交接班记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return true;
        }

        //更新交接班记录
        public Boolean UpdateCashierShiftLogLocal(List<string> lstData)
        {
            // Applies the same update as UpdateCashierShiftLog, but the row is selected by the
            // local id column rather than by oa_id. A failure is only written with
            // RalmeRa.Log.Write; no dialog appears and nothing is uploaded, so the user does not
            // see the error.
            Boolean IS_LOCAL_OPEN = false;
            DateTime dtNow = DateTime.Now;
            try
            {
                MySqlCommand mCommand = new MySqlCommand("update cashier_shift_log set total_amount=@p1,card_amount=@p2,wx_amount=@p3,alipay_amount=@p4,rmb_amount=@p5,return_amount=@p6,end_time=@p7,status=@p8 where id=@p0;", sqlCon);
                for (int i = 0; i <= 8; i++)
                    mCommand.Parameters.AddWithValue("@p" + i, lstData[i]);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommand.Transaction = mySqlTransaction;
                mCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.Log.Write(ex.Message);
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
                return false;
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return true;
        }
        /// <summary>
        /// Finds the highest cashier_shift_log id with status=1 and is_del=0 for the given
        /// provider, warehouse, user and MAC address whose begin_time falls on the current local
        /// date.
        /// </summary>
        public Boolean GetTodayCashierShiftLog(string sProviderId, string sWarehouseId, string sUserId, string sMacAddress, out string sId)
        {
            sId = "0";

            Boolean rst = false;
            Boolean IS_LOCAL_OPEN = false;
            // The two bounds have the form "yyyy-MM-dd 00:00:00" and "yyyy-MM-dd 23:59:59" for
            // today. They are compared inclusively against begin_time to cover the whole day.
            var todayBegin = DateTime.Today.ToString("yyyy-MM-dd")+" 00:00:00";
            var todayEnd = DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select max(id) as id from cashier_shift_log where provider_id=@provider_id and warehouse_id=@warehouse_id and status=1 and begin_time>=@today_begin and begin_time<=@today_end and user_id=@user_id and mac_address=@mac_address and is_del=0;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@provider_id", sProviderId);
                mCommandSelect.Parameters.AddWithValue("@warehouse_id", sWarehouseId);
                mCommandSelect.Parameters.AddWithValue("@today_begin", todayBegin);
                mCommandSelect.Parameters.AddWithValue("@today_end", todayEnd);
                mCommandSelect.Parameters.AddWithValue("@user_id", sUserId);
                mCommandSelect.Parameters.AddWithValue("@mac_address", sMacAddress);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                // An aggregate query always returns exactly one row, so Read succeeds whenever the
                // query runs. With no matching record, max(id) is NULL, sId becomes an empty
                // string and rst is still true. A true result therefore does not by itself mean a
                // record was found; it is false only after an exception.
                if (mySqlDataReader.Read())
                {
                    sId = mySqlDataReader["id"].ToString();
                    rst = true;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }
        /// <summary>
        /// 获取最近一次的交接班记录：一个涉及到销售底金的问题，关键在于底金的归属权问题，取最近的一次记录，但在哪个时间范围里才能取最近的一次记录？
        /// </summary>
        /// <param name="sProviderId"></param>
        /// <param name="sWarehouseId"></param>
        /// <param name="sUserId"></param>
        /// <param name="sMacAddress"></param>
        /// <param name="sId"></param>
        /// <returns></returns>
        public Boolean GetLastCashierShiftLog(string sProviderId, string sWarehouseId, string sUserId, string sMacAddress, out string sId)
        {
            // Uses the same filter as GetTodayCashierShiftLog without the date window, so it
            // returns the highest matching id from any day. sId starts at "0" and is replaced by
            // the query result.
            sId = "0";

            Boolean rst = false;
            Boolean IS_LOCAL_OPEN = false;

            var todayBegin = DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00";
            var todayEnd = DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select max(id) as id from cashier_shift_log where provider_id=@provider_id and warehouse_id=@warehouse_id and status=1 and user_id=@user_id and mac_address=@mac_address and is_del=0;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@provider_id", sProviderId);
                mCommandSelect.Parameters.AddWithValue("@warehouse_id", sWarehouseId);
                mCommandSelect.Parameters.AddWithValue("@user_id", sUserId);
                mCommandSelect.Parameters.AddWithValue("@mac_address", sMacAddress);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                // The single aggregate row means that no matching record also gives rst = true,
                // with sId set to an empty string.
                if (mySqlDataReader.Read())
                {
                    sId = mySqlDataReader["id"].ToString();
                    rst = true;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }
        public string GetShiftLogOAId(string sId)
        {
            // Returns oa_id for the given local row id. The result is "0" when no row exists or
            // the query fails, and an empty string when the row's oa_id is NULL.
            string rst = "0";
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select oa_id from cashier_shift_log where id=@id;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@id", sId);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    rst = mySqlDataReader["oa_id"].ToString();
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }
        public string GetStandbyAmount(string sId)
        {
            // Returns standby_amount for the given row id as text in the form the reader formats
            // it. The result is "0.00" when the row is missing or the query fails.
            string rst = "0.00";
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select standby_amount from cashier_shift_log where id=@id;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@id", sId);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    rst = mySqlDataReader["standby_amount"].ToString();
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }

        //删除更新的收银机数据
        #region DeleteMachines
        public Boolean DeleteMachines(List<string> lstDeletedMachines)
        {
            // An empty list returns true without touching the database, which also avoids building
            // the text "in ()", a form the SQL grammar does not accept.
            if (lstDeletedMachines.Count == 0)
                return true;
            string sIds = "";
            List<MySqlParameter> lstParams = new List<MySqlParameter>();
            // One placeholder is created for each id, so only parameter names enter the SQL text
            // and the ids themselves are bound values. Example: ["5", "9"] gives "(@id0,@id1)",
            // with @id0 = "5" and @id1 = "9".
            foreach (string id in lstDeletedMachines)
            {
                if (sIds != "")
                    sIds = sIds + ",";
                string sParamName = "@id" + lstParams.Count;
                sIds = sIds + sParamName;
                lstParams.Add(new MySqlParameter(sParamName, id));
            }
            sIds = "(" + sIds + ")";

            try
            {
                MySqlCommand cmdd = new MySqlCommand("delete from machine_setup where id in " + sIds + ";", sqlCon);
                cmdd.Parameters.AddRange(lstParams.ToArray());
                // Unlike the other methods, this one opens sqlCon unconditionally, never attaches
                // mySqlTransaction and always closes the connection in finally. It therefore
                // expects sqlCon to be closed on entry; opening an already open connection throws,
                // and that exception goes to the catch block.
                sqlCon.Open();
                cmdd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // On failure the dialog is shown, the connection is closed, the error is uploaded
                // with the shop identifiers, and the method returns false.
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
                sqlCon.Close();
                BackInterface BackApi = new BackInterface();
                BackApi.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "删除收银机记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        //插入一条挂单记录
        public Boolean InsertOneDelayOrder(List<string> lstData, DataTable dtData)
        {
            // The connection is opened before the try block, so a failure to open it propagates to
            // the caller instead of being shown or uploaded. When the connection was already open,
            // each insert below joins mySqlTransaction.
            Boolean IS_LOCAL_OPEN = false;
            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
                IS_LOCAL_OPEN = true;
            }
            try
            {
                // lstData needs 7 items, from index 0 provider_id to index 6 delay_time, in the
                // order of the column list.
                MySqlCommand mCommand = new MySqlCommand("insert into delay_list (provider_id,warehouse_id,machine_code,delay_num,goods_num,is_closed,delay_time) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6);", sqlCon);
                for (int c = 0; c <= 6; c++)
                    mCommand.Parameters.AddWithValue("@p" + c, lstData[c]);
                if (!IS_LOCAL_OPEN)
                    mCommand.Transaction = mySqlTransaction;
                mCommand.ExecuteNonQuery();
                // LastInsertedId is the auto-increment id of the header row just written. Every
                // item row stores it as parent_id, and GetDelayedOrder later joins on that value,
                // so it must be read before any other insert runs on this connection.
                string last_id = mCommand.LastInsertedId.ToString();

                for (int i=0;i<dtData.Rows.Count;i++)
                {
                    // Item values come from dtData by column position, not by column name, so the
                    // table needs at least 19 columns in this order: column 0 maps to @p0
                    // (provider_id), column 1 to @p1 (barcode), and so on up to column 18, which
                    // maps to @p18 (bargain_price). parent_id is bound separately.
                    MySqlCommand mCommandSub = new MySqlCommand("insert into delay_sub_list (provider_id,parent_id,barcode,product_id,product_name,spec_real,unit,price,number,weight,discount,amount,status,oa_product_id,is_bulk,letter,oa_product_price_id,special_price,retail_price,bargain_price) values(@p0,@parent_id,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18);", sqlCon);
                    mCommandSub.Parameters.AddWithValue("@parent_id", last_id);
                    for (int c = 0; c <= 18; c++)
                        mCommandSub.Parameters.AddWithValue("@p" + c, dtData.Rows[i][c].ToString());
                    if (!IS_LOCAL_OPEN)
                        mCommandSub.Transaction = mySqlTransaction;
                    mCommandSub.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Besides the dialog and the upload, this failure is also written to the local
                // log. Item rows already inserted before the error are not removed by this method.
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
                RalmeRa.Log.Write(ex.Message);
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
                BackInterface BackApi = new BackInterface();
                BackApi.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "插入一条挂单记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return true;
        }
        //获取最大的挂单记录
        public string GetMaxDelayNum()
        {
            // Returns the largest delay_num for this provider, warehouse and machine as text. MAX
            // over no rows yields NULL, which reads back as an empty string and is mapped to "0".
            // The result is also "0" when the query fails.
            string delay_num = "0";
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                MySqlCommand cmdd = new MySqlCommand("select MAX(delay_num) as delay_num from delay_list where provider_id=@provider_id and warehouse_id=@warehouse_id and machine_code=@machine_code;", sqlCon);
                cmdd.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                cmdd.Parameters.AddWithValue("@warehouse_id", RalmeRa.Main.WAREHOUSE_ID);
                cmdd.Parameters.AddWithValue("@machine_code", RalmeRa.Main.MACHINE_CODE);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    cmdd.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = cmdd.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    delay_num = mySqlDataReader["delay_num"].ToString();
                    if (delay_num == "")
                        delay_num = "0";
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return delay_num;
        }
        //根据单号查找挂单商品记录
        public Boolean GetDelayedOrder(string sDelayNum, out List<List<string>>lstGoods)
        {
            // Collects the item rows of the open held order with the given number for this
            // machine. Each inner list holds 20 values in a fixed order, from index 0 id and index
            // 1 parent_id to index 19 bargain_price, and callers read them by position. The method
            // returns true only if at least one item was found; an unknown number, a closed order
            // and a query error all return false.
            lstGoods = new List<List<string>>();

            Boolean rst = false;
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                // The join keeps only headers with is_closed=0, so an order already marked as
                // taken by UpdateOneDelayedOrder no longer yields items.
                MySqlCommand mCommandSelect = new MySqlCommand("select delay_sub_list.* from delay_list,delay_sub_list where delay_list.is_closed=0 and delay_list.provider_id=@provider_id and delay_list.warehouse_id=@warehouse_id and delay_list.machine_code=@machine_code and delay_num=@delay_num and delay_sub_list.parent_id=delay_list.id;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                mCommandSelect.Parameters.AddWithValue("@warehouse_id", RalmeRa.Main.WAREHOUSE_ID);
                mCommandSelect.Parameters.AddWithValue("@machine_code", RalmeRa.Main.MACHINE_CODE);
                mCommandSelect.Parameters.AddWithValue("@delay_num", sDelayNum);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                while (mySqlDataReader.Read())
                {
                    List<string> lstTemp = new List<string>();
                    lstTemp.Add(mySqlDataReader["id"].ToString());
                    lstTemp.Add(mySqlDataReader["parent_id"].ToString());
                    lstTemp.Add(mySqlDataReader["barcode"].ToString());
                    lstTemp.Add(mySqlDataReader["product_id"].ToString());
                    lstTemp.Add(mySqlDataReader["product_name"].ToString());
                    lstTemp.Add(mySqlDataReader["spec_real"].ToString());
                    lstTemp.Add(mySqlDataReader["unit"].ToString());
                    lstTemp.Add(mySqlDataReader["price"].ToString());
                    lstTemp.Add(mySqlDataReader["number"].ToString());
                    lstTemp.Add(mySqlDataReader["weight"].ToString());
                    lstTemp.Add(mySqlDataReader["discount"].ToString());
                    lstTemp.Add(mySqlDataReader["amount"].ToString());
                    lstTemp.Add(mySqlDataReader["status"].ToString());
                    lstTemp.Add(mySqlDataReader["oa_product_id"].ToString());
                    lstTemp.Add(mySqlDataReader["is_bulk"].ToString());
                    lstTemp.Add(mySqlDataReader["letter"].ToString());
                    lstTemp.Add(mySqlDataReader["oa_product_price_id"].ToString());
                    lstTemp.Add(mySqlDataReader["special_price"].ToString());
                    lstTemp.Add(mySqlDataReader["retail_price"].ToString());
                    lstTemp.Add(mySqlDataReader["bargain_price"].ToString());
                    lstGoods.Add(lstTemp);
                }
                mySqlDataReader.Close();
                if (lstGoods.Count > 0)
                    rst = true;
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }

        //将找到的一条挂单记录改为已取
        public Boolean UpdateOneDelayedOrder(string sDelayNum)
        {
            // Sets is_closed=1 and the current time as close_time on every header with this number
            // for this machine; the item rows are left unchanged. The affected-row count is
            // ignored, so the method returns true even when nothing matched.
            Boolean rst = false;
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                MySqlCommand mCommand = new MySqlCommand("update delay_list set is_closed=1,close_time=@close_time where provider_id=@provider_id and warehouse_id=@warehouse_id and machine_code=@machine_code and delay_num=@delay_num; ", sqlCon);
                mCommand.Parameters.AddWithValue("@close_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                mCommand.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                mCommand.Parameters.AddWithValue("@warehouse_id", RalmeRa.Main.WAREHOUSE_ID);
                mCommand.Parameters.AddWithValue("@machine_code", RalmeRa.Main.MACHINE_CODE);
                mCommand.Parameters.AddWithValue("@delay_num", sDelayNum);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommand.Transaction = mySqlTransaction;
                mCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // On failure the dialog is shown, the connection is closed if it was opened here,
                // the error is uploaded, and the method returns false.
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
                BackInterface BackApi = new BackInterface();
                BackApi.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新挂单记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return true;
        }
        //获取所有的挂单记录
        public Boolean GetAllDelayedOrder(out List<List<string>>lstOrders)
        {
            // Lists all open headers for this machine, newest first by descending id. Each inner
            // list is [id, delay_num, goods_num, delay_time], and delay_time is the reader value
            // converted with ToString. The result is true only when at least one header exists.
            lstOrders = new List<List<string>>();
            Boolean rst = false;
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select * from delay_list where is_closed=0 and provider_id=@provider_id and warehouse_id=@warehouse_id and machine_code=@machine_code order by id desc;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                mCommandSelect.Parameters.AddWithValue("@warehouse_id", RalmeRa.Main.WAREHOUSE_ID);
                mCommandSelect.Parameters.AddWithValue("@machine_code", RalmeRa.Main.MACHINE_CODE);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                while (mySqlDataReader.Read())
                {
                    List<string> lstTemp = new List<string>();
                    lstTemp.Add(mySqlDataReader["id"].ToString());
                    lstTemp.Add(mySqlDataReader["delay_num"].ToString());
                    lstTemp.Add(mySqlDataReader["goods_num"].ToString());
                    lstTemp.Add(mySqlDataReader["delay_time"].ToString());
                    lstOrders.Add(lstTemp);
                }
                mySqlDataReader.Close();
                if (lstOrders.Count > 0)
                    rst = true;
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }
        //根据单号搜索一条挂单记录
        public Boolean SearchDelayedOrder(string sDelayNum, out List<List<string>> lstOrders)
        {
            // Returns the same four-field shape as GetAllDelayedOrder, filtered to one delay_num.
            // It fills a list because nothing in the query limits the result to a single open
            // header with that number.
            lstOrders = new List<List<string>>();
            Boolean rst = false;
            Boolean IS_LOCAL_OPEN = false;
            try
            {
                MySqlCommand mCommandSelect = new MySqlCommand("select * from delay_list where is_closed=0 and provider_id=@provider_id and warehouse_id=@warehouse_id and machine_code=@machine_code and delay_num=@delay_num;", sqlCon);
                mCommandSelect.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                mCommandSelect.Parameters.AddWithValue("@warehouse_id", RalmeRa.Main.WAREHOUSE_ID);
                mCommandSelect.Parameters.AddWithValue("@machine_code", RalmeRa.Main.MACHINE_CODE);
                mCommandSelect.Parameters.AddWithValue("@delay_num", sDelayNum);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IS_LOCAL_OPEN = true;
                }
                else
                    mCommandSelect.Transaction = mySqlTransaction;
                MySqlDataReader mySqlDataReader = mCommandSelect.ExecuteReader();
                while (mySqlDataReader.Read())
                {
                    List<string> lstTemp = new List<string>();
                    lstTemp.Add(mySqlDataReader["id"].ToString());
                    lstTemp.Add(mySqlDataReader["delay_num"].ToString());
                    lstTemp.Add(mySqlDataReader["goods_num"].ToString());
                    lstTemp.Add(mySqlDataReader["delay_time"].ToString());
                    lstOrders.Add(lstTemp);
                }
                mySqlDataReader.Close();
                if (lstOrders.Count > 0)
                    rst = true;
            }
            catch (Exception ex)
            {
                MessageBoxEx msg_err = new MessageBoxEx(ex.Message, "提示");
                msg_err.Owner = out_form;
                msg_err.ShowDialog();
            }
            finally
            {
                if (IS_LOCAL_OPEN)
                    sqlCon.Close();
            }

            return rst;
        }
        #endregion
    }
}

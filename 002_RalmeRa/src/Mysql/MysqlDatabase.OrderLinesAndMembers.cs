/*
 * Reads and writes local MySQL rows for sales orders, their line items, product stock and members,
 * as part of a class whose parts share the connection sqlCon, the transaction mySqlTransaction and
 * the dialog owner out_form. Most methods follow one rule: if sqlCon is closed they open it and
 * close it again when done, and if it is already open they assume a caller's transaction and
 * enlist their commands in mySqlTransaction, leaving commit or rollback to that caller.
 * GetReturnSubOrders, GetOneOrder and GetOneOrderById instead always open and close the connection
 * themselves. Queries return rows through out parameters and return true only when something was
 * found. Failures go to a message box owned by out_form or to RalmeRa.Log, and most write failures
 * are also sent through BackInterface.UploadErr.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// Loads every line item of one sale from sell_sub_order, deleted or not, into an 18-column
        /// table. Returns true only when at least one line was found.
        /// </summary>
        public bool GetSubOrders(string sOrderId, out DataTable dtData)
        {
            bool isOpenState = false;
            bool isSelect = false;

            // The table is always created with its full column set, so the caller gets an empty
            // but well-formed table on no match or on error.
            dtData = new DataTable();

            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("sell_order_id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("barcode");
            dtData.Columns.Add("sell_unit");
            dtData.Columns.Add("sell_price");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("sell_num");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("return_num");
            dtData.Columns.Add("sub_status");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("weight");
            dtData.Columns.Add("product_price_id");//价格明细

            try
            {
                MySqlCommand myCommand = new MySqlCommand("select * from sell_sub_order where sell_order_id=@sell_order_id;", sqlCon);
                myCommand.Parameters.AddWithValue("@sell_order_id", sOrderId);
                // If the connection is closed, this method owns it and must close it in finally.
                // If it is open, a caller is mid-transaction and the query must join that
                // transaction to see its uncommitted rows.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isOpenState = true;
                }
                else
                {
                    myCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader sdr = myCommand.ExecuteReader();

                while (sdr.Read())
                {
                    // Values are copied by position, so the order of the Columns.Add calls above
                    // must match these indices exactly.
                    DataRow dRow = dtData.NewRow();
                    dRow[0] = sdr["id"];
                    dRow[1] = sdr["provider_id"];
                    dRow[2] = sdr["warehouse_id"];
                    dRow[3] = sdr["sell_order_id"];
                    dRow[4] = sdr["product_id"];
                    dRow[5] = sdr["product_name"];
                    dRow[6] = sdr["product_bh"];
                    dRow[7] = sdr["barcode"];
                    dRow[8] = sdr["sell_unit"];
                    dRow[9] = sdr["sell_price"];
                    dRow[10] = sdr["discount"];
                    dRow[11] = sdr["sell_num"];
                    dRow[12] = sdr["sell_amount"];
                    dRow[13] = sdr["return_num"];
                    dRow[14] = sdr["sub_status"];
                    dRow[15] = sdr["spec_real"];
                    dRow[16] = sdr["weight"];
                    dRow[17] = sdr["product_price_id"];

                    dtData.Rows.Add(dRow);
                }
                sdr.Close();
                // Both an order with no lines and a query error leave isSelect false, so the
                // return value alone cannot tell them apart.
                if (dtData.Rows.Count > 0)
                {
                    isSelect = true;
                }
            }
            catch (Exception ex)
            {
                // The error is only shown in a dialog. Execution continues through finally and the
                // method returns false.
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
            }
            finally
            {
                // The connection is closed only when this call opened it, so a caller's open
                // connection and transaction survive.
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return isSelect;
        }

        /// <summary>
        /// Loads the line items of one sale that can still be returned, skipping rows with
        /// sub_status 3 and deleted rows. The table has 16 columns and no spec_real or weight, so
        /// product_price_id sits at index 15 here, not 17 as in GetSubOrders.
        /// </summary>
        public bool GetReturnSubOrders(string sOrderId, out DataTable dtData)
        {
            bool isSelect = false;

            dtData = new DataTable();

            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("sell_order_id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("barcode");
            dtData.Columns.Add("sell_unit");
            dtData.Columns.Add("sell_price");
            dtData.Columns.Add("discount");
            dtData.Columns.Add("sell_num");
            dtData.Columns.Add("sell_amount");
            dtData.Columns.Add("return_num");
            dtData.Columns.Add("sub_status");
            dtData.Columns.Add("product_price_id");

            try
            {
                MySqlCommand myCommand = new MySqlCommand("select * from sell_sub_order where sell_order_id=@sell_order_id and sub_status<>3 and is_del=0;", sqlCon);
                myCommand.Parameters.AddWithValue("@sell_order_id", sOrderId);
                // The connection is opened and closed unconditionally, so this query never joins a
                // caller's transaction.
                sqlCon.Open();
                MySqlDataReader sdr = myCommand.ExecuteReader();

                while (sdr.Read())
                {
                    DataRow dRow = dtData.NewRow();
                    dRow[0] = sdr["id"];
                    dRow[1] = sdr["provider_id"];
                    dRow[2] = sdr["warehouse_id"];
                    dRow[3] = sdr["sell_order_id"];
                    dRow[4] = sdr["product_id"];
                    dRow[5] = sdr["product_name"];
                    dRow[6] = sdr["product_bh"];
                    dRow[7] = sdr["barcode"];
                    dRow[8] = sdr["sell_unit"];
                    dRow[9] = sdr["sell_price"];
                    dRow[10] = sdr["discount"];
                    dRow[11] = sdr["sell_num"];
                    dRow[12] = sdr["sell_amount"];
                    dRow[13] = sdr["return_num"];
                    dRow[14] = sdr["sub_status"];
                    dRow[15] = sdr["product_price_id"];

                    dtData.Rows.Add(dRow);
                }
                sdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isSelect = true;
                }
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return isSelect;
        }

        /// <summary>
        /// Finds one sale by provider and order_sn (the value passed as sBarcode), excluding status
        /// 3 and deleted rows. On a match, lstData holds 13 strings in this fixed order: id,
        /// provider_id, warehouse_id, cashier_id, cashier_name, sell_amount, sell_actual_amount,
        /// sell_time, money_type, return_money, discount, status, oa_order_id. On no match or on
        /// error the list is empty and the result is false.
        /// </summary>
        public bool GetOneOrder(string sProviderId, string sBarcode, out List<string> lstData)
        {
            bool isSelect = false;

            lstData = new List<string>();

            try
            {
                MySqlCommand myCommand = new MySqlCommand("select * from sell_order where provider_id=@provider_id and order_sn=@order_sn and status<>3 and is_del=0;", sqlCon);
                myCommand.Parameters.AddWithValue("@provider_id", sProviderId);
                myCommand.Parameters.AddWithValue("@order_sn", sBarcode);
                sqlCon.Open();
                MySqlDataReader sdr = myCommand.ExecuteReader();

                // Only the first matching row is read; any further matches are ignored.
                if (sdr.Read())
                {
                    lstData.Add(sdr["id"].ToString());
                    lstData.Add(sdr["provider_id"].ToString());
                    lstData.Add(sdr["warehouse_id"].ToString());
                    lstData.Add(sdr["cashier_id"].ToString());
                    lstData.Add(sdr["cashier_name"].ToString());
                    lstData.Add(sdr["sell_amount"].ToString());
                    lstData.Add(sdr["sell_actual_amount"].ToString());
                    lstData.Add(sdr["sell_time"].ToString());
                    lstData.Add(sdr["money_type"].ToString());
                    lstData.Add(sdr["return_money"].ToString());
                    lstData.Add(sdr["discount"].ToString());
                    lstData.Add(sdr["status"].ToString());
                    lstData.Add(sdr["oa_order_id"].ToString());

                    isSelect = true;
                }
                sdr.Close();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return isSelect;
        }

        /// <summary>
        /// Same lookup and the same 13-entry list layout as GetOneOrder, but keyed on the local
        /// sell_order id instead of order_sn.
        /// </summary>
        public bool GetOneOrderById(string sProviderId, string sOrderId, out List<string> lstData)
        {
            bool isSelect = false;

            lstData = new List<string>();

            try
            {
                MySqlCommand myCommand = new MySqlCommand("select * from sell_order where provider_id=@provider_id and id=@id and status<>3 and is_del=0;", sqlCon);
                myCommand.Parameters.AddWithValue("@provider_id", sProviderId);
                myCommand.Parameters.AddWithValue("@id", sOrderId);
                sqlCon.Open();
                MySqlDataReader sdr = myCommand.ExecuteReader();

                if (sdr.Read())
                {
                    lstData.Add(sdr["id"].ToString());
                    lstData.Add(sdr["provider_id"].ToString());
                    lstData.Add(sdr["warehouse_id"].ToString());
                    lstData.Add(sdr["cashier_id"].ToString());
                    lstData.Add(sdr["cashier_name"].ToString());
                    lstData.Add(sdr["sell_amount"].ToString());
                    lstData.Add(sdr["sell_actual_amount"].ToString());
                    lstData.Add(sdr["sell_time"].ToString());
                    lstData.Add(sdr["money_type"].ToString());
                    lstData.Add(sdr["return_money"].ToString());
                    lstData.Add(sdr["discount"].ToString());
                    lstData.Add(sdr["status"].ToString());
                    lstData.Add(sdr["oa_order_id"].ToString());

                    isSelect = true;
                }
                sdr.Close();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return isSelect;
        }

        /// <summary>
        /// 退货时更新订单和更新库存调用
        /// </summary>
        /// <param name="lstData">退货单信息</param>
        /// <param name="dtData">退货的产品信息</param>
        /// <returns></returns>
        public bool UpdateOneOrder(List<string> lstData, DataTable dtData)
        {
            // lstData must hold oa_order_id at 0, status at 1, money_status at 2 and return_money
            // at 3. dtData supplies one row per line item, as described at the loop below.
            bool isOpenState = false;//是否开启事务

            // Unlike InsertOneMember, opening the connection here starts no transaction, so in
            // that case each statement below runs on its own.
            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
                isOpenState = true;
            }
            try
            {
                // The header is matched on oa_order_id, the remote order id, not on the local id.
                MySqlCommand myCmd = new MySqlCommand("update sell_order set status=@status,money_status=@money_status,return_money=@return_money where oa_order_id=@oa_order_id; ", sqlCon);
                myCmd.Parameters.AddWithValue("@status", lstData[1]);
                myCmd.Parameters.AddWithValue("@money_status", lstData[2]);
                myCmd.Parameters.AddWithValue("@return_money", lstData[3]);
                myCmd.Parameters.AddWithValue("@oa_order_id", lstData[0]);
                if (!isOpenState)
                {
                    myCmd.Transaction = mySqlTransaction;
                }
                myCmd.ExecuteNonQuery();

                string order_id = "0";
                //获得成功上传的order_id
                MySqlCommand myCommand = new MySqlCommand("select id from sell_order where oa_order_id=@oa_order_id and is_del=0;", sqlCon);
                myCommand.Parameters.AddWithValue("@oa_order_id", lstData[0]);
                if (!isOpenState)
                {
                    myCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader sdr = myCommand.ExecuteReader();
                // The local id is needed because sell_sub_order rows refer to the local
                // sell_order.id. If no row matches, the method returns false without touching any
                // line items and without reporting an error.
                if (sdr.Read())
                {
                    order_id = sdr["id"].ToString();
                }
                else
                {
                    sdr.Close();
                    if (isOpenState)
                    {
                        sqlCon.Close();
                    }
                    return false;
                }
                // The reader must be closed before the next command runs, because one MySQL
                // connection carries only one open reader at a time.
                sdr.Close();

                string sub_sell_id = "0";
                string product_price_id = "0";
                //根据上传成功的order_id获得sell_sub_order的id列表
                MySqlCommand myCommand1 = new MySqlCommand("select * from sell_sub_order where sell_order_id=" + order_id + " and is_del=0;", sqlCon);
                if (!isOpenState)
                {
                    myCommand1.Transaction = mySqlTransaction;
                }
                MySqlDataReader sdr1 = myCommand1.ExecuteReader();

                // Ids and price ids are collected first and the reader is closed before any
                // update, for the same one-reader-per-connection reason.
                List<string> ids = new List<string>();
                List<string> product_price_ids = new List<string>();
                int num = 0;
                while (sdr1.Read())
                {
                    ids.Add(sdr1["id"].ToString());//获得sell_sub_order的id：ids
                    product_price_ids.Add(sdr1["product_price_id"].ToString());//获得sell_sub_order的product_price_id :product_price_ids
                    num++;
                }
                sdr1.Close();

                // The i-th line item read from the database is paired with the i-th row of dtData,
                // so dtData rows must be in the same order and at least as many. If there are
                // fewer, indexing throws and the catch path returns false. For example, three
                // sub-orders with only two dtData rows fail on the third pass.
                int i = 0;
                while (i < num)
                {
                    sub_sell_id = ids[i];
                    product_price_id = product_price_ids[i];

                    string ss_return_num = dtData.Rows[i][2].ToString();//退货数量
                    double bRetNum = Convert.ToDouble(ss_return_num);

                    // return_num and basic_return_num both grow by the returned quantity, while
                    // return_amount, sub_status and sub_money_status are overwritten from dtData
                    // columns 3, 4 and 5. For example, return_num 1 with a return of 2 becomes 3.
                    MySqlCommand myCommand2 = new MySqlCommand("update sell_sub_order set return_num=return_num+" + Convert.ToDouble(ss_return_num) + ",return_amount=@return_amount,sub_status=@sub_status,sub_money_status=@sub_money_status,basic_return_num=basic_return_num+" + bRetNum + " where id=" + sub_sell_id + "; ", sqlCon);
                    myCommand2.Parameters.AddWithValue("@return_amount", dtData.Rows[i][3].ToString());
                    myCommand2.Parameters.AddWithValue("@sub_status", dtData.Rows[i][4].ToString());
                    myCommand2.Parameters.AddWithValue("@sub_money_status", dtData.Rows[i][5].ToString());
                    if (!isOpenState)
                    {
                        myCommand2.Transaction = mySqlTransaction;
                    }
                    myCommand2.ExecuteNonQuery();

                    //更新库存
                    MySqlCommand myCmd2 = new MySqlCommand("update product_price set num=num+" + bRetNum + ",out_num=out_num-" + bRetNum + ",updated_at='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where OA_product_price_id=" + product_price_id + " and provider_id=" + RalmeRa.Main.PROVIDER_ID + " and warehouse_id=" + RalmeRa.Main.WAREHOUSE_ID + ";", sqlCon);
                    if (!isOpenState)
                    {
                        myCmd2.Transaction = mySqlTransaction;
                    }
                    // Stock is restored for the price row matching the line's product_price_id and
                    // the provider and warehouse in RalmeRa.Main: num rises and out_num falls by
                    // the same amount. For example, num 10 and out_num 5 with a return of 2 become
                    // 12 and 3. updated_at is stamped with the local clock.
                    myCmd2.ExecuteNonQuery();

                    i++;
                }

            }
            catch (Exception ex)
            {
                // Statements already executed are not undone here. When a caller's transaction is
                // in use, undoing them is left to that caller.
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
                if (isOpenState)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface mBack = new RalmeRa.BackInterface();
                // The failure is also reported remotely, tagged with the provider id, shop name
                // and machine code from RalmeRa.Main.
                mBack.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新订单记录失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// 取消订单调用
        /// </summary>
        /// <param name="sId">订单ID</param>
        /// <param name="sStatus">订单状态</param>
        /// <param name="sIsBilled">是否开发票</param>
        /// <returns></returns>
        public bool UpdateOneOrder(string sId, string sStatus, string sIsBilled)
        {
            // Cancellation path: sets status and is_billed on the local order with the given id,
            // passing the caller's strings through unchanged.
            bool isOpenState = false;//是否开启事务

            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
                isOpenState = true;
            }
            try
            {
                // Affected rows are not checked, so an id that matches nothing still returns true.
                MySqlCommand myCmd = new MySqlCommand("update sell_order set status=@status,is_billed=@is_billed where id=@id; ", sqlCon);
                myCmd.Parameters.AddWithValue("@status", sStatus);
                myCmd.Parameters.AddWithValue("@is_billed", sIsBilled);
                myCmd.Parameters.AddWithValue("@id", sId);
                if (!isOpenState)
                {
                    myCmd.Transaction = mySqlTransaction;
                }
                myCmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
                if (isOpenState)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface mBack = new RalmeRa.BackInterface();
                mBack.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新订单记录失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Stores the remote order id and order_sn on a local order and sets is_uploaded to 1. The
        /// stored oa_order_id is the key that the returns overload of UpdateOneOrder later matches
        /// on.
        /// </summary>
        public bool UpdateOneOrderUploaded(string sId, string sOrderId, string sOrderSn)
        {
            bool isOpenState = false;//是否开启事务

            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
                isOpenState = true;
            }
            try
            {
                MySqlCommand myCmd = new MySqlCommand("update sell_order set oa_order_id=@oa_order_id,order_sn=@order_sn,is_uploaded=1 where id=@id; ", sqlCon);
                myCmd.Parameters.AddWithValue("@oa_order_id", sOrderId);
                myCmd.Parameters.AddWithValue("@order_sn", sOrderSn);
                myCmd.Parameters.AddWithValue("@id", sId);
                if (!isOpenState)
                {
                    myCmd.Transaction = mySqlTransaction;
                }
                myCmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
                if (isOpenState)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface mBack = new RalmeRa.BackInterface();
                mBack.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新订单记录失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Inserts a member from a list of at least 17 strings and writes opening balance,
        /// unit-balance and score log entries for any positive amounts. Returns false if the insert
        /// or any log entry fails.
        /// </summary>
        public bool InsertOneMember(List<string> lstData)
        {
            DateTime dNow = System.DateTime.Now;
            bool isOpenState = false;//是否开启事务

            // This is the one method here that begins its own transaction when it opens the
            // connection, so the member row and its log entries are committed together at the end.
            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
                mySqlTransaction = sqlCon.BeginTransaction();
                isOpenState = true;
            }
            try
            {
                MySqlCommand myCommand = new MySqlCommand("insert into member (mem_id,card,name,psw,sfz,gender,mobile_tel,email,weixin_name,address,join_date,balance,is_uploaded,score,pay_code,unit_balance,status,provider_id,mem_provider_id) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@join_date,@p10,1,@p11,@p12,@p13,@p14,@p15,@p16);", sqlCon);
                // List entries 0 to 16 bind @p0 to @p16, which map to mem_id, card, name, psw,
                // sfz, gender, mobile_tel, email, weixin_name, address, balance (10), score (11),
                // pay_code, unit_balance (13), status, provider_id and mem_provider_id. join_date
                // and is_uploaded=1 are not taken from the list.
                for (int pIndex = 0; pIndex <= 16; pIndex++)
                {
                    myCommand.Parameters.AddWithValue("@p" + pIndex, lstData[pIndex]);
                }
                myCommand.Parameters.AddWithValue("@join_date", dNow.ToString("yyyy-MM-dd HH:mm:ss"));
                if (!isOpenState)
                {
                    myCommand.Transaction = mySqlTransaction;
                }
                myCommand.ExecuteNonQuery();

                //增加余额日志
                if (double.Parse(lstData[10]) > 0)
                {
                    // A balance log is written only when the opening balance at index 10 is above
                    // zero; the entries are type, card, source, text, increase, decrease, balance
                    // after, kind and cashier. For example, "100" logs an increase of 100 with 100
                    // as the balance after, because a new member starts from nothing.
                    List<string> lstPara = new List<string>();
                    lstPara.Add("3"); //办理会员卡
                    lstPara.Add(lstData[1]);  //卡号               
                    lstPara.Add("办理会员卡");  //来源                                    
                    lstPara.Add("会员" + lstData[1] + "会员卡预充金额" + lstData[10] + "元");  //内容
                    lstPara.Add(lstData[10]);  //增加金额
                    lstPara.Add("0.00");  //减少金额
                    lstPara.Add(lstData[10]);  //变动后余额
                    lstPara.Add("0");  //类型 无则传0
                    lstPara.Add(RalmeRa.Main.CASHIER_ID.ToString());  //本地收银员ID(收银员ID) 可为空的传-1

                    // If the log entry fails, mySqlTransaction is rolled back, the failure is
                    // logged locally and the method returns false. No UploadErr call is made on
                    // this path.
                    if (!AddOneBalanceLog(lstPara))
                    {
                        mySqlTransaction.Rollback();
                        RalmeRa.Log.Write("增加会员余额日志失败！");
                        return false;
                    }
                }
                //增加单位余额日志
                if (double.Parse(lstData[13]) > 0)
                {
                    // Unit balance at index 13 gets its own log entry with type "5", using the
                    // same nine-entry layout as the balance log.
                    List<string> lstPara = new List<string>();

                    lstPara.Add("5"); //单位码充值
                    lstPara.Add(lstData[1]);  //卡号               
                    lstPara.Add("单位码充值");  //来源                                    
                    lstPara.Add("会员" + lstData[1] + "会员卡单位余额预充金额" + lstData[13] + "元");  //内容
                    lstPara.Add(lstData[13]);  //增加金额
                    lstPara.Add("0.00");  //减少金额
                    lstPara.Add(lstData[13]);  //变动后余额
                    lstPara.Add("0");  //类型 无则传0
                    lstPara.Add(RalmeRa.Main.CASHIER_ID.ToString());  //本地收银员ID(收银员ID) 可为空的传-1

                    if (!AddOneBalanceLog(lstPara))
                    {
                        mySqlTransaction.Rollback();
                        RalmeRa.Log.Write("增加会员单位余额日志失败！");
                        return false;
                    }
                }

                //增加积分日志
                if (double.Parse(lstData[11]) > 0)
                {
                    // Score at index 11 is logged through AddOneScoreLog with only seven entries,
                    // without the kind and cashier fields of the balance log.
                    List<string> lstPara = new List<string>();
                    lstPara.Add("3"); //办理会员卡
                    lstPara.Add(lstData[1]);  //卡号                    
                    lstPara.Add("积分增加");  //来源                                                        
                    lstPara.Add("会员" + lstData[1] + "消费积分增加" + lstData[11] + "分");  //内容
                    lstPara.Add(lstData[11]);  //增加积分
                    lstPara.Add("0.00");  //减少积分
                    lstPara.Add(lstData[11]);  //变动后积分
                    if (!AddOneScoreLog(lstPara))
                    {
                        mySqlTransaction.Rollback();
                        RalmeRa.Log.Write("增加会员积分日志失败");
                        return false;
                    }
                }
                // Commit happens only when this call started the transaction; otherwise the
                // caller's transaction stays open for the caller to commit.
                if (isOpenState)
                {
                    mySqlTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other writers, this one logs the error instead of showing a dialog. A
                // non-numeric balance, score or unit balance from double.Parse also ends up here.
                RalmeRa.Log.Write(ex.Message);
                if (isOpenState)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface mBack = new RalmeRa.BackInterface();
                mBack.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "插入会员记录失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Inserts an imported member from a list of at least 13 strings: entries 0 to 9 as in
        /// InsertOneMember, then score, join_date and balance at 10, 11 and 12. join_date comes
        /// from the list, not the clock. No log entries are written and no transaction is started.
        /// </summary>
        public bool InsertOneMemberImport(List<string> lstData)
        {
            DateTime dNow = System.DateTime.Now;
            bool isOpenState = false;//是否开启事务

            try
            {

                MySqlCommand myCommand = new MySqlCommand("insert into member (mem_id,card,name,psw,sfz,gender,mobile_tel,email,weixin_name,address,score,join_date,balance) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12);", sqlCon);
                for (int pIndex = 0; pIndex <= 12; pIndex++)
                {
                    myCommand.Parameters.AddWithValue("@p" + pIndex, lstData[pIndex]);
                }
                // Parameters are bound before the connection is checked. An already open
                // connection is taken to carry the caller's transaction, and the insert joins it.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isOpenState = true;
                }
                else
                {
                    myCommand.Transaction = mySqlTransaction;
                }
                myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
                if (isOpenState)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface mBack = new RalmeRa.BackInterface();
                mBack.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "插入会员记录（导入）失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Loads all non-deleted members into a 14-column table. Returns true only when at least
        /// one member exists; an empty table and a query error both give false.
        /// </summary>
        public bool GetAllMember(out DataTable dtData)
        {
            bool isOpenState = false;
            bool isSelect = false;

            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("card");
            dtData.Columns.Add("name");
            dtData.Columns.Add("sfz");
            dtData.Columns.Add("gender");
            dtData.Columns.Add("mobile_tel");
            dtData.Columns.Add("email");
            dtData.Columns.Add("weixin_name");
            dtData.Columns.Add("address");
            dtData.Columns.Add("score");
            dtData.Columns.Add("balance");
            dtData.Columns.Add("join_date");
            dtData.Columns.Add("psw");
            dtData.Columns.Add("mem_id");

            try
            {
                // Rows come back newest first by id, so row 0 of the table is the most recently
                // inserted member.
                MySqlCommand myCommand = new MySqlCommand("select * from member where is_del=0 order by id desc;", sqlCon);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isOpenState = true;
                }
                else
                {
                    myCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader sdr = myCommand.ExecuteReader();

                while (sdr.Read())
                {
                    DataRow dRow = dtData.NewRow();
                    dRow[0] = sdr["id"];
                    dRow[1] = sdr["card"];
                    dRow[2] = sdr["name"];
                    dRow[3] = sdr["sfz"];
                    dRow[4] = sdr["gender"];
                    dRow[5] = sdr["mobile_tel"];
                    dRow[6] = sdr["email"];
                    dRow[7] = sdr["weixin_name"];
                    dRow[8] = sdr["address"];
                    dRow[9] = sdr["score"];
                    dRow[10] = sdr["balance"];
                    dRow[11] = sdr["join_date"];
                    dRow[12] = sdr["psw"];
                    dRow[13] = sdr["mem_id"];

                    dtData.Rows.Add(dRow);
                }
                sdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isSelect = true;
                }
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx mBoxEx = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                mBoxEx.Owner = out_form;
                mBoxEx.ShowDialog();
            }
            finally
            {
                if (isOpenState)
                {
                    sqlCon.Close();
                }
            }

            return isSelect;
        }
    }
}

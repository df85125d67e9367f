/*
 * Data-access methods on the partial MysqlDatabase class for held (delayed) orders, credit orders,
 * shortcut-key settings, consumer logs and a mysqldump backup. Nearly every method builds a
 * parameterized MySqlCommand on the shared sqlCon, scoped by Main.PROVIDER_ID and
 * Main.WAREHOUSE_ID, and follows one connection rule: if sqlCon is closed the method opens it and
 * closes it in finally, otherwise it leaves it open and attaches the command to mySqlTransaction
 * so it runs inside the caller's transaction. Exceptions never escape the try blocks; they become
 * a false or default result and are shown in a MessageBoxEx owned by out_form or written with
 * Log.Write. Three write methods also report the failure through BackInterface.UploadErr.
 * GetShortCuts and SaveShortcuts share one fixed 19-slot column order, and UpdateCreditOrder
 * changes money_type, which decides whether an order still appears in the credit-order queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using RalmeRa;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// 删除单条挂单
        /// </summary>
        /// <param name="sDelayNum">挂单号</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool DeleteOneDelayedOrder(string sDelayNum)
        {
            // Records only whether this method opened sqlCon itself. When true, the finally block
            // closes the connection. When false, the connection belongs to an enclosing caller and
            // is left open.
            Boolean bIsOpenTransaction = false;
            try
            {
                // Deletes the held order only for this provider, warehouse and machine, so a delay
                // number from another machine is not touched. A number that matches no row still
                // runs without error and the method returns true, because the affected-row count
                // is not checked.
                MySqlCommand mySqlCommand = new MySqlCommand("delete from delay_list where provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                " and machine_code=@machine_code" +
                                                                " and delay_num=@delay_num" +
                                                                "; ", sqlCon);
                // The machine code scopes held orders to this machine, unlike the credit-order
                // queries below, which share rows across the whole warehouse.
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@machine_code", Main.MACHINE_CODE);
                mySqlCommand.Parameters.AddWithValue("@delay_num", sDelayNum);
                // A closed connection means this method owns it, so it opens it and sets the flag.
                // An open one is treated as the caller's, and the command is attached to
                // mySqlTransaction so it runs within that caller's transaction instead of on its
                // own.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // On failure the user sees a dialog owned by out_form, the connection is closed if
                // this method opened it, and the message is uploaded through BackInterface before
                // the method returns false.
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除挂单记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// 检查挂单号
        /// </summary>
        /// <param name="sDelayNum">挂单号</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean CheckDelayedNum(string sDelayNum)
        {
            // bRet stays false unless a row is read, so a query error and an unknown delay number
            // both return false.
            Boolean bRet = false;
            Boolean bIsOpenTransaction = false;
            try
            {
                // Uses the same provider, warehouse and machine scope as DeleteOneDelayedOrder, so
                // a number is checked only among this machine's held orders.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from delay_list where provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                " and machine_code=@machine_code" +
                                                                " and delay_num=@delay_num;", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@machine_code", Main.MACHINE_CODE);
                mySqlCommand.Parameters.AddWithValue("@delay_num", sDelayNum);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }

                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                // One row is enough to return true; further matches change nothing.
                if (mySqlDataReader.Read())
                {
                    bRet = true;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                // Errors show a dialog and fall through to return bRet, which is still false.
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 获取最大的挂账号
        /// </summary>
        /// <returns>成功返回挂账号，失败返回"0"</returns>
        public String GetMaxCreditNum()
        {
            // The default "0" covers both a failed query and a table with no matching rows.
            String sRet = "0";
            Boolean bIsOpenTransaction = false;
            try
            {
                // MAX is taken across all machines of this provider and warehouse, with no machine
                // filter. Over no matching rows MAX yields NULL, which the reader returns as
                // DBNull; its ToString is an empty string, which is mapped back to "0" below.
                // Example: rows with credit_num 3 and 7 give "7", and no rows give "0".
                MySqlCommand mySqlCommand = new MySqlCommand("select MAX(credit_num) as credit_num from sell_order where provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                ";", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    sRet = mySqlDataReader["credit_num"].ToString();
                    if (sRet == "")
                    {
                        sRet = "0";
                    }
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return sRet;
        }

        /// <summary>
        /// 更新挂账
        /// </summary>
        /// <param name="sCreditNum">挂账号</param>
        /// <param name="sPayType">支付方式</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean UpdateCreditOrder(string sCreditNum, string sPayType)
        {
            Boolean bIsOpenTransaction = false;
            try
            {
                // Settles a credit on every sell_order row of this provider and warehouse that
                // carries the credit number. It sets money_type to the chosen payment type, status
                // and money_status to 1, and reverse_time to now. With a non-zero money_type the
                // rows drop out of GetAllCreditedOrder, SearchCreditedOrder and GetCreditedOrder,
                // which all filter on money_type=0.
                MySqlCommand mySqlCommand = new MySqlCommand("update sell_order set money_type=@money_type" +
                                                                ", status=1" +
                                                                ", money_status=1" +
                                                                ", reverse_time=@reverse_time" +
                                                                " where provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                " and credit_num=@credit_num" +
                                                                "; ", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@money_type", sPayType);
                // reverse_time is bound as local time formatted to whole seconds, as text rather
                // than a DateTime value.
                mySqlCommand.Parameters.AddWithValue("@reverse_time", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@credit_num", sCreditNum);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Same failure path as DeleteOneDelayedOrder: dialog, close if owned, upload
                // through BackInterface, then return false.
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新挂账记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// 获取所有挂账订单
        /// </summary>
        /// <param name="lstOrders">挂账单列表</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean GetAllCreditedOrder(out List<List<string>> lstOrders)
        {
            // The list is created before the query, so callers get an empty list, never null, when
            // the query fails or finds nothing.
            lstOrders = new List<List<string>>();
            Boolean bRet = false;
            Boolean bIsOpenTransaction = false;
            try
            {
                // money_type=0 together with is_credit=1 selects credit orders that have not yet
                // been settled through UpdateCreditOrder, across all machines of this provider and
                // warehouse.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from sell_order where money_type=0" +
                                                                " and provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                " and is_credit=1;", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                while (mySqlDataReader.Read())
                {
                    // Each order becomes four strings in a fixed order: id, credit_num,
                    // sub_order_count, reverse_time. SearchCreditedOrder builds the same layout,
                    // so both results can be handled alike.
                    List<string> lstOrder = new List<string>();
                    lstOrder.Add(mySqlDataReader["id"].ToString());
                    lstOrder.Add(mySqlDataReader["credit_num"].ToString());
                    lstOrder.Add(mySqlDataReader["sub_order_count"].ToString());
                    lstOrder.Add(mySqlDataReader["reverse_time"].ToString());
                    lstOrders.Add(lstOrder);
                }
                mySqlDataReader.Close();

                // An empty result returns false just as an error does, so false alone does not
                // show that the query failed.
                if (lstOrders.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 查询所有挂账订单
        /// </summary>
        /// <param name="sCreditNum">挂账号</param>
        /// <param name="lstOrders">挂账单列表</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean SearchCreditedOrder(string sCreditNum, out List<List<string>> lstOrders)
        {
            lstOrders = new List<List<string>>();
            Boolean bRet = false;
            Boolean bIsOpenTransaction = false;
            try
            {
                // Uses the same filter as GetAllCreditedOrder, narrowed to one credit number.
                // Every matching row is collected, so several orders can come back for one credit
                // number.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from sell_order where money_type=0" +
                                                                " and provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                " and is_credit=1" +
                                                                " and credit_num=@credit_num" +
                                                                ";", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@credit_num", sCreditNum);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }

                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                while (mySqlDataReader.Read())
                {
                    List<string> lstOrder = new List<string>();
                    lstOrder.Add(mySqlDataReader["id"].ToString());
                    lstOrder.Add(mySqlDataReader["credit_num"].ToString());
                    lstOrder.Add(mySqlDataReader["sub_order_count"].ToString());
                    lstOrder.Add(mySqlDataReader["reverse_time"].ToString());
                    lstOrders.Add(lstOrder);
                }
                mySqlDataReader.Close();

                if (lstOrders.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                // Errors show a dialog and return false with lstOrders still empty.
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 获取挂账订单详情
        /// </summary>
        /// <param name="sCreditNum">挂账号</param>
        /// <param name="lstGoods">挂账商品列表</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean GetCreditedOrder(string sCreditNum, out List<List<string>> lstGoods)
        {
            // As in the other list queries, the list starts empty, so a failure or no match leaves
            // an empty list and a false result.
            lstGoods = new List<List<string>>();
            Boolean bRet = false;
            Boolean bIsOpenTransaction = false;
            try
            {
                // Joins each sub-order to its parent order and returns only sub-order columns.
                // Unlike the order queries, this one does not filter on is_credit, so any
                // unsettled order (money_type=0) of this provider and warehouse with this credit
                // number contributes its items.
                MySqlCommand mySqlCommand = new MySqlCommand("select sell_sub_order.* " +
                                                                "from sell_order,sell_sub_order " +
                                                                "where sell_order.money_type=0" +
                                                                " and sell_order.provider_id=@provider_id" +
                                                                " and sell_order.warehouse_id=@warehouse_id" +
                                                                " and credit_num=@credit_num" +
                                                                " and sell_sub_order.sell_order_id=sell_order.id;", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@credit_num", sCreditNum);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }

                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                while (mySqlDataReader.Read())
                {
                    // Each item becomes fourteen strings in the column order listed below, from id
                    // to product_price_id. Position is the only key into this list, so adding or
                    // reordering a field shifts every later index.
                    List<string> lstGood = new List<string>();
                    lstGood.Add(mySqlDataReader["id"].ToString());
                    lstGood.Add(mySqlDataReader["sell_order_id"].ToString());
                    lstGood.Add(mySqlDataReader["barcode"].ToString());
                    lstGood.Add(mySqlDataReader["product_id"].ToString());
                    lstGood.Add(mySqlDataReader["product_name"].ToString());
                    lstGood.Add(mySqlDataReader["spec_real"].ToString());
                    lstGood.Add(mySqlDataReader["sell_unit"].ToString());
                    lstGood.Add(mySqlDataReader["sell_price"].ToString());
                    lstGood.Add(mySqlDataReader["sell_num"].ToString());
                    lstGood.Add(mySqlDataReader["weight"].ToString());
                    lstGood.Add(mySqlDataReader["discount"].ToString());
                    lstGood.Add(mySqlDataReader["sell_amount"].ToString());
                    lstGood.Add(mySqlDataReader["sub_status"].ToString());
                    lstGood.Add(mySqlDataReader["product_price_id"].ToString());
                    lstGoods.Add(lstGood);
                }
                mySqlDataReader.Close();

                if (lstGoods.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="sPath">备份路径</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean BackupDatabase(String sPath)
        {
            #region 执行mysql的备份语句
            // Connection settings for the mysqldump child process. Only the host comes from the
            // sSource field; the others are fixed here.
            string source = sSource;//IP地址
            string port = "3306";//端口
            string userid = "jxcuser";//用户名
            string password = "YOUR_DB_PASSWORD";//登录密码
            string database = "jxc";//数据库名
            string path = sPath;//备份的路径E:\\20140802172118_backup.sql
            // Host and result file are wrapped in quotes so that paths with spaces survive as one
            // argument. The password goes to mysqldump in MYSQL_PWD, not on its command line.
            string str = "-h\"" + source + "\" -P" + port + " -u" + userid + " " + database + " --result-file=\"" + path + "\"";
            try
            {
                // No directory is given for mysqldump, so it must be found by the normal
                // executable lookup. If it cannot be started, Process.Start throws, and the method
                // logs the message and returns false.
                ProcessStartInfo startInfo = new ProcessStartInfo("mysqldump", str);
                // UseShellExecute must be false, because EnvironmentVariables on ProcessStartInfo
                // are applied only when the process is started directly.
                startInfo.UseShellExecute = false;
                startInfo.EnvironmentVariables["MYSQL_PWD"] = password;
                // Process.Start returns as soon as the process launches and the process is not
                // waited on. True therefore means only that mysqldump started, not that the dump
                // finished or succeeded.
                Process.Start(startInfo);
            }
            catch (Exception ea)
            {
                Log.Write(ea.Message);
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 获取快捷键
        /// </summary>
        /// <param name="sData">输出数据</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean GetShortCuts(out String[] sData)
        {
            Boolean bRet = false;
            // The array is allocated before the query, so its 19 entries exist even on failure.
            // They stay null when there is no shortcuts row or the query throws.
            sData = new String[19];

            Boolean bIsOpenTransaction = false;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select * from shortcuts" +
                                                                " where provider_id=@provider_id" +
                                                                " and warehouse_id=@warehouse_id" +
                                                                ";", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                // Only the first row is read. The slot order here, pay_order at 0 through
                // switch_restaurant at 18, matches the order SaveShortcuts binds to @p0..@p18, so
                // an array read here can be edited and passed back in the same layout.
                if (mySqlDataReader.Read())
                {
                    sData[0] = mySqlDataReader["pay_order"].ToString();
                    sData[1] = mySqlDataReader["open_box"].ToString();
                    sData[2] = mySqlDataReader["clear_all"].ToString();
                    sData[3] = mySqlDataReader["delete_goods"].ToString();
                    sData[4] = mySqlDataReader["history_order"].ToString();
                    sData[5] = mySqlDataReader["delay_order"].ToString();
                    sData[6] = mySqlDataReader["get_delayed_order"].ToString();
                    sData[7] = mySqlDataReader["modify_num"].ToString();
                    sData[8] = mySqlDataReader["pay_order_bank"].ToString();
                    sData[9] = mySqlDataReader["no_barcode_pay"].ToString();
                    sData[10] = mySqlDataReader["search_member"].ToString();
                    sData[11] = mySqlDataReader["rmb_pay"].ToString();
                    sData[12] = mySqlDataReader["wx_pay"].ToString();
                    sData[13] = mySqlDataReader["alipay"].ToString();
                    sData[14] = mySqlDataReader["print_history"].ToString();
                    sData[15] = mySqlDataReader["modify_amount"].ToString();
                    sData[16] = mySqlDataReader["is_auto_print"].ToString();
                    sData[17] = mySqlDataReader["search_goods"].ToString();
                    sData[18] = mySqlDataReader["switch_restaurant"].ToString();
                    bRet = true;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                // Errors show a dialog and return false with every slot of sData still null.
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 保存快捷键
        /// </summary>
        /// <param name="lstInData">输入数据</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean SaveShortcuts(string[] lstInData)
        {
            // Unlike the other methods, this one opens sqlCon unconditionally before the try,
            // never attaches mySqlTransaction, and always closes the connection in finally. It
            // expects sqlCon to be closed on entry, and an exception from Open reaches the caller
            // without the dialog or upload.
            sqlCon.Open();
            try
            {
                Boolean bIsExist = false;

                // Checks whether this provider and warehouse already have a shortcuts row, to
                // choose between update and insert. The check and the write run as two separate
                // statements.
                MySqlCommand mySqlCommandCheck = new MySqlCommand("select * from shortcuts" +
                                                                     " where provider_id=@provider_id" +
                                                                     " and warehouse_id=@warehouse_id" +
                                                                     ";", sqlCon);
                mySqlCommandCheck.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommandCheck.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                MySqlDataReader mySqlDataReader = mySqlCommandCheck.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    bIsExist = true;
                }
                // The reader must be closed before the next command runs, because a
                // MySqlConnection allows only one open data reader at a time.
                mySqlDataReader.Close();

                MySqlCommand mySqlCommandCheckOrInsert;
                if (bIsExist)
                {
                    mySqlCommandCheckOrInsert
                                                    = new MySqlCommand("update shortcuts set" +
                                                                       " pay_order = @p0" +
                                                                       ", open_box=@p1" +
                                                                       ", clear_all=@p2" +
                                                                       ", delete_goods=@p3" +
                                                                       ", history_order=@p4" +
                                                                       ", delay_order=@p5" +
                                                                       ", get_delayed_order=@p6" +
                                                                       ", modify_num=@p7" +
                                                                       ", pay_order_bank=@p8" +
                                                                       ", no_barcode_pay=@p9" +
                                                                       ", search_member=@p10" +
                                                                       ", rmb_pay=@p11" +
                                                                       ", wx_pay=@p12" +
                                                                       ", alipay=@p13" +
                                                                       ", print_history=@p14" +
                                                                       ", modify_amount=@p15" +
                                                                       ", is_auto_print=@p16" +
                                                                       ", search_goods=@p17" +
                                                                       ", switch_restaurant=@p18" +
                                                                       " where provider_id=@provider_id" +
                                                                       " and warehouse_id=@warehouse_id" +
                                                                       ";", sqlCon);
                }
                else
                {
                    mySqlCommandCheckOrInsert = new MySqlCommand("insert into shortcuts (provider_id,warehouse_id,pay_order,open_box,clear_all,delete_goods,history_order,delay_order,get_delayed_order,modify_num,pay_order_bank,no_barcode_pay,search_member,rmb_pay,wx_pay,alipay,print_history,modify_amount,is_auto_print,search_goods,switch_restaurant) values("
                                                                    + "@provider_id,"
                                                                    + "@warehouse_id,"
                                                                    + "@p0,"
                                                                    + "@p1,"
                                                                    + "@p2,"
                                                                    + "@p3,"
                                                                    + "@p4,"
                                                                    + "@p5,"
                                                                    + "@p6,"
                                                                    + "@p7,"
                                                                    + "@p8,"
                                                                    + "@p9,"
                                                                    + "@p10,"
                                                                    + "@p11,"
                                                                    + "@p12,"
                                                                    + "@p13,"
                                                                    + "@p14,"
                                                                    + "@p15,"
                                                                    + "@p16,"
                                                                    + "@p17,"
                                                                    + "@p18);", sqlCon);
                }
                mySqlCommandCheckOrInsert.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommandCheckOrInsert.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                // Binds lstInData[0] through lstInData[18] to @p0..@p18, which both the update and
                // the insert text map to the same columns. An array shorter than 19 throws
                // IndexOutOfRangeException, which the catch handles as a failed save; entries past
                // index 18 are ignored.
                for (int i = 0; i < 19; i++)
                {
                    mySqlCommandCheckOrInsert.Parameters.AddWithValue("@p" + i, lstInData[i]);
                }
                mySqlCommandCheckOrInsert.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // A failed save shows a dialog, closes the connection, uploads the message through
                // BackInterface and returns false.
                MessageBoxEx mb = new MessageBoxEx(ex.Message, "提示");
                mb.Owner = out_form;
                mb.ShowDialog();
                sqlCon.Close();
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "保存快捷键配置信息失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }

        /// <summary>
        /// 获取今日消费记录
        /// </summary>
        /// <param name="sDeviceId">设备id</param>
        /// <param name="sData">输出数据</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean GetTodayConsume(String sDeviceId, out String sData)
        {
            Boolean bRet = false;
            // The day window is built as two strings from today's date, midnight through 23:59:59,
            // and consume_time is compared against both bounds inclusively.
            String sTodayStart = System.DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00";
            String sTodayEnd = System.DateTime.Today.ToString("yyyy-MM-dd") + " 23:59:59";
            String sCountMoney = "";
            String sCountSize = "";
            sData = "";

            Boolean bIsOpenTransaction = false;
            try
            {
                // SUM gives NULL when no rows match, while COUNT gives 0. With no records today
                // the NULL becomes "0.00" below, so sData reads "日总金额0.00元，日总次数0" and the method
                // still returns true.
                MySqlCommand mySqlCommand = new MySqlCommand("SELECT SUM(amount) as money, COUNT(*) as ct FROM consumer_log" +
                                                                " WHERE provider_id = @provider_id" +
                                                                " AND warehouse_id = @warehouse_id" +
                                                                " AND device_id = @device_id" +
                                                                " AND consume_time >= @today_start" +
                                                                " AND consume_time <= @today_end" +
                                                                ";", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@device_id", sDeviceId);
                mySqlCommand.Parameters.AddWithValue("@today_start", sTodayStart);
                mySqlCommand.Parameters.AddWithValue("@today_end", sTodayEnd);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    sCountMoney = mySqlDataReader["money"].ToString();
                    if (sCountMoney == "")
                    {
                        sCountMoney = "0.00";
                    }
                    sCountSize = mySqlDataReader["ct"].ToString();
                    sData = "日总金额" + sCountMoney + "元，日总次数" + sCountSize;
                    bRet = true;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                // Errors are only logged, not shown; sData stays empty and the method returns
                // false.
                Log.Write(ex.Message);
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 获取该设备的消费记录
        /// </summary>
        /// <param name="sDeviceId">设备id</param>
        /// <param name="iNumber">流水记录索引</param>
        /// <param name="sData">输出数据</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean GetTransaction(String sDeviceId, int iNumber, out String[] sData)
        {
            Boolean bRet = false;
            String sCount = "";
            int iCount = 0;
            // Four slots: consume_time, name, amount and card. They stay null when no record is
            // found.
            sData = new String[4];

            Boolean bIsOpenTransaction = false;
            String sPayCode = "";
            try
            {
                // First counts this device's log rows, so the requested position can be clamped to
                // the oldest existing record.
                MySqlCommand mySqlCommandSum = new MySqlCommand("SELECT COUNT(*) as ct FROM consumer_log" +
                                                                    " WHERE provider_id = @provider_id" +
                                                                    " AND warehouse_id = @warehouse_id" +
                                                                    " AND device_id = @device_id" +
                                                                    ";", sqlCon);
                mySqlCommandSum.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommandSum.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommandSum.Parameters.AddWithValue("@device_id", sDeviceId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommandSum.Transaction = mySqlTransaction;
                }
                MySqlDataReader mySqlDataReaderSum = mySqlCommandSum.ExecuteReader();
                if (mySqlDataReaderSum.Read())
                {
                    sCount = mySqlDataReaderSum["ct"].ToString();
                    // iCount stays 0 if the count row is not read.
                    iCount = Convert.ToInt32(sCount);
                }
                mySqlDataReaderSum.Close();

                if (iCount < iNumber)
                {
                    // 超过流水总记录数，则修改为总记录数
                    iNumber = iCount;
                }

                // iNumber is a 1-based position counted from the newest record (highest id).
                // Example: with 5 records, iNumber 1 becomes offset 0 (the newest), and iNumber 7
                // is clamped to 5 and becomes offset 4 (the oldest). iNumber 0, or no records at
                // all, gives -1, so the second query is skipped and the method returns false.
                iNumber--;
                if (iNumber >= 0)
                {
                    // LIMIT offset,1 returns exactly one row at that offset in descending id
                    // order. The offset is an int appended to the SQL text, not a bound parameter.
                    MySqlCommand mySqlCommand = new MySqlCommand("SELECT * FROM consumer_log" +
                                                                    " WHERE provider_id = @provider_id" +
                                                                    " AND warehouse_id = @warehouse_id" +
                                                                    " AND device_id = @device_id" +
                                                                    " order by id DESC limit " + iNumber + ",1;", sqlCon);
                    mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                    mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                    mySqlCommand.Parameters.AddWithValue("@device_id", sDeviceId);
                    MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                    if (mySqlDataReader.Read())
                    {
                        sData[0] = mySqlDataReader["consume_time"].ToString();
                        sData[1] = mySqlDataReader["name"].ToString();
                        sData[2] = mySqlDataReader["amount"].ToString();
                        sData[3] = mySqlDataReader["card"].ToString();
                        sPayCode = mySqlDataReader["pay_code"].ToString();
                        bRet = true;
                    }
                    mySqlDataReader.Close();
                }

                // A found record without a card number but with a pay code gets its card number
                // from GetOneMemberCard, which is called while sqlCon is still open. If no record
                // was read, sPayCode is still empty and no lookup happens.
                if (sData[3] == "" && sPayCode != "")
                {
                    // 获取会员卡号
                    GetOneMemberCard(Main.S_PROVIDERIDS, sPayCode, out sData[3]);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; whatever slots were already filled stay in sData, and
                // bRet keeps its current value.
                Log.Write(ex.Message);
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 按订单号查询消费记录
        /// </summary>
        /// <param name="sOrderId">订单号</param>
        /// <param name="sData">输出数据</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean TransactionInquiry(String sOrderId, out String[] sData)
        {
            Boolean bRet = false;
            // Five slots: name, amount, consume_time, card and balance. Note that the time is
            // third here but first in GetTransaction.
            sData = new String[5];
            String sPayCode = "";

            Boolean bIsOpenTransaction = false;
            try
            {
                // Looks up by local_order_id with no device filter and uses only the first
                // matching row.
                MySqlCommand mySqlCommand = new MySqlCommand("SELECT * FROM consumer_log" +
                                                                " WHERE provider_id = @provider_id" +
                                                                " AND warehouse_id = @warehouse_id" +
                                                                " AND local_order_id = @local_order_id;", sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@local_order_id", sOrderId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                if (mySqlDataReader.Read())
                {
                    sData[0] = mySqlDataReader["name"].ToString();
                    sData[1] = mySqlDataReader["amount"].ToString();
                    sData[2] = mySqlDataReader["consume_time"].ToString();
                    sData[3] = mySqlDataReader["card"].ToString();
                    sPayCode = mySqlDataReader["pay_code"].ToString();
                    bRet = true;
                }
                mySqlDataReader.Close();

                // Fills whichever of card number and pay code is missing, using the other, so the
                // balance lookup below has a key. A record that has both, or neither, triggers no
                // lookup here.
                if (sData[3] == "" && sPayCode != "")
                {
                    // 获取会员卡号
                    GetOneMemberCard(Main.S_PROVIDERIDS, sPayCode, out sData[3]);
                }
                else if (sData[3] != "" && sPayCode == "")
                {
                    // 获取支付码
                    GetOneMember(Main.S_PROVIDERIDS, sData[3], out sPayCode);
                }

                // 获取余额
                double dBalance = 0;
                // The pay code takes precedence over the card number for the balance. For a found
                // record with neither, sData[4] stays null. The return value reflects only whether
                // the log record was found, not whether these member lookups succeeded.
                if (sPayCode != "")
                {
                    // 按会员支付码查询余额
                    GetMemberUnitBalance(Main.S_PROVIDERIDS, sPayCode, out dBalance);
                    sData[4] = dBalance.ToString();
                }
                else if (sData[3] != "")
                {
                    // 按会员卡号查询余额
                    GetMemberUnitBalanceByCard(Main.S_PROVIDERIDS, sData[3], out dBalance);
                    sData[4] = dBalance.ToString();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; the return value still reflects whether the record was
                // read before the exception.
                Log.Write(ex.Message);
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// 添加消费记录
        /// </summary>
        /// <param name="lstData">输入数据</param>
        /// <returns>成功返回true，失败返回false</returns>
        public Boolean AddConsumerLog(List<String> lstData)
        {
            // log_time records when the row is written, while consume_time comes from the caller
            // in lstData[8].
            String sNowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Boolean bIsOpenTransaction = false;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("insert into consumer_log (provider_id,warehouse_id,user_id,device_id,local_order_id,order_id,order_seq,name,card,pay_code,amount,consume_time,log_time) values("
                                                                + "@provider_id,"
                                                                + "@warehouse_id,"
                                                                + "@user_id,"
                                                                + "@device_id,"
                                                                + "@local_order_id,"
                                                                + "@order_id,"
                                                                + "@order_seq,"
                                                                + "@name,"
                                                                + "@card,"
                                                                + "@pay_code,"
                                                                + "@amount,"
                                                                + "@consume_time,"
                                                                + "@log_time);", sqlCon);
                // lstData must hold at least nine entries in this order: device_id,
                // local_order_id, order_id, order_seq, name, card, pay_code, amount, consume_time.
                // A shorter list throws inside the try, and the method returns false.
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@user_id", Main.USER_ID);
                mySqlCommand.Parameters.AddWithValue("@device_id", lstData[0]);
                mySqlCommand.Parameters.AddWithValue("@local_order_id", lstData[1]);
                mySqlCommand.Parameters.AddWithValue("@order_id", lstData[2]);
                mySqlCommand.Parameters.AddWithValue("@order_seq", lstData[3]);
                mySqlCommand.Parameters.AddWithValue("@name", lstData[4]);
                mySqlCommand.Parameters.AddWithValue("@card", lstData[5]);
                mySqlCommand.Parameters.AddWithValue("@pay_code", lstData[6]);
                mySqlCommand.Parameters.AddWithValue("@amount", lstData[7]);
                mySqlCommand.Parameters.AddWithValue("@consume_time", lstData[8]);
                mySqlCommand.Parameters.AddWithValue("@log_time", sNowTime);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsOpenTransaction = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Failures are logged only, with no dialog and no upload, so the false return is
                // the caller's only signal.
                Log.Write(ex.Message);
                return false;
            }
            finally
            {
                if (bIsOpenTransaction)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }
    }
}

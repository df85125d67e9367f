/*
 * Reads and writes MySQL rows for store setup, cashier machines, scales, members, supplier
 * inventory, product stock and warehouse transfers, all through the shared sqlCon connection. Most
 * methods open sqlCon, run one or two parameterized commands and close it in finally.
 * GetShopSetup, AddProductNumFood and AddWarehouseTransfer behave differently when sqlCon is
 * already open: they enlist in the class-level mySqlTransaction and leave the connection open for
 * the caller. AddProductNum and ReduceProductNum never open sqlCon, so the caller must open it and
 * start the transaction first. Failures are shown in a MessageBoxEx owned by out_form; write
 * methods also send the message through BackInterface.UploadErr and return false.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// Returns one row per inventory record, optionally filtered by supplier name and status.
        /// The result is true only when at least one row was read.
        /// </summary>
        public bool GetSupplierInventory(string sSupplierName, string sStatus, out DataTable dtData)
        {
            bool isGet = false;
            // dtData is built before the try, so the out value always holds these eight columns,
            // even after an error. The column order must match the dtRow indices 0 to 7 used in
            // the read loop.
            dtData = new DataTable();
            dtData.Columns.Add("supplier_id");
            dtData.Columns.Add("supplier_name");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("total_num");
            dtData.Columns.Add("amount");
            try
            {
                DataRow dtRow
                    ;
                // This unfiltered query is kept when both filters are empty. Because id is in the
                // GROUP BY, each inventory row forms its own group. total_num is then that row's
                // add_num, and amount is price times add_num; for example add_num 3 at price 2.5
                // gives total_num 3 and amount 7.5.
                string mySqlStr = "select supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,sum(add_num) as total_num,price*sum(add_num) as amount from inventory group by id,supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,price order by id desc;";
                // Exactly one of four query texts is chosen from which of the two filters are
                // non-empty. Passing null for either argument throws at Equals, inside the try, so
                // it ends in the message box and a false result.
                if (!sSupplierName.Equals("") && sStatus.Equals(""))
                {
                    // The supplier name is bound as given, with no wildcards added. It therefore
                    // matches as a pattern only if the caller includes % or _ itself.
                    mySqlStr = "select supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,sum(add_num) as total_num,price*sum(add_num) as amount from inventory where supplier_name like @supplier_name group by id,supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,price order by id desc;";
                }
                else if (sSupplierName.Equals("") && !sStatus.Equals(""))
                {
                    mySqlStr = "select supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,sum(add_num) as total_num,price*sum(add_num) as amount from inventory where status=@status group by id,supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,price order by id desc;";
                }
                else if (!sSupplierName.Equals("") && !sStatus.Equals(""))
                {
                    mySqlStr = "select supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,sum(add_num) as total_num,price*sum(add_num) as amount from inventory where supplier_name like @supplier_name and status=@status group by id,supplier_id,supplier_name,product_id,product_name,product_bh,spec_real,price order by id desc;";
                }
                MySqlCommand msc = new MySqlCommand(mySqlStr, sqlCon);
                // Both parameters are added whichever query text was chosen.
                msc.Parameters.AddWithValue("@supplier_name", sSupplierName);
                msc.Parameters.AddWithValue("@status", sStatus);
                sqlCon.Open();
                MySqlDataReader MysqlReader = msc.ExecuteReader();
                while (MysqlReader.Read())
                {
                    dtRow = dtData.NewRow();
                    dtRow[0] = MysqlReader["supplier_id"];
                    dtRow[1] = MysqlReader["supplier_name"];
                    dtRow[2] = MysqlReader["product_id"];
                    dtRow[3] = MysqlReader["product_name"];
                    dtRow[4] = MysqlReader["product_bh"];
                    dtRow[5] = MysqlReader["spec_real"];
                    dtRow[6] = MysqlReader["total_num"];
                    dtRow[7] = MysqlReader["amount"];
                    dtData.Rows.Add(dtRow);
                }//while (MysqlReader.Read())
                MysqlReader.Close();
                // A successful query that returns no rows still yields false, with an empty table
                // that keeps its columns.
                if (dtData.Rows.Count > 0)
                {
                    isGet = true;
                }
            }
            catch (System.Exception err)
            {
                // Read errors are only shown to the user; nothing is reported through
                // BackInterface here, and the method returns false.
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return isGet;
        }

        /// <summary>
        /// Marks the inventory record with the given id as status 1 and stamps close_time. It
        /// returns false only when an exception occurs, so an id that matches no row still returns
        /// true.
        /// </summary>
        public bool UpdateSupplierInventoryStatus(string sId)
        {
            try
            {
                // close_time comes from this machine's local clock, formatted as text, not from
                // the database server's clock.
                MySqlCommand msc = new MySqlCommand("update inventory set status=1,close_time='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=@id;", sqlCon);
                msc.Parameters.AddWithValue("@id", sId);
                sqlCon.Open();
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                // On failure the connection is closed and the error is reported with the current
                // provider, shop and machine code before returning false; the finally block still
                // runs afterwards.
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新进货记录失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// Saves the shop-level settings for RalmeRa.Main.PROVIDER_ID. It looks for an existing
        /// shop_setup row and updates it if found, otherwise it inserts a new one.
        /// </summary>
        public bool SaveShopSetup(string sShopCode, string sShopName, string sAddress, string sPhone, string sScore)
        {
            // Open is called before the try, so an exception from Open is not caught here and
            // reaches the caller.
            sqlCon.Open();
            try
            {
                bool isExist = false;
                MySqlCommand sqlCmdtable = new MySqlCommand("select * from shop_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                MySqlDataReader sqlReader = sqlCmdtable.ExecuteReader();
                // Only whether a row exists matters; its contents are not read.
                if (sqlReader.Read())
                {
                    isExist = true;
                }
                // The reader must be closed before another command can execute on the same MySQL
                // connection.
                sqlReader.Close();
                MySqlCommand msc;
                if (isExist)
                {
                    // The provider id is written into the SQL text, while every user-entered value
                    // is bound as a parameter.
                    msc = new MySqlCommand("update shop_setup set shop_code = @shop_code, shop_name = @shop_name, shop_address=@shop_address, customer_service_tel=@customer_service_tel, every_score=@every_score where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                }
                else
                {
                    msc = new MySqlCommand("insert into shop_setup (provider_id,shop_code,shop_name,shop_address,customer_service_tel,every_score) values(" + RalmeRa.Main.PROVIDER_ID + ",@shop_code,@shop_name,@shop_address,@customer_service_tel,@every_score);", sqlCon);
                }
                msc.Parameters.AddWithValue("@shop_code", sShopCode);
                msc.Parameters.AddWithValue("@shop_name", sShopName);
                msc.Parameters.AddWithValue("@shop_address", sAddress);
                msc.Parameters.AddWithValue("@customer_service_tel", sPhone);
                // every_score is bound from the string sScore, so converting it to the column type
                // is left to the server.
                msc.Parameters.AddWithValue("@every_score", sScore);
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "保存商店配置信息失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// This overload saves only the factory and short names, keyed by the given sProviderId
        /// instead of RalmeRa.Main.PROVIDER_ID. Like the first overload it updates an existing row
        /// or inserts a new one.
        /// </summary>
        public bool SaveShopSetup(string sProviderId, string sFactoryName, string sShortName)
        {
            sqlCon.Open();
            try
            {
                bool isExist = false;
                MySqlCommand sqlCmdtable = new MySqlCommand("select * from shop_setup where provider_id=@provider_id;", sqlCon);
                sqlCmdtable.Parameters.AddWithValue("@provider_id", sProviderId);
                MySqlDataReader sqlReader = sqlCmdtable.ExecuteReader();
                if (sqlReader.Read())
                {
                    isExist = true;
                }
                sqlReader.Close();
                MySqlCommand msc;
                if (isExist)
                {
                    msc = new MySqlCommand("update shop_setup set factoryName = @factoryName, shortName=@shortName where provider_id=@provider_id;", sqlCon);
                }
                else
                {
                    // On insert, @factoryName fills both shop_name and factoryName, so a new row
                    // starts with its shop name equal to the factory name.
                    msc = new MySqlCommand("insert into shop_setup (shop_name,provider_id,factoryName,shortName) values(@factoryName,@provider_id,@factoryName,@shortName);", sqlCon);
                }
                msc.Parameters.AddWithValue("@provider_id", sProviderId);
                msc.Parameters.AddWithValue("@factoryName", sFactoryName);
                msc.Parameters.AddWithValue("@shortName", sShortName);
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                // The error report identifies the current RalmeRa.Main.PROVIDER_ID, not the
                // sProviderId being saved.
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "保存商店配置信息失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// Reads the current provider's shop settings into six strings in this order: shop_code,
        /// shop_name, shop_address, customer_service_tel, every_score, use_simplified. It returns
        /// true only if a row was found.
        /// </summary>
        public bool GetShopSetup(out string[] sData)
        {
            bool isFound = false;
            // The array is allocated before the query runs, so when no row exists or an error
            // occurs, all six entries stay null.
            sData = new string[6];
            bool isOpenedConn = false;
            try
            {
                MySqlCommand sqlCmdtable = new MySqlCommand("select * from shop_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                // A closed connection means this method owns it: it opens it now and closes it in
                // finally. An already open connection is treated as part of the caller's work, so
                // the command joins mySqlTransaction.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isOpenedConn = true;
                }
                else
                {
                    sqlCmdtable.Transaction = mySqlTransaction;
                }
                MySqlDataReader sqlReader = sqlCmdtable.ExecuteReader();
                // Only the first matching row is used.
                if (sqlReader.Read())
                {
                    sData[0] = sqlReader["shop_code"].ToString();
                    sData[1] = sqlReader["shop_name"].ToString();
                    sData[2] = sqlReader["shop_address"].ToString();
                    sData[3] = sqlReader["customer_service_tel"].ToString();
                    sData[4] = sqlReader["every_score"].ToString();
                    sData[5] = sqlReader["use_simplified"].ToString();
                    isFound = true;
                }
                sqlReader.Close();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
            }
            finally
            {
                // Only a connection opened here is closed, so a caller in the middle of a
                // transaction keeps its open connection.
                if (isOpenedConn)
                {
                    sqlCon.Close();
                }
            }
            return isFound;
        }
        /// <summary>
        /// Inserts a cashier machine row for the current provider. Nothing here checks whether the
        /// code or IP already exists.
        /// </summary>
        public bool AddMachineSetup(string sMachineCode, string sMachineIp)
        {
            sqlCon.Open();
            try
            {
                MySqlCommand msc;
                msc = new MySqlCommand("insert into machine_setup (provider_id,machine_code,machine_ip) values(" + RalmeRa.Main.PROVIDER_ID + ",@machine_code,@machine_ip);", sqlCon);
                msc.Parameters.AddWithValue("@machine_code", sMachineCode);
                msc.Parameters.AddWithValue("@machine_ip", sMachineIp);
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "保存收银机配置信息失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// Updates the code and IP of the machine row with the given id. The affected-row count is
        /// ignored, so an unknown id still returns true.
        /// </summary>
        public bool SaveMachineSetup(string sId, string sMachineCode, string sMachineIp)
        {
            sqlCon.Open();
            try
            {
                MySqlCommand msc;
                msc = new MySqlCommand("update machine_setup set machine_code = @machine_code, machine_ip = @machine_ip where id=@id; ", sqlCon);
                msc.Parameters.AddWithValue("@machine_code", sMachineCode);
                msc.Parameters.AddWithValue("@machine_ip", sMachineIp);
                msc.Parameters.AddWithValue("@id", sId);
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "保存收银机配置信息失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// Lists the current provider's machines, newest id first, as id, machine_code and
        /// machine_ip columns. It returns true only when at least one machine exists.
        /// </summary>
        public bool GetMachineSetup(out DataTable dtData)
        {
            bool isFound = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("machine_code");
            dtData.Columns.Add("machine_ip");
            try
            {
                DataRow dtRow;
                MySqlCommand msc = new MySqlCommand("select * from machine_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + " order by id desc;", sqlCon);
                sqlCon.Open();
                MySqlDataReader MysqlReader = msc.ExecuteReader();
                while (MysqlReader.Read())
                {
                    dtRow = dtData.NewRow();
                    dtRow[0] = MysqlReader["id"];
                    dtRow[1] = MysqlReader["machine_code"];
                    dtRow[2] = MysqlReader["machine_ip"];
                    dtData.Rows.Add(dtRow);
                }//while (MysqlReader.Read())
                MysqlReader.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFound = true;
                }
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return isFound;
        }
        /// <summary>
        /// Finds the machine code registered for an IP address under the current provider. The
        /// result is an empty string when no row matches or an error occurs.
        /// </summary>
        public string GetMachineCode(string sIP)
        {
            string sMachineCode = "";
            try
            {
                MySqlCommand msc = new MySqlCommand("select * from machine_setup where machine_ip=@machine_ip and provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                msc.Parameters.AddWithValue("@machine_ip", sIP);
                sqlCon.Open();
                MySqlDataReader MysqlReader = msc.ExecuteReader();
                // Only the first matching row is used, if several machines share the IP.
                if (MysqlReader.Read())
                {
                    sMachineCode = MysqlReader["machine_code"].ToString();
                    // Returning from inside the try still runs the finally block, which closes the
                    // connection.
                    return sMachineCode;
                }
                MysqlReader.Close();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return "";
        }

        /// <summary>
        /// Adds sNum to both num and in_num of one product inside the caller's transaction, then
        /// commits that transaction. It needs sqlCon to be open already, and closes it in finally
        /// whether the update succeeds or fails.
        /// </summary>
        public bool AddProductNum(string sId, string sNum, ref MySqlTransaction mySqlTransaction)
        {
            try
            {
                MySqlCommand msc = new MySqlCommand("update product set num=num+" + System.Convert.ToDouble(sNum) + ",in_num=in_num+" + System.Convert.ToDouble(sNum) + ",update_at='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=@id;", sqlCon);
                msc.Parameters.AddWithValue("@id", sId);
                msc.Transaction = mySqlTransaction;
                msc.ExecuteNonQuery();
                // The commit covers every command the caller ran earlier in the same transaction,
                // not just this update.
                mySqlTransaction.Commit();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                // On failure the whole transaction is rolled back, including the caller's earlier
                // commands, and the connection is closed.
                mySqlTransaction.Rollback();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "增加商品库存失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                // The connection is closed even after success, so a caller must reopen sqlCon
                // before issuing further commands.
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// Adds dNum to a food product's stock in both product and product_price; only rows with
        /// is_food=1 are touched. A negative dNum lowers stock: dNum -1.5 turns num 6 into 4.5 in
        /// both tables.
        /// </summary>
        public bool AddProductNumFood(string sFrom, string sId, string sSpecReal, double dNum)
        {
            bool isOpened = false;
            // When the connection was already open, the two updates run in the caller's
            // mySqlTransaction. Commit or rollback is left to that caller.
            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
                isOpened = true;
            }
            try
            {
                // dNum is written into the SQL text; a negative value produces num+-1.5, which
                // MySQL evaluates as a subtraction.
                MySqlCommand msc = new MySqlCommand("update product set num=num+" + dNum + ",update_at='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=@id and is_food=1;", sqlCon);
                msc.Parameters.AddWithValue("@id", sId);
                // Both updates are enlisted in the class-level transaction only when the caller
                // already had the connection open.
                if (!isOpened)
                {
                    msc.Transaction = mySqlTransaction;
                }
                msc.ExecuteNonQuery();

                // Only the price row matching both the product id and sSpecReal changes, so other
                // specs of the same product keep their counts.
                MySqlCommand msc2 = new MySqlCommand("update product_price set num=num+" + dNum + ",updated_at='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where product_id=@product_id and spec_real=@spec_real and is_food=1; ", sqlCon);
                msc2.Parameters.AddWithValue("@product_id", sId);
                msc2.Parameters.AddWithValue("@spec_real", sSpecReal);
                if (!isOpened)
                {
                    msc2.Transaction = mySqlTransaction;
                }
                msc2.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                // Besides the message box and the remote report, the error is also written to the
                // local log.
                RalmeRa.Log.Write(err.Message);
                // No rollback happens here. If the caller's transaction was in use, the first
                // update may already have run within it.
                if (isOpened)
                {
                    sqlCon.Close();
                }
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新产品数量失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                if (isOpened)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Checks the product's current stock and, if enough, subtracts sNum from num and adds it
        /// to out_num within the caller's transaction. It needs sqlCon to be open, and neither
        /// commits nor closes on success, leaving both to the caller.
        /// </summary>
        public bool ReduceProductNum(string sId, string sNum, ref MySqlTransaction mySqlTransaction)
        {
            try
            {
                double dNum = 0;
                MySqlCommand msc_query = new MySqlCommand("select num from product where id=@id;", sqlCon);
                msc_query.Parameters.AddWithValue("@id", sId);
                MySqlDataReader sqlReader = msc_query.ExecuteReader();
                // When no product row has this id, dNum stays 0 and the stock check is skipped.
                // The update then affects no rows and the method returns true.
                if (sqlReader.Read())
                {
                    dNum = System.Convert.ToDouble(sqlReader["num"]);
                    // For example, num 5 and sNum "8" fail the check: the user sees a plain
                    // MessageBox and false is returned without rolling back the transaction.
                    if (dNum < System.Convert.ToDouble(sNum))
                    {
                        System.Windows.Forms.MessageBox.Show("调出产品库存不足！");
                        sqlReader.Close();
                        return false;
                    }
                }
                sqlReader.Close();

                // With num 10 and sNum "3", num becomes 7 and out_num grows by 3.
                MySqlCommand msc = new MySqlCommand("update product set num=num-" + System.Convert.ToDouble(sNum) + ",out_num=out_num+" + System.Convert.ToDouble(sNum) + ",update_at='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=@id;", sqlCon);
                msc.Parameters.AddWithValue("@id", sId);
                msc.Transaction = mySqlTransaction;
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                // An exception rolls back the caller's whole transaction and closes the connection
                // before reporting the error.
                mySqlTransaction.Rollback();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "减少商品库存失败：" + err.Message, "1");
                return false;
            }
            finally
            {
            }
            return true;
        }
        /// <summary>
        /// Inserts one warehouse transfer record from exactly 13 list values. lstData[0] to
        /// lstData[12] map in order to provider_id through user_name in the column list.
        /// </summary>
        public bool AddWarehouseTransfer(System.Collections.Generic.List<string> lstData)
        {
            System.DateTime dt = System.DateTime.Now;
            bool isOpened = false;
            try
            {
                // created_at and updated_at are both taken from the single dt value, so a new
                // record has equal timestamps.
                MySqlCommand msc = new MySqlCommand("insert into warehouse_transfer (provider_id,from_warehouse_id,from_warehouse_name,to_warehouse_id,to_warehouse_name,from_product_id,from_product_name,from_product_bh,from_spec_real,barcode,number,user_id,user_name,created_at,updated_at) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "','" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "');", sqlCon);
                // A list with fewer than 13 items throws ArgumentOutOfRangeException, which the
                // catch turns into a false result; items past index 12 are ignored.
                for (int iIndex = 0; iIndex < 13; iIndex++)
                {
                    msc.Parameters.AddWithValue("@p" + iIndex, lstData[iIndex]);
                }
                // Same ownership rule as GetShopSetup: a closed connection is opened here and
                // closed at the end, while an open one joins mySqlTransaction and stays open.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    isOpened = true;
                }
                else
                {
                    msc.Transaction = mySqlTransaction;
                }
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                if (isOpened)
                {
                    sqlCon.Close();
                }
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "增加仓库调拨记录失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                if (isOpened)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Returns every transfer record with is_del=0 as an 11-column table. Records are not
        /// filtered by provider and are returned in no particular order.
        /// </summary>
        public bool GetAllWarehouseTransfer(out DataTable dtData)
        {
            bool isFound = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("from_warehouse_name");
            dtData.Columns.Add("to_warehouse_name");
            dtData.Columns.Add("from_product_name");
            dtData.Columns.Add("from_product_bh");
            dtData.Columns.Add("from_spec_real");
            dtData.Columns.Add("barcode");
            // unit is read from the stored transfer row even though AddWarehouseTransfer does not
            // write it.
            dtData.Columns.Add("unit");
            dtData.Columns.Add("number");
            dtData.Columns.Add("user_name");
            dtData.Columns.Add("created_at");
            try
            {
                DataRow dtRow;
                MySqlCommand msc = new MySqlCommand("select * from warehouse_transfer where is_del=0;", sqlCon);
                sqlCon.Open();
                MySqlDataReader MysqlReader = msc.ExecuteReader();
                while (MysqlReader.Read())
                {
                    dtRow = dtData.NewRow();
                    dtRow[0] = MysqlReader["id"];
                    dtRow[1] = MysqlReader["from_warehouse_name"];
                    dtRow[2] = MysqlReader["to_warehouse_name"];
                    dtRow[3] = MysqlReader["from_product_name"];
                    dtRow[4] = MysqlReader["from_product_bh"];
                    dtRow[5] = MysqlReader["from_spec_real"];
                    dtRow[6] = MysqlReader["barcode"];
                    dtRow[7] = MysqlReader["unit"];
                    dtRow[8] = MysqlReader["number"];
                    dtRow[9] = MysqlReader["user_name"];
                    dtRow[10] = MysqlReader["created_at"];
                    dtData.Rows.Add(dtRow);
                }//while (MysqlReader.Read())
                MysqlReader.Close();
                // An empty result is reported as false while the table keeps its columns.
                if (dtData.Rows.Count > 0)
                {
                    isFound = true;
                }
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return isFound;
        }
        /// <summary>
        /// Soft-deletes members by setting is_del=1 for every mem_id in the list, with one bound
        /// parameter per id.
        /// </summary>
        public bool DeleteMembers(System.Collections.Generic.List<string> lstDeletedMembers)
        {
            string sMembers = "";
            int iIndex = 0;
            // Builds one placeholder per id; three ids give "(@mem0,@mem1,@mem2)". The parameter
            // loop below must use the same @mem numbering.
            foreach (string sTemp in lstDeletedMembers)
            {
                if (sMembers != "")
                {
                    sMembers = sMembers + ",";
                }
                sMembers = sMembers + "@mem" + iIndex;
                iIndex++;
            }
            // An empty list yields "in ()", which MySQL rejects as a syntax error, so the method
            // ends in the catch and returns false.
            sMembers = "(" + sMembers + ")";
            try
            {
                MySqlCommand msc = new MySqlCommand("update member set is_del=1 where mem_id in " + sMembers + ";", sqlCon);
                for (int iParam = 0; iParam < lstDeletedMembers.Count; iParam++)
                {
                    msc.Parameters.AddWithValue("@mem" + iParam, lstDeletedMembers[iParam]);
                }
                sqlCon.Open();
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "删除会员失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// Inserts an electronic-scale configuration for the current provider. Port and barcode
        /// setting are bound as strings, so converting them to the column types is left to the
        /// server.
        /// </summary>
        public bool AddScaleSetup(string sName, string sIP, string sPort, string sBarcode)
        {
            // As in the other save methods, Open runs before the try, so a failed Open is not
            // caught here and reaches the caller.
            sqlCon.Open();
            try
            {
                MySqlCommand msc;
                msc = new MySqlCommand("insert into scale_management (provider_id,name,ip,port,barcode_setting) values(" + RalmeRa.Main.PROVIDER_ID + ",@name,@ip,@port,@barcode_setting);", sqlCon);
                msc.Parameters.AddWithValue("@name", sName);
                msc.Parameters.AddWithValue("@ip", sIP);
                msc.Parameters.AddWithValue("@port", sPort);
                msc.Parameters.AddWithValue("@barcode_setting", sBarcode);
                msc.ExecuteNonQuery();
            }
            catch (System.Exception err)
            {
                RalmeRa.MessageBoxEx msgBox = new RalmeRa.MessageBoxEx(err.Message, "提示");
                msgBox.Owner = out_form;
                msgBox.ShowDialog();
                sqlCon.Close();
                //返写日志记录
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "添加电子秤配置信息失败：" + err.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
    }
}

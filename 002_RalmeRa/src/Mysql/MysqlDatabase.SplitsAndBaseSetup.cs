/*
 * Reads and writes MySQL rows for product spec splits, product types, inventory logs, per-provider
 * base settings and the cash total of a cashier shift. Every method works on the shared sqlCon
 * connection. Except SaveBaseSetup, each method opens the connection only if it is closed and then
 * closes it itself; if it is already open, the command joins the shared mySqlTransaction and the
 * connection is left for the caller. On an exception the message is shown in a modal box owned by
 * out_form and a neutral value is returned. The write methods also report the failure through
 * BackInterface.UploadErr and return false.
 */
using System;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region 规格上下架
       

        //获取规格匹配
        public bool GetProductSpec(string sProductId, out DataTable dtData)
        {
            // bReturn stays false unless at least one row is copied. bCon is true only when this
            // method opened the connection, so the finally block closes only connections this
            // method opened itself.
            bool bReturn = false;
            bool bCon = false;
            // The nine columns are added in the order that the newRow[0]..newRow[8] assignments
            // below rely on. If the query matches nothing, the caller gets this empty table with
            // only its schema.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("OA_product_id");
            dtData.Columns.Add("OA_product_price_id");
            dtData.Columns.Add("OA_spec_real");
            
            try
            {
                // The filter compares OA_product_id, not product_id, and skips soft-deleted prices
                // (is_del=0 only).
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_price where OA_product_id=@productId and is_del=0;", this.sqlCon);
                mySqlCommand.Parameters.AddWithValue("@productId", sProductId);
                // When the connection is closed, nobody else is using it, so this method opens it
                // and must close it. When it is open, a caller is holding it, and the command is
                // attached to the caller's mySqlTransaction.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                // The reader is closed explicitly further down. Until then it keeps the connection
                // busy, so no other command can run on sqlCon in between.
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                while (mySqlData.Read())
                {
                    DataRow newRow = dtData.NewRow();
                    newRow[0] = mySqlData["id"];
                    newRow[1] = mySqlData["product_id"];
                    newRow[2] = mySqlData["product_name"];
                    newRow[3] = mySqlData["spec_real"];
                    newRow[4] = mySqlData["unit"];
                    newRow[5] = mySqlData["bar_code"];
                    newRow[6] = mySqlData["OA_product_id"];
                    newRow[7] = mySqlData["OA_product_price_id"];
                    newRow[8] = mySqlData["OA_spec_real"];
                    dtData.Rows.Add(newRow);
                }
                mySqlData.Close();
                // The result is true only when at least one row was found. Zero rows and an
                // exception both give false, so the caller cannot tell them apart.
                if (dtData.Rows.Count > 0)
                {
                    bReturn = true;
                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user and swallowed. dtData keeps whatever rows were
                // added before the failure.
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                // This runs after both the normal path and the catch path. It leaves a
                // caller-owned connection open.
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return bReturn;
        }
        //插入规格拆分记录
        public bool AddProductSplit(List<string> lstData)
        {
            bool bCon = false;
            DateTime now = System.DateTime.Now;
            try
            {
                //插入
                MySqlCommand mysqlCommand = new MySqlCommand("insert into product_split (product_id,product_name,big_product_price_id,big_spec_real,small_product_price_id,small_spec_real,times,bigOAProductId,bigOAProductPriceId,bigOAProductName,bigOASpecReal,smallOAProductId,smallOAProductPriceId,smallOAProductName,smallOASpecReal,OAProductSplitId) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15);", this.sqlCon);
                // lstData must hold at least 16 entries, and entry i is bound to @p{i} in column
                // order: 0 product_id, 1 product_name, 2 big_product_price_id, 3 big_spec_real, 4
                // small_product_price_id, 5 small_spec_real, 6 times, 7–10 the big OA fields,
                // 11–14 the small OA fields, 15 OAProductSplitId. A shorter list throws inside the
                // try and ends in the error path. Values are passed as strings.
                for (int iIndex = 0; iIndex <= 15; iIndex++)
                {
                    mysqlCommand.Parameters.AddWithValue("@p" + iIndex, lstData[iIndex]);
                }
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mysqlCommand.Transaction = this.mySqlTransaction;
                }
                mysqlCommand.ExecuteNonQuery();
            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                // The connection is closed before the remote upload so the upload does not wait on
                // it. The finally block runs again after the return false below.
                if (bCon)
                {
                    sqlCon.Close();
                }
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                // The failure is sent with the provider id, shop name and machine code from
                // RalmeRa.Main, together with a Chinese description plus the exception message.
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "插入一条规格拆分记录失败：" + Error.Message, "1");
                return false;
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }
        //修改一条规格拆分记录
        public bool UpdateProductSplit(List<string> lstData)
        {
            bool bCon = false;
            DateTime now = System.DateTime.Now;
            try
            {
                //更新
                MySqlCommand mysqlCommand = new MySqlCommand("update product_split set big_product_price_id=@p2,big_spec_real=@p3,small_product_price_id =@p4,small_spec_real=@p5,times=@p6,bigOAProductId=@p7,bigOAProductPriceId=@p8,bigOAProductName=@p9,bigOASpecReal=@p10,smallOAProductId=@p11,smallOAProductPriceId=@p12,smallOAProductName=@p13,smallOASpecReal=@p14,OAProductSplitId=@p15 where id=@p16;", this.sqlCon);
                // This uses the same list layout as AddProductSplit, but starts at index 2, so
                // product_id and product_name (entries 0 and 1) are never changed. Entry 16 must
                // hold the product_split id used in the WHERE clause, so the list needs at least
                // 17 entries.
                for (int iIndex = 2; iIndex <= 16; iIndex++)
                {
                    mysqlCommand.Parameters.AddWithValue("@p" + iIndex, lstData[iIndex]);
                }
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mysqlCommand.Transaction = this.mySqlTransaction;
                }
                // If no row has that id, no row changes and the method still returns true.
                mysqlCommand.ExecuteNonQuery();
            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                if (bCon)
                {
                    sqlCon.Close();
                }
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "更新一条规格拆分记录失败：" + Error.Message, "1");
                return false;
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return true;

        }
        //删除一条规格拆分记录
        public bool DeleteProductSplit(string sId)
        {
            bool bCon = false;
            DateTime now = System.DateTime.Now;
            try
            {
                //删除
                MySqlCommand mysqlCommand = new MySqlCommand("delete from product_split where id=@id;", this.sqlCon);
                // Deleting an id that does not exist affects no rows and still returns true.
                mysqlCommand.Parameters.AddWithValue("@id", sId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mysqlCommand.Transaction = this.mySqlTransaction;
                }
                mysqlCommand.ExecuteNonQuery();
            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                if (bCon)
                {
                    sqlCon.Close();
                }
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "删除一条规格拆分记录失败：" + Error.Message, "1");
                return false;
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return true;

        }
        //删除一条规格拆分记录（大）
        public bool DeleteProductSplitBig(string sBigPriceId)
        {
            bool bCon = false;
            DateTime now = System.DateTime.Now;
            try
            {
                //删除
                MySqlCommand mysqlCommand = new MySqlCommand("delete from product_split where big_product_price_id=@bigPriceId;", this.sqlCon);
                // This removes every split in which this price id is the big side, whatever its
                // small side is. Zero matches still counts as success.
                mysqlCommand.Parameters.AddWithValue("@bigPriceId", sBigPriceId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mysqlCommand.Transaction = this.mySqlTransaction;
                }
                mysqlCommand.ExecuteNonQuery();
            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                if (bCon)
                {
                    sqlCon.Close();
                }
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "删除一条大规格拆分记录失败：" + Error.Message, "1");
                return false;
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return true;

        }
        //删除一条规格拆分记录（小）
        public bool DeleteProductSplitSmall(string sSmallPriceId)
        {
            bool bCon = false;
            DateTime now = System.DateTime.Now;
            try
            {
                //删除
                MySqlCommand mysqlCommand = new MySqlCommand("delete from product_split where small_product_price_id=@smallPriceId;", this.sqlCon);
                // This mirrors DeleteProductSplitBig for the small side. It removes every split
                // that uses this price id as its small price.
                mysqlCommand.Parameters.AddWithValue("@smallPriceId", sSmallPriceId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mysqlCommand.Transaction = this.mySqlTransaction;
                }
                mysqlCommand.ExecuteNonQuery();
            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                if (bCon)
                {
                    sqlCon.Close();
                }
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "删除一条小规格拆分记录失败：" + Error.Message, "1");
                return false;
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        //判断两个价格ID的拆分记录是否存在；如果存在返回拆分记录ID
        public bool GetProductSplitExist(string sBigProductPriceId, string sSmallProductPriceId, out string sId)
        {
            // sId starts as "" and stays "" when no split matches or the query fails. Callers
            // should test the returned bool rather than sId.
            bool bReturn = false;
            bool bCon = false;
            sId = "";
            try
            {
                // Both price ids must match. The pair is ordered, so (A big, B small) does not
                // find a row stored as (B big, A small).
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_split where big_product_price_id=@bigPriceId and small_product_price_id=@smallPriceId;", this.sqlCon);
                mySqlCommand.Parameters.AddWithValue("@bigPriceId", sBigProductPriceId);
                mySqlCommand.Parameters.AddWithValue("@smallPriceId", sSmallProductPriceId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                // Only the first matching row is read. If several rows match, sId is the id of
                // whichever row the server returns first.
                if (mySqlData.Read())
                {
                    sId = mySqlData["id"].ToString();
                    bReturn = true;
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return bReturn;
        }
        //判断大规格是否存在拆分记录，如果存在返回ID
        public bool GetProductSplitBigExist(string sBigProductPriceId, out string sId)
        {
            bool bReturn = false;
            bool bCon = false;
            sId = "";
            try
            {
                // Only the big side is matched. The small side can be anything.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_split where big_product_price_id=@bigPriceId;", this.sqlCon);
                mySqlCommand.Parameters.AddWithValue("@bigPriceId", sBigProductPriceId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                // A single row is enough to return true. Extra matches are ignored.
                if (mySqlData.Read())
                {
                    sId = mySqlData["id"].ToString();
                    bReturn = true;
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return bReturn;
        }
        //判断小规格是否存在拆分记录，如果存在返回ID
        public bool GetProductSplitSmallExist(string sSmallProductPriceId, out string sId)
        {
            bool bReturn = false;
            bool bCon = false;
            sId = "";
            try
            {
                // Only the small side is matched. This is the counterpart of
                // GetProductSplitBigExist.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_split where small_product_price_id=@smallPriceId;", this.sqlCon);
                mySqlCommand.Parameters.AddWithValue("@smallPriceId", sSmallProductPriceId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                // As with the big-side check, only the first row's id is returned.
                if (mySqlData.Read())
                {
                    sId = mySqlData["id"].ToString();
                    bReturn = true;
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return bReturn;
        }
        //获取最大条码
        public string GetMaxBarcode()
        {
            // This fallback survives only if the query throws. MAX over zero rows still returns
            // one row holding NULL, and DBNull.ToString() gives "", so an empty or all-deleted
            // product_price table yields "" and not this value.
            string sBack = "10000000";

            bool bCon = false;
            try
            {
                // Soft-deleted prices are left out, so a barcode that is only used by a deleted
                // row can be the maximum again.
                MySqlCommand mySqlCommand = new MySqlCommand("select MAX(bar_code) as barcode from product_price where is_del=0;", this.sqlCon);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                if (mySqlData.Read())
                {
                    sBack = mySqlData["barcode"].ToString();
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return sBack;
        }
        //取得当前类别的父类ID和父类名称
        public bool GetParentType(int iTypeId, out int iParentTypeId,out string sParentTypeName)
        {
            // All three results default to false, 0 and "". These defaults are what the caller
            // sees when the id is unknown or the read fails.
            bool bReturn = false;
            iParentTypeId = 0;
            sParentTypeName = "";
            bool bCon = false;
            try
            {
                // iTypeId is an int, so only its digits are concatenated into the SQL. No
                // parameter is used here.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_type where id=" + iTypeId + ";", this.sqlCon);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                if (mySqlData.Read())
                {
                    // The parent id and parent name are read from the type's own row (columns pid
                    // and pname), not from a second lookup. A NULL or non-numeric pid makes
                    // int.Parse throw. The catch then returns false, with sParentTypeName still
                    // "".
                    iParentTypeId = int.Parse(mySqlData["pid"].ToString());
                    sParentTypeName = mySqlData["pname"].ToString();
                    bReturn = true;
                }
                mySqlData.Close();

            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return bReturn;
        }
        //取得当前商品类型名称
        public string GetTypeName(int iTypeId)
        {
            bool bCon = false;
            string sBack = "";
            try
            {
                // This is the same lookup as GetParentType, but it reads type_name instead.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_type where id=" + iTypeId + ";", this.sqlCon);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                if (mySqlData.Read())
                {
                    // An unknown id leaves sBack as "". A NULL type_name also gives "".
                    sBack = mySqlData["type_name"].ToString();
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return sBack;
        }
        //插入一条盘点日志记录
        public bool AddOneInventoryLog(List<string> lstData)
        {
            bool bCon = false;
            // log_time comes from this machine's clock at call time, formatted as a 24-hour
            // yyyy-MM-dd HH:mm:ss literal. It is concatenated into the SQL rather than bound as a
            // parameter.
            DateTime now = System.DateTime.Now;
            try
            {
                //插入
                MySqlCommand mysqlCommand = new MySqlCommand("insert into inventory_log (old_num,num,loss_num,cashier_id,cashier_name,log_time) values(@p0,@p1,@p2,@p3,@p4,'" + now.ToString("yyyy-MM-dd HH:mm:ss") + "');", this.sqlCon);
                // lstData needs at least five entries, bound in order to old_num, num, loss_num,
                // cashier_id and cashier_name.
                for (int iIndex = 0; iIndex <= 4; iIndex++)
                {
                    mysqlCommand.Parameters.AddWithValue("@p" + iIndex, lstData[iIndex]);
                }
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mysqlCommand.Transaction = this.mySqlTransaction;
                }
                mysqlCommand.ExecuteNonQuery();
            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                if (bCon)
                {
                    sqlCon.Close();
                }
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "插入一条盘点日志记录失败：" + Error.Message, "1");
                // A failed log insert returns false after the message box and the remote error
                // upload. The finally block still runs.
                return false;
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

    #region 基础配置管理

        //保存基础配置信息
        public bool SaveBaseSetup(string sOldBarcodeFormat,string sBarcodeFormat, string sUseOldFormat, string sUseReserve, string sNeedRounded, string sHasSync,string sAutoPrint)
        {
            // The connection is opened unconditionally and outside the try, so a failure to open
            // reaches the caller as an exception and is not shown in a message box. Neither
            // command below is attached to mySqlTransaction.
            sqlCon.Open();
            try
            {
                bool bHas = false;
                // PROVIDER_ID is concatenated into the SQL. The loop only records whether at least
                // one settings row exists for this provider.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from base_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", this.sqlCon);
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                while (mySqlData.Read())
                {
                    bHas = true;
                }
                // The reader must be closed before insertOrUpdate runs, because one connection can
                // have only one open reader.
                mySqlData.Close();
                MySqlCommand insertOrUpdate;
                // This is an upsert. An existing row for the provider is updated, and if there are
                // several rows, every one is updated. Otherwise a new row is inserted with
                // PROVIDER_ID as a literal.
                if (bHas)
                {
                    insertOrUpdate = new MySqlCommand("update base_setup set old_barcode_format = @oldBarcodeFormat, barcode_format = @barcodeFormat, use_old_format=@useOldFormat, use_reserve=@useReserve, need_rounded=@needRounded, has_sync=@hasSync, auto_print=@autoPrint where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                }
                else
                {
                    insertOrUpdate = new MySqlCommand("insert into base_setup (provider_id,old_barcode_format,barcode_format,use_old_format,use_reserve,need_rounded,has_sync,auto_print) values(" + RalmeRa.Main.PROVIDER_ID + ",@oldBarcodeFormat,@barcodeFormat,@useOldFormat,@useReserve,@needRounded,@hasSync,@autoPrint);", sqlCon);
                }
                // The parameters are added after the branch because both statements use the same
                // seven parameter names. has_combined, is_restaurant and has_consumer are not
                // written here, although GetBaseSetup reads them.
                insertOrUpdate.Parameters.AddWithValue("@oldBarcodeFormat", sOldBarcodeFormat);
                insertOrUpdate.Parameters.AddWithValue("@barcodeFormat", sBarcodeFormat);
                insertOrUpdate.Parameters.AddWithValue("@useOldFormat", sUseOldFormat);
                insertOrUpdate.Parameters.AddWithValue("@useReserve", sUseReserve);
                insertOrUpdate.Parameters.AddWithValue("@needRounded", sNeedRounded);
                insertOrUpdate.Parameters.AddWithValue("@hasSync", sHasSync);
                insertOrUpdate.Parameters.AddWithValue("@autoPrint", sAutoPrint);

                insertOrUpdate.ExecuteNonQuery();

            }
            catch (Exception Error)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(Error.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
                // The connection is closed before the remote error upload. The finally block
                // closes it again after the return.
                sqlCon.Close();
                RalmeRa.BackInterface BackInterface = new RalmeRa.BackInterface();
                BackInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME, RalmeRa.Main.MACHINE_CODE, "保存基础配置信息失败：" + Error.Message, "1");

                return false;
            }
            finally
            {
                // Unlike the other methods, this always closes sqlCon, even if a caller had it
                // open.
                sqlCon.Close();
            }
            return true;
        }
        //取得基础配置信息
        public bool GetBaseSetup(out string[] sData)
        {
            bool bReturn = false;
            // Ten slots, in this order: 0 old_barcode_format, 1 barcode_format, 2 use_old_format,
            // 3 use_reserve, 4 need_rounded, 5 has_sync, 6 auto_print, 7 has_combined, 8
            // is_restaurant, 9 has_consumer. If no row exists or the read fails, every slot stays
            // null, not "".
            sData = new string[10];
            bool bCon = false;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select * from base_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", this.sqlCon);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                // Only the first row for the provider is read. Any NULL column becomes "" through
                // DBNull.ToString().
                if (mySqlData.Read())
                {
                    sData[0] = mySqlData["old_barcode_format"].ToString();
                    sData[1] = mySqlData["barcode_format"].ToString();
                    sData[2] = mySqlData["use_old_format"].ToString();
                    sData[3] = mySqlData["use_reserve"].ToString();
                    sData[4] = mySqlData["need_rounded"].ToString();
                    sData[5] = mySqlData["has_sync"].ToString();
                    sData[6] = mySqlData["auto_print"].ToString();
                    sData[7] = mySqlData["has_combined"].ToString();
                    sData[8] = mySqlData["is_restaurant"].ToString();
                    sData[9] = mySqlData["has_consumer"].ToString();
                    bReturn = true;
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return bReturn;
        }
    #endregion
    #region 当天获取现金总和
        //取得当前班次的现金总和
        public double GetTodayCash(string sCashierLogId)
        {
            // This returns the sale total for the shift plus the member balance amounts with
            // pay_method 3 for the same shift. For example, sales summing to 120.5 and balance
            // entries summing to 30 give 150.5.
            double dblBack = 0;
            bool bCon = false;

            //获得开始时间和结束时间
            string sStartTime = RalmeRa.Main.LOGIN_TIME.ToString("yyyy-MM-dd HH:mm:ss");

            string sEndTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                //购买的金额
                MySqlCommand mySqlCommand = new MySqlCommand("select sum(rmb_price) as actual_amount from sell_order where provider_id=" + RalmeRa.Main.PROVIDER_ID + " and is_del=0 and shift_log_id=@shiftLogId;", this.sqlCon);
                mySqlCommand.Parameters.AddWithValue("@shiftLogId", sCashierLogId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader mySqlData = mySqlCommand.ExecuteReader();
                if (mySqlData.Read())
                {
                    // SUM over zero rows returns NULL, which ToString turns into "". The check
                    // skips it, so an empty shift adds 0 and does not throw.
                    if (mySqlData["actual_amount"].ToString() != "")
                    {
                        dblBack += double.Parse(mySqlData["actual_amount"].ToString());

                    }
                }
                mySqlData.Close();

                //收账的金额
                mySqlCommand = new MySqlCommand("select sum(amount) as amount from member_balance_log where pay_method=3 and shift_log_id=@shiftLogId;", this.sqlCon);
                mySqlCommand.Parameters.AddWithValue("@shiftLogId", sCashierLogId);
                // By now the connection is open whichever way the first check went, so the else
                // branch runs. bCon keeps its value from the first check and still decides the
                // close in the finally block.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bCon = true;
                }
                else
                {
                    mySqlCommand.Transaction = this.mySqlTransaction;
                }
                mySqlData = mySqlCommand.ExecuteReader();
                if (mySqlData.Read())
                {
                    if (mySqlData["amount"].ToString() != "")
                    {
                        dblBack += double.Parse(mySqlData["amount"].ToString());

                    }
                }
                mySqlData.Close();
            }
            catch (Exception e)
            {
                // If the second query fails, dblBack still holds the sales sum from the first
                // query, and that partial total is returned.
                RalmeRa.MessageBoxEx MessageBoxEx = new RalmeRa.MessageBoxEx(e.Message, "提示");
                MessageBoxEx.Owner = this.out_form;
                MessageBoxEx.ShowDialog();
            }
            finally
            {
                if (bCon)
                {
                    sqlCon.Close();
                }
            }
            return dblBack;
        }
    #endregion
    }
}

/*
 * Stores and reads device settings (scales, the receipt printer logo, the last barcode number),
 * warehouse and weighed-goods records, and member score, member balance and stock log rows, all
 * through the shared connection sqlCon. Each method builds one or two MySqlCommands, binds values
 * as parameters where it can, runs them and reports the result as a bool, an out value or a
 * returned string. Some methods open and close sqlCon on every call, so they need it closed on
 * entry. The others check its state: if it is already open they attach their commands to
 * mySqlTransaction and leave it open, so several calls can share one transaction. On failure a
 * MessageBoxEx owned by out_form shows the error, and the write methods also send it through
 * BackInterface.UploadErr before returning false.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Management;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region 电子秤设置
        /// <summary>
        /// Updates one scale_management row matched by sId, with every value bound as a parameter.
        /// It opens and closes sqlCon itself, so it must not be called while another operation
        /// holds the connection open.
        /// </summary>
        public bool SaveScaleSetup(string sId, string sName, string sIP, string sPort, string sBarcode, string sStatus)
        {
            // Open runs before the try, so a connection failure goes straight to the caller, with
            // no message box and no upload.
            sqlCon.Open();//链接数据库
            try
            {
                // An id that matches no row changes nothing and raises no error, so the method
                // still returns true.
                MySqlCommand mySqlCommand = new MySqlCommand("update scale_management set name=@name,ip=@ip,port=@port,barcode_setting=@barcode,status=@status where id=@id;", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@name", sName);
                mySqlCommand.Parameters.AddWithValue("@ip", sIP);
                mySqlCommand.Parameters.AddWithValue("@port", sPort);
                mySqlCommand.Parameters.AddWithValue("@barcode", sBarcode);
                mySqlCommand.Parameters.AddWithValue("@status", sStatus);
                mySqlCommand.Parameters.AddWithValue("@id", sId);
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                // The connection is closed here before the slower upload call; the finally block
                // closes it again when the method returns.
                sqlCon.Close();//关闭数据库

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                // The arguments are provider id, shop name, machine code, an error text that
                // starts with the failed action, and the constant "1". The same five arguments are
                // used in every write method below.
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "保存电子秤配置信息失败：" + ex.Message,
                    "1"
                );
                // The finally block still runs after this return, so the connection ends up closed
                // on both paths.
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 获取所有电子秤
        /// <summary>
        /// Returns the scales of the current provider that are not soft-deleted, with the highest
        /// id first. It returns false both when no rows match and when the query fails, and dtData
        /// always comes back with the six columns, so callers can bind it in either case.
        /// </summary>
        public bool GetAllScales(out DataTable dtData)
        {
            bool bSuccess = false;
            dtData = new DataTable();
            // Columns are added without a type, so they default to string, and the reader values
            // are stored as strings.
            dtData.Columns.Add("id");
            dtData.Columns.Add("name");
            dtData.Columns.Add("ip");
            dtData.Columns.Add("port");
            dtData.Columns.Add("barcode_setting");
            dtData.Columns.Add("status");
            try
            {
                // PROVIDER_ID is joined into the SQL text and not bound as a parameter. The
                // is_del=0 filter hides rows that DeleteScales has marked.
                MySqlCommand mySqlCommand = new MySqlCommand("select * from scale_management where is_del=0 and provider_id=" + RalmeRa.Main.PROVIDER_ID + " order by id desc;", sqlCon);//条件语句
                sqlCon.Open();//链接数据库
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                while (msd.Read())
                {
                    DataRow row = dtData.NewRow();
                    // The row indexes follow the Columns.Add order above: 0 is id and 5 is status.
                    row[0] = msd["id"];
                    row[1] = msd["name"];
                    row[2] = msd["ip"];
                    row[3] = msd["port"];
                    row[4] = msd["barcode_setting"];
                    row[5] = msd["status"];
                    dtData.Rows.Add(row);
                }
                msd.Close();//1.关闭读取   2.关闭数据库
                if (dtData.Rows.Count > 0)
                {
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // Read failures only show the message; nothing is uploaded and dtData keeps any
                // rows read before the error.
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                sqlCon.Close();
            }
            return bSuccess;
        }
        #endregion

        #region 删除电子秤
        /// <summary>
        /// Soft-deletes scales by setting is_del=1, so GetAllScales no longer returns them. The
        /// rows themselves stay in the table.
        /// </summary>
        public bool DeleteScales(List<string> lstDeletedScales)
        {
            // Builds one placeholder per id. For three ids the text becomes "(@id0,@id1,@id2)",
            // and the loop below binds list item i to @id i, so the two loops must number the
            // placeholders the same way.
            string sIds = "";
            int nIndex = 0;
            foreach (string id in lstDeletedScales)
            {
                if (sIds != "")
                {
                    sIds += ",";
                }
                sIds += "@id" + nIndex;
                nIndex++;
            }
            // An empty list gives "()", which MySQL does not accept as an IN list, so that call
            // takes the catch path and returns false.
            sIds = "(" + sIds + ")";
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("update scale_management set is_del=1 where id in " + sIds + ";", sqlCon);//条件语句
                for (int i = 0; i < lstDeletedScales.Count; i++)
                {
                    // Duplicate ids each get their own placeholder; in an IN list they mark the
                    // same row only once.
                    mySqlCommand.Parameters.AddWithValue("@id" + i, lstDeletedScales[i]);
                }
                sqlCon.Open();//链接数据库
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                sqlCon.Close();//关闭数据库

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "删除电子秤配置信息失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 保存小票打印机logo
        /// <summary>
        /// Saves the logo by upsert, keyed on the current provider: it checks whether a bill_setup
        /// row exists, then updates it or inserts a new one. It opens sqlCon before the try, so the
        /// connection must be closed on entry.
        /// </summary>
        public bool SavePrinterSetup(string sLogo)
        {
            sqlCon.Open();//链接数据库
            try
            {
                bool bHaveRec = false;
                MySqlCommand mySqlCommand = new MySqlCommand("select * from bill_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);//条件语句
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                // The loop only drains the reader to learn whether any row exists; the column
                // values are not read.
                while (msd.Read())
                {
                    bHaveRec = true;
                }
                // The reader has to be closed before mySqlCommand1 runs, because the connection
                // cannot run a second command while a reader is still open on it.
                msd.Close();//1.关闭读取   2.关闭数据库
                MySqlCommand mySqlCommand1;
                if (bHaveRec)
                {
                    mySqlCommand1 = new MySqlCommand("update bill_setup set logo=@logo where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                }
                else
                {
                    // Only the logo is bound as a parameter; the provider id is joined into the
                    // SQL text.
                    mySqlCommand1 = new MySqlCommand("insert into bill_setup (provider_id,logo) values(" + RalmeRa.Main.PROVIDER_ID + ",@logo);", sqlCon);
                }
                mySqlCommand1.Parameters.AddWithValue("@logo", sLogo);
                mySqlCommand1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                sqlCon.Close();//关闭数据库

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "保存小票打印机配置信息失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 获取小票打印机logo
        /// <summary>
        /// Reads the logo of the current provider. sData stays "" when there is no row, and the
        /// method returns true whenever a row exists, even if its logo is empty.
        /// </summary>
        public bool GetPrinterSetup(out string sData)
        {
            bool bSuccess = false;
            sData = "";
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select * from bill_setup where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);//条件语句
                sqlCon.Open();//链接数据库
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                if (msd.Read())
                {
                    // Only the first row is read; a database NULL gives "" through ToString.
                    sData = msd["logo"].ToString();
                    bSuccess = true;
                }
                msd.Close();//1.关闭读取   2.关闭数据库
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                sqlCon.Close();
            }
            return bSuccess;
        }
        #endregion

        #region 保存最大条码编号
        /// <summary>
        /// Stores the last barcode number for the current provider by update or insert, in the same
        /// way as SavePrinterSetup. It can run alone or as one step of a larger operation,
        /// depending on whether sqlCon is already open.
        /// </summary>
        public bool SaveBarcodeNumSetup(string sNum)
        {
            bool bUnionQuery = false;
            //判断是第一次操作还是手动执行多条操作
            if (sqlCon.State == ConnectionState.Closed)
            {//第一次操作
                sqlCon.Open();//链接数据库
                // bUnionQuery is true only when this call opened the connection. In that case the
                // call also closes it; otherwise the caller's connection and transaction are left
                // as they are.
                bUnionQuery = true;
            }
            try
            {
                bool bHaveRec = false;
                MySqlCommand mySqlCommand = new MySqlCommand("select * from barcode_bh where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);//条件语句
                if (!bUnionQuery)
                {
                    // When the connection was already open, both commands are attached to
                    // mySqlTransaction so that they are part of the outer transaction.
                    mySqlCommand.Transaction = mySqlTransaction; 
                }
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                while (msd.Read())
                {
                    bHaveRec = true;
                }
                // The reader is closed before the second command runs on the same connection.
                msd.Close();//1.关闭读取   2.关闭数据库
                MySqlCommand mySqlCommand1;
                if (bHaveRec)
                {
                    mySqlCommand1 = new MySqlCommand("update barcode_bh set last_num=@num where provider_id=" + RalmeRa.Main.PROVIDER_ID + ";", sqlCon);
                }
                else
                {
                    mySqlCommand1 = new MySqlCommand("insert into barcode_bh (provider_id,last_num) values(" + RalmeRa.Main.PROVIDER_ID + ",@num);", sqlCon);
                }
                mySqlCommand1.Parameters.AddWithValue("@num", sNum);
                if (!bUnionQuery)
                {
                    mySqlCommand1.Transaction = mySqlTransaction;
                }
                mySqlCommand1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                // In the shared case the catch leaves the connection open and does not roll back
                // mySqlTransaction; the method only reports false.
                if (bUnionQuery)
                {
                    sqlCon.Close();//关闭数据库
                }

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "保存最大条码编号失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

        #region 获取最大条码编号
        /// <summary>
        /// Reads last_num for the current provider. sNum starts at "0", so a provider with no row
        /// gets "0" together with false, and a read error also leaves "0".
        /// </summary>
        public bool GetBarcodeNumSetup(out string sNum)
        {
            bool bSuccess = false;
            sNum = "0";
            bool bUnionQuery = false;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select * from barcode_bh where provider_id=" + RalmeRa.Main.PROVIDER_ID + " limit 1;", sqlCon);//条件语句
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    // The state check comes after the command is built, so the transaction can be
                    // attached here before ExecuteReader when the connection was already open.
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                if (msd.Read())
                {
                    sNum = msd["last_num"].ToString();
                    bSuccess = true;
                }
                msd.Close();//1.关闭读取   2.关闭数据库
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return bSuccess;
        }
        #endregion

        #region 插入一条新仓库记录
        /// <summary>
        /// Inserts one warehouse row from lstData, in the order provider id, warehouse id, name,
        /// description, is_default. created_at is the local time of the call, written as text in
        /// the form yyyy-MM-dd HH:mm:ss. The connection must be closed on entry.
        /// </summary>
        public bool InsertOneWarehouse(List<string> lstData)
        {
            DateTime dCurDateTime = DateTime.Now;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("insert into warehouse (provider_id,warehouse_id,warehouse_name,warehouse_desc,created_at,is_default) values("
                                                + "@providerId,@warehouseId,@warehouseName,@warehouseDesc,'" + dCurDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "',@isDefault);", sqlCon);//条件语句
                // A list with fewer than five items throws when indexed here; that happens inside
                // the try, so it takes the message-and-upload path and returns false.
                mySqlCommand.Parameters.AddWithValue("@providerId", lstData[0]);
                mySqlCommand.Parameters.AddWithValue("@warehouseId", lstData[1]);
                mySqlCommand.Parameters.AddWithValue("@warehouseName", lstData[2]);
                mySqlCommand.Parameters.AddWithValue("@warehouseDesc", lstData[3]);
                mySqlCommand.Parameters.AddWithValue("@isDefault", lstData[4]);
                sqlCon.Open();//链接数据库
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                sqlCon.Close();//关闭数据库

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "插入一条仓库记录失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 获取最大plu
        /// <summary>
        /// Returns the largest plu across the whole product table, with no provider filter. It
        /// works alone or inside an open transaction.
        /// </summary>
        public string GetMaxPlu()
        {
            // "0000" is returned only when the query fails. MAX always yields one row, and on an
            // empty table that row holds NULL, which ToString turns into "".
            string sPlu = "0000";
            bool bUnionQuery = false;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select MAX(plu) as plu from product;", sqlCon);//条件语句
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                if (msd.Read())
                {
                    sPlu = msd["plu"].ToString();
                }
                msd.Close();//1.关闭读取   2.关闭数据库
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return sPlu;
        }
        #endregion

        #region 判断 Plu 是否已存在
        /// <summary>
        /// Returns the product_id of the first product with the given plu, or "" when there is
        /// none. A query error also gives "", so callers cannot tell a failure from a plu that is
        /// free.
        /// </summary>
        public string GetRepeatPlu(string sPlu)
        {
            bool bUnionQuery = false;
            string sProductId = "";
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select product_id from product where plu=@plu;", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@plu", sPlu);
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                if (msd.Read())
                {
                    sProductId = msd["product_id"].ToString();
                }
                msd.Close();//1.关闭读取   2.关闭数据库
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return sProductId;
        }
        #endregion

        #region 保存称重商品信息
        /// <summary>
        /// Upserts one weighed-goods record keyed by goods_id: an existing row gets its name, spec,
        /// date range and modify_at replaced; otherwise a row is inserted. The connection is opened
        /// outside the try, so it must be closed on entry.
        /// </summary>
        public bool SaveOneBulkGoods(string sGoodsId, string sGoodsName, string sSpecReal, string sFromDate, string sToDate)
        {
            sqlCon.Open();//链接数据库
            try
            {
                bool bHaveRec = false;
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_bulk where goods_id=@goodsId; ", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@goodsId", sGoodsId);
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                while (msd.Read())
                {
                    bHaveRec = true;
                }
                // The reader must be closed before mySqlCommand1 runs on the same connection.
                msd.Close();//1.关闭读取   2.关闭数据库
                MySqlCommand mySqlCommand1;
                if (bHaveRec)
                {
                    // modify_at is the local time of the call, written into the SQL text; the
                    // insert branch sets it the same way.
                    mySqlCommand1 = new MySqlCommand("update product_bulk set goods_name=@goodsName,spec_real=@specReal, from_date=@fromDate, to_date=@toDate, modify_at='"
                        + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +"' where goods_id=@goodsId;", sqlCon);
                }
                else
                {
                    mySqlCommand1 = new MySqlCommand("insert into product_bulk (goods_id,goods_name,spec_real,from_date,to_date,modify_at) values("
                        + "@goodsId,@goodsName,@specReal,@fromDate,@toDate,'"+ DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +"');", sqlCon);
                }
                // The same five parameters are bound for either branch; the update uses @goodsId
                // only in its where clause.
                mySqlCommand1.Parameters.AddWithValue("@goodsId", sGoodsId);
                mySqlCommand1.Parameters.AddWithValue("@goodsName", sGoodsName);
                mySqlCommand1.Parameters.AddWithValue("@specReal", sSpecReal);
                mySqlCommand1.Parameters.AddWithValue("@fromDate", sFromDate);
                mySqlCommand1.Parameters.AddWithValue("@toDate", sToDate);
                mySqlCommand1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                sqlCon.Close();//关闭数据库

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "保存称重商品记录失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 插入一条积分日志记录
        /// <summary>
        /// Appends one member_score_log row. lstData must hold seven items in the order type, card,
        /// title, content, amount, score before, score after; log_time is the local time of the
        /// call.
        /// </summary>
        public bool AddOneScoreLog(List<string> lstData)
        {
            bool bUnionQuery = false;
            DateTime dCurDateTime = DateTime.Now;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("insert into member_score_log (type,card,title,content,amount,score_before,score_after,log_time) values("
                                                + "@type,@card,@title,@content,@amount,"
                                                + "@scoreBefore,@scoreAfter,'" + dCurDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                                                + "');", sqlCon);//条件语句
                // A shorter list throws here, inside the try, and the call takes the failure path.
                mySqlCommand.Parameters.AddWithValue("@type", lstData[0]);
                mySqlCommand.Parameters.AddWithValue("@card", lstData[1]);
                mySqlCommand.Parameters.AddWithValue("@title", lstData[2]);
                mySqlCommand.Parameters.AddWithValue("@content", lstData[3]);
                mySqlCommand.Parameters.AddWithValue("@amount", lstData[4]);
                mySqlCommand.Parameters.AddWithValue("@scoreBefore", lstData[5]);
                mySqlCommand.Parameters.AddWithValue("@scoreAfter", lstData[6]);
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                if (bUnionQuery)
                {
                    sqlCon.Close();//关闭数据库
                }

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "插入一条积分日志记录失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

        #region 插入一条余额日志记录
        /// <summary>
        /// Appends one member_balance_log row from nine list items: type, card, title, content,
        /// amount, balance before, balance after, pay method, cashier id.
        /// </summary>
        public bool AddOneBalanceLog(List<string> lstData)
        {
            bool bUnionQuery = false;
            DateTime dCurDateTime = DateTime.Now;
            try
            {
                // shift_log_id and local_shift_log_id are not taken from lstData. They are the
                // current values of Main.CASHIER_LOG_ID and Main.LOCAL_CASHIER_LOG_ID, joined into
                // the SQL text at the time of the call.
                MySqlCommand mySqlCommand = new MySqlCommand(
                        "insert into member_balance_log (type,card,title,content,amount,balance_before,balance_after,pay_method,log_time,cashier_id,shift_log_id,local_shift_log_id) values("
                        + "@type,@card,@title,@content,@amount,"
                        + "@balanceBefore,@balanceAfter,@payMethod,'" + dCurDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "',"
                        + "@cashierId," + RalmeRa.Main.CASHIER_LOG_ID.ToString() + "," + RalmeRa.Main.LOCAL_CASHIER_LOG_ID.ToString()
                        + ");", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@type", lstData[0]);
                mySqlCommand.Parameters.AddWithValue("@card", lstData[1]);
                mySqlCommand.Parameters.AddWithValue("@title", lstData[2]);
                mySqlCommand.Parameters.AddWithValue("@content", lstData[3]);
                mySqlCommand.Parameters.AddWithValue("@amount", lstData[4]);
                mySqlCommand.Parameters.AddWithValue("@balanceBefore", lstData[5]);
                mySqlCommand.Parameters.AddWithValue("@balanceAfter", lstData[6]);
                mySqlCommand.Parameters.AddWithValue("@payMethod", lstData[7]);
                mySqlCommand.Parameters.AddWithValue("@cashierId", lstData[8]);
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                // The connection is closed here only when this call opened it; an outer
                // transaction's connection stays open.
                if (bUnionQuery)
                {
                    sqlCon.Close();//关闭数据库
                }

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "插入一条余额日志记录失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

        #region 插入一条库存日志记录
        /// <summary>
        /// Appends one stock_log row from seven list items: log source, log type, product id, spec,
        /// title, content, amount; log_time is the local time of the call.
        /// </summary>
        public bool AddOneStockLog(List<string> lstData)
        {
            bool bUnionQuery = false;
            DateTime dCurDateTime = DateTime.Now;
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand(
                        "insert into stock_log (log_from,log_type,product_id,spec_real,title,content,amount,log_time) values("
                        + "@logFrom,@logType,@productId,@specReal,@title,@content,@amount,'" + dCurDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'"
                        + ");", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@logFrom", lstData[0]);
                mySqlCommand.Parameters.AddWithValue("@logType", lstData[1]);
                mySqlCommand.Parameters.AddWithValue("@productId", lstData[2]);
                mySqlCommand.Parameters.AddWithValue("@specReal", lstData[3]);
                mySqlCommand.Parameters.AddWithValue("@title", lstData[4]);
                mySqlCommand.Parameters.AddWithValue("@content", lstData[5]);
                mySqlCommand.Parameters.AddWithValue("@amount", lstData[6]);
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
                if (bUnionQuery)
                {
                    sqlCon.Close();//关闭数据库
                }

                //回传错误日志
                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(
                    RalmeRa.Main.PROVIDER_ID.ToString(),
                    RalmeRa.Main.SHOP_NAME,
                    RalmeRa.Main.MACHINE_CODE,
                    "插入一条库存日志记录失败：" + ex.Message,
                    "1"
                );
                return false;
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

        #region 获取拆零商品
        /// <summary>
        /// Reads every product_split row for one product into a DataTable with seventeen string
        /// columns: the first eight are the local split fields and the rest are the fields grouped
        /// under the 运营 heading. It returns true only if at least one row is found.
        /// </summary>
        public bool GetProductSplit(string sProductId, out DataTable dtData)
        {
            bool bSuccess = false;
            bool bUnionQuery = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("big_product_price_id");
            dtData.Columns.Add("big_spec_real");
            dtData.Columns.Add("small_product_price_id");
            dtData.Columns.Add("small_spec_real");
            dtData.Columns.Add("times");

            //运营
            dtData.Columns.Add("bigOAProductId");
            dtData.Columns.Add("bigOAProductPriceId");
            dtData.Columns.Add("bigOAProductName");
            dtData.Columns.Add("bigOASpecReal");
            dtData.Columns.Add("smallOAProductId");
            dtData.Columns.Add("smallOAProductPriceId");
            dtData.Columns.Add("smallOAProductName");
            dtData.Columns.Add("smallOASpecReal");
            dtData.Columns.Add("OAProductSplitId");

            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_split where product_id=@productId;", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@productId", sProductId);
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                while (msd.Read())
                {
                    DataRow row = dtData.NewRow();
                    // Each index must match the position of its Columns.Add call above; adding a
                    // column means adding it in both places in the same order.
                    row[0] = msd["id"];
                    row[1] = msd["product_id"];
                    row[2] = msd["product_name"];
                    row[3] = msd["big_product_price_id"];
                    row[4] = msd["big_spec_real"];
                    row[5] = msd["small_product_price_id"];
                    row[6] = msd["small_spec_real"];
                    row[7] = msd["times"];

                    //运营
                    row[8] = msd["bigOAProductId"];
                    row[9] = msd["bigOAProductPriceId"];
                    row[10] = msd["bigOAProductName"];
                    row[11] = msd["bigOASpecReal"];
                    row[12] = msd["smallOAProductId"];
                    row[13] = msd["smallOAProductPriceId"];
                    row[14] = msd["smallOAProductName"];
                    row[15] = msd["smallOASpecReal"];
                    // A column name missing from the query result throws here, inside the try, so
                    // the method returns false with the rows read so far.
                    row[16] = msd["OAProductSplitId"];

                    dtData.Rows.Add(row);
                }
                msd.Close();//1.关闭读取   2.关闭数据库
                // An empty result and a failed query both return false.
                if (dtData.Rows.Count > 0)
                {
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return bSuccess;
        }
        #endregion

        #region 获取商品的多种规格
        /// <summary>
        /// Reads the non-deleted product_price rows of one product into five parallel lists:
        /// position i in every list comes from the same row. The rows are matched on OA_product_id,
        /// not product_id.
        /// </summary>
        public bool GetProductSpec(string sProductId, out List<string> lstId, out List<string> lstSpec, out List<string> lstBarcode, out List<string> lstSellUnit, out List<string> lstSellPrice)
        {
            bool bSuccess = false;
            bool bUnionQuery = false;
            lstId = new List<string>();
            lstSpec = new List<string>();
            lstBarcode = new List<string>();
            lstSellUnit = new List<string>();
            lstSellPrice = new List<string>();
            try
            {
                MySqlCommand mySqlCommand = new MySqlCommand("select * from product_price where OA_product_id=@productId and is_del=0;", sqlCon);//条件语句
                mySqlCommand.Parameters.AddWithValue("@productId", sProductId);
                //判断是第一次操作还是手动执行多条操作
                if (sqlCon.State == ConnectionState.Closed)
                {//第一次操作
                    sqlCon.Open();//链接数据库
                    bUnionQuery = true;
                }
                else
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                MySqlDataReader msd = mySqlCommand.ExecuteReader();//这个类SqlDataReader的一个实例
                while (msd.Read())
                {
                    // All five values are added for a row before the next row is read, which keeps
                    // the lists the same length unless a read throws partway through a row.
                    lstId.Add(msd["id"].ToString());
                    lstSpec.Add(msd["spec_real"].ToString());
                    lstBarcode.Add(msd["bar_code"].ToString());
                    lstSellUnit.Add(msd["unit"].ToString());
                    lstSellPrice.Add(msd["retail_price"].ToString());
                }
                msd.Close();//1.关闭读取   2.关闭数据库
                // Success depends only on whether a row was read; one spec row is enough to return
                // true.
                if (lstSpec.Count>0)
                {
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // The lists keep any rows read before the error, so callers should check the
                // return value before using them.
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();//错误的原因是什么
            }
            finally
            {
                //倒数第一次操作时关闭数据库
                if (bUnionQuery)
                {
                    sqlCon.Close();
                }
            }
            return bSuccess;
        }
        #endregion
    }
}

/*
 * Reads and writes the MySQL tables for product prices, stock receipts, sales orders and stock
 * quantities, using the class's shared sqlCon connection, its mySqlTransaction and the out_form
 * window that owns error dialogs. Most methods open sqlCon only when it is closed and then close
 * it themselves. When it is already open, they leave it open and attach mySqlTransaction, so a
 * caller can run several of them as one transaction. Writing a stock receipt raises product_price
 * quantities through AddProductNum, which also writes a stock log entry. Editing a receipt moves
 * only the difference between its old and new quantity. A sale is stored as one sell_order row
 * plus one sell_sub_order row per DataTable row, and stock is lowered or raised per row by
 * separate calls.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System.Windows.Forms;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region 价格

        #region 查询
        //查询sProductId的价格，lstData,返回是否成功
        public bool GetGoodsPrice(string sProductId,out List<RalmeRa.ProductSubDataDetail> lstData)
        {
            // Returns true only when at least one price row for sProductId is not marked deleted.
            // An empty result and any failure both give false.
            bool blnReturn = false;
            // lstData is created before the try, so the out parameter is always assigned. After a
            // failure it keeps the rows read before the error.
            lstData = new List<RalmeRa.ProductSubDataDetail>();
            try   //try语句,捕捉异常信息  
            {
                MySqlCommand strCmd = new MySqlCommand("select * from product_price where OA_product_id=@productId and is_del=0;",
                    sqlCon);
                strCmd.Parameters.AddWithValue("@productId", sProductId);
                // Opens sqlCon without checking its state and attaches no transaction, so this
                // method expects the connection to be closed on entry. The finally block closes it
                // again on every path.
                sqlCon.Open();
                MySqlDataReader sdrKeeplog = strCmd.ExecuteReader();
                while (sdrKeeplog.Read())
                {
                    RalmeRa.ProductSubDataDetail productSubDataDetail = new RalmeRa.ProductSubDataDetail();

                    // Each column is turned into text and then parsed. A NULL column gives empty
                    // text, which does not parse and throws, as does any non-numeric text. That
                    // ends the loop and goes to the catch, with lstData holding the rows read so
                    // far.
                    productSubDataDetail.ID = int.Parse(sdrKeeplog["OA_product_price_id"].ToString());
                    productSubDataDetail.ProviderId = int.Parse(sdrKeeplog["provider_id"].ToString());
                    productSubDataDetail.WarehouseId = int.Parse(sdrKeeplog["warehouse_id"].ToString());
                    productSubDataDetail.ProductId = int.Parse(sdrKeeplog["product_id"].ToString());
                    productSubDataDetail.ProductName = sdrKeeplog["product_name"].ToString();
                    productSubDataDetail.SpecReal = sdrKeeplog["spec_real"].ToString();
                    productSubDataDetail.RetailPrice = double.Parse(sdrKeeplog["retail_price"].ToString());
                    productSubDataDetail.SpecialPrice = double.Parse(sdrKeeplog["special_price"].ToString());
                    productSubDataDetail.PurchasingPrice = double.Parse(sdrKeeplog["purchasing_price"].ToString());
                    productSubDataDetail.Unit = sdrKeeplog["unit"].ToString();
                    productSubDataDetail.Num = double.Parse(sdrKeeplog["num"].ToString());
                    productSubDataDetail.BarCode = sdrKeeplog["bar_code"].ToString();

                    lstData.Add(productSubDataDetail);
                }
                sdrKeeplog.Close();
                if (lstData.Count > 0)
                {
                    blnReturn = true;
                }
            }
            catch (Exception f)   //异常处理  
            {
                // Errors are shown in a modal dialog owned by out_form instead of being thrown, so
                // the caller sees only the false return.
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return blnReturn;
        }

        //查询sBarcode是否存在
        public bool GetOneGoodsPriceBarcodeExist(string sBarcode, string sId)
        {
            // Returns true when another price row that is not marked deleted already uses
            // sBarcode. The row whose OA_product_price_id equals sId is excluded, so a record's
            // own barcode does not count as a clash while that record is being edited. On failure
            // it returns false, the same as "not found".
            bool blnReturn = false;
            bool blnClassConOpen = false; //本类是否有开启con连接

            try   //try语句,捕捉异常信息  
            {
                MySqlCommand strCmd = new MySqlCommand("select * from product_price where bar_code=@barcode"
                    + " and OA_product_price_id<>@id and is_del=0;", sqlCon);
                strCmd.Parameters.AddWithValue("@barcode", sBarcode);
                strCmd.Parameters.AddWithValue("@id", sId);

                // Connection ownership rule used by most methods here. If the connection is
                // closed, this method opens it and must close it, which blnClassConOpen records.
                // If it is already open, a caller owns it, and the command joins
                // this.mySqlTransaction so its work belongs to the caller's transaction.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    blnClassConOpen = true;
                }
                else
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader sdrKeeplog = strCmd.ExecuteReader();
                // Only the first row matters, because a single match is enough to report the
                // barcode as taken.
                if (sdrKeeplog.Read())
                {
                    blnReturn = true;
                }
                sdrKeeplog.Close();
            }
            catch (Exception f)   //异常处理  
            {
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                // Closes only a connection this method opened, leaving a caller's connection and
                // transaction open for its remaining steps.
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }

            return blnReturn;
        }
        #endregion
        #endregion

        #region 进货
        //获取全部进货记录
        public bool GetAllInventory(out System.Data.DataTable dtData)
        {
            // The table is shaped first, so callers get the same fourteen columns even when the
            // query fails or returns nothing. Columns added by name alone are string-typed, so
            // cell values are held as text.
            bool blnReturn = false;
            dtData = new System.Data.DataTable();
            // The index notes mark positions. The loop below fills cells by index, so adding or
            // reordering a column here must be matched there.
            dtData.Columns.Add("id");//0
            dtData.Columns.Add("supplier_id");
            dtData.Columns.Add("supplier_name");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");//5
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("barcode");
            dtData.Columns.Add("add_num");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("price");//10
            dtData.Columns.Add("sell_unit");
            dtData.Columns.Add("sell_price");
            dtData.Columns.Add("add_at");

            try   //try语句,捕捉异常信息  
            {
                // Reads every inventory row with no filter, newest first because rows are ordered
                // by id descending.
                MySqlCommand strCmd = new MySqlCommand("select * from inventory order by id desc;",
                    sqlCon);
                // Like GetGoodsPrice, this opens sqlCon without checking its state and closes it
                // in finally, so it expects no caller to be holding the connection open.
                sqlCon.Open();
                MySqlDataReader sdrKeeplog = strCmd.ExecuteReader();
                while (sdrKeeplog.Read())
                {
                    System.Data.DataRow newRow;
                    newRow = dtData.NewRow();
                    // Reader values are copied without conversion, so a NULL column arrives as
                    // DBNull rather than as empty text.
                    newRow[0] = sdrKeeplog["id"];
                    newRow[1] = sdrKeeplog["supplier_id"];
                    newRow[2] = sdrKeeplog["supplier_name"];
                    newRow[3] = sdrKeeplog["product_id"];
                    newRow[4] = sdrKeeplog["product_name"];
                    newRow[5] = sdrKeeplog["product_bh"];
                    newRow[6] = sdrKeeplog["spec_real"];
                    newRow[7] = sdrKeeplog["barcode"];
                    newRow[8] = sdrKeeplog["add_num"];
                    newRow[9] = sdrKeeplog["unit"];
                    newRow[10] = sdrKeeplog["price"];
                    newRow[11] = sdrKeeplog["sell_unit"];
                    newRow[12] = sdrKeeplog["sell_price"];
                    newRow[13] = sdrKeeplog["add_at"];
                    dtData.Rows.Add(newRow);
                }
                sdrKeeplog.Close();
                // An empty inventory table gives false, together with an empty but fully shaped
                // dtData.
                if (dtData.Rows.Count > 0)
                {
                    blnReturn = true;
                }
            }
            catch (Exception f)   //异常处理  
            {
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return blnReturn;
        }

        //插入一条进货记录 lstData.provider_id,warehouse_id,supplier_id,supplier_name,product_id,product_name,
        //product_bh,barcode,add_num,unit,price,sell_unit,sell_price,oa_product_id
        public bool InsertOneInventory(List<string> lstData, string sSpecReal, out long lProductPriceId)
        {
            // One timestamp is taken up front, so add_at and update_at of the new row get exactly
            // the same value.
            DateTime dtTime = DateTime.Now;
            bool blnClassConOpen = false; //本类是否有开启con连接
            lProductPriceId = 0;
            try   //try语句,捕捉异常信息  
            {
                // The fourteen lstData entries are bound by position in the order listed above the
                // method, so lstData needs at least fourteen items; sSpecReal is bound separately.
                // Both timestamps are formatted as yyyy-MM-dd HH:mm:ss and written directly into
                // the SQL text.
                MySqlCommand strCmd = new MySqlCommand("insert into inventory (provider_id,warehouse_id,supplier_id,supplier_name,product_id,product_name,product_bh,barcode,add_num,unit,price,sell_unit,sell_price,oa_product_id,add_at,update_at,spec_real) values(" +
                    "@providerId,@warehouseId,@supplierId,@supplierName,@productId,@productName,@productBh,@barcode,@addNum" +
                    ",@unit,@price,@sellUnit,@sellPrice,@oaProductId,'" + dtTime.ToString("yyyy-MM-dd HH:mm:ss") + "','" + dtTime.ToString("yyyy-MM-dd HH:mm:ss") + "',@specReal);", sqlCon);
                strCmd.Parameters.AddWithValue("@providerId", lstData[0]);
                strCmd.Parameters.AddWithValue("@warehouseId", lstData[1]);
                strCmd.Parameters.AddWithValue("@supplierId", lstData[2]);
                strCmd.Parameters.AddWithValue("@supplierName", lstData[3]);
                strCmd.Parameters.AddWithValue("@productId", lstData[4]);
                strCmd.Parameters.AddWithValue("@productName", lstData[5]);
                strCmd.Parameters.AddWithValue("@productBh", lstData[6]);
                strCmd.Parameters.AddWithValue("@barcode", lstData[7]);
                strCmd.Parameters.AddWithValue("@addNum", lstData[8]);
                strCmd.Parameters.AddWithValue("@unit", lstData[9]);
                strCmd.Parameters.AddWithValue("@price", lstData[10]);
                strCmd.Parameters.AddWithValue("@sellUnit", lstData[11]);
                strCmd.Parameters.AddWithValue("@sellPrice", lstData[12]);
                strCmd.Parameters.AddWithValue("@oaProductId", lstData[13]);
                strCmd.Parameters.AddWithValue("@specReal", sSpecReal);

                // Same ownership rule as in GetOneGoodsPriceBarcodeExist. If a caller holds the
                // connection, the insert joins this.mySqlTransaction.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    blnClassConOpen = true;
                }
                else
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                strCmd.ExecuteNonQuery();
                // lProductPriceId receives the auto-increment id of the inventory row this insert
                // created. It stays 0 if the insert throws.
                lProductPriceId = strCmd.LastInsertedId;

                double dAddNum = Convert.ToDouble(lstData[8]);
                // By now the connection is open, so AddProductNum treats it as the caller's: it
                // joins this.mySqlTransaction and leaves closing to this method. The inventory row
                // is already written, and a false here returns false without undoing that row.
                // Undoing both writes is left to whoever holds the transaction.
                if (!AddProductNum("1", lstData[4], sSpecReal, dAddNum))
                {
                    return false;
                }
            }
            catch (Exception f)   //异常处理  
            {
                // Failures show a dialog, close a connection this method opened, and upload the
                // error text through BackInterface with the shop's provider id, name and machine
                // code, then return false.
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME,
                RalmeRa.Main.MACHINE_CODE, "插入进货记录失败：" + f.Message, "1");

                return false;
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            // Reached only when the inventory insert and the stock increase both succeeded.
            return true;
        }

        //增减产品数量sFrom来源,sId商品Id，sSpecReal规格，dNum增加的数量
        public bool AddProductNum(string sFrom, string sId, string sSpecReal, double dNum)
        {
            // dNum may be negative. UpdateOneInventory passes -10 to take ten units back, which
            // lowers both num and in_num by 10. The connection is opened before the try, so a
            // failure to open reaches the caller instead of being reported here.
            bool blnClassConOpen = false;  //本类是否有开启con连接
            if (sqlCon.State == System.Data.ConnectionState.Closed)
            {
                sqlCon.Open();
                blnClassConOpen = true;
            }

            try   //try语句,捕捉异常信息  
            {
                //找到同商品中规格相同的更新，插入记录
                MySqlCommand strCmd = new MySqlCommand("update product_price set num=num+" + dNum + ",in_num=in_num+" + dNum + ",updated_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                    "' where product_id=@productId and spec_real=@specReal and is_food=0; ",
                    sqlCon);
                // The update above changes every product_price row with this product_id and
                // spec_real where is_food is 0. Several matches are all adjusted, and no match
                // changes nothing without raising an error. dNum goes into the SQL text as a
                // number, while the ids are bound as parameters.
                strCmd.Parameters.AddWithValue("@productId", sId);
                strCmd.Parameters.AddWithValue("@specReal", sSpecReal);

                // blnClassConOpen is false when a caller opened the connection, as
                // InsertOneInventory and UpdateOneInventory do before calling here. In that case
                // the command joins this.mySqlTransaction.
                if (!blnClassConOpen)
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                // The affected row count is not checked, so the stock log entry below is written
                // even when no product_price row matched.
                strCmd.ExecuteNonQuery();

                //往库存记录里记录
                List<string> lstData = new List<string>();
                // The stock log entry is positional: source, a fixed "1", product id, spec, a
                // fixed title and description, and the amount as text. AddOneStockLog runs on the
                // same connection, which is still open here.
                lstData.Add(sFrom);
                lstData.Add("1");
                lstData.Add(sId);
                lstData.Add(sSpecReal);
                lstData.Add("库存增多");
                lstData.Add("产品因进货或调货或拆箱而库存增多");
                lstData.Add(dNum.ToString());
                // A false from AddOneStockLog returns false after the quantity update has already
                // run.
                if (!AddOneStockLog(lstData))
                {
                    return false;
                }
            }
            catch (Exception f)   //异常处理  
            {
                // In addition to the dialog and the upload used elsewhere, this catch writes the
                // message to the local log before returning false.
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

                RalmeRa.Log.Write(f.Message);

                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME,
                RalmeRa.Main.MACHINE_CODE, "更新产品数量失败：" + f.Message, "1");

                return false;
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        //更新进货记录
        public bool UpdateOneInventory(List<string> lstData)
        {
            // lstData layout: 0 id, 1 supplier_id, 2 supplier_name, 3 product_id, 4 product_name,
            // 5 product_bh, 6 spec_real, 7 barcode, 8 add_num, 9 unit, 10 price, 11 sell_unit, 12
            // sell_price. The connection is opened before the try when it is closed, so a failure
            // to open is not caught here.
            bool blnClassConOpen = false;  //本类是否有开启con连接
            if (sqlCon.State == System.Data.ConnectionState.Closed)
            {
                sqlCon.Open();
                blnClassConOpen = true;
            }

            try   //try语句,捕捉异常信息  
            {
                // These are the defaults when no inventory row has id lstData[0]: old quantity 0,
                // and old product and spec equal to the new ones. In that case the whole new
                // quantity is added to stock and nothing is reversed.
                double dNowNum = 0;
                string sOldProductId = lstData[3];
                string sOldSpecReal = lstData[6];
                // The stored row is read before it is overwritten, because the stock adjustment
                // needs its previous quantity, product and spec.
                MySqlCommand strCmdSel = new MySqlCommand("select add_num,product_id,spec_real from inventory where id=@id;",sqlCon);
                strCmdSel.Parameters.AddWithValue("@id", lstData[0]);

                if (!blnClassConOpen)
                {
                    strCmdSel.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader sdrKeeplogSel = strCmdSel.ExecuteReader();
                if (sdrKeeplogSel.Read())
                {
                    dNowNum = double.Parse(sdrKeeplogSel["add_num"].ToString());
                    sOldProductId = sdrKeeplogSel["product_id"].ToString();
                    sOldSpecReal = sdrKeeplogSel["spec_real"].ToString();
                }
                // The reader is closed here because a MySQL connection allows only one open
                // reader, and the update below uses the same connection.
                sdrKeeplogSel.Close();

                //更新进货记录
                MySqlCommand strCmd = new MySqlCommand("update inventory set supplier_id=@supplierId,supplier_name=@supplierName,product_id=@productId" +
                    ",product_name=@productName,product_bh=@productBh,spec_real=@specReal,barcode=@barcode,add_num=@addNum" +
                    ",unit=@unit,price=@price,sell_unit=@sellUnit,sell_price=@sellPrice" +
                    ",update_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=@id; ", sqlCon);
                // Every edited field is bound from its lstData position, and only update_at comes
                // from the clock. Supplier, barcode and price changes do not affect stock; only
                // the quantity, product and spec handled below do.
                strCmd.Parameters.AddWithValue("@supplierId", lstData[1]);
                strCmd.Parameters.AddWithValue("@supplierName", lstData[2]);
                strCmd.Parameters.AddWithValue("@productId", lstData[3]);
                strCmd.Parameters.AddWithValue("@productName", lstData[4]);
                strCmd.Parameters.AddWithValue("@productBh", lstData[5]);
                strCmd.Parameters.AddWithValue("@specReal", lstData[6]);
                strCmd.Parameters.AddWithValue("@barcode", lstData[7]);
                strCmd.Parameters.AddWithValue("@addNum", lstData[8]);
                strCmd.Parameters.AddWithValue("@unit", lstData[9]);
                strCmd.Parameters.AddWithValue("@price", lstData[10]);
                strCmd.Parameters.AddWithValue("@sellUnit", lstData[11]);
                strCmd.Parameters.AddWithValue("@sellPrice", lstData[12]);
                strCmd.Parameters.AddWithValue("@id", lstData[0]);

                if (!blnClassConOpen)
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                strCmd.ExecuteNonQuery();

                // The stock change is the new quantity minus the old one. For example, old 10 and
                // new 15 gives +5, and old 10 and new 8 gives -2. When the receipt's product or spec
                // changes, the old amount is first taken back from the old product and spec.
                double dNewNum = Convert.ToDouble(lstData[8]);
                // Product and spec are compared as text, and a change in either one reverses the
                // old quantity on the old product and spec.
                if (sOldProductId != lstData[3] || sOldSpecReal != lstData[6])
                {
                    if (!AddProductNum("1", sOldProductId, sOldSpecReal, -dNowNum))
                    {
                        return false;
                    }
                    // The old quantity has already been removed from the old product, so setting
                    // it to zero makes the next step add the full new quantity. For example,
                    // moving a receipt from product A with 10 to product B with 12 gives A -10 and
                    // then B +12.
                    dNowNum = 0;
                }
                // This is an exact double comparison. Equal quantities on an unchanged product and
                // spec leave stock untouched, and a moved receipt with a new quantity of 0 adds
                // nothing.
                if (dNewNum != dNowNum)  //数量有变则更改产品数量
                {
                    if (!AddProductNum("1", lstData[3], lstData[6], (dNewNum - dNowNum)))
                    {
                        return false;
                    }
                }
            }
            catch (Exception f)   //异常处理  
            {
                // Same reporting as the other write methods: dialog, close an owned connection,
                // upload, then return false.
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();

                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME,
                RalmeRa.Main.MACHINE_CODE, "更新进货记录失败：" + f.Message, "1");

                return false;
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

        #region 订单
        //搜索商品
        public bool SearchGoods(string sProviderId, string sKey, out List<List<string>> lstData)
        {
            // Matches only non-food products (is_food=0) whose price row has provider_id 0 or
            // sProviderId. sKey is matched as a substring of the barcode, pinyin name or product
            // name. A null sKey throws at the length check, which runs before the try, so that
            // exception reaches the caller.
            bool blnReturn = false;
            lstData = new List<List<string>>();
            bool blnClassConOpen = false;//本类是否有开启con连接
            string strSql = "";
            // Keys shorter than 7 characters use the plain query. From 7 characters on, bulk
            // products (is_bulk=1) also match when their barcode contains just the first 7
            // characters of the key. For key 2001234005678 the bulk pattern is %2001234%, while
            // other products still have to contain the whole key.
            if (sKey.Length < 7)
            {
                strSql="select distinct product.pinyin_name,product.product_bh,product.price,product.create_at,product.is_bulk,product_price.* from (product inner join product_price on product.product_id = product_price.product_id) where ((product.is_food=0) and (product_price.provider_id=0 or product_price.provider_id=@providerId) and ((product_price.bar_code like @likeKey) or (product.pinyin_name like @likeKey) or (product_price.product_name like @likeKey)));";
            }
            else
            {
                strSql = "select distinct product.pinyin_name,product.product_bh,product.price,product.create_at,product.is_bulk,product_price.* from (product inner join product_price on product.product_id = product_price.product_id) where ((product.is_food=0) and (product_price.provider_id=0 or product_price.provider_id=@providerId) and ((product_price.bar_code like @likeKey) or (product.is_bulk=1 and product_price.bar_code like @likeBulkKey) or (product.pinyin_name like @likeKey) or (product_price.product_name like @likeKey)));";
            }
            try   //try语句,捕捉异常信息  
            {
                MySqlCommand strCmd = new MySqlCommand(strSql, sqlCon);
                strCmd.Parameters.AddWithValue("@providerId", sProviderId);
                // The key is wrapped in % for LIKE, so any % or _ inside sKey also acts as a
                // wildcard.
                strCmd.Parameters.AddWithValue("@likeKey", "%" + sKey + "%");
                // The extra parameter is bound only for the long-key query, because only that
                // query names it.
                if (sKey.Length >= 7)
                {
                    strCmd.Parameters.AddWithValue("@likeBulkKey", "%" + sKey.Substring(0, 7) + "%");
                }

                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    blnClassConOpen = true;
                }
                else
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader sdrKeeplog = strCmd.ExecuteReader();

                if (sdrKeeplog.HasRows)
                {
                    while (sdrKeeplog.Read())
                    {
                        if (sdrKeeplog["id"] == null)
                        {
                            break;
                        }
                        // Each result is a list of 19 strings, by position: 0 product_id, 1
                        // product_name, 2 product_bh, 3 bar_code, 4 num, 5 empty, 6 retail_price,
                        // 7 create_at, 8 oa_product_id, 9 is_bulk, 10 empty, 11 spec_real, 12
                        // unit, 13 OA_product_price_id, 14 special_price, 15 pinyin_name, 16
                        // bargain_price, 17 bargain_start_time, 18 bargain_end_time. NULL columns
                        // become empty strings.
                        List<string> lstItems = new List<string>();
                        lstItems.Add(sdrKeeplog["product_id"].ToString());
                        lstItems.Add(sdrKeeplog["product_name"].ToString());
                        lstItems.Add(sdrKeeplog["product_bh"].ToString());
                        lstItems.Add(sdrKeeplog["bar_code"].ToString());
                        lstItems.Add(sdrKeeplog["num"].ToString());
                        lstItems.Add("");
                        lstItems.Add(sdrKeeplog["retail_price"].ToString());
                        lstItems.Add(sdrKeeplog["create_at"].ToString());
                        lstItems.Add(sdrKeeplog["oa_product_id"].ToString());
                        lstItems.Add(sdrKeeplog["is_bulk"].ToString());
                        lstItems.Add("");
                        lstItems.Add(sdrKeeplog["spec_real"].ToString());
                        lstItems.Add(sdrKeeplog["unit"].ToString());
                        lstItems.Add(sdrKeeplog["OA_product_price_id"].ToString());
                        lstItems.Add(sdrKeeplog["special_price"].ToString());
                        lstItems.Add(sdrKeeplog["pinyin_name"].ToString());
                        lstItems.Add(sdrKeeplog["bargain_price"].ToString());
                        lstItems.Add(sdrKeeplog["bargain_start_time"].ToString());
                        lstItems.Add(sdrKeeplog["bargain_end_time"].ToString());

                        lstData.Add(lstItems);
                        // The result becomes true as soon as one row is added, so an empty result
                        // returns false.
                        blnReturn = true;
                    }
                }
                sdrKeeplog.Close();
            }
            catch (Exception f)   //异常处理  
            {
                // The dialog appears only if no row had been read yet. An error after at least one
                // row returns true with the rows gathered so far and shows no message.
                if (!blnReturn)
                {
                    RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                    messageBoxEx.Owner = out_form;
                    messageBoxEx.ShowDialog();
                }
            }
            finally
            {
                // Closes only a connection this method opened. A caller's connection stays open
                // for its transaction.
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return blnReturn;
        }

        //搜索食品
        public bool SearchGoodsFood(string sProviderId, string sKey, out List<List<string>> lstData)
        {
            // Looks up food products (is_food=1) visible to this provider by exact food_code, with
            // no LIKE and no key-length branch. Rows come back in the same 19-item layout as
            // SearchGoods, so callers can handle both results alike. It returns true when at least
            // one row matched.
            bool blnReturn = false;
            lstData = new List<List<string>>();
            bool blnClassConOpen = false;//本类是否有开启con连接

            string strSql = "select distinct product.pinyin_name,product.product_bh,product.price,product.create_at,product.is_bulk,product_price.* from (product inner join product_price on product.product_id = product_price.product_id) where ((product.is_food=1) and (product_price.provider_id=0 or product_price.provider_id=@providerId) and (product_price.food_code=@foodCode));";
            try   //try语句,捕捉异常信息  
            {
                MySqlCommand strCmd = new MySqlCommand(strSql, sqlCon);
                strCmd.Parameters.AddWithValue("@providerId", sProviderId);
                strCmd.Parameters.AddWithValue("@foodCode", sKey);

                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    blnClassConOpen = true;
                }
                else
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader sdrKeeplog = strCmd.ExecuteReader();

                if (sdrKeeplog.HasRows)
                {
                    while (sdrKeeplog.Read())
                    {
                        if (sdrKeeplog["id"] == null)
                        {
                            break;
                        }
                        List<string> lstItems = new List<string>();
                        lstItems.Add(sdrKeeplog["product_id"].ToString());
                        lstItems.Add(sdrKeeplog["product_name"].ToString());
                        lstItems.Add(sdrKeeplog["product_bh"].ToString());
                        lstItems.Add(sdrKeeplog["bar_code"].ToString());
                        lstItems.Add(sdrKeeplog["num"].ToString());
                        lstItems.Add("");
                        lstItems.Add(sdrKeeplog["retail_price"].ToString());
                        lstItems.Add(sdrKeeplog["create_at"].ToString());
                        lstItems.Add(sdrKeeplog["oa_product_id"].ToString());
                        lstItems.Add(sdrKeeplog["is_bulk"].ToString());
                        lstItems.Add("");
                        lstItems.Add(sdrKeeplog["spec_real"].ToString());
                        lstItems.Add(sdrKeeplog["unit"].ToString());
                        lstItems.Add(sdrKeeplog["OA_product_price_id"].ToString());
                        lstItems.Add(sdrKeeplog["special_price"].ToString());
                        lstItems.Add(sdrKeeplog["pinyin_name"].ToString());
                        lstItems.Add(sdrKeeplog["bargain_price"].ToString());
                        lstItems.Add(sdrKeeplog["bargain_start_time"].ToString());
                        lstItems.Add(sdrKeeplog["bargain_end_time"].ToString());

                        lstData.Add(lstItems);
                        blnReturn = true;
                    }
                }
                sdrKeeplog.Close();
            }
            catch (Exception f)   //异常处理  
            {
                // As in SearchGoods, the dialog appears only when no row was read before the
                // error, and partial results still return true.
                if (!blnReturn)
                {
                    RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                    messageBoxEx.Owner = out_form;
                    messageBoxEx.ShowDialog();
                }
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return blnReturn;
        }

        //查询全部菜品：0 food_code, 1 product_name, 2 spec_real, 3 unit, 4 retail_price, 5 OA_product_price_id
        public bool GetAllFood(string sProviderId, out List<List<string>> lstData)
        {
            // Lists every food price row for this provider or provider 0, each as the six strings
            // named above. Unlike the searches, it returns true even for an empty list, so false
            // means only that an error occurred.
            bool blnReturn = false;
            lstData = new List<List<string>>();
            bool blnClassConOpen = false;//本类是否有开启con连接

            // Only product_price columns are selected. product is joined only to apply is_food=1,
            // and distinct drops identical result rows.
            string strSql = "select distinct product_price.* from (product inner join product_price on product.product_id = product_price.product_id) where ((product.is_food=1) and (product_price.provider_id=0 or product_price.provider_id=@providerId));";
            try   //try语句,捕捉异常信息  
            {
                MySqlCommand strCmd = new MySqlCommand(strSql, sqlCon);
                strCmd.Parameters.AddWithValue("@providerId", sProviderId);

                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    blnClassConOpen = true;
                }
                else
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                MySqlDataReader sdrKeeplog = strCmd.ExecuteReader();
                while (sdrKeeplog.Read())
                {
                    List<string> lstItems = new List<string>();
                    lstItems.Add(sdrKeeplog["food_code"].ToString());
                    lstItems.Add(sdrKeeplog["product_name"].ToString());
                    lstItems.Add(sdrKeeplog["spec_real"].ToString());
                    lstItems.Add(sdrKeeplog["unit"].ToString());
                    lstItems.Add(sdrKeeplog["retail_price"].ToString());
                    lstItems.Add(sdrKeeplog["OA_product_price_id"].ToString());
                    lstData.Add(lstItems);
                }
                sdrKeeplog.Close();
                // Set only after the reader finishes. A failure part way through returns false,
                // even though lstData holds the rows read before it.
                blnReturn = true;
            }
            catch (Exception f)   //异常处理  
            {
                // Errors here are only written to the log, with no dialog and no upload.
                RalmeRa.Log.Write(f.Message);
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return blnReturn;
        }

        //插入一条订单记录
        public bool InsertOneOrder(List<string> lstData, System.Data.DataTable dtData, out string sOrderId)
        {
            // sOrderId carries both results: "0" at the start, the new sell_order id on success,
            // and the exception message on failure. It should be read only after checking the
            // return value.
            sOrderId = "0";
            bool blnClassConOpen = false;  //本类是否有开启con连接
            if (sqlCon.State == System.Data.ConnectionState.Closed)
            {
                sqlCon.Open();
                blnClassConOpen = true;
            }

            try   //try语句,捕捉异常信息  
            {
                // lstData is read by position 0 to 14 and 16 to 33, and index 15 is never read.
                // The list therefore needs at least 34 entries.
                MySqlCommand strCmd = new MySqlCommand("insert into sell_order (provider_id,warehouse_id,cashier_id,cashier_name,sell_amount,discount" +
                    ",sell_actual_amount,customer_id,customer_name,sell_time,status,money_type,money_status,is_billed" +
                    ",sub_order_count,remark,order_sn,oa_order_id,is_uploaded,shift_log_id,card,card_price,rmb_price,integral" +
                    ",wx_price,alipay_price,is_credit,credit_num,bank_price,unit_price,pay_code,is_food,local_shift_log_id) values(" +
                    "@providerId,@warehouseId,@cashierId,@cashierName,@sellAmount,@discount" +
                    ",@sellActualAmount,@customerId,@customerName,@sellTime,@status,@moneyType" +
                    ",@moneyStatus,@isBilled,@subOrderCount,@remark,@orderSn" +
                    ",@oaOrderId,@isUploaded,@shiftLogId,@card,@cardPrice" +
                    ",@rmbPrice,@integral,@wxPrice,@alipayPrice,@isCredit" +
                    ",@creditNum,@bankPrice,@unitPrice,@payCode,@isFood" +
                    ",@localShiftLogId);", sqlCon);
                strCmd.Parameters.AddWithValue("@providerId", lstData[0]);
                strCmd.Parameters.AddWithValue("@warehouseId", lstData[1]);
                strCmd.Parameters.AddWithValue("@cashierId", lstData[2]);
                strCmd.Parameters.AddWithValue("@cashierName", lstData[3]);
                strCmd.Parameters.AddWithValue("@sellAmount", lstData[4]);
                strCmd.Parameters.AddWithValue("@discount", lstData[5]);
                strCmd.Parameters.AddWithValue("@sellActualAmount", lstData[6]);
                strCmd.Parameters.AddWithValue("@customerId", lstData[7]);
                strCmd.Parameters.AddWithValue("@customerName", lstData[8]);
                strCmd.Parameters.AddWithValue("@sellTime", lstData[9]);
                strCmd.Parameters.AddWithValue("@status", lstData[10]);
                strCmd.Parameters.AddWithValue("@moneyType", lstData[11]);
                strCmd.Parameters.AddWithValue("@moneyStatus", lstData[12]);
                strCmd.Parameters.AddWithValue("@isBilled", lstData[13]);
                strCmd.Parameters.AddWithValue("@subOrderCount", lstData[14]);
                strCmd.Parameters.AddWithValue("@remark", lstData[16]);
                strCmd.Parameters.AddWithValue("@orderSn", lstData[17]);
                strCmd.Parameters.AddWithValue("@oaOrderId", lstData[18]);
                strCmd.Parameters.AddWithValue("@isUploaded", lstData[19]);
                strCmd.Parameters.AddWithValue("@shiftLogId", lstData[20]);
                strCmd.Parameters.AddWithValue("@card", lstData[21]);
                strCmd.Parameters.AddWithValue("@cardPrice", lstData[22]);
                strCmd.Parameters.AddWithValue("@rmbPrice", lstData[23]);
                strCmd.Parameters.AddWithValue("@integral", lstData[24]);
                strCmd.Parameters.AddWithValue("@wxPrice", lstData[25]);
                strCmd.Parameters.AddWithValue("@alipayPrice", lstData[26]);
                strCmd.Parameters.AddWithValue("@isCredit", lstData[27]);
                strCmd.Parameters.AddWithValue("@creditNum", lstData[28]);
                strCmd.Parameters.AddWithValue("@bankPrice", lstData[29]);
                strCmd.Parameters.AddWithValue("@unitPrice", lstData[30]);
                strCmd.Parameters.AddWithValue("@payCode", lstData[31]);
                strCmd.Parameters.AddWithValue("@isFood", lstData[32]);
                strCmd.Parameters.AddWithValue("@localShiftLogId", lstData[33]);

                // When a caller opened the connection, the order row and every sub-order row join
                // this.mySqlTransaction, so the caller can commit or roll back the whole sale.
                // When this method opened it, each insert stands on its own, and an error part way
                // leaves the earlier rows in place.
                if (!blnClassConOpen)
                {
                    strCmd.Transaction = this.mySqlTransaction;
                }

                strCmd.ExecuteNonQuery();
                // The new sell_order id is written into each sub-order insert below as
                // sell_order_id.
                string mysqlId = strCmd.LastInsertedId.ToString();
                sOrderId = mysqlId;

                // dtData columns are read by position: 0 provider, 1 warehouse, 3 to 17 product
                // and sale fields, 18 bound as weight, 19 spec, 20 product price id. Column 2 is
                // not read, because sell_order_id comes from the new order id instead. An empty
                // table saves an order with no sub-orders. Product stock is not changed here.
                for (int i = 0; i < dtData.Rows.Count; i++)
                {
                    // basic_sell_num is the quantity from column 14, replaced by column 18 when
                    // that value is above 0. For example, quantity 1 with column 18 at 0.35 stores
                    // 0.35, and with 0 it stores 1. Both columns must hold numeric text, or the
                    // conversion throws.
                    string sAmount = dtData.Rows[i][14].ToString();
                    double dAmount = System.Convert.ToDouble(sAmount);

                    //特价赋值
                    if (double.Parse(dtData.Rows[i][18].ToString()) > 0)
                    {
                        dAmount = double.Parse(dtData.Rows[i][18].ToString());
                    }

                    // The order id and dAmount go into the SQL text, and every other value is
                    // bound from the row.
                    MySqlCommand strCmdProducts = new MySqlCommand("insert into sell_sub_order (provider_id,warehouse_id,sell_order_id,product_id,product_name,product_bh,barcode" +
                        ",basic_unit,convert_unit,convert_number,consumable,sell_unit,sell_price,discount,sell_num,sell_amount" +
                        ",sub_status,sub_money_status,basic_sell_num,weight,spec_real,product_price_id) values(@providerId,@warehouseId," + mysqlId +
                        ",@productId,@productName,@productBh" +
                        ",@barcode,@basicUnit,@convertUnit,@convertNumber" +
                        ",@consumable,@sellUnit,@sellPrice,@discount" +
                        ",@sellNum" +
                        ",@sellAmount,@subStatus,@subMoneyStatus," + dAmount.ToString() +
                        ",@weight,@specReal" +
                        ",@productPriceId);", sqlCon);
                    strCmdProducts.Parameters.AddWithValue("@providerId", dtData.Rows[i][0].ToString());
                    strCmdProducts.Parameters.AddWithValue("@warehouseId", dtData.Rows[i][1].ToString());
                    strCmdProducts.Parameters.AddWithValue("@productId", dtData.Rows[i][3].ToString());
                    strCmdProducts.Parameters.AddWithValue("@productName", dtData.Rows[i][4].ToString());
                    strCmdProducts.Parameters.AddWithValue("@productBh", dtData.Rows[i][5].ToString());
                    strCmdProducts.Parameters.AddWithValue("@barcode", dtData.Rows[i][6].ToString());
                    strCmdProducts.Parameters.AddWithValue("@basicUnit", dtData.Rows[i][7].ToString());
                    strCmdProducts.Parameters.AddWithValue("@convertUnit", dtData.Rows[i][8].ToString());
                    strCmdProducts.Parameters.AddWithValue("@convertNumber", dtData.Rows[i][9].ToString());
                    strCmdProducts.Parameters.AddWithValue("@consumable", dtData.Rows[i][10].ToString());
                    strCmdProducts.Parameters.AddWithValue("@sellUnit", dtData.Rows[i][11].ToString());
                    strCmdProducts.Parameters.AddWithValue("@sellPrice", dtData.Rows[i][12].ToString());
                    strCmdProducts.Parameters.AddWithValue("@discount", dtData.Rows[i][13].ToString());
                    strCmdProducts.Parameters.AddWithValue("@sellNum", dtData.Rows[i][14].ToString());
                    strCmdProducts.Parameters.AddWithValue("@sellAmount", dtData.Rows[i][15].ToString());
                    strCmdProducts.Parameters.AddWithValue("@subStatus", dtData.Rows[i][16].ToString());
                    strCmdProducts.Parameters.AddWithValue("@subMoneyStatus", dtData.Rows[i][17].ToString());
                    strCmdProducts.Parameters.AddWithValue("@weight", dtData.Rows[i][18].ToString());
                    strCmdProducts.Parameters.AddWithValue("@specReal", dtData.Rows[i][19].ToString());
                    strCmdProducts.Parameters.AddWithValue("@productPriceId", dtData.Rows[i][20].ToString());

                    if (!blnClassConOpen)
                    {
                        strCmdProducts.Transaction = this.mySqlTransaction;
                    }

                    strCmdProducts.ExecuteNonQuery();
                }
            }
            catch (Exception f)   //异常处理  
            {
                // The error text is handed back through sOrderId and logged without a dialog, then
                // uploaded before the method returns false.
                sOrderId = f.Message;
                RalmeRa.Log.Write(f.Message);

                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface backInterface = new RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME,
                RalmeRa.Main.MACHINE_CODE, "插入一条订单记录失败：" + f.Message, "1");

                return false;
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        //一条订单的产品减少
        public bool ReduceOneOrderProducts(System.Data.DataTable dtData)
        {
            // Lowers stock for each row through ReduceProductNum. It passes source "4", the
            // product id from column 3, the spec from column 19 and the same quantity rule as
            // InsertOneOrder. Rows are processed in order, and the first failure returns false
            // while the reductions for earlier rows stay done.
            bool blnClassConOpen = false;  //本类是否有开启con连接
            if (sqlCon.State == System.Data.ConnectionState.Closed)
            {
                sqlCon.Open();
                blnClassConOpen = true;
            }

            try   //try语句,捕捉异常信息  
            {
                for (int j = 0; j < dtData.Rows.Count; j++)
                {
                    string sSpecReal = dtData.Rows[j][19].ToString();
                    string sAmount = dtData.Rows[j][14].ToString();
                    // A value above 0 in column 18 replaces the quantity. A row with 0.35 there
                    // reduces stock by 0.35 instead of by its column 14 quantity.
                    double dAmount = System.Convert.ToDouble(sAmount);

                    //特价赋值
                    if (double.Parse(dtData.Rows[j][18].ToString()) > 0)
                    {
                        dAmount = double.Parse(dtData.Rows[j][18].ToString());
                    }

                    // The connection is open at this point, so ReduceProductNum runs on it and
                    // closing stays with this method.
                    if (!ReduceProductNum("4", dtData.Rows[j][3].ToString(), sSpecReal, dAmount, false))
                    {
                        return false;
                    }
                }
            }
            catch (Exception f)   //异常处理  
            {
                // This catch shows a dialog, writes the log, closes an owned connection and
                // uploads the error before returning false.
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
                RalmeRa.Log.Write(f.Message);

                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }

                RalmeRa.BackInterface backInterface = new  RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME,
                RalmeRa.Main.MACHINE_CODE, "更新订单商品数量失败：" + f.Message, "1");
                return false;
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        //一条订单的产品增加
        public bool AddOneOrderProductsFood(System.Data.DataTable dtData)
        {
            // Mirrors ReduceOneOrderProducts but raises stock through AddProductNumFood, with the
            // same column positions, quantity rule, source "4", and stop at the first failure.
            bool blnClassConOpen = false;  //本类是否有开启con连接
            if (sqlCon.State == System.Data.ConnectionState.Closed)
            {
                sqlCon.Open();
                blnClassConOpen = true;
            }

            try   //try语句,捕捉异常信息  
            {
                for (int j = 0; j < dtData.Rows.Count; j++)
                {
                    string sSpecReal = dtData.Rows[j][19].ToString();
                    string sAmount = dtData.Rows[j][14].ToString();
                    double dAmount = System.Convert.ToDouble(sAmount);

                    //特价赋值
                    if (double.Parse(dtData.Rows[j][18].ToString()) > 0)
                    {
                        dAmount = double.Parse(dtData.Rows[j][18].ToString());
                    }

                    // The connection is already open, so AddProductNumFood runs on it, and a false
                    // stops the loop with earlier rows already raised.
                    if (!AddProductNumFood("4", dtData.Rows[j][3].ToString(), sSpecReal, dAmount))
                    {
                        return false;
                    }
                }
            }
            catch (Exception f)   //异常处理  
            {
                RalmeRa.MessageBoxEx messageBoxEx = new RalmeRa.MessageBoxEx(f.Message, "提示");
                messageBoxEx.Owner = out_form;
                messageBoxEx.ShowDialog();
                RalmeRa.Log.Write(f.Message);

                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }

                // The uploaded text matches the one in ReduceOneOrderProducts, so uploaded errors
                // do not show which of the two methods failed.
                RalmeRa.BackInterface backInterface = new  RalmeRa.BackInterface();
                backInterface.UploadErr(RalmeRa.Main.PROVIDER_ID.ToString(), RalmeRa.Main.SHOP_NAME,
                RalmeRa.Main.MACHINE_CODE, "更新订单商品数量失败：" + f.Message, "1");
                return false;
            }
            finally
            {
                if (blnClassConOpen)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

    }
}

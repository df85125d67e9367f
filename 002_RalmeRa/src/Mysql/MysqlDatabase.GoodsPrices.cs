/*
 * Reads and writes product_price rows, the per-specification price records, mostly limited to the
 * configured Main.PROVIDER_ID and Main.WAREHOUSE_ID, plus a few lookups on the product table. Most
 * methods share the connection field sqlCon in one pattern: if it is closed they open it and close
 * it again in finally, and if a caller already has it open they attach the shared mySqlTransaction
 * field so the statement joins that caller's work. Several read methods instead open and close
 * sqlCon unconditionally, so they need it closed on entry. Errors are shown in a dialog owned by
 * out_form, and the write methods also report them through BackInterface.UploadErr and return
 * false. UpdateOneGoodsPrice also reconciles stock by passing the quantity difference to
 * AddProductNum or ReduceProductNum.
 */
using System;
using System.Collections.Generic;
using System.Data;

using MySql.Data.MySqlClient;
using RalmeRa;


namespace Mysql
{
    //访问
    public partial class MysqlDatabase
    {
        //更新一条产品规格记录
        public bool UpdateOneGoodsPrice(List<string> lstData)  //传送一个 list
        {
            // bClose records whether this method opened sqlCon itself; only then is it closed
            // here, so a connection the caller opened stays open for the caller's transaction.
            bool bClose = false;
            try
            {
                // Stays "0" when no matching row exists, so the whole new quantity later counts as
                // an increase.
                string num = "0";
                // lstData layout used below: 0 OA_product_price_id, 1 product_id, 2 product_name,
                // 3 spec_real, 4 to 7 retail, wholesale, special and purchasing price, 8 unit, 9
                // new quantity, 10 bar_code, 11 OA_spec_real; a list with fewer than 12 entries
                // throws and ends in the catch path. The stored num is read before the update
                // because the difference between old and new quantity drives the stock call.
                MySqlCommand cmd0 = new MySqlCommand("select num from product_price where OA_product_price_id=@OA_product_price_id and provider_id="
                    + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + ";", sqlCon);
                cmd0.Parameters.AddWithValue("@OA_product_price_id", lstData[0]);
                // A connection that is already open belongs to a caller, so the command joins that
                // caller's transaction instead of opening anything.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    cmd0.Transaction = mySqlTransaction;
                }
                MySqlDataReader dr0 = cmd0.ExecuteReader();
                // Only the first matching row's num is used.
                if (dr0.Read())
                {
                    num = dr0["num"].ToString();
                }
                // The reader is closed before the update runs, because a MySqlConnection allows
                // only one open reader at a time and the next command uses the same connection.
                dr0.Close();
                
                // updated_at is written as a text literal of the local time in yyyy-MM-dd HH:mm:ss
                // form; num is not part of this update, since stock is changed through the calls
                // below.
                MySqlCommand cmd = new MySqlCommand("update product_price set product_id=@product_id,product_name=@product_name"
                    + ",spec_real=@spec_real,retail_price=@retail_price,wholesale_price=@wholesale_price" 
                    + ",special_price=@special_price,purchasing_price=@purchasing_price,unit=@unit,updated_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    + "',bar_code=@bar_code,OA_spec_real=@OA_spec_real where OA_product_price_id=@OA_product_price_id and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + ";", sqlCon);
                cmd.Parameters.AddWithValue("@product_id", lstData[1]);
                cmd.Parameters.AddWithValue("@product_name", lstData[2]);
                cmd.Parameters.AddWithValue("@spec_real", lstData[3]);
                cmd.Parameters.AddWithValue("@retail_price", lstData[4]);
                cmd.Parameters.AddWithValue("@wholesale_price", lstData[5]);
                cmd.Parameters.AddWithValue("@special_price", lstData[6]);
                cmd.Parameters.AddWithValue("@purchasing_price", lstData[7]);
                cmd.Parameters.AddWithValue("@unit", lstData[8]);
                cmd.Parameters.AddWithValue("@bar_code", lstData[10]);
                cmd.Parameters.AddWithValue("@OA_spec_real", lstData[11]);
                cmd.Parameters.AddWithValue("@OA_product_price_id", lstData[0]);
                // By this point sqlCon is open whether this method or the caller opened it, so
                // this normally takes the else branch and attaches mySqlTransaction; bClose keeps
                // the value set by the first check.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    cmd.Transaction = mySqlTransaction;
                }
                cmd.ExecuteNonQuery();

                // Both values are parsed as double; a non-numeric lstData[9] throws
                // FormatException and reaches the catch path after the update above has already
                // run.
                double oldNumInProvider = double.Parse(num);
                double newNumInOA = double.Parse(lstData[9]);

                // Only the difference is passed on. Example: stored 10 and new 15 calls
                // AddProductNum with 5; stored 10 and new 8 calls ReduceProductNum with 2; equal
                // values make no stock call.
                if (newNumInOA > oldNumInProvider)
                {
                    // The product_id and spec_real pair identifies the stock line; a false result
                    // returns false at once, and finally still closes a connection this method
                    // opened.
                    if (!this.AddProductNum("6", lstData[1], lstData[3], newNumInOA - oldNumInProvider))
                    {
                        return false;
                    }
                }
                else if (newNumInOA < oldNumInProvider)
                {
                    // The amount is always positive here, oldNumInProvider minus newNumInOA, with
                    // false passed as the last argument.
                    if (!this.ReduceProductNum("6", lstData[1], lstData[3], oldNumInProvider - newNumInOA, false))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The user sees the error text first; then a connection this method opened is
                // closed and the same message is uploaded with a fixed prefix.
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();

                if (bClose == true)
                {
                    sqlCon.Close();
                }

                // The upload carries the provider id, shop name and machine code from Main, the
                // prefixed message and the flag "1".
                BackInterface backInterFace = new BackInterface();
                backInterFace.UploadErr(Main.PROVIDER_ID.ToString(),
                    Main.SHOP_NAME, Main.MACHINE_CODE, "更新商品规格记录失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (bClose == true)
                {
                    sqlCon.Close();
                }
            }

            // The affected row count is not checked, so an OA_product_price_id that matches no row
            // still returns true once any stock call succeeds.
            return true;
        }

        //更新一条产品规格记录的促销价
        public bool UpdateBargainGoodsPrice(List<string> lstData)  //传送一个 list
        {
            // Same open-or-attach and close pattern as UpdateOneGoodsPrice: bClose is true only
            // when this method opened sqlCon.
            bool bClose = false;
            try
            {
                // lstData layout: 0 OA_product_price_id, 1 bargain_price, 2 bargain_start_time, 3
                // bargain_end_time; only the bargain fields and updated_at change, within the
                // configured provider and warehouse.
                MySqlCommand cmd = new MySqlCommand("update product_price set bargain_price=@bargain_price"
                    + ",bargain_start_time=@bargain_start_time,bargain_end_time=@bargain_end_time,updated_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    + "' where OA_product_price_id=@OA_product_price_id and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + ";", sqlCon);
                cmd.Parameters.AddWithValue("@bargain_price", lstData[1]);
                cmd.Parameters.AddWithValue("@bargain_start_time", lstData[2]);
                cmd.Parameters.AddWithValue("@bargain_end_time", lstData[3]);
                cmd.Parameters.AddWithValue("@OA_product_price_id", lstData[0]);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    cmd.Transaction = mySqlTransaction;
                }
                // No row-count check, so a row that does not exist still leads to a true result.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();

                if (bClose == true)
                {
                    sqlCon.Close();
                }

                BackInterface backInterFace = new BackInterface();
                backInterFace.UploadErr(Main.PROVIDER_ID.ToString(),
                    Main.SHOP_NAME, Main.MACHINE_CODE, "更新特价商品规格记录失败：" + ex.Message, "1");

                // Callers get false for any failure, including a list shorter than four entries.
                return false;
            }
            finally
            {
                if (bClose == true)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        //获取促销商品
        public bool GetGoodsBargain(int iPageSize, int iOffset, string keyword, out DataTable dtData)
        {
            // bRet stays false both on error and when nothing matches, so a false result does not
            // tell an empty page from a failure.
            bool bClose = false;
            bool bRet = false;

            // The column order is fixed here and rows are filled by index below, so a new column
            // needs a matching change in both places.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("bargain_price");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("bargain_start_time");
            dtData.Columns.Add("bargain_end_time");
            try
            {
                // Lists non-deleted rows with a nonzero bargain_price, newest id first. Example:
                // iOffset 20 and iPageSize 10 give limit 20,10, the 21st to 30th matching rows.
                // The two integers go into the SQL text; keyword is bound as a parameter.
                MySqlCommand command = new MySqlCommand("select * from product_price where provider_id=" + Main.PROVIDER_ID + " and warehouse_id="
                    + Main.WAREHOUSE_ID + " and is_del=0 and bargain_price<>0 and product_name like @keyword order by id desc limit " + iOffset + "," + iPageSize +"; ", sqlCon);
                // The % on both sides makes a substring match; an empty keyword gives "%%", which
                // matches every non-null product name.
                command.Parameters.AddWithValue("@keyword", "%" + keyword + "%");
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    // An open connection means a caller's transaction is in progress, so the query
                    // runs inside it and the connection is left open.
                    command.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dtData.NewRow();
                    // Each index must line up with the column added at the same position above.
                    row[0] = dr["id"];
                    row[1] = dr["product_name"];
                    row[2] = dr["spec_real"];
                    row[3] = dr["bar_code"];
                    row[4] = dr["unit"];
                    row[5] = dr["retail_price"];
                    row[6] = dr["bargain_price"];
                    row[7] = dr["product_id"];
                    row[8] = dr["bargain_start_time"];
                    row[9] = dr["bargain_end_time"];
                    dtData.Rows.Add(row);
                }
                dr.Close();
                // Rows read before an exception stay in dtData, but bRet is only set after a full
                // read.
                if (dtData.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                if (bClose == true)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }

        //删除产品规格
        public bool DeleteProductPrice(List<string> lstDeletedPrice)
        {
            // bClose is set only when this method opens sqlCon, so a caller's connection stays
            // open.
            bool bClose = false;

            // One numbered placeholder is built per item. Example: three ids give
            // "(@price_id0,@price_id1,@price_id2)".
            string sPriceId = "";
            int iIndex = 0;
            foreach (string item in lstDeletedPrice)
            {
                if (sPriceId != "")
                {
                    sPriceId += ",";
                }
                sPriceId += "@price_id" + iIndex;
                iIndex++;
            }

            // An empty list gives "()", and MySQL rejects "in ()", so that input ends in the catch
            // path and returns false.
            sPriceId = "(" + sPriceId + ")";

            try
            {
                // A soft delete: rows get is_del=1 and stay in the table; the listing queries in
                // this class filter on is_del=0 and so stop returning them.
                MySqlCommand command = new MySqlCommand("update product_price set is_del=1 where OA_product_price_id in "
                    + sPriceId + " and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + ";", sqlCon);
                // Parameter names use the same index sequence as the placeholder string, so the
                // two loops must stay in step.
                for (int i = 0; i < lstDeletedPrice.Count; i++)
                {
                    command.Parameters.AddWithValue("@price_id" + i, lstDeletedPrice[i]);
                }
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    command.Transaction = this.mySqlTransaction;
                }
                // Ids that match no row are ignored without error, and the result is still true.
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();

                if (bClose == true)
                {
                    sqlCon.Close();
                }

                BackInterface backInterFace = new BackInterface();
                backInterFace.UploadErr(Main.PROVIDER_ID.ToString(),
                    Main.SHOP_NAME, Main.MACHINE_CODE, "删除产品规格记录失败：" + ex.Message, "1");

                return false;
            }
            finally
            {
                if (bClose == true)
                {
                    sqlCon.Close();
                }
            }

            return true;
        }

        //仓库里面已经存在的商品ID和规格(商品规格)
        public bool GetWarehouseGoods(string sWarehouseId, out DataTable dtData)
        {
            // Returns true only when at least one row was read.
            bool bRet = false;

            // Eight columns, filled by index in the order added here.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("OA_product_id");
            dtData.Columns.Add("OA_product_price_id");

            dtData.Columns.Add("OA_spec_real");

            try
            {
                // Joins product.id to product_price.product_id for the given warehouse, with no
                // provider or is_del filter, so soft-deleted specifications are included. id,
                // product_id, product_name and product_bh come from product.*, the spec and OA_
                // columns from product_price.
                MySqlCommand command = new MySqlCommand("select product.*,product_price.spec_real,product_price.OA_product_id,product_price.OA_product_price_id,product_price.OA_spec_real from product "
                    + "join product_price on product.id=product_price.product_id where product.warehouse_id=@warehouse_id;", sqlCon);
                command.Parameters.AddWithValue("@warehouse_id", sWarehouseId);
                // Opens unconditionally, so sqlCon must be closed on entry; Open on an open
                // connection throws, and the method then returns false with an empty table.
                sqlCon.Open();
                MySqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dtData.NewRow();
                    row[0] = dr["id"];
                    row[1] = dr["product_id"];
                    row[2] = dr["product_name"];
                    row[3] = dr["product_bh"];
                    row[4] = dr["spec_real"];
                    row[5] = dr["OA_product_id"];
                    row[6] = dr["OA_product_price_id"];
                    row[7] = dr["OA_spec_real"];
                    dtData.Rows.Add(row);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                // Always closes sqlCon, whatever its state before the call.
                sqlCon.Close();
            }

            return bRet;
        }

        /// <summary>
        /// Finds the product_id of the product_price row with exactly this warehouse, product_name
        /// and spec_real, with no provider or is_del filter; only the first matching row is used.
        /// sToProductId is "0" when nothing matches or an error occurs, and the result is true only
        /// on a match. sqlCon is opened unconditionally and closed in finally, so it must be closed
        /// on entry.
        /// </summary>
        public bool GetWarehouseOneGoodsId(string sWarehouseId, string sProductName, string sSpecReal, out string sToProductId)
        {
            bool bRet = false;

            sToProductId = "0";
            try
            {
                MySqlCommand command = new MySqlCommand("select * from product_price where warehouse_id=@warehouse_id and product_name=@product_name" 
                    + " and spec_real=@spec_real;", sqlCon);
                command.Parameters.AddWithValue("@warehouse_id", sWarehouseId);
                command.Parameters.AddWithValue("@product_name", sProductName);
                command.Parameters.AddWithValue("@spec_real", sSpecReal);
                sqlCon.Open();
                MySqlDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    sToProductId = dr["product_id"].ToString();
                    bRet = true;
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return bRet;
        }
        //判断产品是否存储
        public bool GetOneGoodsExist(string sProductBh)
        {
            // Stays false on error as well as when no row matches, so a failure reads as "does not
            // exist".
            bool bRet = false;
            bool bClose = false;

            try
            {
                // Matches product_bh across the whole product table, with no provider or warehouse
                // filter; any single row counts as existing.
                MySqlCommand command = new MySqlCommand("select * from product where product_bh=@product_bh;", sqlCon);
                command.Parameters.AddWithValue("@product_bh", sProductBh);
                // Inside a caller's open connection the lookup joins mySqlTransaction, so it sees
                // rows that transaction has written but not yet committed.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    command.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    bRet = true;
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                if (bClose == true)
                {
                    sqlCon.Close();
                }
            }

            return bRet;
        }
        //判断一个产品名称是否存在
        public bool GetOneGoodsNameExist(string sProductName)
        {
            // Stays false on error as well as when nothing matches.
            bool bRet = false;
            bool bClose = false;

            try
            {
                // An exact match on product_name over the whole product table; one row is enough
                // for true.
                MySqlCommand command = new MySqlCommand("select * from product where product_name=@product_name;", sqlCon);
                command.Parameters.AddWithValue("@product_name", sProductName);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    command.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    bRet = true;
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                if (bClose == true)
                {
                    sqlCon.Close();
                }
            }
            return bRet;
        }
        //获取商品规格
        public bool GetAllGoodsPrice(string sProviderId, out DataTable dtData)
        {
            // True only when at least one row was read.
            bool bRet = false;

            // Nineteen columns, filled by index below; the same layout is built in
            // GetAllGoodsPricePage and SearchGoodsPrice.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("price");
            dtData.Columns.Add("basic_unit");
            dtData.Columns.Add("is_bulk");
            dtData.Columns.Add("bulk_barcode_pre");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("wholesale_price");
            dtData.Columns.Add("special_price");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("purchasing_price");
            dtData.Columns.Add("created_at");

            dtData.Columns.Add("OA_product_id");
            try
            {
                // Joins product to product_price on product_id for the given provider and the
                // configured warehouse, skipping soft-deleted rows, newest product_price.id first,
                // with no limit. product supplies product_bh, price, basic_unit, is_bulk and
                // bulk_barcode_pre; id and the rest come from product_price.*.
                MySqlCommand command = new MySqlCommand("select product.product_bh,product.price,product.basic_unit,product.is_bulk,product.bulk_barcode_pre,product_price.* "
                    +"from (product join product_price on product.product_id=product_price.product_id) where product_price.provider_id=@provider_id and product_price.warehouse_id=" + Main.WAREHOUSE_ID
                    +" and product_price.is_del=0 order by product_price.id desc;", sqlCon);
                command.Parameters.AddWithValue("@provider_id", sProviderId);
                // Opens unconditionally and closes in finally, so sqlCon must be closed on entry.
                sqlCon.Open();
                MySqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dtData.NewRow();
                    row[0] = dr["id"];
                    row[1] = dr["provider_id"];
                    row[2] = dr["warehouse_id"];
                    row[3] = dr["product_id"];
                    row[4] = dr["product_name"];
                    row[5] = dr["product_bh"];
                    row[6] = dr["unit"];
                    // price is the product table's column, separate from the retail, wholesale,
                    // special and purchasing prices of the specification row.
                    row[7] = dr["price"];
                    row[8] = dr["basic_unit"];
                    row[9] = dr["is_bulk"];
                    row[10] = dr["bulk_barcode_pre"];
                    row[11] = dr["spec_real"];
                    row[12] = dr["retail_price"];
                    row[13] = dr["wholesale_price"];
                    row[14] = dr["special_price"];
                    row[15] = dr["bar_code"];
                    row[16] = dr["purchasing_price"];
                    row[17] = dr["created_at"];
                    row[18] = dr["OA_product_id"];
                    dtData.Rows.Add(row);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return bRet;
        }
        //获取商品规格
        public bool GetAllGoodsPricePage(string sProviderId, int iPageSize, int iOffset, out DataTable dtData)
        {
            // True only when the requested page has at least one row.
            bool bRet = false;

            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("price");
            dtData.Columns.Add("basic_unit");
            dtData.Columns.Add("is_bulk");
            dtData.Columns.Add("bulk_barcode_pre");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("wholesale_price");
            dtData.Columns.Add("special_price");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("purchasing_price");
            dtData.Columns.Add("created_at");

            dtData.Columns.Add("OA_product_id");
            try
            {
                // The same join and filters as GetAllGoodsPrice, limited to one page. Example:
                // iOffset 0 and iPageSize 50 return the first 50 rows. The query has no order by
                // clause, so the row order within and across pages is left to the server.
                MySqlCommand command = new MySqlCommand("select product.product_bh,product.price,product.basic_unit,product.is_bulk,product.bulk_barcode_pre,product_price.* "
                    + "from (product join product_price on product.product_id=product_price.product_id) where product_price.provider_id=@provider_id and product_price.warehouse_id=" + Main.WAREHOUSE_ID
                    + " and product_price.is_del=0 limit " + iOffset + "," + iPageSize + ";", sqlCon);
                command.Parameters.AddWithValue("@provider_id", sProviderId);
                // Requires a closed sqlCon on entry and always closes it in finally.
                sqlCon.Open();
                MySqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dtData.NewRow();
                    row[0] = dr["id"];
                    row[1] = dr["provider_id"];
                    row[2] = dr["warehouse_id"];
                    row[3] = dr["product_id"];
                    row[4] = dr["product_name"];
                    row[5] = dr["product_bh"];
                    row[6] = dr["unit"];
                    row[7] = dr["price"];
                    row[8] = dr["basic_unit"];
                    row[9] = dr["is_bulk"];
                    row[10] = dr["bulk_barcode_pre"];
                    row[11] = dr["spec_real"];
                    row[12] = dr["retail_price"];
                    row[13] = dr["wholesale_price"];
                    row[14] = dr["special_price"];
                    row[15] = dr["bar_code"];
                    row[16] = dr["purchasing_price"];
                    row[17] = dr["created_at"];
                    row[18] = dr["OA_product_id"];
                    dtData.Rows.Add(row);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return bRet;
        }

        //搜索获取商品规格
        public bool SearchGoodsPrice(int iPageSize, int iOffset, string sProviderId, string keyword, out DataTable dtData)
        {
            // True only when the page has at least one matching row.
            bool bRet = false;

            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("price");
            dtData.Columns.Add("basic_unit");
            dtData.Columns.Add("is_bulk");
            dtData.Columns.Add("bulk_barcode_pre");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("wholesale_price");
            dtData.Columns.Add("special_price");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("purchasing_price");
            dtData.Columns.Add("created_at");

            dtData.Columns.Add("OA_product_id");
            try
            {
                // The same join and filters as GetAllGoodsPricePage plus a substring filter on
                // product_price.product_name, paged with limit and no order by clause.
                MySqlCommand command = new MySqlCommand("select product.product_bh,product.price,product.basic_unit,product.is_bulk,product.bulk_barcode_pre,product_price.* "
                    + "from (product join product_price on product.product_id=product_price.product_id) where product_price.provider_id=@provider_id and product_price.warehouse_id=" + Main.WAREHOUSE_ID
                    + " and (product_price.product_name like @keyword) and product_price.is_del=0 limit " + iOffset + "," + iPageSize + ";", sqlCon);
                command.Parameters.AddWithValue("@provider_id", sProviderId);
                // An empty keyword becomes "%%", which matches every non-null name, so the method
                // then behaves like GetAllGoodsPricePage.
                command.Parameters.AddWithValue("@keyword", "%" + keyword + "%");
                // Requires a closed sqlCon on entry and always closes it in finally.
                sqlCon.Open();
                MySqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dtData.NewRow();
                    row[0] = dr["id"];
                    row[1] = dr["provider_id"];
                    row[2] = dr["warehouse_id"];
                    row[3] = dr["product_id"];
                    row[4] = dr["product_name"];
                    row[5] = dr["product_bh"];
                    row[6] = dr["unit"];
                    row[7] = dr["price"];
                    row[8] = dr["basic_unit"];
                    row[9] = dr["is_bulk"];
                    row[10] = dr["bulk_barcode_pre"];
                    row[11] = dr["spec_real"];
                    row[12] = dr["retail_price"];
                    row[13] = dr["wholesale_price"];
                    row[14] = dr["special_price"];
                    row[15] = dr["bar_code"];
                    row[16] = dr["purchasing_price"];
                    row[17] = dr["created_at"];
                    row[18] = dr["OA_product_id"];
                    dtData.Rows.Add(row);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return bRet;
        }

        //获取商品的规格
        public bool GetGoodsPrice(string sProductId, out DataTable dtData)
        {
            // True only when the product has at least one non-deleted specification.
            bool bRet = false;

            // Unlike the listing methods, this layout includes num, the stored quantity of each
            // specification row.
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_id");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("wholesale_price");
            dtData.Columns.Add("special_price");
            dtData.Columns.Add("purchasing_price");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("num");
            dtData.Columns.Add("bar_code");

            try
            {
                // Returns all non-deleted specifications of one product_id, with no provider or
                // warehouse filter, so rows from every provider and warehouse are included.
                MySqlCommand command = new MySqlCommand("select * from product_price where product_id=@product_id and is_del=0;", sqlCon);
                command.Parameters.AddWithValue("@product_id", sProductId);
                // Requires a closed sqlCon on entry and always closes it in finally.
                sqlCon.Open();
                MySqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    DataRow row = dtData.NewRow();
                    row[0] = dr["id"];
                    row[1] = dr["provider_id"];
                    row[2] = dr["warehouse_id"];
                    row[3] = dr["product_id"];
                    row[4] = dr["product_name"];
                    row[5] = dr["spec_real"];
                    row[6] = dr["retail_price"];
                    row[7] = dr["wholesale_price"];
                    row[8] = dr["special_price"];
                    row[9] = dr["purchasing_price"];
                    row[10] = dr["unit"];
                    // num is copied as stored; UpdateOneGoodsPrice reads the same column to work
                    // out its stock difference.
                    row[11] = dr["num"];
                    row[12] = dr["bar_code"];
                    dtData.Rows.Add(row);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx messageBoxEx_Show = new MessageBoxEx(ex.Message, "提示");
                messageBoxEx_Show.Owner = out_form;
                messageBoxEx_Show.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return bRet;
        }
    }
}

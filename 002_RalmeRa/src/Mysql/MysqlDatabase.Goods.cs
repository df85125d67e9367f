/*
 * Reads and writes product, product_price, product_bulk and warehouse rows through the shared
 * connection sqlCon, copying reader results into DataTables, string lists or out strings. Most
 * read methods call sqlCon.Open directly and close it in finally, so they expect the connection to
 * be closed on entry. GetAllWarehouse and the three write methods first check the connection
 * state: if it is closed they open and later close it themselves; if it is already open they
 * attach mySqlTransaction and leave closing to the caller, so several calls can share one
 * transaction. Every method catches its exceptions, shows the message in a MessageBoxEx owned by
 * out_form and returns false; the write methods also report the failure through
 * BackInterface.UploadErr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MySql.Data;
using MySql.Data.MySqlClient;
using RalmeRa;

namespace Mysql
{
    /// <summary>
    /// 描述：Mysql数据库连接类
    /// </summary>
    public partial class MysqlDatabase
    {
        #region 商品信息模块

        /// <summary>
        /// 获取供货商商品信息
        /// </summary>
        /// <param name="sProvider_id"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool GetAllGoods(string sProvider_id, out DataTable dtData)
        {
            // Stays false unless at least one row is read, so a false result means either no
            // matching products or a caught error.
            bool bFlag = false;
            // The table and its columns are created before the try, so the caller always gets a
            // non-null table with this schema, even when the query fails. Column order matters:
            // the loop below fills cells by index, so "id" is cell 0 and "oa_supplier_name" is
            // cell 17, and adding a column here shifts every later index.
            dtData = new DataTable();
            //ADD NEW COLUMN
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("article_no");
            dtData.Columns.Add("product_type_id");
            dtData.Columns.Add("product_type_name");
            dtData.Columns.Add("brand");
            dtData.Columns.Add("place_area");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("price");
            dtData.Columns.Add("create_at");
            dtData.Columns.Add("product_id");
            dtData.Columns.Add("is_bulk");
            dtData.Columns.Add("plu");
            dtData.Columns.Add("bulk_barcode_pre");
            dtData.Columns.Add("pinyin_name");
            dtData.Columns.Add("oa_supplier_id");
            dtData.Columns.Add("oa_supplier_name");
            try
            {
                // Only rows not marked deleted (is_del=0) are returned, newest id first; the
                // provider id is bound as a parameter rather than placed in the text.
                string sqlTxt = "select * from product where provider_id=@provider_id and is_del=0 order by id desc;";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                // Opened here unconditionally; the finally block closes it on both the success and
                // the error path.
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Each reader row becomes one DataRow. Values are read by column name and
                    // written by position, so a column name missing from the product table raises
                    // an exception that lands in the catch below.
                    DataRow dr_new = dtData.NewRow();
                    dr_new[0] = dr["id"];
                    dr_new[1] = dr["product_name"];
                    dr_new[2] = dr["product_bh"];
                    dr_new[3] = dr["article_no"];
                    dr_new[4] = dr["product_type_id"];
                    dr_new[5] = dr["product_type_name"];
                    dr_new[6] = dr["brand"];
                    dr_new[7] = dr["place_area"];
                    dr_new[8] = dr["unit"];
                    dr_new[9] = dr["price"];
                    dr_new[10] = dr["create_at"];
                    dr_new[11] = dr["product_id"];
                    dr_new[12] = dr["is_bulk"];
                    dr_new[13] = dr["plu"];
                    dr_new[14] = dr["bulk_barcode_pre"];
                    dr_new[15] = dr["pinyin_name"];
                    dr_new[16] = dr["oa_supplier_id"];
                    dr_new[17] = dr["oa_supplier_name"];
                    dtData.Rows.Add(dr_new);
                }
                dr.Close();
                // A query that matches nothing is not an error, but it still returns false.
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception ex)
            {
                // The error text is shown in a modal dialog owned by out_form before returning
                // false; the finally block still closes the connection.
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return bFlag;
        }

        /// <summary>
        /// 获取称重商品信息
        /// </summary>
        /// <param name="sProvider_id"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool GetAllBulkGoods(string sProvider_id, int iPageSize, int iOffset, out DataTable dtData)
        {
            // False unless the requested page holds at least one row.
            bool bFlag = false;
            // This table starts with product_id instead of id and uses retail_price from
            // product_price; cells are filled by index, so column order must match the loop below.
            dtData = new DataTable();

            dtData.Columns.Add("product_id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("article_no");
            dtData.Columns.Add("product_type_id");
            dtData.Columns.Add("product_type_name");
            dtData.Columns.Add("brand");
            dtData.Columns.Add("place_area");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("create_at");
            dtData.Columns.Add("is_bulk");
            dtData.Columns.Add("plu");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("from_date");
            dtData.Columns.Add("to_date");
            dtData.Columns.Add("modify_at");

            try
            {
                // Starts from product, left-joins its product_price rows on product_id, then
                // left-joins product_bulk on goods_id, keeping only non-deleted weighed products
                // (is_bulk=1). A product with several price rows gives one row per price row. A
                // product with no price row yields nulls for product_price.* and therefore also
                // for the product_bulk columns, because that join keys on
                // product_price.product_id. product_name, unit, retail_price and bar_code come
                // from product_price.*. Paging uses LIMIT offset,size: iOffset=40 and iPageSize=20
                // return rows 41 to 60. The two ints are concatenated into the text; only
                // provider_id is a parameter.
                string sqlTxt = "select product_price.*,product.product_bh,product.article_no,product.product_type_id,product.product_type_name,product.brand,product.place_area,product.is_bulk,product.plu,product.create_at,product_bulk.from_date,product_bulk.to_date,product_bulk.modify_at "
                    + "from (product left join product_price on product.product_id=product_price.product_id) "
                    + "left join product_bulk on product_price.product_id=product_bulk.goods_id "
                    + "where product.provider_id=@provider_id and product.is_del=0 and product.is_bulk=1 limit " + iOffset + "," + iPageSize + ";";

                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DataRow dr_new = dtData.NewRow();
                    // product_id here comes from product_price.*, so it is DBNull for a product
                    // without a price row.
                    dr_new[0] = dr["product_id"];
                    dr_new[1] = dr["product_name"];
                    dr_new[2] = dr["product_bh"];
                    dr_new[3] = dr["article_no"];
                    dr_new[4] = dr["product_type_id"];
                    dr_new[5] = dr["product_type_name"];
                    dr_new[6] = dr["brand"];
                    dr_new[7] = dr["place_area"];
                    dr_new[8] = dr["unit"];
                    dr_new[9] = dr["retail_price"];
                    dr_new[10] = dr["create_at"];
                    dr_new[11] = dr["is_bulk"];
                    dr_new[12] = dr["plu"];
                    dr_new[13] = dr["bar_code"];
                    dr_new[14] = dr["from_date"];
                    dr_new[15] = dr["to_date"];
                    dr_new[16] = dr["modify_at"];
                    dtData.Rows.Add(dr_new);
                }
                dr.Close();
                // A page past the last row gives false, just as an error does.
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user and the method returns false with whatever rows
                // were read before the failure.
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return bFlag;
        }

        /// <summary>
        /// 商品搜索
        /// </summary>
        /// <param name="sProvider_id"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool SearchAllBulkGoods(string sProvider_id, int iPageSize, int iOffset, string sKey, out DataTable dtData)
        {
            // True only when at least one price row matches the key on the requested page.
            bool bFlag = false;
            dtData = new DataTable();

            // Cell 0 "id" is filled from product_price.*, so it holds the price row's id, not
            // product.id as in GetAllGoods.
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("spec_real");
            dtData.Columns.Add("plu");
            dtData.Columns.Add("bar_code");
            dtData.Columns.Add("product_type_id");
            dtData.Columns.Add("product_type_name");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("retail_price");
            dtData.Columns.Add("OA_product_id");

            try
            {
                // Starts from product_price and left-joins product, but the WHERE conditions on
                // product columns drop every price row without a matching product, so only price
                // rows of non-deleted weighed products of this provider remain. The name filter
                // uses product.product_name, while the product_name cell is read from
                // product_price.*. Paging works as in GetAllBulkGoods, with offset and size
                // concatenated into the text.
                string sqlTxt = "select product_price.*,product.product_type_id,product.product_type_name,product.plu "
                    + "from (product_price left join product on product.product_id=product_price.product_id) "
                    + "where product.provider_id=@provider_id and product.is_del=0 and product.is_bulk=1 and product.product_name like @key limit " + iOffset + "," + iPageSize + ";";

                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                // The key is wrapped for a substring match: "apple" becomes "%apple%". An empty
                // key gives "%%", which matches every non-null name. Any % or _ typed in the key
                // also acts as a LIKE wildcard, because the key is not escaped.
                cmd.Parameters.AddWithValue("@key", "%" + sKey + "%");
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DataRow dr_new = dtData.NewRow();
                    dr_new[0] = dr["id"];
                    dr_new[1] = dr["product_name"];
                    dr_new[2] = dr["spec_real"];
                    dr_new[3] = dr["plu"];
                    dr_new[4] = dr["bar_code"];
                    dr_new[5] = dr["product_type_id"];
                    dr_new[6] = dr["product_type_name"];
                    dr_new[7] = dr["unit"];
                    dr_new[8] = dr["retail_price"];
                    // OA_product_id comes from product_price.* and is the last cell, index 9.
                    dr_new[9] = dr["OA_product_id"];
                    dtData.Rows.Add(dr_new);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return bFlag;
        }

        /// <summary>
        /// 获取一件商品的有效期
        /// </summary>
        /// <param name="sOAProductId"></param>
        /// <param name="sSpecReal"></param>
        /// <param name="sFromDate"></param>
        /// <param name="sToDate"></param>
        /// <returns></returns>
        public bool GetBulkPeriod(string sOAProductId, string sSpecReal, out string sFromDate, out string sToDate)
        {
            // Set only when a product_bulk row matches both the goods id and the spec.
            bool bFlag = false;
            // Both dates default to today's short date string, which depends on the current
            // culture, so when no row is found the caller still receives dates while the method
            // returns false.
            sFromDate = DateTime.Now.ToShortDateString();
            sToDate = DateTime.Now.ToShortDateString();
            try
            {
                // Matches on goods_id plus spec_real, so the same product can have a different
                // period per spec.
                string sqlTxt = "select * from product_bulk where goods_id=@goods_id and spec_real=@spec_real;";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@goods_id", sOAProductId);
                cmd.Parameters.AddWithValue("@spec_real", sSpecReal);
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // If several product_bulk rows match, each one overwrites the previous values, so
                // the last row read wins.
                while (dr.Read())
                {
                    // ToString on a date value uses the current culture's format, and a DBNull
                    // value becomes an empty string.
                    sFromDate = dr["from_date"].ToString();
                    sToDate = dr["to_date"].ToString();
                    bFlag = true;
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                // Unlike most methods here, this catch does not return early; execution continues
                // to return bFlag, which stays false when the failure happens before any row is
                // read.
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return bFlag;
        }

        /// <summary>
        /// 获取一类商品信息
        /// </summary>
        /// <param name="sProvider_id"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool GetOneTypeGoods(string sProvider_id, string sTypeId, out DataTable dtData)
        {
            // False when the type has no non-deleted products for this provider, or on error.
            bool bFlag = false;
            // This schema differs from GetAllGoods: it adds basic_unit, consumable, convert_unit
            // and convert_number and drops product_id, pinyin_name and the supplier columns. Cells
            // are filled by index below, so keep the two lists aligned.
            dtData = new DataTable();
            //ADD NEW COLUMN
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_name");
            dtData.Columns.Add("product_bh");
            dtData.Columns.Add("article_no");
            dtData.Columns.Add("product_type_id");
            dtData.Columns.Add("product_type_name");
            dtData.Columns.Add("brand");
            dtData.Columns.Add("place_area");
            dtData.Columns.Add("unit");
            dtData.Columns.Add("price");
            dtData.Columns.Add("create_at");
            dtData.Columns.Add("basic_unit");
            dtData.Columns.Add("is_bulk");
            dtData.Columns.Add("plu");
            dtData.Columns.Add("bulk_barcode_pre");
            dtData.Columns.Add("consumable");
            dtData.Columns.Add("convert_unit");
            dtData.Columns.Add("convert_number");
            try
            {
                // Filters by both provider and product type and excludes deleted rows. There is no
                // ORDER BY, so the rows come in whatever order the server returns them.
                string sqlTxt = "select * from product where provider_id=@provider_id and product_type_id=@type_id and is_del=0;";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                cmd.Parameters.AddWithValue("@type_id", sTypeId);
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DataRow dr_new = dtData.NewRow();
                    dr_new[0] = dr["id"];
                    dr_new[1] = dr["product_name"];
                    dr_new[2] = dr["product_bh"];
                    dr_new[3] = dr["article_no"];
                    dr_new[4] = dr["product_type_id"];
                    dr_new[5] = dr["product_type_name"];
                    dr_new[6] = dr["brand"];
                    dr_new[7] = dr["place_area"];
                    dr_new[8] = dr["unit"];
                    dr_new[9] = dr["price"];
                    dr_new[10] = dr["create_at"];
                    dr_new[11] = dr["basic_unit"];
                    dr_new[12] = dr["is_bulk"];
                    dr_new[13] = dr["plu"];
                    dr_new[14] = dr["bulk_barcode_pre"];
                    dr_new[15] = dr["consumable"];
                    dr_new[16] = dr["convert_unit"];
                    dr_new[17] = dr["convert_number"];
                    dtData.Rows.Add(dr_new);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                return false;
            }
            finally
            {
                sqlCon.Close();
            }

            return bFlag;
        }

        /// <summary>
        /// 获取一件商品信息
        /// </summary>
        /// <param name="sProductId"></param>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool GetOneGoods(string sProductId, out List<string> lstData)
        {
            // Set to true for each matching row; stays false when nothing matches.
            bool bFlag = false;
            // The list is created before the query, so the caller gets an empty, non-null list
            // when nothing matches or an error occurs.
            lstData = new List<string>();
            try
            {
                // Provider and warehouse are taken from the static fields Main.PROVIDER_ID and
                // Main.WAREHOUSE_ID and concatenated into the text, not passed in by the caller;
                // only product_id is a parameter.
                string sqlTxt = "select * from product where provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + " and product_id=@product_id and is_del=0;";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@product_id", sProductId);
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // Each matching row appends 19 strings in a fixed order. With one match, index 0
                // is id, 11 is product_id and 18 is warehouse_id. With two matches the list holds
                // 38 strings, the second row starting at index 19. Callers read values by these
                // positions, so reordering the Add calls changes their meaning.
                while (dr.Read())
                {
                    // ToString turns a DBNull column into an empty string, so null columns show up
                    // as "" in the list.
                    lstData.Add(dr["id"].ToString());
                    lstData.Add(dr["product_name"].ToString());
                    lstData.Add(dr["product_bh"].ToString());
                    lstData.Add(dr["article_no"].ToString());
                    lstData.Add(dr["product_type_id"].ToString());
                    lstData.Add(dr["product_type_name"].ToString());
                    lstData.Add(dr["brand"].ToString());
                    lstData.Add(dr["place_area"].ToString());
                    lstData.Add(dr["unit"].ToString());
                    lstData.Add(dr["price"].ToString());
                    lstData.Add(dr["create_at"].ToString());
                    lstData.Add(dr["product_id"].ToString());
                    lstData.Add(dr["is_bulk"].ToString());
                    lstData.Add(dr["plu"].ToString());
                    lstData.Add(dr["bulk_barcode_pre"].ToString());
                    lstData.Add(dr["pinyin_name"].ToString());
                    lstData.Add(dr["oa_supplier_id"].ToString());
                    lstData.Add(dr["oa_supplier_name"].ToString());
                    lstData.Add(dr["warehouse_id"].ToString());
                    bFlag = true;
                }
                dr.Close();
            }
            catch (System.Exception ex)
            {
                // The error is shown, and the method returns bFlag, which is false when the
                // failure happens before any row is read.
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return bFlag;
        }

        /// <summary>
        /// 查找某ID的商品
        /// </summary>
        /// <param name="sId"></param>
        /// <param name="sProductName"></param>
        /// <returns></returns>
        public bool GetOneGoodsNameById(string sId, out string sProductName)
        {
            // True only when a non-deleted product with this row id exists.
            bool bFlag = false;
            sProductName = "";
            try
            {
                // Looks up by the table's id column, not by product_id as GetOneGoods does.
                string sqlTxt = "select product_name from product where id=@id and is_del=0;";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@id", sId);
                sqlCon.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // Uses if instead of while, so only the first matching row is read.
                if (dr.Read())
                {
                    sProductName = dr["product_name"].ToString();
                    bFlag = true;
                }
                dr.Close();
            }
            catch (System.Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }

            return bFlag;
        }

        #endregion

        #region 仓库信息模块

        /// <summary>
        /// 获取数据库中所有仓库信息
        /// </summary>
        /// <param name="sProviderId"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool GetAllWarehouse(string sProviderId, out DataTable dtData)
        {
            // bFlag is true only when at least one warehouse is found.
            bool bFlag = false;
            // Records whether this method opened the connection, so it closes only a connection it
            // opened itself.
            bool bClose = false;
            // The table is created before the try; the loop below fills cells by index 0 to 6 in
            // this column order.
            dtData = new DataTable();
            //ADD NEW COLUMN
            dtData.Columns.Add("id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("warehouse_name");
            dtData.Columns.Add("warehouse_desc");
            dtData.Columns.Add("created_at");
            dtData.Columns.Add("status");
            dtData.Columns.Add("is_default");
            try
            {
                string sqlTxt = "select * from warehouse where is_del=0 and provider_id=@provider_id;";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                cmd.Parameters.AddWithValue("@provider_id", sProviderId);
                // A closed connection means no caller-held transaction is active, so this method
                // opens the connection and owns it for this call.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    // The connection is already open, so the query runs inside the caller's
                    // mySqlTransaction and can see that transaction's uncommitted writes.
                    cmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DataRow dr_new = dtData.NewRow();
                    dr_new[0] = dr["id"];
                    dr_new[1] = dr["provider_id"];
                    dr_new[2] = dr["warehouse_name"];
                    dr_new[3] = dr["warehouse_desc"];
                    dr_new[4] = dr["created_at"];
                    dr_new[5] = dr["status"];
                    dr_new[6] = dr["is_default"];
                    dtData.Rows.Add(dr_new);
                }
                dr.Close();
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                return false;
            }
            finally
            {
                // A connection that was open on entry is left open for the caller, who still owns
                // the transaction.
                if (bClose)
                {
                    sqlCon.Close();
                }
            }
            return bFlag;
        }

        #endregion


        #region 商品信息操作模块

        /// <summary>
        /// 服务器添加一件商品信息
        /// </summary>
        /// <param name="lstData"></param>
        /// <param name="lProductId"></param>
        /// <param name="bAddPrice"></param>
        /// <returns></returns>
        public bool InsertOneGoods(List<string> lstData, List<string> lstPriceData, out long lProductId, bool bAddPrice = true)
        {
            // Stays 0 whenever the insert fails before the new id is read.
            lProductId = 0;
            DateTime datetime = DateTime.Now;
            // True only when this method opened the connection; it also decides below whether the
            // price insert joins mySqlTransaction.
            bool bClose = false;
            try
            {
                // lstData needs at least 21 entries; entry n binds to @pn in column order: 0
                // provider_id, 1 warehouse_id, 2 product_id, 3 product_name, 10 basic_unit, 11
                // unit, 12 price, 13 create_at, 14 update_at, 15 is_bulk, 20 oa_supplier_name. A
                // shorter list throws inside the loop and ends in the catch.
                string sqlTxt = "insert into product (provider_id,warehouse_id,product_id,product_name,product_bh,article_no,product_type_id,product_type_name,brand,place_area,basic_unit,unit,price,create_at,update_at,is_bulk,plu,bulk_barcode_pre,pinyin_name,oa_supplier_id,oa_supplier_name) values"
                    + "(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20);";

                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                for (int n = 0; n <= 20; n++)
                {
                    cmd.Parameters.AddWithValue("@p" + n, lstData[n]);
                }
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    cmd.Transaction = mySqlTransaction;
                }
                cmd.ExecuteNonQuery();
                // The auto-increment id of the new product row; the price row below stores this
                // value in its product_id column.
                lProductId = cmd.LastInsertedId;

                // Defaults to true; a caller can pass false to insert only the product row.
                if (bAddPrice)
                {
                    // Builds the default price row. product_name comes from @p3, both retail_price
                    // and special_price come from the product price @p12, and unit comes from
                    // @p11. spec_real and bar_code are empty, wholesale and purchasing prices are
                    // 0, status is 2, and both timestamps are the same local time as "yyyy-MM-dd
                    // HH:mm:ss". lstPriceData needs at least three entries: index 0 OA product id,
                    // 1 OA price id, 2 OA spec.
                    string sqlTxt2 = "insert into product_price (provider_id,warehouse_id,product_id,product_name,spec_real,retail_price,wholesale_price,special_price,purchasing_price,unit,bar_code,status,updated_at,created_at,OA_product_id,OA_product_price_id,OA_spec_real) values"
                                + "(@p0,@p1," + lProductId.ToString() + ",@p3,'',@p12,0,@p12,0,@p11,'',2,'" + datetime.ToString("yyyy-MM-dd HH:mm:ss") + "','" + datetime.ToString("yyyy-MM-dd HH:mm:ss") + "',@oa_product_id,@oa_product_price_id,@oa_spec_real);";
                    // A new command needs its own parameter collection, so the values used from
                    // lstData are bound again.
                    MySqlCommand cmd2 = new MySqlCommand(sqlTxt2, sqlCon);
                    cmd2.Parameters.AddWithValue("@p0", lstData[0]);
                    cmd2.Parameters.AddWithValue("@p1", lstData[1]);
                    cmd2.Parameters.AddWithValue("@p3", lstData[3]);
                    cmd2.Parameters.AddWithValue("@p12", lstData[12]);
                    cmd2.Parameters.AddWithValue("@p11", lstData[11]);
                    cmd2.Parameters.AddWithValue("@oa_product_id", lstPriceData[0]);
                    cmd2.Parameters.AddWithValue("@oa_product_price_id", lstPriceData[1]);
                    cmd2.Parameters.AddWithValue("@oa_spec_real", lstPriceData[2]);
                    // Both inserts share one transaction only when the connection was open on
                    // entry. On a closed connection each insert runs by itself, so a failed price
                    // insert leaves the product row written while the method returns false.
                    if (!bClose)
                    {
                        cmd2.Transaction = mySqlTransaction;
                    }
                    cmd2.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                if (bClose)
                {
                    sqlCon.Close();
                }
                // Besides the dialog, the failure is reported through BackInterface.UploadErr with
                // the provider id, shop name, machine code and the error message after a fixed
                // prefix.
                BackInterface u = new BackInterface();
                u.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "插入商品记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (bClose)
                {
                    sqlCon.Close();
                }
            }
            // Reached only when every command ran without throwing.
            return true;
        }

        /// <summary>
        /// 增加一条商品规格信息
        /// </summary>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool InsertOneGoodsPrice(List<string> lstData)
        {
            // Captured once so updated_at and created_at get the same value.
            DateTime datetime = DateTime.Now;
            bool bClose = false;
            try
            {
                //插入商品规格
                string sqlTxt = "insert into product_price (provider_id,warehouse_id,product_id,product_name,spec_real,retail_price,wholesale_price,special_price,purchasing_price,unit,num,in_num,bar_code,status,updated_at,created_at,OA_product_id,OA_product_price_id,OA_spec_real) values"
                    + "(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p10,@p11,@p12,'" + datetime.ToString("yyyy-MM-dd HH:mm:ss") + "','" + datetime.ToString("yyyy-MM-dd HH:mm:ss") + "',@p13,@p14,@p15);";
                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                for (int n = 0; n <= 15; n++)
                {
                    cmd.Parameters.AddWithValue("@p" + n, lstData[n]);
                }
                // Same connection rule as the other writes: a closed connection is opened and
                // closed here, and an open one means the insert joins mySqlTransaction.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    cmd.Transaction = mySqlTransaction;
                }
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                if (bClose)
                {
                    sqlCon.Close();
                }
                // The failure is uploaded with its own message prefix so it can be told apart from
                // product insert and update failures.
                BackInterface u = new BackInterface();
                u.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "插入商品规格记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (bClose)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 更新商品信息
        /// </summary>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool UpdateOneGoods(List<string> lstData)
        {
            // True only when this method opened the connection.
            bool bClose = false;
            try
            {
                // lstData needs at least 17 entries, and index 0 is the product_id used in the
                // WHERE clause. This order differs from InsertOneGoods: here 1 is product_name, 3
                // is plu, 8 unit, 9 price, 10 is_bulk, 13 basic_unit, 14 article_no, 15 and 16 the
                // supplier id and name. update_at is set to the current local time. Every row with
                // this product_id is changed, without any provider, warehouse or is_del condition.
                string sqlTxt = "update product set product_name=@p1"
                    + ",product_bh=@p2,plu=@p3"
                    + ",product_type_id=@p4,product_type_name=@p5"
                    + ",brand=@p6,place_area=@p7"
                    + ",unit=@p8,price=@p9,is_bulk=@p10"
                    + ",bulk_barcode_pre=@p11,update_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    +"',pinyin_name=@p12,basic_unit=@p13"
                    +",article_no=@p14"
                    +",oa_supplier_id=@p15"
                    +",oa_supplier_name=@p16"
                    +" where product_id=@p0; ";

                MySqlCommand cmd = new MySqlCommand(sqlTxt, sqlCon);
                for (int n = 0; n <= 16; n++)
                {
                    cmd.Parameters.AddWithValue("@p" + n, lstData[n]);
                }
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClose = true;
                }
                else
                {
                    cmd.Transaction = mySqlTransaction;
                }
                // A product_id that matches no row updates nothing and raises no error, so the
                // method still returns true.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBoxEx msg = new MessageBoxEx(ex.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                if (bClose)
                {
                    sqlCon.Close();
                }
                BackInterface u = new BackInterface();
                // The failure is uploaded with the update-specific prefix, and the method then
                // returns false.
                u.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新商品记录失败：" + ex.Message, "1");
                return false;
            }
            finally
            {
                if (bClose)
                {
                    sqlCon.Close();
                }
            }
            // True means the statement ran without an exception, not that a row was changed.
            return true;
        }

        #endregion
    }
}

/*
 * Reads and writes supplier records, product types and their per-type member score rules in MySQL
 * through the shared connection sqlCon, and also offers generic single-value lookups by table and
 * column. Every method builds a parameterised MySqlCommand and runs it. On any exception it shows
 * a MessageBoxEx owned by out_form instead of throwing, and the write methods also report the
 * failure through BackInterface.UploadErr and return false. Some methods always open and close
 * sqlCon themselves. Others open it only when it is closed; when it is already open they attach to
 * mySqlTransaction and leave the connection open, so a caller holding a transaction can run
 * several of them as one unit. Search results come back as DataTables whose column order is fixed
 * by the Columns.Add calls and filled by index in the same order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using RalmeRa;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region 供应商信息

        /// <summary>
        /// 查询供应商
        /// </summary>
        /// <param name="sProvider_id"></param>
        /// <param name="keyword"></param>
        /// <param name="iPageSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool SearchSupplier(string sProvider_id, string keyword, int iPageSize, int iOffset, out DataTable dtData)
        {
            // isFind stays false both for an empty result and for any error, so the return value
            // alone cannot tell the two apart; dtData is still a table with these columns in
            // either case.
            bool isFind = false;
            dtData = new DataTable();

            // Columns are added without a type, so each one defaults to string and holds the
            // string form of the reader value; the order here must match the dr[0]..dr[14] indexes
            // in the loop below.
            dtData.Columns.Add("id");
            dtData.Columns.Add("name");
            dtData.Columns.Add("letter");
            dtData.Columns.Add("account");
            dtData.Columns.Add("tax_no");
            dtData.Columns.Add("payment_type");
            dtData.Columns.Add("contact");
            dtData.Columns.Add("office_tel");
            dtData.Columns.Add("mobile_tel");
            dtData.Columns.Add("email");
            dtData.Columns.Add("im");
            dtData.Columns.Add("weixin_name");
            dtData.Columns.Add("address");
            dtData.Columns.Add("oa_supplier_id");
            dtData.Columns.Add("provider_phone");

            try
            {
                DataRow dr;
                // Only live rows (is_del=0) of the given provider whose name contains the keyword
                // are read, newest id first. The two ints are concatenated into the LIMIT clause
                // as offset then count: page 3 at 20 rows per page means iOffset 40 and iPageSize
                // 20, giving "limit 40,20", which is rows 41 to 60 of the ordered result.
                MySqlCommand mySqlCmd = new MySqlCommand("select * from supplier where provider_id=@provider_id and name like @keyword and is_del=0 order by id desc limit "+iOffset+","+iPageSize+"; ", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", sProvider_id);
                // The keyword is wrapped in % on both sides, so an empty keyword becomes "%%" and
                // matches every non-null name; a % or _ typed into the keyword is passed through
                // unchanged and acts as a wildcard.
                mySqlCmd.Parameters.AddWithValue("@keyword", "%" + keyword + "%");
                // Open is called without checking the state, so sqlCon is expected to be closed on
                // entry; this method does not join mySqlTransaction.
                sqlCon.Open();
                MySqlDataReader MySqlSdr = mySqlCmd.ExecuteReader();
                while (MySqlSdr.Read())
                {
                    dr = dtData.NewRow();
                    dr[0] = MySqlSdr["id"];
                    dr[1] = MySqlSdr["name"];
                    dr[2] = MySqlSdr["letter"];
                    dr[3] = MySqlSdr["account"];
                    dr[4] = MySqlSdr["tax_no"];
                    dr[5] = MySqlSdr["payment_type"];
                    dr[6] = MySqlSdr["contact"];
                    dr[7] = MySqlSdr["office_tel"];
                    dr[8] = MySqlSdr["mobile_tel"];
                    dr[9] = MySqlSdr["email"];
                    dr[10] = MySqlSdr["im"];
                    dr[11] = MySqlSdr["weixin_name"];
                    dr[12] = MySqlSdr["address"];
                    dr[13] = MySqlSdr["oa_supplier_id"];
                    dr[14] = MySqlSdr["provider_phone"];
                    dtData.Rows.Add(dr);
                }
                MySqlSdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFind = true;
                }
            }
            catch (Exception oE)
            {
                // The error is shown in a modal box owned by out_form rather than rethrown, and
                // execution falls through to return the still-false isFind.
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                // Runs after success and after the dialog alike, so the connection is closed
                // whenever the method returns.
                sqlCon.Close();
            }


            return isFind;
        }

        /// <summary>
        /// 更新一个供应商
        /// </summary>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool UpdateOneSupplier(List<string> lstData)
        {
            try
            {
                // The update is keyed on oa_supplier_id rather than id, and update_at is stamped
                // with the local time written into the SQL as a literal. The affected-row count
                // from ExecuteNonQuery is ignored, so a key that matches no row still returns
                // true.
                MySqlCommand mySqlCmd = new MySqlCommand("update supplier set name=@name,letter=@letter,account=@account,tax_no=@tax_no,payment_type=@payment_type,contact=@contact,office_tel=@office_tel,mobile_tel=@mobile_tel,email=@email,im=@im,weixin_name=@weixin_name,address=@address,update_at='"+ DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',is_auth_supplier=@is_auth_supplier,provider_phone=@provider_phone where oa_supplier_id=@oa_supplier_id; ", sqlCon);
                // lstData layout: [0] is oa_supplier_id, [1] to [12] are name through address in
                // the order of the SET list, [13] is is_auth_supplier and [14] is provider_phone.
                // A list with fewer than 15 items throws ArgumentOutOfRangeException inside the
                // try and takes the error path.
                mySqlCmd.Parameters.AddWithValue("@name", lstData[1]);
                mySqlCmd.Parameters.AddWithValue("@letter", lstData[2]);
                mySqlCmd.Parameters.AddWithValue("@account", lstData[3]);
                mySqlCmd.Parameters.AddWithValue("@tax_no", lstData[4]);
                mySqlCmd.Parameters.AddWithValue("@payment_type", lstData[5]);
                mySqlCmd.Parameters.AddWithValue("@contact", lstData[6]);
                mySqlCmd.Parameters.AddWithValue("@office_tel", lstData[7]);
                mySqlCmd.Parameters.AddWithValue("@mobile_tel", lstData[8]);
                mySqlCmd.Parameters.AddWithValue("@email", lstData[9]);
                mySqlCmd.Parameters.AddWithValue("@im", lstData[10]);
                mySqlCmd.Parameters.AddWithValue("@weixin_name", lstData[11]);
                mySqlCmd.Parameters.AddWithValue("@address", lstData[12]);
                mySqlCmd.Parameters.AddWithValue("@is_auth_supplier", lstData[13]);
                mySqlCmd.Parameters.AddWithValue("@provider_phone", lstData[14]);
                mySqlCmd.Parameters.AddWithValue("@oa_supplier_id", lstData[0]);
                sqlCon.Open();
                mySqlCmd.ExecuteNonQuery();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
                // The connection is closed before the upload call; the finally block closes it
                // again, and closing an already closed connection has no effect.
                sqlCon.Close();
                //上传错误
                BackInterface backInterface = new BackInterface();
                // The failure text is sent with the provider id, shop name and machine code held
                // in Main, then false is returned to the caller.
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新供应商记录失败：" + oE.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }

            return true;
        }

        /// <summary>
        /// 删除供应商
        /// </summary>
        /// <param name="lstDeletedSuppliers"></param>
        /// <returns></returns>
        public bool SupplierDelete(List<string> lstDeletedSuppliers)
        {
            // Builds one placeholder per item: three ids give "(@id0,@id1,@id2)". The loop
            // variable is not read because only the count matters. An empty list yields "()", and
            // MySQL rejects "in ()", so that call ends in the error path and returns false.
            string sHql = "";
            int iIndex = 0;
            foreach (string item in lstDeletedSuppliers)
            {
                if (sHql != "")
                {
                    sHql = sHql + ",";
                }
                sHql = sHql + "@id" + iIndex;
                iIndex++;
            }
            sHql = "(" + sHql + ")";
            try
            {
                // Deletion is soft: matched rows get is_del=1 and stay in the table, which is why
                // the search methods filter on is_del=0.
                MySqlCommand mySqlCmd = new MySqlCommand("update supplier set is_del=1 where oa_supplier_id in " + sHql + ";", sqlCon);
                for (int i = 0; i < lstDeletedSuppliers.Count; i++)
                {
                    // Parameter names are rebuilt from the same index, so each @idN is bound to
                    // the Nth list entry.
                    mySqlCmd.Parameters.AddWithValue("@id" + i, lstDeletedSuppliers[i]);
                }
                sqlCon.Open();
                mySqlCmd.ExecuteNonQuery();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
                sqlCon.Close();
                //上传错误
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除供应商记录失败：" + oE.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }

        #endregion

        #region 商品分类

        /// <summary>
        /// 查询所有分类
        /// </summary>
        /// <param name="sProviderId"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool GetAllType(string sProviderId, out DataTable dtData)
        {
            // Returns every live type of the provider, newest id first and without paging; the
            // result is true only when at least one row came back.
            bool isFind = false;
            dtData = new DataTable();
            dtData.Columns.Add("oa_type_id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("type_name");
            // InsertOneType compares pid with "0" to decide whether a type is top level.
            dtData.Columns.Add("pid");
            dtData.Columns.Add("full_name");

            try
            {
                DataRow dr;
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type where provider_id=@provider_id and is_del=0 order by id desc;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", sProviderId);
                // Opened unconditionally, as in SearchSupplier, so sqlCon must be closed on entry.
                sqlCon.Open();
                MySqlDataReader MySqlSdr = mySqlCmd.ExecuteReader();
                while (MySqlSdr.Read())
                {
                    dr = dtData.NewRow();
                    dr[0] = MySqlSdr["oa_type_id"];
                    dr[1] = MySqlSdr["provider_id"];
                    dr[2] = MySqlSdr["type_name"];
                    dr[3] = MySqlSdr["pid"];
                    dr[4] = MySqlSdr["full_name"];
                    dtData.Rows.Add(dr);
                }
                MySqlSdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFind = true;
                }
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }


            return isFind;
        }

        /// <summary>
        /// Same as GetAllType but narrowed to types whose type_name contains sTypeName; an empty
        /// sTypeName becomes "%%" and matches every type with a non-null name.
        /// </summary>
        public bool SearchType(string sProviderId, string sTypeName, out DataTable dtData)
        {
            bool isFind = false;
            dtData = new DataTable();
            dtData.Columns.Add("oa_type_id");
            dtData.Columns.Add("provider_id");
            dtData.Columns.Add("type_name");
            dtData.Columns.Add("pid");
            dtData.Columns.Add("full_name");

            try
            {
                DataRow dr;
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type where provider_id=@provider_id and type_name like @type_name and is_del=0 order by id desc;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", sProviderId);
                mySqlCmd.Parameters.AddWithValue("@type_name", "%" + sTypeName + "%");
                sqlCon.Open();
                MySqlDataReader MySqlSdr = mySqlCmd.ExecuteReader();
                while (MySqlSdr.Read())
                {
                    dr = dtData.NewRow();
                    dr[0] = MySqlSdr["oa_type_id"];
                    dr[1] = MySqlSdr["provider_id"];
                    dr[2] = MySqlSdr["type_name"];
                    dr[3] = MySqlSdr["pid"];
                    dr[4] = MySqlSdr["full_name"];
                    dtData.Rows.Add(dr);
                }
                MySqlSdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFind = true;
                }
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }


            return isFind;
        }

        public bool InsertOneType(List<string> lstData)
        {
            // A single timestamp is taken so that create_at and update_at get the same value.
            DateTime oNow = DateTime.Now;
            // bIsNotTrans becomes true only when this method opened sqlCon itself. It decides
            // whether the connection is closed on exit, so a connection the caller opened for its
            // transaction stays open afterwards.
            bool bIsNotTrans = false;
            try
            {
                MySqlCommand mySqlCmd = new MySqlCommand("insert into product_type (provider_id,type_name,pid,pname,parents,full_name,flag,sort,create_at,update_at,oa_type_id) values(@provider_id,@type_name,@pid,@pname,@parents,@full_name,@flag,@sort,'" + oNow.ToString("yyyy-MM-dd HH:mm:ss") + "','" + oNow.ToString("yyyy-MM-dd HH:mm:ss") + "',@oa_type_id);", sqlCon);
                // lstData layout: [0] provider_id, [1] type_name, [2] pid, [3] pname, [4] parents,
                // [5] full_name, [6] flag, [7] sort, [8] oa_type_id; fewer than 9 items throws
                // inside the try and takes the error path.
                mySqlCmd.Parameters.AddWithValue("@provider_id", lstData[0]);
                mySqlCmd.Parameters.AddWithValue("@type_name", lstData[1]);
                mySqlCmd.Parameters.AddWithValue("@pid", lstData[2]);
                mySqlCmd.Parameters.AddWithValue("@pname", lstData[3]);
                mySqlCmd.Parameters.AddWithValue("@parents", lstData[4]);
                mySqlCmd.Parameters.AddWithValue("@full_name", lstData[5]);
                mySqlCmd.Parameters.AddWithValue("@flag", lstData[6]);
                mySqlCmd.Parameters.AddWithValue("@sort", lstData[7]);
                mySqlCmd.Parameters.AddWithValue("@oa_type_id", lstData[8]);
                // A closed connection means the insert runs on its own. An open one is treated as
                // carrying the caller's mySqlTransaction, and the command joins it so it commits
                // or rolls back with the caller's other statements.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bIsNotTrans = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                mySqlCmd.ExecuteNonQuery();

                // The new type's oa_type_id is reused as product_type_id in its score rule.
                string sAddedId = lstData[8];
                //说明是插入父级分类，要插积分规则
                if (lstData[2] == "0")
                {
                    // A pid of "0" marks a top-level type, which gets a score rule row holding
                    // only the provider, type id and type name. amount_value and score_value
                    // therefore take whatever defaults the table defines until SaveOneTypeScore
                    // sets them. The provider id here comes from Main.PROVIDER_ID, not from
                    // lstData[0].
                    MySqlCommand mySqlCmdNew = new MySqlCommand("insert into product_type_member_score (provider_id,product_type_id,product_type_name) values(" + Main.PROVIDER_ID + ",@product_type_id,@product_type_name);", sqlCon);
                    mySqlCmdNew.Parameters.AddWithValue("@product_type_id", sAddedId);
                    mySqlCmdNew.Parameters.AddWithValue("@product_type_name", lstData[1]);
                    mySqlCmdNew.Transaction = mySqlTransaction;
                    mySqlCmdNew.ExecuteNonQuery();
                }
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
                // Only a connection this method opened is closed here, so a caller's transaction
                // connection remains open for the caller to roll back.
                if (bIsNotTrans)
                {
                    sqlCon.Close();
                }

                //上传错误
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "插入分类记录失败：" + oE.Message, "1");
                return false;
            }
            finally
            {
                if (bIsNotTrans)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        public bool UpdateOneType(List<string> lstData)
        {
            try
            {
                // Keyed on oa_type_id from lstData[0]. The other fields sit one slot later than in
                // InsertOneType's list: [1] provider_id through [8] sort. It always opens and
                // closes sqlCon itself, so it expects the connection to be closed and does not
                // join mySqlTransaction. Changing pid here does not add or remove a score rule.
                MySqlCommand mySqlCmd = new MySqlCommand("update product_type set provider_id=@provider_id,type_name=@type_name,pid=@pid,pname=@pname,parents=@parents,full_name=@full_name,flag=@flag,sort=@sort,update_at='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where oa_type_id=@oa_type_id; ", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", lstData[1]);
                mySqlCmd.Parameters.AddWithValue("@type_name", lstData[2]);
                mySqlCmd.Parameters.AddWithValue("@pid", lstData[3]);
                mySqlCmd.Parameters.AddWithValue("@pname", lstData[4]);
                mySqlCmd.Parameters.AddWithValue("@parents", lstData[5]);
                mySqlCmd.Parameters.AddWithValue("@full_name", lstData[6]);
                mySqlCmd.Parameters.AddWithValue("@flag", lstData[7]);
                mySqlCmd.Parameters.AddWithValue("@sort", lstData[8]);
                mySqlCmd.Parameters.AddWithValue("@oa_type_id", lstData[0]);
                sqlCon.Open();
                mySqlCmd.ExecuteNonQuery();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
                sqlCon.Close();

                //上传错误
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新分类记录失败：" + oE.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }

            return true;
        }

        /// <summary>
        /// 插入或者更新积分规则
        /// </summary>
        /// <param name="sProductTypeId"></param>
        /// <param name="sProductTypeName"></param>
        /// <param name="sAmountValue"></param>
        /// <param name="sScoreValue"></param>
        /// <returns></returns>
        public bool SaveOneTypeScore(string sProductTypeId, string sProductTypeName, string sAmountValue, string sScoreValue)
        {
            // Plays the same role as bIsNotTrans in InsertOneType: true only when this method
            // opened sqlCon and must close it again.
            bool IsTransCloseFlag = false;
            try
            {
                bool bIsExist = false;
                // The existence check is on product_type_id alone, across all providers, and
                // decides between update and insert; the reader is read through only to set
                // bIsExist.
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type_member_score where product_type_id=@product_type_id;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@product_type_id", sProductTypeId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader sdr = mySqlCmd.ExecuteReader();
                while (sdr.Read())
                {
                    bIsExist = true;
                }
                // The reader is closed before the next command runs, because a MySqlConnection
                // allows only one open data reader at a time.
                sdr.Close();

                MySqlCommand mySqlCmdNew ;
                // The update resets begin_time to now and leaves product_type_name as it was, so
                // sProductTypeName is used only on insert; that is why @product_type_name is bound
                // only in the insert branch.
                if (bIsExist)
                {
                    mySqlCmdNew = new MySqlCommand("update product_type_member_score set amount_value=@amount_value,score_value=@score_value,begin_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where product_type_id=@product_type_id; ", sqlCon);
                }
                else
                {
                    // On insert the provider id comes from Main.PROVIDER_ID, and begin_time is the
                    // current local time written as a literal.
                    mySqlCmdNew = new MySqlCommand("insert into product_type_member_score (provider_id,product_type_id,product_type_name,amount_value,score_value,begin_time) values("+Main.PROVIDER_ID+",@product_type_id,@product_type_name,@amount_value,@score_value,'"+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"');", sqlCon);
                    mySqlCmdNew.Parameters.AddWithValue("@product_type_name", sProductTypeName);
                }
                // These three parameters appear in both the update and the insert statement, so
                // they are bound after the branch.
                mySqlCmdNew.Parameters.AddWithValue("@product_type_id", sProductTypeId);
                mySqlCmdNew.Parameters.AddWithValue("@amount_value", sAmountValue);
                mySqlCmdNew.Parameters.AddWithValue("@score_value", sScoreValue);
                mySqlCmdNew.ExecuteNonQuery();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }

                //上传错误
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新分类积分规则失败：" + oE.Message, "1");
                return false;
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns every score rule of the provider, newest id first, with no is_del filter. It
        /// joins the caller's transaction when sqlCon is already open; otherwise it opens and
        /// closes the connection itself.
        /// </summary>
        public bool GetAllTypeScore(string sProviderId, out DataTable dtData)
        {
            bool IsTransCloseFlag = false;
            bool isFind = false;
            dtData = new DataTable();
            // The column order must match the dr[0]..dr[5] assignments below; GetTypeScore builds
            // the same layout.
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_type_id");
            dtData.Columns.Add("product_type_name");
            dtData.Columns.Add("amount_value");
            dtData.Columns.Add("score_value");
            dtData.Columns.Add("begin_time");
            try
            {
                DataRow dr;
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type_member_score where provider_id=@provider_id order by id desc;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", sProviderId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader MySqlSdr = mySqlCmd.ExecuteReader();
                while (MySqlSdr.Read())
                {
                    dr = dtData.NewRow();
                    dr[0] = MySqlSdr["id"];
                    dr[1] = MySqlSdr["product_type_id"];
                    dr[2] = MySqlSdr["product_type_name"];
                    dr[3] = MySqlSdr["amount_value"];
                    dr[4] = MySqlSdr["score_value"];
                    dr[5] = MySqlSdr["begin_time"];
                    dtData.Rows.Add(dr);
                }
                MySqlSdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFind = true;
                }
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }
            }


            return isFind;
        }

        /// <summary>
        /// 分页查询积分规则
        /// </summary>
        /// <param name="sProviderId"></param>
        /// <param name="iPageSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="dtData"></param>
        /// <returns></returns>
        public bool GetTypeScore(string sProviderId, int iPageSize, int iOffset, string sKey, out DataTable dtData)
        {
            // Paged form of GetAllTypeScore, filtered to rules whose product_type_name contains
            // sKey. For example, iOffset 0 with iPageSize 10 gives "limit 0,10", the ten newest
            // matching rules; an empty sKey matches every rule with a non-null name.
            bool IsTransCloseFlag = false;
            bool isFind = false;
            dtData = new DataTable();
            dtData.Columns.Add("id");
            dtData.Columns.Add("product_type_id");
            dtData.Columns.Add("product_type_name");
            dtData.Columns.Add("amount_value");
            dtData.Columns.Add("score_value");
            dtData.Columns.Add("begin_time");
            try
            {
                DataRow dr;
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type_member_score where provider_id=@provider_id and product_type_name like @key order by id desc limit "+iOffset+","+iPageSize+";", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", sProviderId);
                mySqlCmd.Parameters.AddWithValue("@key", "%" + sKey + "%");
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader MySqlSdr = mySqlCmd.ExecuteReader();
                while (MySqlSdr.Read())
                {
                    dr = dtData.NewRow();
                    dr[0] = MySqlSdr["id"];
                    dr[1] = MySqlSdr["product_type_id"];
                    dr[2] = MySqlSdr["product_type_name"];
                    dr[3] = MySqlSdr["amount_value"];
                    dr[4] = MySqlSdr["score_value"];
                    dr[5] = MySqlSdr["begin_time"];
                    dtData.Rows.Add(dr);
                }
                MySqlSdr.Close();
                if (dtData.Rows.Count > 0)
                {
                    isFind = true;
                }
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }
            }


            return isFind;
        }

        public bool GetOneTypeScore(string sProviderId, string sProductTypeId,out string sAmountValue,out string sScoreValue)
        {
            // Reads the amount and score values of one type's rule; both outputs start as "0.00"
            // and keep that value when no rule exists or the query fails.
            bool IsTransCloseFlag = false;
            bool isFind = false;
            sAmountValue = "0.00";
            sScoreValue = "0.00";

            try
            {
                
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type_member_score where provider_id=@provider_id and product_type_id=@product_type_id order by id desc;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@provider_id", sProviderId);
                mySqlCmd.Parameters.AddWithValue("@product_type_id", sProductTypeId);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader MySqlSdr = mySqlCmd.ExecuteReader();
                // Only the first row is used, and with "order by id desc" that is the newest rule
                // when a type has several. Values go through ToString, so a NULL column gives an
                // empty string rather than "0.00".
                if (MySqlSdr.Read())
                {
                    sAmountValue = MySqlSdr["amount_value"].ToString();
                    sScoreValue = MySqlSdr["score_value"].ToString();
                    isFind = true;
                }
                MySqlSdr.Close();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }
            }


            return isFind;
        }

        /// <summary>
        /// Soft-deletes types by oa_type_id using the same placeholder scheme as SupplierDelete,
        /// including the empty-list case that ends in the error path; rows in
        /// product_type_member_score are not changed.
        /// </summary>
        public bool DeleteTypes(List<string> lstDeletedTypes)
        {
            string sHql = "";
            int iIndex = 0;
            foreach (string item in lstDeletedTypes)
            {
                if (sHql != "")
                {
                    sHql = sHql + ",";
                }
                sHql = sHql + "@id" + iIndex;
                iIndex++;
            }
            sHql = "(" + sHql + ")";
            try
            {
                MySqlCommand mySqlCmd = new MySqlCommand("update product_type set is_del=1 where oa_type_id in " + sHql + ";", sqlCon);
                for (int i = 0; i < lstDeletedTypes.Count; i++)
                {
                    mySqlCmd.Parameters.AddWithValue("@id" + i, lstDeletedTypes[i]);
                }
                sqlCon.Open();
                mySqlCmd.ExecuteNonQuery();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
                sqlCon.Close();

                //上传错误
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除分类记录失败：" + oE.Message, "1");
                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 查询一条分类记录
        public bool GetOneTypeExist(string sTypeName)
        {
            // True when any product_type row has exactly this type_name. There is no provider or
            // is_del filter, so a deleted type or another provider's type with the same name still
            // counts.
            bool isFind = false;
            bool IsTransCloseFlag = false;
            try
            {
                MySqlCommand mySqlCmd = new MySqlCommand("select * from product_type where type_name=@type_name;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@type_name", sTypeName);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader dr = mySqlCmd.ExecuteReader();
                // One row is enough to answer, so the reader is not advanced further.
                if (dr.Read())
                {
                    isFind = true;
                }
                dr.Close();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }

            }
            return isFind;
        }

        /// <summary>
        /// Returns the column sGetColumnName of the first row where sColName equals sValue, as a
        /// string. It returns "" when nothing matches, when that value is NULL, or when an error
        /// occurs. It joins the caller's transaction if sqlCon is already open.
        /// </summary>
        public string GetOneData(string sTableName, string sColName, string sValue, string sGetColumnName)
        {
            string sRetValue = "";
            bool IsTransCloseFlag = false;
            try
            {
                // Table and column names are concatenated into the SQL text because command
                // parameters can carry only values; only sValue is bound. Both names must exist in
                // the database, or the query fails into the error path.
                MySqlCommand mySqlCmd = new MySqlCommand("select * from " + sTableName + " where " + sColName + "=@value;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@value", sValue);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader dr = mySqlCmd.ExecuteReader();
                if (dr.Read())
                {
                    // If sGetColumnName is not a column of the result, the indexer throws, the
                    // dialog is shown and the empty default is returned; with several matches only
                    // the first row the server returns is used.
                    sRetValue = dr[sGetColumnName].ToString();
                }
                dr.Close();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }

            }
            return sRetValue;
        }

        /// <summary>
        /// Same as GetOneData but skips soft-deleted rows, so the named table must have an is_del
        /// column for the query to succeed.
        /// </summary>
        public string GetOneDataNoDel(string sTableName, string sColName, string sValue, string sGetColumnName)
        {
            string sRetValue = "";
            bool IsTransCloseFlag = false;
            try
            {
                MySqlCommand mySqlCmd = new MySqlCommand("select * from " + sTableName + " where " + sColName + "=@value and is_del=0;", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@value", sValue);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader dr = mySqlCmd.ExecuteReader();
                if (dr.Read())
                {
                    sRetValue = dr[sGetColumnName].ToString();
                }
                dr.Close();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }

            }
            return sRetValue;
        }

        /// <summary>
        /// 本店铺数据
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sColName"></param>
        /// <param name="sValue"></param>
        /// <param name="sGetColumnName"></param>
        /// <returns></returns>
        public string GetOneDataNoDelLocal(string sTableName, string sColName, string sValue, string sGetColumnName)
        {
            string sRetValue = "";
            bool IsTransCloseFlag = false;
            try
            {
                // Besides skipping deleted rows, the lookup is limited to the current provider and
                // warehouse from Main, so the table needs provider_id and warehouse_id columns.
                // With PROVIDER_ID 5 and WAREHOUSE_ID 2, the clause ends in "provider_id=5 and
                // warehouse_id=2".
                MySqlCommand mySqlCmd = new MySqlCommand("select * from " + sTableName + " where " + sColName + "=@value and is_del=0 and provider_id="+Main.PROVIDER_ID+" and warehouse_id="+Main.WAREHOUSE_ID+";", sqlCon);
                mySqlCmd.Parameters.AddWithValue("@value", sValue);
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsTransCloseFlag = true;
                }
                else
                {
                    mySqlCmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader dr = mySqlCmd.ExecuteReader();
                if (dr.Read())
                {
                    // The first matching row supplies the value, and a NULL converts to "", the
                    // same as no match.
                    sRetValue = dr[sGetColumnName].ToString();
                }
                dr.Close();
            }
            catch (Exception oE)
            {
                MessageBoxEx form = new MessageBoxEx(oE.Message, "提示");
                form.Owner = out_form;
                form.ShowDialog();
            }
            finally
            {
                if (IsTransCloseFlag)
                {
                    sqlCon.Close();
                }

            }
            return sRetValue;
        }
        #endregion
    }
}

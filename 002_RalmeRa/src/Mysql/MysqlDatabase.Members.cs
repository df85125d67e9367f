/*
 * Reads and updates rows of the MySQL member table: paged and keyword listings, existence and
 * password checks, profile, password and upload-flag updates, and score and balance adjustments.
 * Most methods share one connection, sqlCon, and one transaction, mySqlTransaction. When the
 * connection is closed, a method opens it and closes it again in finally. When the connection is
 * already open, the command joins the caller's transaction instead. UpdateOneMember with a list
 * begins its own transaction when it opens the connection, and writes balance, unit-balance and
 * score log rows through AddOneBalanceLog and AddOneScoreLog inside that same unit of work. Errors
 * are shown in a dialog owned by out_form or written to Log, and every write method also reports
 * them through BackInterface.UploadErr and returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Management;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using RalmeRa;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// 查询所有会员数据(充分截取版)
        /// </summary>
        /// <param name="iPageSize">截取条数</param>
        /// <param name="iOffset">偏置位置</param>
        /// <param name="dtData">返回查询数据</param>
        /// <returns></returns>
        public bool GetAllMemberPage(int iPageSize, int iOffset, out DataTable dtData)
        {
            // bRes becomes true only when at least one row was read. bFlag records whether this
            // method opened sqlCon itself, and therefore whether finally must close it.
            bool bRes = false;
            bool bFlag = false;
            // The table is built before the try, so the out parameter always holds the
            // fourteen-column schema, even when the query throws and the table stays empty.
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
                DataRow dataRow;
                // MySQL LIMIT takes the offset first and then the count. For example, iOffset 20
                // and iPageSize 10 give "limit 20,10", which returns rows 21 to 30 of the
                // non-deleted members in descending id order. Unlike the other member queries
                // here, this one has no mem_provider_id condition.
                string sql = "select * from member where is_del=0 order by id desc limit " + iOffset + "," + iPageSize + ";";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    // When sqlCon is closed, this method opens it, and bFlag makes finally close
                    // it again, so the connection is left in the state it was found in.
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    // When sqlCon is already open, the command is attached to the shared
                    // mySqlTransaction so it runs inside the caller's transaction and sees its
                    // uncommitted changes.
                    sqlcmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                while (sqlreader.Read())
                {
                    // Values are copied by position, so indexes 0 to 13 must stay in the same
                    // order as the Columns.Add calls above.
                    dataRow = dtData.NewRow();
                    dataRow[0] = sqlreader["id"];
                    dataRow[1] = sqlreader["card"];
                    dataRow[2] = sqlreader["name"];
                    dataRow[3] = sqlreader["sfz"];
                    dataRow[4] = sqlreader["gender"];
                    dataRow[5] = sqlreader["mobile_tel"];
                    dataRow[6] = sqlreader["email"];
                    dataRow[7] = sqlreader["weixin_name"];
                    dataRow[8] = sqlreader["address"];
                    dataRow[9] = sqlreader["score"];
                    dataRow[10] = sqlreader["balance"];
                    dataRow[11] = sqlreader["join_date"];
                    dataRow[12] = sqlreader["psw"];
                    dataRow[13] = sqlreader["mem_id"];
                    dtData.Rows.Add(dataRow);
                }
                sqlreader.Close();

                // An empty page and a failed query both leave bRes false, so callers cannot tell
                // them apart from the return value alone; dtData is an empty table with the full
                // schema in both cases.
                if (dtData.Rows.Count > 0)
                {
                    bRes = true;
                }
            }
            catch (Exception exception)
            {
                // The exception is shown in a modal dialog owned by out_form and not rethrown; the
                // method then falls through to return false.
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");

                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();
            }
            finally
            {
                // Only a connection this method opened is closed, leaving a caller's open
                // connection and transaction in place.
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// 查询会员是否存在
        /// </summary>
        /// <param name="sCard">会员卡</param>
        /// <returns></returns>
        public bool GetOneMemberExist(string sCard)
        {
            bool bRes = false;
            bool bFlag = false;
            try
            {
                // The card must match exactly within the current provider Main.PROVIDER_ID, and
                // rows with is_del set are skipped. One matching row is enough for true; further
                // rows are not read.
                string sql = "select * from member where mem_provider_id=" + Main.PROVIDER_ID.ToString() + " and card = @card and is_del=0;";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                if (sqlreader.Read())
                {
                    bRes = true;
                }

                sqlreader.Close();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");

                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// 更新某个会员记录
        /// </summary>
        /// <param name="lstData">更新字符串</param>
        /// <returns></returns>
        public bool UpdateOneMember(List<string> lstData)
        {
            // Here bFlag means this method both opened the connection and began mySqlTransaction,
            // so it is also responsible for committing.
            bool bFlag = false;

            //判断数据库状态是否关闭
            if (sqlCon.State == ConnectionState.Closed)
            {
                // Opening and BeginTransaction run outside the try, so a failure at this point
                // reaches the caller directly, without the dialog or the error upload.
                sqlCon.Open();
                // The transaction begun here covers the update and every log row below, and is
                // committed only at the end.
                mySqlTransaction = sqlCon.BeginTransaction();
                bFlag = true;//是属于直接更新会员数据
            }
            try
            {
                // These defaults apply when no row matches lstData[0]: sCard stays empty and each
                // stored value counts as zero, so every difference below equals the new value.
                string sCard = "";
                string sPreBalance = "0.00";
                string sPreUnitBalance = "0.00";
                string sPreScore = "0.00";

                //先查询之前的余额和积分
                string sql = "select * from member where mem_id=@mem_id;";
                // The stored balance, unit balance and score are read before they are overwritten,
                // because the log rows record the change from old to new.
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                // lstData layout: [0] mem_id, [1] name, [2] sfz, [3] gender, [4] mobile_tel, [5]
                // email, [6] weixin_name, [7] address, [8] score, [9] balance, [10] unit_balance,
                // [11] status. A list with fewer than twelve entries throws into the catch.
                sqlcmd.Parameters.AddWithValue("@mem_id", lstData[0]);
                // Commands are given mySqlTransaction explicitly only when a caller owns the
                // transaction; when this method began it, the Transaction property stays unset.
                if (!bFlag)
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }

                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();

                if (sqlreader.Read())
                {
                    sCard = sqlreader["card"].ToString();
                    sPreBalance = sqlreader["balance"].ToString();
                    sPreUnitBalance = sqlreader["unit_balance"].ToString();
                    sPreScore = sqlreader["score"].ToString();
                }
                // The reader is closed before the update runs, because the connection cannot
                // execute another command while a data reader is still open on it.
                sqlreader.Close();

                // The update rewrites the profile, score, balance, unit_balance and status columns
                // by mem_id, and leaves card and psw unchanged.
                string sql2 = "update member set name=@name,sfz=@sfz,gender=@gender,mobile_tel=@mobile_tel,email=@email,weixin_name=@weixin_name,address=@address,score=@score,balance=@balance,unit_balance=@unit_balance,status=@status where mem_id=@mem_id; ";

                MySqlCommand sqlcmdUpd = new MySqlCommand(sql2, sqlCon);
                sqlcmdUpd.Parameters.AddWithValue("@name", lstData[1]);
                sqlcmdUpd.Parameters.AddWithValue("@sfz", lstData[2]);
                sqlcmdUpd.Parameters.AddWithValue("@gender", lstData[3]);
                sqlcmdUpd.Parameters.AddWithValue("@mobile_tel", lstData[4]);
                sqlcmdUpd.Parameters.AddWithValue("@email", lstData[5]);
                sqlcmdUpd.Parameters.AddWithValue("@weixin_name", lstData[6]);
                sqlcmdUpd.Parameters.AddWithValue("@address", lstData[7]);
                sqlcmdUpd.Parameters.AddWithValue("@score", lstData[8]);
                sqlcmdUpd.Parameters.AddWithValue("@balance", lstData[9]);
                sqlcmdUpd.Parameters.AddWithValue("@unit_balance", lstData[10]);
                sqlcmdUpd.Parameters.AddWithValue("@status", lstData[11]);
                sqlcmdUpd.Parameters.AddWithValue("@mem_id", lstData[0]);

                if (!bFlag)
                {
                    sqlcmdUpd.Transaction = mySqlTransaction;
                }

                // The affected-row count is not checked, so a mem_id without a row still continues
                // to the difference and log steps.
                sqlcmdUpd.ExecuteNonQuery();

                //先计算差值，然后添加记录表
                double dDeferBalance = double.Parse(lstData[9]) - double.Parse(sPreBalance);
                // Each difference is the new value minus the stored one. For example, a stored
                // balance of 100.00 and lstData[9] of "80.5" give -19.5, which takes the decrease
                // branch. The parsing happens after the update has already executed.
                double dDeferUnitBalance = double.Parse(lstData[10]) - double.Parse(sPreUnitBalance);
                double dDeferScore = double.Parse(lstData[8]) - double.Parse(sPreScore);
                // A zero difference writes no log row for that quantity, so only values that
                // actually changed are logged.
                if (dDeferBalance != 0)
                {
                    //添加余额增减日志
                    List<string> lstLog = new List<string>();
                    lstLog.Add("3");//这里表示使用余额
                    lstLog.Add(sCard);
                    // Increases and decreases get different title and message text. The message
                    // shows Math.Abs of the amount while the amount entry keeps its sign, so -19.5
                    // appears as 19.5 in the text and as -19.5 in the entry.
                    if (dDeferBalance > 0)
                    {
                        lstLog.Add("会员卡增加余额");
                        lstLog.Add("会员" + sCard + "会员卡增加余额" + dDeferBalance.ToString() + "元");
                        lstLog.Add(dDeferBalance.ToString());
                    }
                    else
                    {
                        lstLog.Add("会员卡减少余额");
                        lstLog.Add("会员" + sCard + "会员卡减少余额" + Math.Abs(dDeferBalance).ToString() + "元");
                        lstLog.Add(dDeferBalance.ToString());
                    }
                    // After the signed amount come the stored balance, the new balance as given in
                    // lstData[9], a fixed "0" and the cashier id, making nine entries in all.
                    lstLog.Add(sPreBalance);
                    lstLog.Add(lstData[9]);
                    lstLog.Add("0");

                    // The cashier id comes from Main.CASHIER_ID at the moment of the update.
                    lstLog.Add(Main.CASHIER_ID.ToString());

                    // When the log write fails, the transaction is rolled back, a local log line is
                    // written and the method returns false.
                    if (!AddOneBalanceLog(lstLog))
                    {
                        // Rollback is called on mySqlTransaction whether this method began it or a
                        // caller did. The early return still runs finally, which closes the
                        // connection only if this method opened it.
                        mySqlTransaction.Rollback();

                        Log.Write("增加会员余额日志失败");
                        return false;
                    }
                }
                // The unit-balance block mirrors the balance block with its own type code and
                // text, comparing lstData[10] against the stored unit_balance.
                if (dDeferUnitBalance != 0)
                {
                    //添加单位余额增减日志
                    List<string> lstLog = new List<string>();
                    lstLog.Add("8");//这里表示使用单位余额
                    lstLog.Add(sCard);
                    if (dDeferUnitBalance > 0)
                    {
                        lstLog.Add("会员卡增加单位余额");
                        lstLog.Add("会员" + sCard + "会员卡增加单位余额" + dDeferUnitBalance.ToString() + "元");
                        lstLog.Add(dDeferUnitBalance.ToString());
                    }
                    else
                    {
                        lstLog.Add("会员卡减少单位余额");
                        lstLog.Add("会员" + sCard + "会员卡减少单位余额" + Math.Abs(dDeferUnitBalance).ToString() + "元");
                        lstLog.Add(dDeferUnitBalance.ToString());
                    }
                    lstLog.Add(sPreUnitBalance);
                    lstLog.Add(lstData[10]);
                    lstLog.Add("0");

                    lstLog.Add(Main.CASHIER_ID.ToString());

                    // A failed unit-balance log rolls back the same shared transaction, so the
                    // member update and any balance log already written in it are undone as well.
                    if (!AddOneBalanceLog(lstLog))
                    {
                        mySqlTransaction.Rollback();

                        Log.Write("增加会员单位余额日志失败");
                        return false;
                    }
                }
                // The score log goes through AddOneScoreLog and has only seven entries: type code,
                // card, title, message, signed difference, stored score and new score, without the
                // trailing "0" or a cashier id.
                if (dDeferScore != 0)
                {
                    //添加积分增减日志
                    List<string> lstLog = new List<string>();
                    // This is the same type code string as the balance log, "3".
                    lstLog.Add("3");
                    lstLog.Add(sCard);
                    if (dDeferScore > 0)
                    {
                        lstLog.Add("积分增加");
                        lstLog.Add("会员" + sCard + "消费积分增加" + dDeferScore.ToString() + "分");
                        lstLog.Add(dDeferScore.ToString());
                    }
                    else
                    {
                        lstLog.Add("积分减少");
                        lstLog.Add("会员" + sCard + "消费积分减少" + Math.Abs(dDeferScore).ToString() + "分");
                        lstLog.Add(dDeferScore.ToString());
                    }
                    lstLog.Add(sPreScore);
                    lstLog.Add(lstData[8]);

                    if (!AddOneScoreLog(lstLog))
                    {
                        mySqlTransaction.Rollback();

                        Log.Write("增加会员积分日志失败");
                        return false;
                    }
                }
                // Commit runs only for a transaction begun here. With an outer transaction,
                // committing is left to the caller; the only exception is the rollbacks on log
                // failure above.
                if (bFlag)
                {
                    mySqlTransaction.Commit();
                }
            }
            catch (Exception exception)
            {
                // Any exception in the try, including a parse failure or an error from a log
                // helper, shows the dialog, closes an owned connection, uploads the message and
                // returns false.
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");

                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                // UploadErr receives the provider id, shop name, machine code, the message
                // prefixed with the failed operation, and the string "1".
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新会员记录失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            // True means the update and every needed log row were written, and committed when this
            // method owned the transaction.
            return true;
        }

        /// <summary>
        /// 更新会员记录（密码）
        /// </summary>
        /// <param name="sCard">会员卡</param>
        /// <param name="sPsw">密码</param>
        /// <returns></returns>
        public bool UpdateOneMember(string sCard, string sPsw)
        {
            bool bFlag = false;

            try
            {
                // Only card is tested in the WHERE clause, so every row with this card gets the
                // new psw, including rows with is_del set and rows of other providers.
                string sql = "update member set psw=@psw where card=@card; ";

                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@psw", sPsw);
                sqlcmd.Parameters.AddWithValue("@card", sCard);

                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                // The affected-row count is ignored, so an unknown card still returns true.
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                // Each write method uploads its own message prefix, which tells the failed
                // operations apart in the uploaded error text.
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新会员记录密码失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 更新会员记录（上传标记）
        /// </summary>
        /// <param name="sCard">数据字符串</param>
        /// <returns></returns>
        public bool UpdateOneMember(string sCard)
        {
            bool bFlag = false;

            try
            {
                // Sets is_uploaded to 1 for the card. UpdateMemberScore and ReduceMemberBalance
                // reset it to 0, while AddMemberBalance and AddMemberBalanceBySfz leave it
                // unchanged.
                string sql = "update member set is_uploaded=1 where card=@card; ";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                // No row-count check: a card that matches nothing still leads to true.
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新会员记录上传标记失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 模糊搜索会员
        /// </summary>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool SearchMember(string sProviderId, string sCard, string sPhone, out List<List<string>> lstData)
        {
            bool bRes = false;
            lstData = new List<List<string>>();
            try
            {
                // Matches a substring of either card or mobile_tel within one provider. For
                // example, sCard "88" matches the cards 1880 and 8812. Rows with is_del set are
                // excluded.
                string sql = "select * from member where mem_provider_id=@provider_id and (card like CONCAT('%', @card, '%') or mobile_tel like CONCAT('%', @phone, '%')) and is_del=0;";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@provider_id", sProviderId);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                sqlcmd.Parameters.AddWithValue("@phone", sPhone);
                // Precondition: sqlCon must be closed on entry. This method opens it without
                // checking its state and closes it unconditionally in finally, which would also
                // end any outer use of the connection.
                sqlCon.Open();
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                while (sqlreader.Read())
                {
                    // Each result is a list of seven strings: card, name, sfz, mobile_tel, score,
                    // balance and join_date, in that order.
                    List<string> lsttemp1 = new List<string>();
                    lsttemp1.Add(sqlreader["card"].ToString());
                    lsttemp1.Add(sqlreader["name"].ToString());
                    lsttemp1.Add(sqlreader["sfz"].ToString());
                    lsttemp1.Add(sqlreader["mobile_tel"].ToString());
                    lsttemp1.Add(sqlreader["score"].ToString());
                    lsttemp1.Add(sqlreader["balance"].ToString());
                    lsttemp1.Add(sqlreader["join_date"].ToString());
                    lstData.Add(lsttemp1);
                    // bRes is set inside the loop, so true means at least one match was read.
                    bRes = true;
                }
                sqlreader.Close();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();
            }
            finally
            {
                // Closes the connection in every case, unlike the methods that track ownership
                // with bFlag.
                sqlCon.Close();
            }
            return bRes;
        }

        /// <summary>
        /// 按照会员姓名模糊查询区间记录(新方式)
        /// </summary>
        /// <param name="iPageSize">截取条数</param>
        /// <param name="iOffset">偏置位置</param>
        /// <param name="dtData">返回查询数据</param>
        /// <returns></returns>
        public bool SearchMemberByName(int iPageSize, int iOffset, string keyword, out DataTable dtData)
        {
            bool bRes = false;
            bool bFlag = false;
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
                DataRow dataRow;
                // The provider id and the paging numbers go into the SQL text, and only the name
                // keyword is bound as a parameter. LIMIT works as in GetAllMemberPage, here
                // restricted to names within Main.PROVIDER_ID.
                string sql = "select * from member where mem_provider_id=" + Main.PROVIDER_ID.ToString() + " and (name like CONCAT('%', @keyword, '%')) and is_del=0 order by id desc limit " + iOffset.ToString() + "," + iPageSize.ToString() + ";";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@keyword", keyword);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                while (sqlreader.Read())
                {
                    // This is the same fourteen-column copy by position as in GetAllMemberPage, so
                    // both tables share one schema.
                    dataRow = dtData.NewRow();
                    dataRow[0] = sqlreader["id"];
                    dataRow[1] = sqlreader["card"];
                    dataRow[2] = sqlreader["name"];
                    dataRow[3] = sqlreader["sfz"];
                    dataRow[4] = sqlreader["gender"];
                    dataRow[5] = sqlreader["mobile_tel"];
                    dataRow[6] = sqlreader["email"];
                    dataRow[7] = sqlreader["weixin_name"];
                    dataRow[8] = sqlreader["address"];
                    dataRow[9] = sqlreader["score"];
                    dataRow[10] = sqlreader["balance"];
                    dataRow[11] = sqlreader["join_date"];
                    dataRow[12] = sqlreader["psw"];
                    dataRow[13] = sqlreader["mem_id"];
                    dtData.Rows.Add(dataRow);
                }
                sqlreader.Close();

                if (dtData.Rows.Count > 0)
                {
                    bRes = true;
                }
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// 增加会员积分
        /// </summary>
        /// <param name="sCard">会员卡</param>
        /// <param name="sScore">积分</param>
        /// <returns></returns>
        public bool UpdateMemberScore(string sCard, string sScore)
        {
            bool bFlag = false;

            try
            {
                string sql = "update member set score=score+" + Convert.ToDouble(sScore) + ",is_uploaded=0 where (card=@card or mobile_tel=@card); ";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                // The affected-row count is ignored, so a card or phone with no row still returns
                // true.
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新会员记录积分失败：" + exception.Message, "1");

                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 增加会员余额
        /// </summary>
        /// <param name="sCard">会员卡</param>
        /// <param name="sBalance">余额</param>
        /// <returns></returns>
        public bool AddMemberBalance(string sCard, string sBalance)
        {
            bool bFlag = false;

            try
            {
                // The amount is parsed with Convert.ToDecimal, so sBalance "50" gives
                // "balance=balance+50". Only the card column is matched, and is_uploaded keeps its
                // value.
                string sql = "update member set balance=balance+" + Convert.ToDecimal(sBalance) + " where card=@card; ";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                // No row-count check: a card that matches nothing still returns true.
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "增加会员记录余额失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 增加会员余额
        /// </summary>
        /// <param name="sSfz">会员身份证</param>
        /// <param name="sBalance">余额</param>
        /// <returns></returns>
        public bool AddMemberBalanceBySfz(string sSfz, string sBalance)
        {
            bool bFlag = false;

            try
            {
                // The same credit as AddMemberBalance, but matched by sfz, so every member row
                // holding this sfz is credited by the full amount.
                string sql = "update member set balance=balance+" + Convert.ToDecimal(sBalance) + " where sfz=@sfz; ";

                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@sfz", sSfz);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "增加会员记录余额失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 扣减会员余额
        /// </summary>
        /// <param name="sCard">会员卡</param>
        /// <param name="sBalance">消费金额</param>
        /// <returns></returns>
        public bool ReduceMemberBalance(string sCard, string sBalance)
        {
            bool bFlag = false;

            try
            {
                // Subtracts the decimal amount and resets is_uploaded to 0. For example, sBalance
                // "30" on a stored balance of 100 leaves 70.
                string sql = "update member set balance=balance-" + Convert.ToDecimal(sBalance) + ",is_uploaded=0 where card=@card; ";

                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "减少会员记录余额失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 扣减会员单位余额
        /// </summary>
        /// <param name="sPayCode">支付码</param>
        /// <param name="sUnitBalance">数量</param>
        /// <returns></returns>
        public bool ReduceMemberUnitBalance(string sPayCode, string sUnitBalance)
        {
            bool bFlag = false;

            try
            {
                // Matched by pay_code rather than card. GetOneMember with an out sPayCode reads
                // this code for a card.
                string sql = "update member set unit_balance=unit_balance-" + Convert.ToDecimal(sUnitBalance) + " where pay_code=@pay_code; ";

                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@pay_code", sPayCode);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                // Failures here are written to Log instead of a dialog, then uploaded like the
                // other write errors.
                Log.Write(exception.Message);

                if (bFlag)
                {
                    sqlCon.Close();
                }

                //等待发送
                BackInterface backAPI = new BackInterface();
                backAPI.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "减少会员记录单位余额失败：" + exception.Message, "1");
                return false;
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 查询某条记录是否存在正确的会员卡密码
        /// </summary>
        /// <param name="sCard"></param>
        /// <param name="sPassword"></param>
        /// <returns></returns>
        public bool GetOneMember(string sCard, string sPassword)
        {
            bool bRes = false;
            try
            {
                // The password must equal the stored psw column exactly. A wrong password, an
                // unknown card and a deleted member all give false.
                string sql = "select * from member where mem_provider_id=" + Main.PROVIDER_ID.ToString() + " and card = @card and psw=@psw and is_del=0;";
                MySqlCommand sqlcmd = new MySqlCommand(sql, sqlCon);
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                sqlcmd.Parameters.AddWithValue("@psw", sPassword);
                // Like SearchMember, this opens sqlCon without checking its state and closes it in
                // finally in every case, so it needs a closed connection on entry.
                sqlCon.Open();
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                if (sqlreader.Read())
                {
                    bRes = true;
                }
                sqlreader.Close();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return bRes;
        }

        /// <summary>
        /// 查询此会员卡的会员标识
        /// </summary>
        /// <param name="sProviderIds">商户号</param>
        /// <param name="sCard">会员卡</param>
        /// <param name="sMemId">会员标识</param>
        /// <param name="sName">会员姓名</param>
        /// <returns></returns>
        public bool GetOneMember(string sProviderIds, string sCard, out string sMemId, out string sName)
        {
            // The defaults "0" and "" are what callers get when no row matches or the query fails.
            sMemId = "0";
            sName = "";
            bool bRes = false;
            bool bFlag = false;
            try
            {
                MySqlCommand sqlcmd = new MySqlCommand();
                sqlcmd.Connection = sqlCon;
                // sProviderIds is a comma-separated list, and each value is bound as its own
                // parameter. Card or phone must match in full.
                string sql = "select * from member where mem_provider_id in (" + AddInParameters(sqlcmd, "provider_id", sProviderIds) + ") and (card = @card  or mobile_tel = @card) and is_del=0;";
                // AddInParameters adds @provider_id0, @provider_id1 and so on to this same sqlcmd
                // while building the text, so the call must happen before execution on the command
                // that runs the query.
                sqlcmd.CommandText = sql;
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                // Only the first returned row is used. Without an ORDER BY, the server decides
                // which of several matching rows comes first.
                if (sqlreader.Read())
                {
                    sMemId = sqlreader["mem_id"].ToString();
                    sName = sqlreader["name"].ToString();
                    bRes = true;
                }
                sqlreader.Close();
            }
            catch (Exception exception)
            {
                MessageBoxEx MessageInfoForm = new MessageBoxEx(exception.Message, "提示");
                MessageInfoForm.Owner = out_form;
                MessageInfoForm.ShowDialog();
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// 查询此会员卡的会员标识
        /// </summary>
        /// <param name="sProviderIds">商户号</param>
        /// <param name="sCard">会员卡</param>
        /// <param name="sPayCode">支付码</param>
        /// <returns></returns>
        public bool GetOneMember(string sProviderIds, string sCard, out string sPayCode)
        {
            sPayCode = "";
            bool bRes = false;
            bool bFlag = false;
            try
            {
                MySqlCommand sqlcmd = new MySqlCommand();
                sqlcmd.Connection = sqlCon;
                // Unlike the previous overload, only card is compared here, not mobile_tel.
                string sql = "select * from member where mem_provider_id in (" + AddInParameters(sqlcmd, "provider_id", sProviderIds) + ") and (card =@card) and is_del=0;";
                sqlcmd.CommandText = sql;
                sqlcmd.Parameters.AddWithValue("@card", sCard);
                //判断数据库状态是否关闭
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bFlag = true;
                }
                else
                {
                    sqlcmd.Transaction = mySqlTransaction;
                }
                MySqlDataReader sqlreader = sqlcmd.ExecuteReader();
                if (sqlreader.Read())
                {
                    sPayCode = sqlreader["pay_code"].ToString();
                    bRes = true;
                }
                sqlreader.Close();
            }
            catch (Exception exception)
            {
                // Errors are only logged: sPayCode stays empty and false is returned, with no
                // dialog shown.
                Log.Write(exception.Message);
            }
            finally
            {
                if (bFlag)
                {
                    sqlCon.Close();
                }
            }
            return bRes;
        }

        /// <summary>
        /// 将逗号分隔的值逐个绑定为参数，返回参数名列表
        /// </summary>
        private static string AddInParameters(MySqlCommand cmd, string sPrefix, string sValues)
        {
            List<string> lstNames = new List<string>();
            // Empty pieces are dropped before binding. For example, "12, 15,,7" splits into "12",
            // " 15" and "7", which become @provider_id0, @provider_id1 and @provider_id2, and the
            // method returns "@provider_id0,@provider_id1,@provider_id2".
            string[] arrValues = sValues.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arrValues.Length; i++)
            {
                string sName = "@" + sPrefix + i.ToString();
                // Each value is trimmed and bound under the prefix plus its index. These names
                // cannot clash with @card, so both can share one command.
                cmd.Parameters.AddWithValue(sName, arrValues[i].Trim());
                lstNames.Add(sName);
            }
            // Input with no non-empty values adds no parameters and returns an empty string, which
            // leaves the IN list in the caller's SQL empty.
            return string.Join(",", lstNames.ToArray());
        }
    }
}

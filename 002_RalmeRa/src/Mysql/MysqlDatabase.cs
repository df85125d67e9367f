/*
 * Wraps one shared MySqlConnection to the jxc MySQL database, whose host is read from
 * Configure.txt, and offers cashier insert, update and login lookups plus supplier insert and
 * listing. Each method builds a MySqlCommand on that connection, opens it, runs the command and
 * closes it again in finally. On failure it shows the exception text in a MessageBoxEx owned by
 * the constructor's form and returns false or null. Most cashier queries are limited to the shop
 * through Main.PROVIDER_ID and Main.WAREHOUSE_ID. BeginTrans keeps the connection open under one
 * transaction; only the methods that check ConnectionState join it, and CommitTrans or
 * RollbackTrans must end it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Data;
using System.IO;
using RalmeRa;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// The one connection every method opens and closes; it stays null when the constructor
        /// finds no host line, and then every later call fails on it.
        /// </summary>
        public MySqlConnection sqlCon;
        /// <summary>
        /// Set by BeginTrans and used by CommitTrans and RollbackTrans; the state-checking methods
        /// also attach it to their commands while the connection is open.
        /// </summary>
        private MySqlTransaction mySqlTransaction;
        /// <summary>
        /// Hold the same connection string and host that were used to build sqlCon.
        /// </summary>
        private String sConnectStr = "";
        private String sSource = "";
        /// <summary>
        /// Owner of every error dialog after construction; it is assigned only in the success
        /// branch, so it stays null when the host line is missing.
        /// </summary>
        private Form out_form = null;

        #region 获取配置文件
        /// <summary>
        /// Reads the host from Configure.txt and prepares, but does not open, the connection; any
        /// failure is shown against the given form instead of being thrown to the caller.
        /// </summary>
        public MysqlDatabase(Form form)
        {
            try
            {
                // The path is relative to the process's working directory; a missing file throws
                // here and is caught below, which leaves sqlCon null.
                FileStream fileStream = new FileStream("Configure.txt", FileMode.Open, FileAccess.Read);
                StreamReader steamReader = new StreamReader(fileStream);
                // The first two lines are skipped; the third is taken as the host exactly as read,
                // with no trimming, so a stray space becomes part of the Data Source.
                steamReader.ReadLine();
                steamReader.ReadLine();
                String getP = steamReader.ReadLine();//读取主机ip
                steamReader.Close();
                // ReadLine returns null when the file has fewer than three lines, and in that case
                // no connection is created.
                if (getP != null)
                {
                    // Convert Zero Datetime and Allow Zero Datetime let rows holding MySQL zero
                    // dates be read without an exception, and Connect Timeout is given in seconds.
                    sConnectStr = "Database=jxc;Data Source=" + getP + ";User Id=jxcuser; Password=YOUR_DB_PASSWORD; Charset=utf8;Convert Zero Datetime=True;Allow Zero Datetime=True;Connect Timeout=100;";
                    // This is built from its own copy of the literal rather than from sConnectStr,
                    // so a change to the connection settings must be made in both places.
                    sqlCon
                        = new MySqlConnection("Database=jxc;Data Source=" + getP + ";User Id=jxcuser; Password=YOUR_DB_PASSWORD; Charset=utf8;Convert Zero Datetime=True;Allow Zero Datetime=True;Connect Timeout=100;");
                    sSource = getP;
                    out_form = form;
                }
                else
                {
                    MessageBoxEx msg = new MessageBoxEx("请先在配置文件中配置主机IP！", "提示");
                    msg.Owner = form;
                    msg.ShowDialog();
                }
            }
            catch (Exception e)
            {
                // The form argument is used here because out_form has not been assigned yet when
                // reading the file fails.
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = form;
                msg.ShowDialog();
            }
        }
        #endregion

        #region 开启事务
        //开启事务，最后需要手动提交事务（CommitTrans()）才会保存修改到数据库，回滚（RollbackTrans()）事务时将会撤销修改。同时开启事务后数据库连接会一直处于开启状态
        public void BeginTrans()
        {
            // Open throws if the connection is already open, for example when BeginTrans is called
            // twice without a commit or rollback in between.
            sqlCon.Open();
            // The connection now stays open. Because it is open, methods that check
            // ConnectionState enlist their commands in this transaction instead of opening and
            // closing the connection themselves.
            mySqlTransaction = sqlCon.BeginTransaction();
        }
        #endregion

        #region 提交事务
        //提交事务，保存修改到数据库
        public void CommitTrans()
        {
            // Valid only after BeginTrans; otherwise mySqlTransaction is null.
            mySqlTransaction.Commit();
            // The field keeps pointing at the finished transaction, but with the connection closed
            // no method attaches it to a command again until the next BeginTrans replaces it.
            sqlCon.Close();
        }
        #endregion

        #region 撤销修改
        //回滚事务，撤销修改
        public void RollbackTrans()
        {
            // Rollback undoes every command that was enlisted since BeginTrans; closing afterwards
            // returns the object to its normal closed state.
            mySqlTransaction.Rollback();
            sqlCon.Close();
        }
        #endregion

        #region 登录界面使用的添加收银员函数
        /// <summary>
        /// Inserts a cashier row with only the login number and password; every other column takes
        /// the table default. The result is true whenever the insert runs without an exception.
        /// </summary>
        public Boolean AddOneUser(String sEmpNo, String sPassword)
        {
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("insert into cashier (provider_id,warehouse_id,emp_no,psw) values("+Main.PROVIDER_ID+","+Main.WAREHOUSE_ID+",@emp_no,@psw);", sqlCon);
                // The shop and warehouse IDs are placed into the SQL text, while the login number
                // and password are sent as parameters.
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                m.Parameters.AddWithValue("@psw", sPassword);
                // This opens the connection without checking its state, so it must not be called
                // while a transaction is open. Opening an already open connection throws, and the
                // catch and finally blocks then close that connection, which ends the transaction.
                sqlCon.Open();
                // 执行查询
                m.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                sqlCon.Close();

                // 上传错误记录
                BackInterface cb = new BackInterface();
                // The failure is also passed to BackInterface.UploadErr with the shop's provider
                // ID, shop name and machine code, plus a prefixed message and "1".
                cb.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加收银员记录失败：" + e.Message, "1");

                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        /// <summary>
        /// lstUser must hold at least 12 strings, in this order: name, emp_no, psw, work_no,
        /// gender, birthday, office_tel, mobile_tel, weixin_name, address, uid and OA user id. A
        /// shorter list throws ArgumentOutOfRangeException before the connection opens and the
        /// method returns false.
        /// </summary>
        public Boolean AddOneUser(List<String> lstUser)
        {
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("insert into cashier (provider_id,warehouse_id,name,emp_no,psw,work_no,gender,birthday,office_tel,mobile_tel,weixin_name,address,uid,OA_user_id) values(" + Main.PROVIDER_ID + "," + Main.WAREHOUSE_ID + ",@name,@emp_no,@psw,@work_no,@gender,@birthday,@office_tel,@mobile_tel,@weixin_name,@address,@uid,@oa_user_id);", sqlCon);
                m.Parameters.AddWithValue("@name", lstUser[0]);
                m.Parameters.AddWithValue("@emp_no", lstUser[1]);
                m.Parameters.AddWithValue("@psw", lstUser[2]);
                m.Parameters.AddWithValue("@work_no", lstUser[3]);
                m.Parameters.AddWithValue("@gender", lstUser[4]);
                // Every value is bound as a string, so converting it to the column type, for
                // example for the birthday, is left to MySQL.
                m.Parameters.AddWithValue("@birthday", lstUser[5]);
                m.Parameters.AddWithValue("@office_tel", lstUser[6]);
                m.Parameters.AddWithValue("@mobile_tel", lstUser[7]);
                m.Parameters.AddWithValue("@weixin_name", lstUser[8]);
                m.Parameters.AddWithValue("@address", lstUser[9]);
                m.Parameters.AddWithValue("@uid", lstUser[10]);
                m.Parameters.AddWithValue("@oa_user_id", lstUser[11]);
                sqlCon.Open();
                // 执行查询
                m.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                sqlCon.Close();

                // 上传错误记录
                BackInterface cb = new BackInterface();
                cb.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加收银员记录失败：" + e.Message, "1");

                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 【登录界面】更新单条收银员信息
        /// <summary>
        /// Updates the profile fields of the cashier with the given login number in the current
        /// shop and warehouse; the password, uid and OA id are left unchanged. The row count from
        /// ExecuteNonQuery is not checked, so the method also returns true when no row matched.
        /// </summary>
        public Boolean UpdateOneUser(String sEmpNo, List<String> lstData)
        {
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("update cashier set name=@name,work_no=@work_no,gender=@gender,birthday=@birthday,office_tel=@office_tel,mobile_tel=@mobile_tel,weixin_name=@weixin_name,address=@address where emp_no=@emp_no and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + "; ", sqlCon);
                // lstData holds 8 entries: name, work_no, gender, birthday, office_tel,
                // mobile_tel, weixin_name and address.
                m.Parameters.AddWithValue("@name", lstData[0]);
                m.Parameters.AddWithValue("@work_no", lstData[1]);
                // The gender text is converted before anything is written: "1" becomes 1, a null
                // string becomes 0, and non-numeric text throws FormatException, which makes the
                // method return false with no change made.
                m.Parameters.AddWithValue("@gender", Convert.ToInt32(lstData[2]));
                // This parses with the current culture, so text produced by DateTime.ToString on
                // the same machine converts back; a null string gives DateTime.MinValue.
                m.Parameters.AddWithValue("@birthday", Convert.ToDateTime(lstData[3]));
                m.Parameters.AddWithValue("@office_tel", lstData[4]);
                m.Parameters.AddWithValue("@mobile_tel", lstData[5]);
                m.Parameters.AddWithValue("@weixin_name", lstData[6]);
                m.Parameters.AddWithValue("@address", lstData[7]);
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                sqlCon.Open();
                // 执行查询
                m.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                sqlCon.Close();

                // 上传错误记录
                BackInterface cb = new BackInterface();
                cb.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新收银员记录失败：" + e.Message, "1");

                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 【登录群体】更新单条收银员密码
        /// <summary>
        /// Changes only psw for the matching login number in the current shop and warehouse; like
        /// the profile update, it reports true even when no row matched.
        /// </summary>
        public Boolean UpdateOneUser(String sEmpNo,String sPassword)
        {
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("update cashier set psw=@psw where emp_no=@emp_no and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + "; ", sqlCon);
                m.Parameters.AddWithValue("@psw", sPassword);
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                sqlCon.Open();
                // 执行查询
                m.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                sqlCon.Close();

                // 上传错误记录
                BackInterface cb = new BackInterface();
                cb.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新收银员密码失败：" + e.Message, "1");

                return false;
            }
            finally
            {
                sqlCon.Close();
            }
            return true;
        }
        #endregion

        #region 【登录界面】通过条件查找数据库是否有存在的收银员信息
        /// <summary>
        /// Looks up the first row of the named table whose named column equals sValue. It returns a
        /// two-element array of emp_no and psw, or null when there is no row or when anything
        /// fails, so callers must check for null. The table and column names go straight into the
        /// SQL text, so only fixed identifiers belong there.
        /// </summary>
        public String[] GetOneUser(string sTableName, string sColName, string sValue)
        {
            String[] sData = new String[2];

            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from " + sTableName + " where " + sColName + "=@value;", sqlCon);
                m.Parameters.AddWithValue("@value", sValue);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    // The table must have emp_no and psw columns; if it does not, the indexer
                    // throws and the method returns null.
                    sData[0] = mySqlReader["emp_no"].ToString();
                    sData[1] = mySqlReader["psw"].ToString();
                }
                else
                {
                    sData = null;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();

                // Unlike the insert and update methods, read failures here are only shown and are
                // not uploaded.
                sData = null;
            }
            finally
            {
                sqlCon.Close();
            }
            return sData;
        }
        #endregion

        #region 【登录界面】本地登录（判断某条收银员数据是否存在）
        /// <summary>
        /// Finds a non-deleted cashier by login number in the current shop and warehouse. The out
        /// values start as 0 and empty strings, so a false result still leaves them defined.
        /// </summary>
        public Boolean GetLoginUser(String sEmpNo, out int iId, out String sWorkNo, out String sName)
        {
            Boolean bFlag = false;
            iId = 0;
            sWorkNo = "";
            sName = "";
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from cashier where emp_no=@emp_no and is_del=0 and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + "; ", sqlCon);
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                // Only the first matching row is read; any further duplicates are ignored.
                if (mySqlReader.Read())
                {
                    // The id is turned into text and parsed back; a NULL id gives an empty string,
                    // which throws, and the method returns false.
                    iId = Convert.ToInt32(mySqlReader["id"].ToString());
                    sName = mySqlReader["name"].ToString();
                    sWorkNo = mySqlReader["work_no"].ToString();
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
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
        /// Works like the login-number lookup but matches on work_no and returns emp_no in its
        /// place.
        /// </summary>
        public Boolean GetLoginUserByWorkNo(string sWorkNo, out int iId, out String sEmpNo, out String sName)
        {
            Boolean bFlag = false;
            iId = 0;
            sEmpNo = "";
            sName = "";
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from cashier where work_no=@work_no and is_del=0 and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + ";", sqlCon);
                m.Parameters.AddWithValue("@work_no", sWorkNo);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    iId = Convert.ToInt32(mySqlReader["id"].ToString());
                    sName = mySqlReader["name"].ToString();
                    sEmpNo = mySqlReader["emp_no"].ToString();
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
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
        /// Checks both the login number and the password inside the SQL, so true means exactly that
        /// a non-deleted row in the current shop and warehouse matched both.
        /// </summary>
        public Boolean GetLoginUser(String sEmpNo, String sPassword, out int iId, out String sWorkNo, out String sName)
        {
            Boolean bFlag = false;
            iId = 0;
            sWorkNo = "";
            sName = "";
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from cashier where emp_no=@emp_no and psw=@psw and is_del=0 and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + "; ", sqlCon);
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                m.Parameters.AddWithValue("@psw", sPassword);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    iId = Convert.ToInt32(mySqlReader["id"].ToString());
                    sName = mySqlReader["name"].ToString();
                    sWorkNo = mySqlReader["work_no"].ToString();
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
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
        /// This query has no provider or warehouse filter, so all three values can match a cashier
        /// from any shop.
        /// </summary>
        public Boolean GetLoginUserByWorkNo(String sEmpNo, String sWorkNo, String sPassword, out int iId, out String sName)
        {
            Boolean bFlag = false;
            iId = 0;
            sName = "";
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from cashier where emp_no=@emp_no and work_no=@work_no and psw=@psw and is_del=0;", sqlCon);
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                m.Parameters.AddWithValue("@work_no", sWorkNo);
                m.Parameters.AddWithValue("@psw", sPassword);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    iId = Convert.ToInt32(mySqlReader["id"].ToString());
                    sName = mySqlReader["name"].ToString();
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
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
        /// Fills lstData with 10 strings from the first match by work_no: id, name, emp_no,
        /// work_no, gender, birthday, office_tel, mobile_tel, weixin_name and address. This layout
        /// differs from UpdateOneUser's list, which has no id or emp_no: entry 1 here (name)
        /// becomes entry 0 there, entry 3 becomes 1, and entries 4 to 9 become 2 to 7.
        /// </summary>
        public Boolean GetLoginUser(String sWorkNo, out List<String> lstData)
        {
            Boolean bFlag = false;
            lstData = new List<string>();
            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from cashier where work_no=@work_no and is_del=0 and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + "; ", sqlCon);
                m.Parameters.AddWithValue("@work_no", sWorkNo);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    lstData.Add(mySqlReader["id"].ToString());
                    lstData.Add(mySqlReader["name"].ToString());
                    lstData.Add(mySqlReader["emp_no"].ToString());
                    lstData.Add(mySqlReader["work_no"].ToString());
                    lstData.Add(mySqlReader["gender"].ToString());
                    // The birthday is converted with DateTime.ToString in the current culture, and
                    // a zero date arrives as DateTime.MinValue because of the connection options.
                    lstData.Add(mySqlReader["birthday"].ToString());
                    lstData.Add(mySqlReader["office_tel"].ToString());
                    lstData.Add(mySqlReader["mobile_tel"].ToString());
                    lstData.Add(mySqlReader["weixin_name"].ToString());
                    lstData.Add(mySqlReader["address"].ToString());
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
            }
            finally
            {
                sqlCon.Close();
            }
            return bFlag;

        }

        // 返回用户id、用户name
        public Boolean GetLoginUser(String sEmpNo, out String[] sData)
        {
            // When no row matches, the array still holds two null entries rather than being null,
            // so the return value is the only reliable signal.
            sData = new String[2];
            Boolean bFlag = false;
            // Records whether this call opened the connection itself, so the finally block closes
            // only what it opened and leaves a caller's transaction running.
            Boolean bClosedCon = false;

            // 获取配置文件的店铺iD和仓库ID
            String sProvider_id = Main.PROVIDER_ID.ToString();
            String sWarehouse_id = Main.WAREHOUSE_ID.ToString();
            

            try
            {
                MySqlCommand m=new MySqlCommand("select * from cashier where emp_no=@emp_no and is_del=0 and provider_id=" + sProvider_id + " and warehouse_id=" + sWarehouse_id + "; ", sqlCon);

                // The shop filter is dropped only when both IDs are 0: with provider 0 and
                // warehouse 5, the scoped query built above is still used.
                if (sProvider_id == "0" && sWarehouse_id == "0")
                {
                    // 新建查询命令
                    m = new MySqlCommand("select * from cashier where emp_no=@emp_no and is_del=0; ", sqlCon);
                }
                m.Parameters.AddWithValue("@emp_no", sEmpNo);

                // A closed connection is opened for this call alone; an open one is taken to
                // belong to BeginTrans, so the command joins that transaction and can see its
                // uncommitted rows.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClosedCon = true;
                }
                else
                {
                    m.Transaction = mySqlTransaction;
                }

                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    sData[0] = mySqlReader["id"].ToString();
                    sData[1] = mySqlReader["name"].ToString();
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (bClosedCon)
                {
                    sqlCon.Close();
                }
            }
            return bFlag;

        }

        /// <summary>
        /// Checks that a login number and password pair exists in the current shop and warehouse.
        /// Like the array overload, it joins an open transaction and closes the connection only if
        /// it opened it.
        /// </summary>
        public Boolean GetLoginUser(String sEmpNo, string sPassword)
        {
            Boolean bFlag = false;
            Boolean bClosedCon = false;

            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from cashier where emp_no=@emp_no and psw=@psw and is_del=0 and provider_id=" + Main.PROVIDER_ID + " and warehouse_id=" + Main.WAREHOUSE_ID + "; ", sqlCon);
                m.Parameters.AddWithValue("@emp_no", sEmpNo);
                m.Parameters.AddWithValue("@psw", sPassword);

                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClosedCon = true;
                }
                else
                {
                    m.Transaction = mySqlTransaction;
                }

                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                if (mySqlReader.Read())
                {
                    bFlag = true;
                }
                mySqlReader.Close();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (bClosedCon)
                {
                    sqlCon.Close();
                }
            }
            return bFlag;

        }
        #endregion

        #region 插入一条供应商记录
        /// <summary>
        /// lstData must hold 16 strings: provider_id, name, letter, account, tax_no, payment_type,
        /// contact, office_tel, mobile_tel, email, im, weixin_name, address, oa_supplier_id,
        /// is_auth_supplier and provider_phone. The provider comes from the list, not from
        /// Main.PROVIDER_ID.
        /// </summary>
        public Boolean InsertOneSupplier(List<string> lstData)
        {
            // One local timestamp in 24-hour yyyy-MM-dd HH:mm:ss form is quoted into the SQL for
            // both add_at and update_at, so a new supplier starts with equal values.
            string sNow = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Boolean bClosedCon = false;

            try
            {
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("insert into supplier (provider_id,name,letter,account,tax_no,payment_type,contact,office_tel,mobile_tel,email,im,weixin_name,address,add_at,update_at,oa_supplier_id,is_auth_supplier,provider_phone) values(@provider_id,@name,@letter,@account,@tax_no,@payment_type,@contact,@office_tel,@mobile_tel,@email,@im,@weixin_name,@address,'" + sNow + "','" + sNow + "',@oa_supplier_id,@is_auth_supplier,@provider_phone);", sqlCon);
                m.Parameters.AddWithValue("@provider_id", lstData[0]);
                m.Parameters.AddWithValue("@name", lstData[1]);
                m.Parameters.AddWithValue("@letter", lstData[2]);
                m.Parameters.AddWithValue("@account", lstData[3]);
                m.Parameters.AddWithValue("@tax_no", lstData[4]);
                m.Parameters.AddWithValue("@payment_type", lstData[5]);
                m.Parameters.AddWithValue("@contact", lstData[6]);
                m.Parameters.AddWithValue("@office_tel", lstData[7]);
                m.Parameters.AddWithValue("@mobile_tel", lstData[8]);
                m.Parameters.AddWithValue("@email", lstData[9]);
                m.Parameters.AddWithValue("@im", lstData[10]);
                m.Parameters.AddWithValue("@weixin_name", lstData[11]);
                m.Parameters.AddWithValue("@address", lstData[12]);
                m.Parameters.AddWithValue("@oa_supplier_id", lstData[13]);
                m.Parameters.AddWithValue("@is_auth_supplier", lstData[14]);
                m.Parameters.AddWithValue("@provider_phone", lstData[15]);

                // Like the transaction-aware lookups, this joins an open transaction, which lets a
                // supplier insert be committed or rolled back together with other work.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bClosedCon = true;
                }
                else
                {
                    m.Transaction = mySqlTransaction;
                }
                
                // 执行查询
                m.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
                msg.Owner = out_form;
                msg.ShowDialog();
                // Inside a transaction a failed insert leaves both the connection and the
                // transaction open; the caller then has to call RollbackTrans or CommitTrans.
                if (bClosedCon)
                {
                    sqlCon.Close();
                }
                
                // 上传错误记录
                BackInterface cb = new BackInterface();
                cb.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "插入供应商记录失败：" + e.Message, "1");

                return false;
            }
            finally
            {
                if (bClosedCon)
                {
                    sqlCon.Close();
                }
            }
            return true;
        }
        #endregion

        #region 获取该店铺下的所有供应商数据
        /// <summary>
        /// Lists every non-deleted supplier of the given provider, newest id first. It returns true
        /// only when at least one row was read, so false means either no suppliers or an error, and
        /// dtData is a non-null table with its columns in both cases.
        /// </summary>
        public Boolean GetAllSupplier(String sProvider_id, out DataTable dtData)
        {
            Boolean bFlag = false;
            // Columns added by name alone have the string type, so every value, the id included,
            // is stored as text, and NULL columns stay DBNull.
            dtData = new DataTable();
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
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from supplier where provider_id=@provider_id and is_del=0 order by id desc; ", sqlCon);
                m.Parameters.AddWithValue("@provider_id", sProvider_id);
                // This opens the connection without checking its state, so it must not run while a
                // transaction is open.
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                while (mySqlReader.Read())
                {
                    DataRow dr = dtData.NewRow();
                    dr[0] = mySqlReader["id"];
                    dr[1] = mySqlReader["name"];
                    dr[2] = mySqlReader["letter"];
                    dr[3] = mySqlReader["account"];
                    dr[4] = mySqlReader["tax_no"];
                    dr[5] = mySqlReader["payment_type"];
                    dr[6] = mySqlReader["contact"];
                    dr[7] = mySqlReader["office_tel"];
                    dr[8] = mySqlReader["mobile_tel"];
                    dr[9] = mySqlReader["email"];
                    dr[10] = mySqlReader["im"];
                    dr[11] = mySqlReader["weixin_name"];
                    dr[12] = mySqlReader["address"];
                    dr[13] = mySqlReader["oa_supplier_id"];
                    dr[14] = mySqlReader["provider_phone"];

                    dtData.Rows.Add(dr);
                }
                mySqlReader.Close();

                // If a read fails partway through, the rows already added stay in dtData, but the
                // result is still false.
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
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

        #region 获取该店铺下的指定数量的供应商数据
        /// <summary>
        /// Pages the same id-descending list. For example, iOffset 20 and iPageSize 10 give "limit
        /// 20,10", which returns rows 21 to 30; a zero-based page p uses offset p times the page
        /// size.
        /// </summary>
        public Boolean GetSupplier(String sProvider_id,int iPageSize,int iOffset, out DataTable dtData)
        {
            Boolean bFlag = false;
            dtData = new DataTable();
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
                // 新建查询命令
                MySqlCommand m = new MySqlCommand("select * from supplier where provider_id=@provider_id and is_del=0 order by id desc limit "+iOffset+","+iPageSize+"; ", sqlCon);
                m.Parameters.AddWithValue("@provider_id", sProvider_id);
                sqlCon.Open();
                // 执行查询
                MySqlDataReader mySqlReader = m.ExecuteReader();

                while (mySqlReader.Read())
                {
                    DataRow dr = dtData.NewRow();
                    dr[0] = mySqlReader["id"];
                    dr[1] = mySqlReader["name"];
                    dr[2] = mySqlReader["letter"];
                    dr[3] = mySqlReader["account"];
                    dr[4] = mySqlReader["tax_no"];
                    dr[5] = mySqlReader["payment_type"];
                    dr[6] = mySqlReader["contact"];
                    dr[7] = mySqlReader["office_tel"];
                    dr[8] = mySqlReader["mobile_tel"];
                    dr[9] = mySqlReader["email"];
                    dr[10] = mySqlReader["im"];
                    dr[11] = mySqlReader["weixin_name"];
                    dr[12] = mySqlReader["address"];
                    dr[13] = mySqlReader["oa_supplier_id"];
                    dr[14] = mySqlReader["provider_phone"];

                    dtData.Rows.Add(dr);
                }
                mySqlReader.Close();

                // An offset past the last supplier gives an empty table and false, the same result
                // as an error, so a pager cannot tell the two apart from the return value.
                if (dtData.Rows.Count > 0)
                {
                    bFlag = true;
                }
            }
            catch (Exception e)
            {
                MessageBoxEx msg = new MessageBoxEx(e.Message, "提示");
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
    }
}

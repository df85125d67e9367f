/*
 * Computes per-shift totals from the sell_order table, and for some payment methods also from
 * member_balance_log; each method runs one or two aggregate queries and returns one number. The
 * methods come in two sets that differ only in the filter column. The first set matches rows by
 * shift_log_id, and the methods ending in Local match by local_shift_log_id. All of them share the
 * class's sqlCon connection: a method opens it only when it finds it closed and then closes it
 * again, and otherwise leaves it open and attaches the class's mySqlTransaction to its command.
 * Errors are never thrown to the caller; they are shown in a modal box owned by out_form, and the
 * method returns whatever value it had built so far.
 */
using System;
using System.Linq;
using System.Data;
using MySql.Data;
using MySql.Data.Common;
using MySql.Data.MySqlClient;
using System.IO.Ports;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalmeRa;


namespace Mysql
{
    public partial class MysqlDatabase
    {
        #region 独立统计 实际销售金额
        /// <summary>
        /// Sums sell_actual_amount over the provider's undeleted orders of one shift. It returns 0
        /// when no order matches and also when the query fails, so a caller cannot tell those two
        /// cases apart.
        /// </summary>
        public double GetTodaySellActualAmount(string sCashierLogId)
        {
            // Stays 0 unless the query returns a non-NULL sum; this is also the value returned
            // after an error.
            double costMon = 0;
            // Records whether this call opened sqlCon, so the finally block closes only a
            // connection this method opened and leaves a caller's open connection, and its
            // transaction, in place.
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // provider_id comes from the static RalmeRa.Main.PROVIDER_ID, and is_del=0 drops
                // deleted orders. Both filter values are passed as parameters, not spliced into
                // the SQL text.
                sqlcom = new MySqlCommand("select sum(sell_actual_amount) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                // The connection state decides both who closes the connection and whether the
                // command joins the class's transaction.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    // An already-open connection may be carrying mySqlTransaction, so the command
                    // is bound to it and reads inside that transaction. When this method opens the
                    // connection itself, no transaction is attached.
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                // An aggregate without GROUP BY always yields exactly one row, so Read succeeds
                // even for a shift with no orders.
                if (sqlread.Read())
                {
                    // SUM over zero rows gives NULL, which arrives as DBNull and turns into an
                    // empty string, so the check keeps 0 instead of letting double.Parse throw.
                    // The sum's text and double.Parse both use the current culture, so a sum of
                    // 1234.5 parses back to 1234.5.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                // The reader must be closed before the connection can run another command or be
                // closed in finally.
                sqlread.Close();
            }
            catch (Exception e)
            {
                // Any failure, including a failed Open or a parse error, is shown in a modal box
                // titled 提示 with out_form as its owner. Execution then continues to the return
                // with the current value.
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    // Runs on success and on failure alike, but only when this method opened the
                    // connection.
                    sqlCon.Close();
                    #endregion
                }
            }
            // Either the parsed sum or 0.
            return costMon;
        }
        #endregion

        #region 独立统计 刷卡金额
        /// <summary>
        /// Same steps as GetTodaySellActualAmount but sums card_price. The result alias is still
        /// actual_amount, and the reader below depends on that name.
        /// </summary>
        public double GetTodayCardAmount(string sCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // Same provider, is_del and shift filters as the sales total, so card and sales
                // totals cover the same set of orders.
                sqlcom = new MySqlCommand("select sum(card_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // An empty string means no matching orders, and 0 is kept.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // Returns 0 both for a shift without card payments and after an error.
            return costMon;
        }
        #endregion

        #region 独立统计 微信金额
        /// <summary>
        /// Adds two sums for one shift: wx_price from the provider's undeleted sell_order rows,
        /// plus member_balance_log amounts with pay_method=2. For example, orders summing 120.50
        /// and log rows summing 30.00 give 150.50. If only the log has rows, the result is just the
        /// log total.
        /// </summary>
        public double GetTodayWxAmount(string sCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // The order part of the total, with the same filters as the other sell_order
                // queries.
                sqlcom = new MySqlCommand("select sum(wx_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // Assigns rather than adds, because this is the first part of the total.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();

                // A second query on the same connection; it can run only because the first reader
                // was closed just above.
                MySqlCommand sqlcom1;
                // This table is filtered only by pay_method and shift_log_id, with no provider_id
                // or is_del condition, unlike the sell_order query.
                sqlcom1 = new MySqlCommand("select sum(amount) as amount from member_balance_log where pay_method=2 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom1.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                // The first query left the connection open, so this normally takes the else branch
                // and attaches mySqlTransaction, even when this method opened the connection.
                // IsOpen keeps its earlier value, so finally still closes a connection this method
                // opened.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom1.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread1 = sqlcom1.ExecuteReader();
                if (sqlread1.Read())
                {
                    // Adds the log total to the order total. A NULL sum leaves the order total
                    // unchanged.
                    if (sqlread1["amount"].ToString() != "") { costMon += double.Parse(sqlread1["amount"].ToString()); }
                }
                sqlread1.Close();
            }
            catch (Exception e)
            {
                // If the second query fails, the first sum is already in costMon and is returned
                // as if it were the whole total.
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }

            // The order sum plus the log sum, or whatever part was read before an error.
            return costMon;
        }
        #endregion

        #region 独立统计 支付宝金额
        /// <summary>
        /// Same two-part total as GetTodayWxAmount, using alipay_price and member_balance_log rows
        /// with pay_method=1. For example, 200 from orders plus 50 from the log returns 250.
        /// </summary>
        public double GetTodayAlipayAmount(string sCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // First part: the provider's undeleted orders for the shift.
                sqlcom = new MySqlCommand("select sum(alipay_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // Assigns the order sum; the log sum is added to it below.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
                MySqlCommand sqlcom1;
                // pay_method=1 here, against 2 in the wx methods and 3 in GetTodayCashLocal; each
                // of these methods reads exactly one pay_method value.
                sqlcom1 = new MySqlCommand("select sum(amount) as amount from member_balance_log where pay_method=1 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom1.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                // As in the wx method, the connection is normally still open here, so the command
                // gets mySqlTransaction and IsOpen is not changed.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom1.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread1 = sqlcom1.ExecuteReader();
                if (sqlread1.Read())
                {
                    // Adds the log amount; a NULL sum from an empty log adds nothing.
                    if (sqlread1["amount"].ToString() != "") { costMon += double.Parse(sqlread1["amount"].ToString()); }
                }
                sqlread1.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            return costMon;
        }
        #endregion

        #region 独立统计 找零金额
        /// <summary>
        /// Sums return_money over the provider's undeleted orders of one shift. The result column
        /// is aliased return_amount, and the reader must use that name.
        /// </summary>
        public double GetTodayReturnAmount(string sCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                sqlcom = new MySqlCommand("select sum(return_money) as return_amount from sell_order where provider_id=@provider_id and is_del=0 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // A NULL sum for a shift without orders leaves 0.
                    if (sqlread["return_amount"].ToString() != "") { costMon = double.Parse(sqlread["return_amount"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // 0 when nothing matched or the query failed.
            return costMon;
        }
        #endregion

        #region 独立统计 订单数量
        /// <summary>
        /// Counts the provider's undeleted orders for one shift.
        /// </summary>
        public int GetTodayOrderCount(string sCashierLogId)
        {
            int count = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // count(id) skips rows whose id is NULL and, unlike SUM, gives 0 rather than NULL
                // when no rows match, so the empty check below never skips a value.
                sqlcom = new MySqlCommand("select count(id) as order_count from sell_order where provider_id=@provider_id and is_del=0 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // COUNT comes back as a 64-bit integer and is converted through its text.
                    // int.Parse throws above int.MaxValue, and the catch then leaves count at 0.
                    if (sqlread["order_count"].ToString() != "") { count = int.Parse(sqlread["order_count"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // 0 both for a shift without orders and after an error.
            return count;
        }
        #endregion

        #region 独立统计 票务中心充值总额

        /// <summary>
        /// Sums member_balance_log amounts of type=1 for one shift, with no provider_id, is_del or
        /// pay_method filter. It reads sell_order not at all.
        /// </summary>
        public double GetTodayMemberCharge(string sCashierLogId)
        {
            double memberCharge = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // type=1 selects the rows; the shift is matched by shift_log_id only.
                sqlcom = new MySqlCommand("select sum(amount) as amount from member_balance_log where type=1 and shift_log_id=@shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@shift_log_id", sCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // A NULL sum when the shift has no such rows keeps memberCharge at 0.
                    if (sqlread["amount"].ToString() != "") { memberCharge = double.Parse(sqlread["amount"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // The summed amount, or 0 on no rows or error.
            return memberCharge;

        }
        #endregion

        #region 独立统计 现金金额 本地
        /// <summary>
        /// Cash total for a local shift: rmb_price from the provider's undeleted orders plus
        /// member_balance_log rows with pay_method=3, both matched by local_shift_log_id. For
        /// example, 500 from orders and 80 from the log returns 580.
        /// </summary>
        public double GetTodayCashLocal(string sLocalCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // Matches local_shift_log_id instead of shift_log_id, as every method ending in
                // Local does.
                sqlcom = new MySqlCommand("select sum(rmb_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // Uses += where the other methods assign; on a zero start the result is the
                    // same.
                    if (sqlread["actual_amount"].ToString() != "") { costMon += double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
                MySqlCommand sqlcom1;
                // The log part, again without provider_id or is_del filtering.
                sqlcom1 = new MySqlCommand("select sum(amount) as amount from member_balance_log where pay_method=3 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom1.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                // Normally already open from the first query, so the command joins
                // mySqlTransaction and IsOpen keeps its value.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom1.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread1 = sqlcom1.ExecuteReader();
                if (sqlread1.Read())
                {
                    // Adds the log cash to the order cash; a NULL sum adds nothing.
                    if (sqlread1["amount"].ToString() != "") { costMon += double.Parse(sqlread1["amount"].ToString()); }
                }
                sqlread1.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // If the second query failed, only the order cash is returned.
            return costMon;
        }
        #endregion

        #region 独立统计 实际销售金额 本地
        /// <summary>
        /// Local counterpart of GetTodaySellActualAmount: the same sum and filters, matched by
        /// local_shift_log_id.
        /// </summary>
        public double GetTodaySellActualAmountLocal(string sLocalCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                // The same query as the shift version apart from the filter column and parameter
                // name.
                sqlcom = new MySqlCommand("select sum(sell_actual_amount) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // An empty string, from a NULL sum, keeps 0.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            return costMon;
        }
        #endregion

        #region 独立统计 刷卡金额 本地
        /// <summary>
        /// Local counterpart of GetTodayCardAmount, summing card_price by local_shift_log_id. The
        /// alias stays actual_amount.
        /// </summary>
        public double GetTodayCardAmountLocal(string sLocalCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                sqlcom = new MySqlCommand("select sum(card_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // A NULL sum for a local shift without card orders leaves 0.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            return costMon;
        }
        #endregion

        #region 独立统计 微信金额 本地
        /// <summary>
        /// Local counterpart of GetTodayWxAmount: wx_price from orders plus pay_method=2 log
        /// amounts, both matched by local_shift_log_id.
        /// </summary>
        public double GetTodayWxAmountLocal(string sLocalCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                sqlcom = new MySqlCommand("select sum(wx_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // The order part is assigned first; the log part is added below.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
                MySqlCommand sqlcom1;
                // The log query for the same local shift, filtered only by pay_method and
                // local_shift_log_id.
                sqlcom1 = new MySqlCommand("select sum(amount) as amount from member_balance_log where pay_method=2 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom1.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                // The connection is normally still open here, so the command gets
                // mySqlTransaction.
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom1.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread1 = sqlcom1.ExecuteReader();
                if (sqlread1.Read())
                {
                    // Adds the log amount to the order amount.
                    if (sqlread1["amount"].ToString() != "") { costMon += double.Parse(sqlread1["amount"].ToString()); }
                }
                sqlread1.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // The combined total, or only the order part if the log query failed.
            return costMon;
        }

        #endregion

        #region 独立统计 支付宝金额 本地
        /// <summary>
        /// Local counterpart of GetTodayAlipayAmount: alipay_price from orders plus pay_method=1
        /// log amounts, both matched by local_shift_log_id.
        /// </summary>
        public double GetTodayAlipayAmountLocal(string sLocalCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                sqlcom = new MySqlCommand("select sum(alipay_price) as actual_amount from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // Assigns the order sum before the log sum is added.
                    if (sqlread["actual_amount"].ToString() != "") { costMon = double.Parse(sqlread["actual_amount"].ToString()); }
                }
                sqlread.Close();
                MySqlCommand sqlcom1;
                // Same pay_method=1 filter as the shift version, keyed by local_shift_log_id.
                sqlcom1 = new MySqlCommand("select sum(amount) as amount from member_balance_log where pay_method=1 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom1.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom1.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread1 = sqlcom1.ExecuteReader();
                if (sqlread1.Read())
                {
                    // A NULL log sum leaves the order total as the result.
                    if (sqlread1["amount"].ToString() != "") { costMon += double.Parse(sqlread1["amount"].ToString()); }
                }
                sqlread1.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            return costMon;
        }
        #endregion

        #region 独立统计 找零金额 本地
        /// <summary>
        /// Local counterpart of GetTodayReturnAmount, summing return_money by local_shift_log_id.
        /// </summary>
        public double GetTodayReturnAmountLocal(string sLocalCashierLogId)
        {
            double costMon = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                sqlcom = new MySqlCommand("select sum(return_money) as return_amount from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // The alias return_amount must match the SQL above.
                    if (sqlread["return_amount"].ToString() != "") { costMon = double.Parse(sqlread["return_amount"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            return costMon;
        }
        #endregion

        #region 独立统计 订单数量 本地
        /// <summary>
        /// Local counterpart of GetTodayOrderCount, counting by local_shift_log_id.
        /// </summary>
        public int GetTodayOrderCountLocal(string sLocalCashierLogId)
        {
            int count = 0;
            bool IsOpen = false;
            try
            {

                MySqlCommand sqlcom;
                sqlcom = new MySqlCommand("select count(id) as order_count from sell_order where provider_id=@provider_id and is_del=0 and local_shift_log_id=@local_shift_log_id;", sqlCon);
                sqlcom.Parameters.AddWithValue("@provider_id", RalmeRa.Main.PROVIDER_ID);
                sqlcom.Parameters.AddWithValue("@local_shift_log_id", sLocalCashierLogId);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    IsOpen = true;
                }
                else
                {
                    sqlcom.Transaction = this.mySqlTransaction;
                }
                MySqlDataReader sqlread = sqlcom.ExecuteReader();
                if (sqlread.Read())
                {
                    // COUNT yields 0 rather than NULL when no rows match, and int.Parse throws
                    // only above int.MaxValue.
                    if (sqlread["order_count"].ToString() != "") { count = int.Parse(sqlread["order_count"].ToString()); }
                }
                sqlread.Close();
            }
            catch (Exception e)
            {
                RalmeRa.MessageBoxEx msg = new RalmeRa.MessageBoxEx(e.Message, "提示");
                msg.Owner = this.out_form;
                msg.ShowDialog();
            }
            finally
            {
                if (IsOpen)
                {
                    #region 关闭MysqlConnection
                    sqlCon.Close();
                    #endregion
                }
            }
            // 0 when no orders match or when the query failed.
            return count;
        }
        #endregion
    }
}

/*
 * Writes log data to MySQL through the shared connection sqlCon. One method inserts a row into
 * consumer_machine_log, and the other stamps a consumer_log row with an order id. Each method
 * opens sqlCon only if it is closed, and only then closes it again. When the connection is already
 * open, each attaches its command to the shared mySqlTransaction. Errors in the command are logged
 * and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using RalmeRa;

namespace Mysql
{
    public partial class MysqlDatabase
    {
        /// <summary>
        /// lstData needs at least seven entries in this fixed order: device id, password, iccid,
        /// host, addr, content, ret_content. A shorter list throws inside the try, which logs the
        /// error and returns false. The provider, warehouse and user columns come from Main's
        /// static fields instead.
        /// </summary>
        public bool AddConsumerMachineLog(List<string> lstData)
        {
            // log_time is the local clock as text with a 24-hour clock and whole seconds, so
            // 2:05:09 PM is stored as 14:05:09.
            string exectime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string sSQL = "insert into consumer_machine_log (provider_id,warehouse_id,user_id,device_id,password,iccid,host,addr,content,ret_content,log_time) values(@provider_id,@warehouse_id,@user_id,@device_id,@password,@iccid,@host,@addr,@content,@ret_content,@log_time);";

            // bclose records whether this call opened the connection, so finally closes only a
            // connection it opened itself.
            bool bclose = false;
            try
            {

                MySqlCommand mySqlCommand = new MySqlCommand(sSQL, sqlCon);
                mySqlCommand.Parameters.AddWithValue("@provider_id", Main.PROVIDER_ID);
                mySqlCommand.Parameters.AddWithValue("@warehouse_id", Main.WAREHOUSE_ID);
                mySqlCommand.Parameters.AddWithValue("@user_id", Main.USER_ID);
                mySqlCommand.Parameters.AddWithValue("@device_id", lstData[0]);
                mySqlCommand.Parameters.AddWithValue("@password", lstData[1]);
                mySqlCommand.Parameters.AddWithValue("@iccid", lstData[2]);
                mySqlCommand.Parameters.AddWithValue("@host", lstData[3]);
                mySqlCommand.Parameters.AddWithValue("@addr", lstData[4]);
                mySqlCommand.Parameters.AddWithValue("@content", lstData[5]);
                mySqlCommand.Parameters.AddWithValue("@ret_content", lstData[6]);
                mySqlCommand.Parameters.AddWithValue("@log_time", exectime);
                if (sqlCon.State == System.Data.ConnectionState.Closed)
                {
                    sqlCon.Open();
                    bclose = true;
                }
                else
                {
                    // The connection was already open, so the insert runs under the shared
                    // transaction alongside the caller's other commands.
                    mySqlCommand.Transaction = mySqlTransaction;
                }
           
                mySqlCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller sees just false.
                Log.Write(ex.Message);
                return false;
            }
            finally
            {
                if (bclose == true)
                { 
                    sqlCon.Close();
                }

            }

            return true;
        }

        /// <summary>
        /// Sets order_id on every consumer_log row whose local_order_id equals sId. It returns true
        /// even when no row matches, because the affected count is not checked.
        /// </summary>
        public bool UpdateOneConsumerLogUploaded(string sId, string sOrderId)
        {
            bool bclose = false;
            // The connection is opened outside the try, so a failure to open throws to the caller
            // instead of returning false.
            if (sqlCon.State == System.Data.ConnectionState.Closed)
            {
                sqlCon.Open();
                bclose = true;
            }
            
            try
            {
                string sSQL = "update consumer_log set order_id=@order_id where local_order_id=@local_order_id; ";
                MySqlCommand mySqlCommand = new MySqlCommand(sSQL, sqlCon);
                mySqlCommand.Parameters.AddWithValue("@order_id", sOrderId);
                mySqlCommand.Parameters.AddWithValue("@local_order_id", sId);
                // bclose is false only when the connection was open on entry, which is the same
                // rule as in the insert.
                if (bclose == false)
                {
                    mySqlCommand.Transaction = mySqlTransaction;
                }
                mySqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message);
                if (bclose == true)
                {
                    sqlCon.Close();
                }
                return false;
            }
            finally
            {

                if (bclose == true)
                {
                    sqlCon.Close();
                }
            }

            return true;

        }

    }
}

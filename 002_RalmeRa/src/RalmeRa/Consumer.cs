/*
 * Handles JSON requests from a payment terminal and answers each with a serialized Hashtable.
 * ProcessContent picks a handler by the last part of the request address. Each handler
 * deserializes the body, calls the remote back end through BackInterface when
 * Main.main.IS_NET_CONNECTED is set, and writes to or reads from the local MySQL store through
 * MysqlDatabase. Payments turn the whole amount into one OrderItem and try to create the order
 * remotely. They then record the same order locally with AddOrderFood, and for unit and member
 * codes they deduct the local balance with ProcessMember or ProcessMemberCard inside one
 * transaction. iCommonError starts at -1 when no remote call was made, becomes 0 on success, and
 * any other code skips the local write and reports the back end's message.
 */
using MySql.Data.MySqlClient;
using Mysql;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Collections;
using System.Data;
using System.Security.Cryptography;

namespace RalmeRa
{
    /// <summary>
    /// Groups static request handlers with the request body types they read. It declares no fields
    /// and takes its shared settings (provider, warehouse, cashier, connectivity) from Main.
    /// </summary>
    class Consumer
    {
        /// <summary>
        /// Body of the ConsumTransactions route, read with Json.NET. ProcessConsumeTransactions
        /// uses Order (echoed back as sOrderSeq), CardNo (the member card to charge) and Amount. It
        /// does not read the other properties.
        /// </summary>
        public class CardTransactions
        {
            public string Order { get; set; }
            public string CardNo { get; set; }
            public string CardMode { get; set; }
            public string Mode { get; set; }
            public string PayType { get; set; }
            public double Amount { get; set; }
            /// <summary>
            /// Menu entries as sent by the terminal; the payment handlers charge only Amount and
            /// build their own single line item.
            /// </summary>
            public List<Menu> Menus { get; set; }
        }

        /// <summary>
        /// One menu entry with its id and count. Both are kept as strings, as they arrive in the
        /// JSON.
        /// </summary>
        public class Menu
        {
            public string MenuID { get; set; }
            public string Count { get; set; }
        }

        /// <summary>
        /// Body of the transaction route; Number picks which consumption record to look up remotely
        /// or locally.
        /// </summary>
        public class QueryTransactions
        {

            /// <summary>
            /// Passed to the back end as a string and to the local query as an int.
            /// </summary>
            public int Number { get; set; }
        }

        /// <summary>
        /// Body of the QRCodeTransaction route. The format of QR decides the payment branch
        /// (WeChat, Alipay, unit code or member card code) and Amount is the charge.
        /// </summary>
        public class QRTransactions
        {
            public string Mode { get; set; }
            public string PayType { get; set; }
            public double Amount { get; set; }
            public List<Menu> Menus { get; set; }

            /// <summary>
            /// Raw scanned code; for unit and member codes its last 14 characters are a creation
            /// timestamp.
            /// </summary>
            public string QR { get; set; }
        }

        /// <summary>
        /// Result shape for a QR payment, combining the order and card fields with the code and QR
        /// order number.
        /// </summary>
        public class QRTransactionsRes
        {
            public string Order { get; set; }
            public string CardNo { get; set; }
            public string Mode { get; set; }
            public string PayType { get; set; }
            public double Amount { get; set; }
            public List<Menu> Menus { get; set; }
            public string Code { get; set; }
            public string QROrder { get; set; }
        }

        /// <summary>
        /// Request shape for a face-based payment, carrying FaceID and ImageID next to the usual
        /// card, amount and menu fields.
        /// </summary>
        public class FaceTransactions
        {
            public string Order { get; set; }
            public string CardNo { get; set; }
            public string FaceID { get; set; }
            public string ImageID { get; set; }
            public string mode { get; set; }
            public string PayType { get; set; }
            public double Amount { get; set; }
            public List<Menu> Menus { get; set; }
            public string Code { get; set; }
        }

        /// <summary>
        /// Body shape for a menu query keyed by MenuNo.
        /// </summary>
        public class QueryMenus
        {
            public string MenuNo { get; set; }
        }

        /// <summary>
        /// Body of the TransactionInquiry route; QROrder is turned into a string before it is sent
        /// to the back end or the local query.
        /// </summary>
        public class TransactionsInquiry
        {
            public int QROrder { get; set; }
        }
        //获取服务器时间
        public static bool GetServerTime(string sContent, out string sRetContent)
        {
            // sContent is not read; the reply always has Status 1 and an empty Msg.
            var json = new JavaScriptSerializer();
            var jsonStr = new Hashtable();
            jsonStr.Add("Status", 1);
            jsonStr.Add("Msg", "");
            // Time is the current local time as 14 digits (yyyyMMddHHmmss) followed directly by
            // the English DayOfWeek name, such as a value ending in Monday.
            jsonStr.Add("Time", DateTime.Now.ToString("yyyyMMddHHmmss") + DateTime.Now.DayOfWeek);
            sRetContent = json.Serialize(jsonStr);
            return true;
        }

        /// <summary>
        /// Charges a scanned code. Replies with Status 0 and a message for an invalid amount, an
        /// unusable network, an expired or unknown code, or an unrecognised format, and with Status
        /// 1 on success. amount is always set to the requested amount. payCode is cleared on every
        /// failure. sLocalOrderId stays "0" unless a local order is inserted and committed.
        /// sOrderId is the remote order id, or "0" when none was made.
        /// </summary>
        public static bool ProcessQRCodeTransactions(string sContent, out string sRetContent, out double amount, out string payCode, out string sLocalOrderId, out string sOrderId)
        {
            var json = new JavaScriptSerializer();
            // A malformed body makes Json.NET throw; the exception ends in ProcessContent's catch,
            // which returns false.
            var list = JsonConvert.DeserializeObject<QRTransactions>(sContent);

            Hashtable jsonStr = new Hashtable();
            // "0" is the marker for "no local order" that every later path keeps unless
            // AddOrderFood succeeds.
            sLocalOrderId = "0";
            amount = list.Amount;
            payCode = list.QR;
            // Logs the raw code before any branch strips its timestamp.
            Log.Write(payCode);

            // !(Amount > 0) also rejects NaN, because every comparison with NaN is false; infinity
            // is rejected separately. So 0, -1 and NaN all get the invalid-amount reply.
            if (!(list.Amount > 0) || double.IsInfinity(list.Amount))
            {
                // Every failure reply carries the same 14 keys with empty values, so the terminal
                // always receives the same shape; the message reads "invalid amount".
                jsonStr.Add("Status", 0);
                jsonStr.Add("Msg", "金额无效");
                jsonStr.Add("Name", "");
                jsonStr.Add("CardNo", "");
                jsonStr.Add("Money", "");
                jsonStr.Add("Subsidy", "");
                jsonStr.Add("Times", "");
                jsonStr.Add("Integral", "");
                jsonStr.Add("InTime", "");
                jsonStr.Add("OutTime", "");
                jsonStr.Add("CumulativeTime", "");
                jsonStr.Add("Amount", "");
                jsonStr.Add("VoiceID", "");
                jsonStr.Add("Text", "");

                sRetContent = json.Serialize(jsonStr);

                // Clearing payCode and setting sOrderId to "0" tells the caller that nothing was
                // ordered.
                sOrderId = "0";
                payCode = "";
                return true;
            }


            // The whole amount becomes a single line item; the loop runs exactly once.
            List<OrderItem> lstProducts = new List<OrderItem>();

            for (int i = 0; i < 1; i++)
            {
                OrderItem orderItem = new OrderItem();
                orderItem.barCode = "";
                orderItem.productPriceId = 0;
                orderItem.number = 1;
                orderItem.shopPrice = list.Amount;
                orderItem.discount = 1;
                // With discount 1 the pay price equals the shop price, for example 12.5 * 1 =
                // 12.5.
                orderItem.payPrice = orderItem.shopPrice * orderItem.discount;
                orderItem.totalPayPrice = list.Amount;
                orderItem.isBulk = 0;
                orderItem.weight = 0;
                orderItem.unit = "";
                lstProducts.Add(orderItem);
            }

            BackInterface backInterface = new BackInterface();


            // Set to 1 only when the remote order call returns code 0, and stored on the local
            // order as its uploaded flag.
            int uploaded = 0;
            string orderSn = "";
            double dMemberCardBalanceLocal = 0;
            // -1 means the back end was not asked; after a remote call it holds that call's code,
            // and only -1 or 0 lets the local write proceed.
            Int32 iCommonError = -1;
            int orderId = 0;
            double dMemberUnitBalanceLocal = 0;
            double dMemberUnitBalance = 0;
            double dMemberCardBalance = 0;
            string sCompany = "";
            // Default failure text ("payment failed"), replaced by the back end's message after
            // any remote call.
            string sErrorInfo = "支付失败";
            string sCard = "";
            string sText = "";

            //微信
            if (Tools.ValidateWxPayCode(payCode))
            {

                //1、调用生成订单
                //1气泡金额不足////2、单位余额不足，3会员卡余额不足，4、会员二维码无效，5、会员不存在，其他错误，都提示系统故障

                if (!Main.main.IS_NET_CONNECTED)
                {
                    // WeChat payments need the back end, so an offline terminal is refused before
                    // anything is ordered or stored.
                    Log.Write("网络不通，无法使用微信！");
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "网络不通，无法使用微信");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");

                    sRetContent = json.Serialize(jsonStr);

                    sOrderId = "0";
                    payCode = "";
                    return true;
                }

                //获取支付公司
                string sPayDefineCompany = "";
                // The same pay method value is used for the pay company lookup, the remote order
                // and the local order.
                int paymode = (int)Tools.PayMethod.WeChat;
                // sPayDefineCompany is handed on to OrderAddFood; a non-zero code ends the request
                // with the "failed to get payment company" reply.
                SimpleReturn ret1 = backInterface.GetPayMethod(paymode, out sPayDefineCompany);
                if (ret1.Code != 0)
                {
                    Log.Write("获取支付公司失败！");
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "获取支付公司失败");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");

                    sRetContent = json.Serialize(jsonStr);
                    sOrderId = "0";
                    payCode = "";
                    return true;
                }

                if (Main.main.IS_NET_CONNECTED)
                {
                    // list.Amount goes into the ninth argument here and into the tenth in the
                    // Alipay call; everything else matches.
                    SimpleReturn retOrder = backInterface.OrderAddFood(lstProducts, paymode, payCode, list.Amount, list.Amount, 1, "", 0, list.Amount, 0, 0, 0, 0, sPayDefineCompany, 0, out orderId, out orderSn);

                    if (retOrder.Code == 0)
                    {
                        uploaded = 1;
                    }
                    // Recorded whatever the outcome, so a failed remote order (non-zero code)
                    // blocks the local write and its message becomes the reply text.
                    iCommonError = retOrder.Code; //生成订单失败
                    sErrorInfo = retOrder.Message;
                }

                //2、订单入本地库/支付宝/微信
                bool ret2 = false;
                // The local order is written when the remote call succeeded (0) or was not made
                // (-1).
                if (iCommonError == -1 || iCommonError == 0)
                {
                    var mysql = new MysqlDatabase(Main.main);

                    // No card and no pay code are passed, so AddOrderFood skips the member lookup;
                    // the amount is recorded as the WeChat price. No transaction is opened around
                    // this single insert.
                    ret2 = AddOrderFood(paymode, lstProducts, "", "", list.Amount, 0, list.Amount, 0, 0, 0, 0, orderId, orderSn, uploaded, 0, mysql, out DataTable subOrder, out sLocalOrderId);

                }

                // If no remote call was made, a successful local insert is what turns the request
                // into a success.
                if (iCommonError == -1 && ret2)
                {
                    iCommonError = 0;
                }
                // Reply text such as "消费12.5元" ("spent 12.5 yuan") for an amount of 12.5.
                sText = "消费" + list.Amount.ToString() + "元";

            }
            //支付宝
            else if (Tools.ValidateAlipayCode(payCode))
            {
                //1、调用生成订单
                //1气泡金额不足////2、单位余额不足，3会员卡余额不足，4、会员二维码无效，5、会员不存在，其他错误，都提示系统故障
                if (!Main.main.IS_NET_CONNECTED)
                {
                    // Same offline refusal as WeChat, with an Alipay message.
                    Log.Write("网络不通，无法使用支付宝！");
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "网络不通，无法使用支付宝");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");

                    sRetContent = json.Serialize(jsonStr);

                    sOrderId = "0";
                    payCode = "";
                    return true;
                }

                //获取支付公司
                string sPayDefineCompany = "";
                // Alipay pay method, used for the company lookup and both orders.
                int paymode = (int)Tools.PayMethod.Alipay;
                SimpleReturn ret1 = backInterface.GetPayMethod(paymode, out sPayDefineCompany);
                if (ret1.Code != 0)
                {
                    Log.Write("获取支付公司失败！");
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "获取支付公司失败");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");

                    sRetContent = json.Serialize(jsonStr);
                    sOrderId = "0";
                    payCode = "";
                    return true;
                }

                if (Main.main.IS_NET_CONNECTED)
                {
                    // Same remote call as the WeChat branch, with list.Amount moved into the tenth
                    // argument.
                    SimpleReturn retOrder = backInterface.OrderAddFood(lstProducts, paymode, payCode, list.Amount, list.Amount, 1, "", 0, 0,list.Amount, 0, 0, 0, sPayDefineCompany, 0, out orderId, out orderSn);
                    if (retOrder.Code == 0)
                    {
                        uploaded = 1;
                    }
                    iCommonError = retOrder.Code; //生成订单失败
                    sErrorInfo = retOrder.Message;
                }

                //2、订单入本地库/支付宝/微信
                bool ret2 = false;
                if (iCommonError == -1 || iCommonError == 0)
                {
                    var mysql = new MysqlDatabase(Main.main);

                    // The amount is recorded as the Alipay price, in the position after the WeChat
                    // price.
                    ret2 = AddOrderFood(paymode, lstProducts, "", "", list.Amount, 0, 0, list.Amount, 0, 0, 0, orderId, orderSn, uploaded, 0, mysql, out DataTable subOrder, out sLocalOrderId);

                }

                if (iCommonError == -1 && ret2)
                {
                    iCommonError = 0;
                }
                sText = "消费" + list.Amount.ToString() + "元";

            }
            //单位码
            else if (Tools.ValidateUnitPayCode(payCode))
            {

                // The last 14 characters are the creation time as yyyyMMddHHmmss and the rest is
                // the unit pay code. A 20-character code keeps its first 6 characters as payCode.
                // Codes shorter than 14 characters make Substring throw, which ends in
                // ProcessContent's catch.
                string dateStr = payCode.Substring(payCode.Length - 14, 14);
                payCode = payCode.Substring(0, payCode.Length - 14);

                Log.Write(payCode);

                // Cuts the timestamp 4-2-2-2-2-2 and rejoins it as "yyyy-MM-dd HH:mm:ss" so
                // DateTime.Parse can read it.
                string dateStr4 = dateStr.Substring(0, 4);
                string dateStr2and1 = dateStr.Substring(4, 2);
                string dateStr2and2 = dateStr.Substring(6, 2);
                string dateStr2and3 = dateStr.Substring(8, 2);
                string dateStr2and4 = dateStr.Substring(10, 2);
                string dateStr2and5 = dateStr.Substring(12, 2);

                dateStr = dateStr4 + "-" + dateStr2and1 + "-" + dateStr2and2 + " " + dateStr2and3 + ":" + dateStr2and4 + ":" + dateStr2and5;

                // A timestamp that is not a valid date makes Parse throw, with the same catch as
                // above.
                DateTime dtCodeMake = DateTime.Parse(dateStr);
                string sDateCur = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Formatting and parsing now drops the fractional seconds, so both times compared
                // are whole seconds.
                DateTime dtCur = DateTime.Parse(sDateCur);
                TimeSpan sp = dtCur - dtCodeMake;
                double dSeconds = sp.TotalSeconds;

                // Codes older than 100 seconds are refused. One made at 12:00:00 and scanned at
                // 12:01:41 gives 101 and is expired, while 12:01:40 gives 100 and passes. A
                // timestamp in the future gives a negative age and passes.
                if (dSeconds > 100)
                {
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "二维码已过期");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");
                    sRetContent = json.Serialize(jsonStr);

                    sOrderId = "0";
                    payCode = "";
                    return true;
                }

                if (Main.main.IS_NET_CONNECTED)
                {
                    // Besides the order id and serial number, the back end returns the card
                    // balance, the unit balance and a company name, which go straight into the
                    // success reply. The amount sits in the unit price position.
                    SimpleReturn ret1 = backInterface.OrderAddFoodNoProduct(lstProducts, (int)Tools.PayMethod.YKTunit, payCode, list.Amount, list.Amount, 1, "", 0, 0, 0, 0, 0, list.Amount, "", 0, out orderId, out dMemberCardBalanceLocal, out dMemberUnitBalanceLocal, out sCompany, out orderSn);

                    if (ret1.Code == 0)
                    {
                        uploaded = 1;
                    }
                    iCommonError = ret1.Code; //生成订单失败
                    sErrorInfo = ret1.Message;
                }

                bool ret2 = false;
                if (iCommonError == -1 || iCommonError == 0)
                {
                    var mysql = new MysqlDatabase(Main.main);

                    // Looks up the card number that belongs to the pay code. Only when no remote
                    // call was made does a missing card stop the payment; after a remote success
                    // the code goes on.
                    bool cardOk = mysql.GetOneMemberCard(Main.S_PROVIDERIDS, payCode, out sCard);
                    if (iCommonError == -1 && !cardOk)
                    {
                        jsonStr.Add("Status", 0);
                        jsonStr.Add("Msg", "二维码不存在");
                        jsonStr.Add("Name", "");
                        jsonStr.Add("CardNo", "");
                        jsonStr.Add("Money", "");
                        jsonStr.Add("Subsidy", "");
                        jsonStr.Add("Times", "");
                        jsonStr.Add("Integral", "");
                        jsonStr.Add("InTime", "");
                        jsonStr.Add("OutTime", "");
                        jsonStr.Add("CumulativeTime", "");
                        jsonStr.Add("Amount", "");
                        jsonStr.Add("VoiceID", "");
                        jsonStr.Add("Text", "");
                        sRetContent = json.Serialize(jsonStr);

                        sOrderId = "0";
                        payCode = "";
                        return true;
                    }
                    // The transaction covers both the order insert and the balance deduction, so a
                    // failed deduction also removes the local order.
                    mysql.BeginTrans();
                    // The amount is recorded as the unit price, together with the card found above
                    // and the stripped pay code.
                    ret2 = AddOrderFood((int)Tools.PayMethod.YKTunit, lstProducts, sCard, payCode, list.Amount, 0, 0, 0, 0, 0, list.Amount, orderId, orderSn, uploaded, 0, mysql, out DataTable subOrder, out sLocalOrderId);

                    if (ret2)
                    {
                        //3、调用余额更新和余额变更日志添加
                        ret2 = ProcessMember(mysql, sCard, payCode, list.Amount, out dMemberUnitBalance);

                        //如果网络无法处理二维码卡，脱机处理
                        if (!ret2 && iCommonError == -1 && dMemberUnitBalance < 0)
                        {
                            // Only offline does "insufficient balance" become the reply. When the
                            // remote order succeeded, iCommonError is already 0 and the reply
                            // reports success whatever the local result.
                            sErrorInfo = "余额不足";
                        }
                    }
                    if (ret2)
                    {
                        mysql.CommitTrans();
                    }
                    else
                    {
                        // Resetting to "0" makes sure the caller never sees the id of a
                        // rolled-back order.
                        sLocalOrderId = "0";
                        mysql.RollbackTrans();
                    }

                    // Falls back to the local name for the card when the back end gave none, and
                    // only when a local order was kept.
                    if(sCompany=="" && sLocalOrderId != "0")
                    {

                        mysql.GetOneMemberName(Main.S_PROVIDERIDS, sCard, out sCompany);
                    }

                }

                if (iCommonError == -1 && ret2)
                {
                    // Offline the remote balance is still 0, so the locally computed remainder is
                    // shown instead, for example 50 - 12.5 = 37.5.
                    if (dMemberUnitBalanceLocal == 0)
                    {
                        dMemberUnitBalanceLocal = dMemberUnitBalance;
                    }
                    iCommonError = 0;
                }
            }
            //会员卡
            else if (Tools.ValidateMemberCardFull(payCode))
            {
                // Same 14-character timestamp suffix as the unit code. Here the leading part is
                // the member card number itself, and payCode keeps the full scanned value.
                string dateStr = payCode.Substring(payCode.Length - 14, 14);
                sCard = payCode.Substring(0, payCode.Length - 14);

                Log.Write(sCard);

                string dateStr4 = dateStr.Substring(0, 4);
                string dateStr2and1 = dateStr.Substring(4, 2);
                string dateStr2and2 = dateStr.Substring(6, 2);
                string dateStr2and3 = dateStr.Substring(8, 2);
                string dateStr2and4 = dateStr.Substring(10, 2);
                string dateStr2and5 = dateStr.Substring(12, 2);

                dateStr = dateStr4 + "-" + dateStr2and1 + "-" + dateStr2and2 + " " + dateStr2and3 + ":" + dateStr2and4 + ":" + dateStr2and5;

                DateTime dtCodeMake = DateTime.Parse(dateStr);
                string sDateCur = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                DateTime dtCur = DateTime.Parse(sDateCur);
                TimeSpan sp = dtCur - dtCodeMake;
                double dSeconds = sp.TotalSeconds;

                // Same 100-second expiry rule as the unit code.
                if (dSeconds > 100)
                {
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "二维码已过期");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");
                    sRetContent = json.Serialize(jsonStr);

                    sOrderId = "0";
                    payCode = "";
                    return true;
                }

                if (Main.main.IS_NET_CONNECTED)
                {
                    // The card number is sent instead of a pay code, and the amount goes into the
                    // card price position.
                    SimpleReturn ret1 = backInterface.OrderAddFoodNoProduct(lstProducts, (int)Tools.PayMethod.Member, "", list.Amount, list.Amount, 1, sCard, list.Amount, 0, 0, 0, 0, 0, "", 0, out orderId, out dMemberCardBalanceLocal, out dMemberUnitBalanceLocal, out sCompany, out orderSn);
                    if (ret1.Code == 0)
                    {
                        uploaded = 1;
                    }
                    iCommonError = ret1.Code; //生成订单失败
                    sErrorInfo = ret1.Message;
                }


                bool ret2 = false;
                if (iCommonError == -1 || iCommonError == 0)
                {
                    var mysql = new MysqlDatabase(Main.main);

                    string sNoUse = "";
                    // Only checks that the member exists; the returned value is discarded. A
                    // missing member stops the payment only when no remote call was made.
                    bool cardOk = mysql.GetOneMember(Main.S_PROVIDERIDS, sCard, out sNoUse);
                    if (iCommonError == -1 && !cardOk)
                    {
                        jsonStr.Add("Status", 0);
                        jsonStr.Add("Msg", "二维码不存在");
                        jsonStr.Add("Name", "");
                        jsonStr.Add("CardNo", "");
                        jsonStr.Add("Money", "");
                        jsonStr.Add("Subsidy", "");
                        jsonStr.Add("Times", "");
                        jsonStr.Add("Integral", "");
                        jsonStr.Add("InTime", "");
                        jsonStr.Add("OutTime", "");
                        jsonStr.Add("CumulativeTime", "");
                        jsonStr.Add("Amount", "");
                        jsonStr.Add("VoiceID", "");
                        jsonStr.Add("Text", "");
                        sRetContent = json.Serialize(jsonStr);

                        sOrderId = "0";
                        payCode = "";
                        return true;
                    }

                    mysql.BeginTrans();
                    // The amount is recorded as the card price; no pay code is stored.
                    ret2 = AddOrderFood((int)Tools.PayMethod.Member, lstProducts, sCard, "", list.Amount, list.Amount, 0, 0, 0, 0, 0, orderId, orderSn, uploaded, 0, mysql, out DataTable subOrder, out sLocalOrderId);
                    if (ret2)
                    {
                        // Deducts the card's main balance; dMemberCardBalance receives the
                        // remainder, which is negative when funds are short.
                        ret2 = ProcessMemberCard(mysql, sCard, list.Amount, out dMemberCardBalance);
                        //如果网络无法处理会员卡，脱机处理
                        if (!ret2 && iCommonError == -1 && dMemberCardBalance < 0)
                        {
                            // Offline-only insufficient-balance message, as in the unit branch.
                            sErrorInfo = "余额不足";
                        }
                    }
                    if (ret2)
                    {
                        mysql.CommitTrans();
                    }
                    else
                    {
                        sLocalOrderId = "0";
                        mysql.RollbackTrans();
                    }

                    if (sCompany == "" && sLocalOrderId != "0")
                    {
                        mysql.GetOneMemberName(Main.S_PROVIDERIDS, sCard, out sCompany);
                    }

                }

                if (iCommonError == -1 && ret2)
                {
                    // Offline, the reported card balance is the local remainder after the
                    // deduction.
                    if (dMemberCardBalanceLocal == 0)
                    {
                        dMemberCardBalanceLocal = dMemberCardBalance;
                    }

                    iCommonError = 0;
                }
            }
            else
            {
                // No validator accepted the code, so the reply reads "invalid code" and nothing is
                // ordered.
                jsonStr.Add("Status", 0);
                jsonStr.Add("Msg", "无效码");
                jsonStr.Add("Name", "");
                jsonStr.Add("CardNo", "");
                jsonStr.Add("Money", "");
                jsonStr.Add("Subsidy", "");
                jsonStr.Add("Times", "");
                jsonStr.Add("Integral", "");
                jsonStr.Add("InTime", "");
                jsonStr.Add("OutTime", "");
                jsonStr.Add("CumulativeTime", "");
                jsonStr.Add("Amount", "");
                jsonStr.Add("VoiceID", "");
                jsonStr.Add("Text", "");

                sRetContent = json.Serialize(jsonStr);

                sOrderId = "0";
                payCode = "";
                return true;
            }

            // Success when the remote call returned 0, or when an offline local write went
            // through.
            if (iCommonError == 0)
            {
                jsonStr.Add("Status", 1);
                jsonStr.Add("Msg", "支付成功");
                jsonStr.Add("Name", sCompany);
                jsonStr.Add("CardNo", sCard);
                // Money is the card balance and Subsidy the unit balance; a balance that was never
                // set shows as "0".
                jsonStr.Add("Money", dMemberCardBalanceLocal.ToString());
                jsonStr.Add("Subsidy", dMemberUnitBalanceLocal.ToString());
                jsonStr.Add("Times", "");
                jsonStr.Add("Integral", "");
                jsonStr.Add("InTime", "");
                jsonStr.Add("OutTime", "");
                jsonStr.Add("CumulativeTime", "");
                jsonStr.Add("Amount", list.Amount.ToString());
                jsonStr.Add("VoiceID", "");
                // sText is filled only by the WeChat and Alipay branches, so the other payments
                // reply with empty Text.
                jsonStr.Add("Text", sText);

                
            }
            else
            {
                jsonStr.Add("Status", 0);
                jsonStr.Add("Msg", sErrorInfo);
                jsonStr.Add("Name", "");
                jsonStr.Add("CardNo", "");
                jsonStr.Add("Money", "");
                jsonStr.Add("Subsidy", "");
                jsonStr.Add("Times", "");
                jsonStr.Add("Integral", "");
                jsonStr.Add("InTime", "");
                jsonStr.Add("OutTime", "");
                jsonStr.Add("CumulativeTime", "");
                jsonStr.Add("Amount", "");
                jsonStr.Add("VoiceID", "");
                jsonStr.Add("Text", "");

                // On failure the caller gets no payCode back, as on the early exits.
                payCode = "";

                
            }

            sRetContent = json.Serialize(jsonStr);
            // Remote order id; it stays 0 when no remote order was made.
            sOrderId = orderId.ToString();

            return true;
            
        }

        //处理JSON请求数据返回JSON结果
        public static bool ProcessConsumeTransactions(string sContent, out string sRetContent, out double amount, out string sLocalOrderId,out string sOrderId, out string sOrderSeq,out string sCard)
        {
            var json = new JavaScriptSerializer();

            // Charges a member card from the request. Flow: remote order with pay method 8, then a
            // local member check, then one transaction that holds the local order insert and the
            // unit balance deduction. After an offline success, the reply is refreshed with
            // balances read back from the local store.
            var list = JsonConvert.DeserializeObject<CardTransactions>(sContent);


            sLocalOrderId = "0";
            amount = list.Amount;
            // Taken from the request and returned to the caller. It is cleared on every failure
            // reply, so callers see a card only on success.
            sCard = list.CardNo;

            if (!(list.Amount > 0) || double.IsInfinity(list.Amount))
            {
                Hashtable jsonErr = new Hashtable();
                jsonErr.Add("Status", 0);
                jsonErr.Add("Msg", "金额无效");
                jsonErr.Add("Name", "");
                jsonErr.Add("CardNo", "");
                jsonErr.Add("Money", "");
                jsonErr.Add("Subsidy", "");
                // Unlike the QR replies, Times and Integral are "0" and "0.00" here even on
                // failure.
                jsonErr.Add("Times", "0");
                jsonErr.Add("Integral", "0.00");
                jsonErr.Add("InTime", "");
                jsonErr.Add("OutTime", "");
                jsonErr.Add("CumulativeTime", "");
                jsonErr.Add("Amount", "");
                jsonErr.Add("VoiceID", "");
                jsonErr.Add("Text", "");

                sCard = "";
                sRetContent = json.Serialize(jsonErr);
                sOrderId = "0";
                // The request's Order value is echoed back on every path.
                sOrderSeq = list.Order;
                return true;
            }

            // One line item for the whole amount, built the same way as for QR payments.
            List<OrderItem> lstProducts = new List<OrderItem>();

            for (int i = 0; i < 1; i++)
            {
                OrderItem orderItem = new OrderItem();
                orderItem.barCode = "";
                orderItem.productPriceId = 0;
                orderItem.number = 1;
                orderItem.shopPrice = list.Amount;
                orderItem.discount = 1;
                orderItem.payPrice = orderItem.shopPrice * orderItem.discount;
                orderItem.totalPayPrice = list.Amount;
                orderItem.isBulk = 0;
                orderItem.weight = 0;
                orderItem.unit = "";
                lstProducts.Add(orderItem);
            }

            BackInterface backInterface = new BackInterface();


            int uploaded = 0;
            string orderSn = "";
            Int32 iCommonError = -1;
            int orderId = 0;
            double dMemberCardBalanceLocal = 0;
            double dMemberUnitBalanceLocal = 0;
            string sErrorInfo = "支付失败";
            string sMemberName = "";

            if (Main.main.IS_NET_CONNECTED)
            {
                // Pay method 8 is sent remotely and used again for the local order; the amount
                // goes into the unit price position. The remote balances and member name fill the
                // success reply.
                SimpleReturn ret1 = backInterface.OrderAddFoodNoProduct(lstProducts, 8, "", list.Amount, list.Amount, 1, list.CardNo, 0, 0, 0, 0, 0, list.Amount, "", 0, out orderId, out dMemberCardBalanceLocal, out dMemberUnitBalanceLocal, out sMemberName, out orderSn);
                if (ret1.Code == 0)
                {
                    uploaded = 1;
                }
                iCommonError = ret1.Code; //生成订单失败
                sErrorInfo = ret1.Message;
            }

            // The local store is opened whatever the remote outcome, because the offline refresh
            // further down also needs it.
            var mysql = new MysqlDatabase(Main.main);
            
            string sCompany = "";
            
            bool ret2 = false;

            // Turned into strings now, so they read "0" unless the remote call filled them or the
            // offline refresh replaces them.
            string sMoney = dMemberCardBalanceLocal.ToString();
            string sSubsidy = dMemberUnitBalanceLocal.ToString();

            if (iCommonError == -1 || iCommonError == 0)
            {
                // Also returns sCompany. A missing member gives "member does not exist" and no
                // local order. Once the remote order has succeeded, iCommonError stays 0 and the
                // reply is still a success.
                bool cardOk = mysql.GetOneMember(Main.S_PROVIDERIDS, sCard, out sCompany);
                if (!cardOk)
                {
                    sErrorInfo = "会员不存在";
                    Log.Write("下单", "会员" + sCard + "不存在！");
                }
                else
                {
                    mysql.BeginTrans();
                    // sCompany goes into the sPayCode argument, and the amount is recorded as the
                    // unit price.
                    ret2 = AddOrderFood(8, lstProducts, sCard, sCompany, list.Amount, 0, 0, 0, 0, 0, list.Amount, orderId, orderSn, uploaded, 0, mysql, out DataTable subOrder, out sLocalOrderId);

                    if (ret2)
                    {
                        double unitBalance = 0;
                        // ProcessMember takes sCompany as the pay code for its balance lookup and
                        // deduction. When that value is empty it deducts nothing and returns true.
                        ret2 = ProcessMember(mysql, sCard, sCompany, list.Amount, out unitBalance);
                        if (ret2)
                        {
                            mysql.CommitTrans();
                        }
                        else
                        {
                            sLocalOrderId = "0";
                            mysql.RollbackTrans();
                            // A negative remainder from ProcessMember means the balance was short,
                            // not that a lookup or write failed.
                            if (unitBalance < 0)
                            {
                                sErrorInfo = "余额不足";
                            }
                        }
                    }
                    else
                    {
                        sLocalOrderId = "0";
                        mysql.RollbackTrans();
                    }
                }
            }

            // After an offline success the member's name, card balance and unit balance are read
            // back from the local store, in that order, so the reply shows the values after the
            // deduction.
            if (iCommonError == -1 && ret2)
            {
                string[] s = new string[3];
                mysql.GetOneMember(Main.S_PROVIDERIDS, sCard, out s);
                sMemberName = s[0];
                sMoney = s[1];
                sSubsidy = s[2];
                iCommonError = 0;
            }

            Hashtable jsonStr = new Hashtable();
            if (iCommonError == 0)
            {
                jsonStr.Add("Status", 1);
                jsonStr.Add("Msg", "支付成功");
                jsonStr.Add("Name", sMemberName);
                jsonStr.Add("CardNo", sCard);
                jsonStr.Add("Money", sMoney);
                jsonStr.Add("Subsidy", sSubsidy);
                jsonStr.Add("Times", "0");
                jsonStr.Add("Integral", "0.00");
                jsonStr.Add("InTime", "");
                jsonStr.Add("OutTime", "");
                jsonStr.Add("CumulativeTime", "");
                jsonStr.Add("Amount", list.Amount.ToString());
                jsonStr.Add("VoiceID", "");
                jsonStr.Add("Text", "");
            }
            else
            {
                jsonStr.Add("Status", 0);
                jsonStr.Add("Msg", sErrorInfo);
                jsonStr.Add("Name", "");
                jsonStr.Add("CardNo", "");
                jsonStr.Add("Money", "");
                jsonStr.Add("Subsidy", "");
                jsonStr.Add("Times", "0");
                jsonStr.Add("Integral", "0.00");
                jsonStr.Add("InTime", "");
                jsonStr.Add("OutTime", "");
                jsonStr.Add("CumulativeTime", "");
                jsonStr.Add("Amount", "");
                jsonStr.Add("VoiceID", "");
                jsonStr.Add("Text", "");

                sCard = "";
            }

            sRetContent = json.Serialize(jsonStr);
            sOrderId = orderId.ToString();
            sOrderSeq = list.Order.ToString();
            return true;
        }

        /// <summary>
        /// Reports today's total amount and count of consumptions for the device; sContent is not
        /// read. The remote figures win when the back end answers with code 0. Otherwise the text
        /// from the local store is used, and failing that the reply has Status 0.
        /// </summary>
        public static bool GetTransCounts(string sDeviceID, string sContent, out string sRetContent)
        {
            double dTotalAmount = 0;
            double dTotalNum = 0;
            //1、优先查询网络数据
            BackInterface backInterface = new BackInterface();
            Int32 iCommonError = -1;
            string sErrorInfo = "";

            if (Main.main.IS_NET_CONNECTED)
            {
                // Fills dTotalAmount and dTotalNum; its code decides whether they are used.
                SimpleReturn ret1 = backInterface.GetTodayConsume(sDeviceID, out dTotalAmount,out dTotalNum);
                iCommonError = ret1.Code;
                sErrorInfo = ret1.Message;
            }

            //2、网络查询失败，则查询本地数据
           
            var mysql = new MysqlDatabase(Main.main);
            string sTextLocal = "";
            // The local query runs even when the remote one succeeds, and bOK is not checked: only
            // a non-empty text counts.
            bool bOK = mysql.GetTodayConsume(sDeviceID, out sTextLocal);

            var json = new JavaScriptSerializer();
            var jsonStr = new Hashtable();
            if (iCommonError == 0)
            {
                jsonStr.Add("Status", 1);
                // Message "日总金额X元，日总次数N" (daily total X yuan, daily count N), for example X =
                // 120.5 and N = 8.
                jsonStr.Add("Msg", "日总金额" + dTotalAmount.ToString() + "元，日总次数" + dTotalNum.ToString());
                jsonStr.Add("Text", "日总金额" + dTotalAmount.ToString() + "元，日总次数" + dTotalNum.ToString());
            }
            else if(sTextLocal!="")
            {

                jsonStr.Add("Status", 1);
                jsonStr.Add("Msg", sTextLocal);
                jsonStr.Add("Text", sTextLocal);

            }
            else
            {
                // Offline with no local text the message is empty, because sErrorInfo is set only
                // by a remote call.
                jsonStr.Add("Status", 0);
                jsonStr.Add("Msg", sErrorInfo);
                jsonStr.Add("Text", "");
            }


            sRetContent = json.Serialize(jsonStr);

            return true;
        }

        /// <summary>
        /// Looks up one consumption record by its Number for this device: from the back end when
        /// online, otherwise from the local store. Both paths reply with the same nine keys.
        /// </summary>
        public static bool GetTransaction(string sDeviceID, string sContent, out string sRetContent)
        {
            var json = new JavaScriptSerializer();

            var list = json.Deserialize<QueryTransactions>(sContent);

            BackInterface backInterface = new BackInterface();
            sRetContent = "";
            if (Main.main.IS_NET_CONNECTED)
            {
                // An online failure is not retried locally; the back end's message is returned
                // with Status 0.
                CosumerTransactionRes ret = backInterface.GetTransaction(sDeviceID,list.Number.ToString());

                Hashtable jsonStr = new Hashtable();
                if(ret.Code == 0)
                {

                    jsonStr.Add("Status", 1);
                    // Message reads "<name> spent <amount> yuan at <time>, unit balance <balance>
                    // yuan".
                    jsonStr.Add("Msg", ret.Data.Name.ToString() + "在" + ret.Data.Time.ToString() + "消费金额" + ret.Data.Consume.ToString() + "元，单位余额" + ret.Data.Balance.ToString() + "元");
                    jsonStr.Add("Number", ret.Data.Number.ToString());
                    // The back end's time string is parsed and sent back as 14 digits; a value
                    // that will not parse throws into ProcessContent's catch.
                    jsonStr.Add("Time",DateTime.Parse(ret.Data.Time).ToString("yyyyMMddHHmmss"));
                    jsonStr.Add("CardNo", ret.Data.CardNo.ToString());
                    jsonStr.Add("Name", ret.Data.Name.ToString());
                    jsonStr.Add("Consume", ret.Data.Consume.ToString());
                    jsonStr.Add("Balance", ret.Data.Balance.ToString());
                    jsonStr.Add("Class", ret.Data.Class.ToString());
                }
                else
                {
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", ret.Message);
                    jsonStr.Add("Number", "");
                    jsonStr.Add("Time", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("Consume", "");
                    jsonStr.Add("Balance", "");
                    jsonStr.Add("Class", "");
                }

                sRetContent = json.Serialize(jsonStr);

            }
            else
            {
                var mysql = new MysqlDatabase(Main.main);
                string[] arr = new string[4];
                // As used below, arr holds the time, the name, the amount and the card number, in
                // that order.
                bool bOK = mysql.GetTransaction(sDeviceID, list.Number, out arr);

                Hashtable jsonStr = new Hashtable();
                if (bOK)
                {
                    double dMemberUnitBalance = 0;
                    // The balance is fetched by card number. Its result is ignored, so a failed
                    // lookup shows a balance of 0.
                    bool ret2 = mysql.GetMemberUnitBalanceByCard(Main.S_PROVIDERIDS, arr[3], out dMemberUnitBalance);

                    jsonStr.Add("Status", 1);
                    jsonStr.Add("Msg", arr[1] + "在" + arr[0] + "消费金额" + arr[2] + "元，单位余额" + dMemberUnitBalance.ToString() + "元");
                    jsonStr.Add("Number", list.Number.ToString());
                    jsonStr.Add("Time", DateTime.Parse(arr[0]).ToString("yyyyMMddHHmmss"));
                    jsonStr.Add("CardNo", arr[3]);
                    jsonStr.Add("Name", arr[1]);
                    jsonStr.Add("Consume", arr[2]);
                    jsonStr.Add("Balance", dMemberUnitBalance.ToString());
                    // Local records are always labelled "消费" (consumption).
                    jsonStr.Add("Class", "消费");
                }
                else
                {
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "查询失败");
                    jsonStr.Add("Number", "");
                    jsonStr.Add("Time", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("Consume", "");
                    jsonStr.Add("Balance", "");
                    jsonStr.Add("Class", "");
                }

                sRetContent = json.Serialize(jsonStr);
            }
        return true;
        }

        /// <summary>
        /// Reports a QR order's name, card, subsidy, amount and elapsed time: from the back end
        /// when online, otherwise from the local store. Money is always "0.00" and Times "0" on
        /// success.
        /// </summary>
        public static bool TransactionInquiry(string sDeviceID, string sContent, out string sRetContent)
        {
            var json = new JavaScriptSerializer();

            var list = json.Deserialize<TransactionsInquiry>(sContent);
            
            BackInterface backInterface = new BackInterface();
            sRetContent = "";

            if (Main.main.IS_NET_CONNECTED)
            {
                // The remote CumulativeTime is passed on as given; only the local path computes
                // it.
                TransactionInquiryRes ret = backInterface.TransactionInquiry(list.QROrder.ToString());

                Hashtable jsonStr = new Hashtable();
                if (ret.Code == 0)
                {
                    jsonStr.Add("Status", 1);
                    jsonStr.Add("Msg", "");
                    jsonStr.Add("Name", ret.Data.Name.ToString());
                    jsonStr.Add("CardNo", ret.Data.CardNo.ToString());
                    jsonStr.Add("Money", "0.00");
                    jsonStr.Add("Subsidy", ret.Data.Subsidy.ToString());
                    jsonStr.Add("Times", "0");
                    jsonStr.Add("Integral", "0.00");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", ret.Data.CumulativeTime.ToString());
                    jsonStr.Add("Amount", ret.Data.Amount.ToString());
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");
                }
                else
                {
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", ret.Message);
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");
                }

                sRetContent = json.Serialize(jsonStr);
            }
            else
            {
                var mysql = new MysqlDatabase(Main.main);
                string[] arr = new string[5];
                // As used below, arr holds the name, the amount, the start time, the card number
                // and the subsidy, in that order.
                bool bOK = mysql.TransactionInquiry(list.QROrder.ToString(), out arr);
                Hashtable jsonStr = new Hashtable();

                if (bOK)
                {
                    // Dividing ticks by 10,000,000 gives whole seconds, each side truncated on its
                    // own, so the result is the elapsed seconds since arr[2]. An unparsable time
                    // throws into ProcessContent's catch.
                    long ticks = DateTime.Now.Ticks / 10000000 - DateTime.Parse(arr[2]).Ticks / 10000000;
                    // Splits seconds into days, hours, minutes and seconds. For example 93784
                    // becomes d = 1 (86400), h = 2 (7200 of the remaining 7384), m = 3 (180 of the
                    // remaining 184) and s = 4, giving "1天2时3分4秒".
                    int d = (int)(ticks / (24 * 60 * 60));
                    long h2 = ticks - d * 24 * 3600;
                    int h = (int)(h2 / (60 * 60));
                    long m2 = h2 - h * 3600;
                    int m = (int)(m2 / 60);
                    long s2 = m2 - m * 60;
                    int s = (int)s2;
                    string sTime = d + "天" + h + "时" + m + "分" + s + "秒";

                    jsonStr.Add("Status", 1);
                    jsonStr.Add("Msg", "");
                    jsonStr.Add("Name", arr[0]);
                    jsonStr.Add("CardNo", arr[3]);
                    jsonStr.Add("Money", "0.00");
                    jsonStr.Add("Subsidy", arr[4]);
                    jsonStr.Add("Times", "0");
                    jsonStr.Add("Integral", "0.00");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", sTime);
                    jsonStr.Add("Amount", arr[1]);
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");
                }
                else
                {
                    jsonStr.Add("Status", 0);
                    jsonStr.Add("Msg", "查询失败");
                    jsonStr.Add("Name", "");
                    jsonStr.Add("CardNo", "");
                    jsonStr.Add("Money", "");
                    jsonStr.Add("Subsidy", "");
                    jsonStr.Add("Times", "");
                    jsonStr.Add("Integral", "");
                    jsonStr.Add("InTime", "");
                    jsonStr.Add("OutTime", "");
                    jsonStr.Add("CumulativeTime", "");
                    jsonStr.Add("Amount", "");
                    jsonStr.Add("VoiceID", "");
                    jsonStr.Add("Text", "");
                }

                sRetContent = json.Serialize(jsonStr);
            }

            return true;
        }

        /// <summary>
        /// Lists the dishes of the local tables for this till's provider. sContent is not read.
        /// </summary>
        public static bool GetMenus(string sContent, out string sRetContent)
        {
            var json = new JavaScriptSerializer();
            var jsonStr = new Hashtable();
            var mysql = new MysqlDatabase(Main.main);
            List<List<string>> lstFood;
            // Uses the single Main.PROVIDER_ID, not the S_PROVIDERIDS list the payment lookups
            // use. Each food row is read by position: 0 number, 1 name, 2 spec, 3 unit, 4 price, 5
            // id. On failure the reply still has an empty Menus list, so the key is always
            // present.
            if (mysql.GetAllFood(Main.PROVIDER_ID.ToString(), out lstFood))
            {
                var lstMenus = new List<Hashtable>();
                foreach (List<string> food in lstFood)
                {
                    var menu = new Hashtable();
                    menu.Add("MenuNo", food[0]);
                    menu.Add("Name", food[1]);
                    menu.Add("Spec", food[2]);
                    menu.Add("Unit", food[3]);
                    menu.Add("Price", food[4]);
                    menu.Add("MenuID", food[5]);
                    lstMenus.Add(menu);
                }
                jsonStr.Add("Status", 1);
                jsonStr.Add("Msg", "");
                jsonStr.Add("Menus", lstMenus);
            }
            else
            {
                jsonStr.Add("Status", 0);
                jsonStr.Add("Msg", "查询失败");
                jsonStr.Add("Menus", new List<Hashtable>());
            }
            sRetContent = json.Serialize(jsonStr);
            return true;
        }

        //分发消费流程
        public static bool ProcessContent(string sDeviceID, string sLastAddrPart, string sContent, out string sRetContent, out double amount, out string payCode, out string sLocalOrderId,out string sOrderId, out string sOrderSeq, out string sCard)
        {
            // Every out value starts at its empty default, so unknown routes and failed handlers
            // leave the caller with defined values.
            amount = 0;
            payCode = "";
            sRetContent = "";
            sLocalOrderId = "0";
            sOrderId = "0";
            sOrderSeq = "";
            sCard = "";

            try
            {
                // Route names match exactly and case-sensitively, spelled as they stand
                // ("ConsumTransactions", lowercase "transaction" and "menus").
                switch (sLastAddrPart)
	            {
                    case "ServerTime": //时间校验
                        return GetServerTime(sContent, out sRetContent);

                    case "ConsumTransactions"://消费交易
                        return ProcessConsumeTransactions(sContent, out sRetContent, out amount, out sLocalOrderId, out sOrderId, out sOrderSeq, out sCard);
                    case "QRCodeTransaction":
                        // payCode is set only by this route; the other payment route reports its
                        // card through sCard instead.
                        return ProcessQRCodeTransactions(sContent, out sRetContent, out amount, out payCode, out sLocalOrderId, out sOrderId);
                    case "Counts"://消费次数量
                        return GetTransCounts(sDeviceID, sContent, out sRetContent);

                    case "transaction"://查询订单
                        return GetTransaction(sDeviceID,sContent, out sRetContent);

                    case "TransactionInquiry":
                        return TransactionInquiry(sDeviceID, sContent, out sRetContent);
                    
                    case "menus"://查询菜品
                        return GetMenus(sContent, out sRetContent);

                    

                    // An unknown route falls through to return false with an empty reply.
                    default:
                        break;

                }
	
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the caller gets false. out parameters are
                // aliases, so values a handler assigned before throwing, such as amount and
                // payCode, stay set.
                Log.Write(ex.Message);
            }
            return false;
        }

        //添加消费记录，多菜品的订单和只订单支付信息
        public static bool AddOrderFood(int iPayMethod, List<OrderItem> lstProducts, string sCard, string sPayCode, double dActualPrice, double dCardPrice, double dWxPrice, double dAlipayPrice, double dRmbPrice, double dBankPrice, double dUnitPrice, int iOrderId, string sOrderSn, int iUploaded, double dScore, MysqlDatabase mysql, out DataTable dtSubOrder, out string sLocalOrderId)
        {
            // dtSubOrder stays null and sLocalOrderId "0" unless InsertOneOrder succeeds.
            dtSubOrder = null;
            sLocalOrderId = "0";

            List<string> lstOrderItems = new List<string>();

            // Sub-order table with 21 columns and one row per product, inserted together with the
            // order header.
            DataTable dtTmp = new DataTable();
            dtTmp.Columns.Add("provider_id");
            dtTmp.Columns.Add("warehouse_id");
            dtTmp.Columns.Add("sell_order_id");
            dtTmp.Columns.Add("product_id");
            dtTmp.Columns.Add("product_name");
            dtTmp.Columns.Add("product_bh");
            dtTmp.Columns.Add("barcode");
            dtTmp.Columns.Add("basic_unit");
            dtTmp.Columns.Add("convert_unit");
            dtTmp.Columns.Add("convert_number");
            dtTmp.Columns.Add("consumable");
            dtTmp.Columns.Add("sell_unit");
            dtTmp.Columns.Add("sell_price");
            dtTmp.Columns.Add("discount");
            dtTmp.Columns.Add("sell_num");
            dtTmp.Columns.Add("sell_amount");
            dtTmp.Columns.Add("sub_status");
            dtTmp.Columns.Add("sub_money_status");
            dtTmp.Columns.Add("weight");
            dtTmp.Columns.Add("spec_real");
            dtTmp.Columns.Add("product_price_id");

            string sUserName = Main.EMP_NO;
            string[] sUserInfo = new string[2];
            // The logged-in operator (Main.EMP_NO) must exist locally. sUserInfo[0] and [1] become
            // the banker and job fields of the header.
            bool bRet = mysql.GetLoginUser(sUserName, out sUserInfo);
            if (!bRet)
            {
                Log.Write("下单", "用户" + sUserName + "不存在！");
                return false;
            }

            string member_guid = "0";
            string card_type = "";

            // Only a non-empty card is looked up, and a card that cannot be found fails the whole
            // insert. Without a card the member guid is "0" and the card type empty.
            if (sCard != "")
            {
                bool bFindMember = mysql.GetOneMember(Main.S_PROVIDERIDS, sCard, out member_guid, out card_type);

                if (!bFindMember)
                {
                    Log.Write("下单", "会员" + sCard + "不存在！");
                    return false;
                }
            }


            // The header list has no field names, so its order is the contract with
            // InsertOneOrder; inserting or moving an entry shifts every later field.
            lstOrderItems.Add(Main.PROVIDER_ID.ToString());
            lstOrderItems.Add(Main.WAREHOUSE_ID.ToString());

            string bankerInfo = sUserInfo[0];
            string jobInfo = sUserInfo[1];

            lstOrderItems.Add(bankerInfo);
            lstOrderItems.Add(jobInfo);

            // The actual price appears twice, around a fixed "100.00".
            lstOrderItems.Add(dActualPrice.ToString());
            lstOrderItems.Add("100.00");
            lstOrderItems.Add(dActualPrice.ToString());
            lstOrderItems.Add(member_guid);
            lstOrderItems.Add(card_type);
            lstOrderItems.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            lstOrderItems.Add("1");
            lstOrderItems.Add(iPayMethod.ToString());
            lstOrderItems.Add("1"); // 和后台沟通，ipos都传1，表示微信是在线支付
            lstOrderItems.Add("0");
            lstOrderItems.Add("1");
            lstOrderItems.Add("0.00");
            lstOrderItems.Add("");

            // Links the local order to the remote one through the remote serial number, the remote
            // id and the uploaded flag (1 after a remote success).
            lstOrderItems.Add(sOrderSn);
            lstOrderItems.Add(iOrderId.ToString());
            lstOrderItems.Add(iUploaded.ToString());
            lstOrderItems.Add("0");
            lstOrderItems.Add(sCard);

            // Per-method amounts in a fixed sequence: card, cash, score, WeChat, Alipay, two fixed
            // zeros, bank, unit. Each caller puts the whole amount into one of them, for example
            // the WeChat price for a WeChat payment.
            lstOrderItems.Add(dCardPrice.ToString());
            lstOrderItems.Add(dRmbPrice.ToString());
            lstOrderItems.Add(dScore.ToString());


            lstOrderItems.Add(dWxPrice.ToString());
            lstOrderItems.Add(dAlipayPrice.ToString());
            lstOrderItems.Add("0");
            lstOrderItems.Add("0");
            lstOrderItems.Add(dBankPrice.ToString());
            lstOrderItems.Add(dUnitPrice.ToString());

            // The pay code is empty for WeChat, Alipay and member card payments, and the stripped
            // code for unit codes.
            lstOrderItems.Add(sPayCode);
            lstOrderItems.Add(1.ToString());
            lstOrderItems.Add("0");

            for (Int32 i = 0; i < lstProducts.Count; i++)
            {
                string sFBarCode = lstProducts[i].barCode;

                string productID = "0";
                String productName = "无码商品";

                String unit = "";
                // The row's sell price comes from payPrice and its amount from totalPayPrice; for
                // the single line items built by the handlers both equal the request amount.
                String price = lstProducts[i].payPrice.ToString();
                String num = "1";
                String kouFei = "0.00";

                String sDiscount = "100";
                String sPrice = lstProducts[i].totalPayPrice.ToString();

                String SpecReal = "";

                GetFoodDetail food = null;
                List<string> normalFood = null;

                DataRow row = dtTmp.NewRow();

                // The row is filled with fixed values for an item without a barcode: product id 0,
                // discount "100", quantity "1", weight 0 and status 1.
                if (food == null && normalFood == null)//无码商品
                {
                    row["provider_id"] = Main.PROVIDER_ID;
                    row["warehouse_id"] = Main.WAREHOUSE_ID;
                    row["sell_order_id"] = 0;
                    row["product_id"] = 0;
                    row["product_name"] = "无码商品";
                    row["product_bh"] = "";
                    row["barcode"] = sFBarCode;
                    row["basic_unit"] = "";
                    row["convert_unit"] = "";
                    row["convert_number"] = 0;
                    row["consumable"] = 0;
                    row["sell_unit"] = unit;
                    row["sell_price"] = price;
                    row["discount"] = sDiscount;
                    row["sell_num"] = num;
                    row["sell_amount"] = sPrice;
                    row["sub_status"] = 1;
                    row["sub_money_status"] = 1;
                    row["weight"] = double.Parse(kouFei);
                    row["spec_real"] = SpecReal;
                    row["product_price_id"] = lstProducts[i].productPriceId;
                }
                else if (food != null)
                {
                    row["provider_id"] = food.Data.Detail.ProviderId;
                    row["warehouse_id"] = food.Data.Detail.WarehouseId;
                    row["sell_order_id"] = 0;
                    row["product_id"] = food.Data.Detail.ID;
                    row["product_name"] = food.Data.Detail.FoodName;
                    row["product_bh"] = food.Data.Detail.FoodBh;
                    row["barcode"] = sFBarCode;
                    row["basic_unit"] = food.Data.Detail.BasicUnit;
                    row["convert_unit"] = "";
                    row["convert_number"] = "0";
                    row["consumable"] = "0";
                    row["sell_unit"] = unit;
                    row["sell_price"] = price;
                    row["discount"] = sDiscount;
                    row["sell_num"] = num;
                    row["sell_amount"] = sPrice;
                    row["sub_status"] = 1;
                    row["sub_money_status"] = 1;
                    row["weight"] = double.Parse(kouFei);
                    row["spec_real"] = SpecReal;
                    row["product_price_id"] = lstProducts[i].productPriceId;
                }
                else if (normalFood != null)
                {
                    row["provider_id"] = normalFood[1].ToString();
                    row["warehouse_id"] = normalFood[2].ToString();
                    row["sell_order_id"] = 0;
                    row["product_id"] = normalFood[20].ToString();
                    row["product_name"] = normalFood[3].ToString();
                    row["product_bh"] = normalFood[4].ToString();
                    row["barcode"] = sFBarCode;
                    row["basic_unit"] = normalFood[13].ToString();
                    row["convert_unit"] = normalFood[14].ToString();
                    row["convert_number"] = normalFood[15].ToString();
                    row["consumable"] = normalFood[18].ToString();
                    row["sell_unit"] = unit;
                    row["sell_price"] = price;
                    row["discount"] = sDiscount;
                    row["sell_num"] = num;
                    row["sell_amount"] = sPrice;
                    row["sub_status"] = 1;
                    row["sub_money_status"] = 1;
                    row["weight"] = double.Parse(kouFei);
                    row["spec_real"] = SpecReal;
                    row["product_price_id"] = lstProducts[i].productPriceId;
                }

                dtTmp.Rows.Add(row);

            }

            string sFLocalOrderId = "";

            // Writes the header and all rows and returns the new local id. On failure the returned
            // text is logged with the "failed to create order" message.
            bool orderOk = mysql.InsertOneOrder(lstOrderItems, dtTmp, out sFLocalOrderId);

            if (orderOk)
            {
                // The table is handed out only after a successful insert.
                dtSubOrder = dtTmp;
                sLocalOrderId = sFLocalOrderId;
                return true;
            }
            else
            {
                Log.Write("下单", "生成订单失败！" + sFLocalOrderId);
                return false;
            }

        }

        /// <summary>
        /// Deducts dUnitPriceIn from the unit balance found by pay code and logs the change. With
        /// an empty pay code or a price of 0 or less it does nothing and returns true with a
        /// balance of 0. It returns false on a lookup, deduction or log failure, or when funds are
        /// short. Callers roll back on false, so the order insert and these writes succeed or fail
        /// together.
        /// </summary>
        static bool ProcessMember(MysqlDatabase mysql, string sCardIn, string sPayCodeIn, double dUnitPriceIn, out double dUnitBalanceLocal)
        {
            dUnitBalanceLocal = 0;

            if (sPayCodeIn != "")
            {
                

                if (dUnitPriceIn > 0)
                {
                    double dMemberUnitBalance = 0;
                    // A failed lookup returns with the balance still 0, so callers do not mistake
                    // it for a shortfall.
                    if (!mysql.GetMemberUnitBalance(Main.S_PROVIDERIDS, sPayCodeIn, out dMemberUnitBalance))
                    {
                        Log.Write("获取会员卡单位余额失败！");
                        
                        return false;
                    }


                    // Remaining balance after the charge: 50 - 12.5 = 37.5 passes, while 10 - 12.5
                    // = -2.5 returns false with -2.5 left in the out value for the caller to
                    // report.
                    dUnitBalanceLocal = dMemberUnitBalance - dUnitPriceIn;
                    if (dUnitBalanceLocal < 0)
                    {
                        Log.Write("余额不足！");
                       
                        return false;
                    }

                    // The amount is passed as text from double.ToString, so 12.5 goes as "12.5".
                    if (!mysql.ReduceMemberUnitBalance(sPayCodeIn, dUnitPriceIn.ToString()))
                    {
                        Log.Write("更新会员卡单位余额失败！");
                       
                        return false;
                    }

                    // Positional balance-log entry: type "6", card, title, description, amount,
                    // balance before, balance after, "0" and the cashier id. Amounts use #0.00, so
                    // 12.5 becomes "12.50".
                    List<string> balance_info_items = new List<string>();
                    balance_info_items.Add("6");
                    balance_info_items.Add(sCardIn);
                    balance_info_items.Add("消费会员卡单位余额");
                    // The description names the card, the pay code and the amount.
                    balance_info_items.Add(string.Format("会员{0}消费支付码{1}单位余额{2:#0.00}元", sCardIn, sPayCodeIn, dUnitPriceIn));
                    balance_info_items.Add(string.Format("{0:#0.00}", dUnitPriceIn));
                    balance_info_items.Add(string.Format("{0:#0.00}", dMemberUnitBalance));
                    balance_info_items.Add(string.Format("{0:#0.00}", dUnitBalanceLocal));
                    balance_info_items.Add("0");
                    balance_info_items.Add(Main.CASHIER_ID.ToString());

                    if (!mysql.AddOneBalanceLog(balance_info_items))
                    {
                        Log.Write("增加会员余额日志失败！");
                        return false;
                    }

                }
                
            }
            return true;
        }

        /// <summary>
        /// Same pattern as ProcessMember, applied to the card's main balance and found by card
        /// number. An empty card or a price of 0 or less skips the deduction and returns true; a
        /// shortfall returns false with the negative remainder in dBalanceLocal.
        /// </summary>
        static bool ProcessMemberCard(MysqlDatabase mysql, string sCardIn, double dCardPriceIn, out double dBalanceLocal)
        {
            dBalanceLocal = 0;

            if (sCardIn != "")
            {
                if (dCardPriceIn > 0)
                {

                    double dBalance = 0;
                    // sCardIn is passed by ref, so the lookup may replace it; whatever it leaves
                    // there is what the deduction and the log use.
                    if (!mysql.GetOneMemberBalance(ref sCardIn, sCardIn, out dBalance))
                    {
                        Log.Write("获取会员卡余额失败！");
                        return false;
                    }


                    // For example a balance of 30 and a price of 12.5 leave 17.5, while a price of
                    // 40 leaves -10 and stops before any write.
                    dBalanceLocal = dBalance - dCardPriceIn;
                    if (dBalanceLocal < 0)
                    {
                        Log.Write("余额不足！");
                        return false;
                    }

                    if (!mysql.ReduceMemberBalance(sCardIn, dCardPriceIn.ToString()))
                    {
                        Log.Write("更新会员卡余额失败！");
                       
                        return false;
                    }

                    // Same positional log layout as ProcessMember, with type "2" and no pay code
                    // in the description.
                    List<string> balance_info_items = new List<string>();
                    balance_info_items.Add("2");
                    balance_info_items.Add(sCardIn);
                    balance_info_items.Add("消费会员卡余额");
                    balance_info_items.Add(string.Format("会员{0}消费会员卡余额{1:#0.00}元", sCardIn, dCardPriceIn));
                    balance_info_items.Add(string.Format("{0:#0.00}", dCardPriceIn));
                    balance_info_items.Add(string.Format("{0:#0.00}", dBalance));
                    // Recomputes the same remainder as dBalanceLocal, formatted to two decimals.
                    balance_info_items.Add(string.Format("{0:#0.00}", dBalance - dCardPriceIn));
                    balance_info_items.Add("0");
                    balance_info_items.Add(Main.CASHIER_ID.ToString());

                    if (!mysql.AddOneBalanceLog(balance_info_items))
                    {
                        Log.Write("增加会员余额日志失败！");
                        return false;
                    }

                }
            }

            return true;
        }



    }
}

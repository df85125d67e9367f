/*
 * Exercises the till's two network servers end to end by starting Main with the server flags set
 * in base_setup, then sending HTTP requests to the consumer-terminal listener and raw barcodes to
 * the combined-device socket, and checking the answers and the database rows they change. Each
 * test calls Setup, and Members where cards are needed, before Till.Run, opens Main through Open
 * inside it and ends with Close, whose hand-over dialog the answer callback accepts. Requests go
 * through Pump, so they run on a worker thread while the STA thread that owns Main keeps
 * processing messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeRa.Tests
{
    /// <summary>
    /// The consumer-terminal server (port.dat) and the combined-device server (6666), started by
    /// Main_Load. They bind to Tools.GetIPAddress(), so these tests run only in a network
    /// namespace with loopback alone (`unshare -n`, `ip link set lo up`; see .ci/run).
    /// </summary>
    public class ServersTests
    {
        /// <summary>
        /// Setup writes this port to port.dat and Post builds its address from it, so the two must
        /// agree; the port-conflict test binds it first.
        /// </summary>
        const string Port = "18070";

        /// <summary>
        /// Each flag is 0 or 1: combined turns on the device server on 6666 and consumer the HTTP
        /// listener, while the restaurant and sync flags are cleared for every test.
        /// </summary>
        static void Setup(int combined, int consumer)
        {
            string ip = (string)Till.Call(typeof(Main).Assembly.GetType("RalmeRa.Tools"), "GetIPAddress");
            // Fails early with a hint, because the servers bind to this address while every
            // request is sent to 127.0.0.1.
            Assert.True(ip == "127.0.0.1", "Tools.GetIPAddress() is " + ip + ", not 127.0.0.1: run the tests inside `unshare -n` with only lo up (see .ci/run)");
            Till.Folder();
            // Runs after Folder has made the working folder current, so the till finds port.dat
            // there.
            File.WriteAllText("port.dat", Port + "\n");
            Till.Sql("update base_setup set has_combined=@0, has_consumer=@1, is_restaurant=0, has_sync=0 where provider_id=0", combined, consumer);
        }

        // Main_Load reads base_setup; it is put back at once so that no other test starts a server.
        static Main Open()
        {
            var main = Till.OpenMain();
            // Without this reset the flags would stay set in the shared database, and any later
            // test that opens Main would also start listeners on the same ports.
            Till.Sql("update base_setup set has_combined=0, has_consumer=0 where provider_id=0");
            return main;
        }

        // Closing Main (Succession answered OK) stops the servers.
        static void Close(Main main)
        {
            // Emptied so the close starts with no goods listed; the Succession dialog it raises is
            // answered by the test's callback.
            Till.Grid(main).Rows.Clear();
            main.Close();
        }

        static void Members()
        {
            // Recreates fixed rows on each run so reruns find the same cashier, cards and
            // balances: C7001 has a unit balance of 50, and MC7002 has a balance and a unit
            // balance of 5 each.
            Till.Sql("delete from cashier where emp_no='admin'");
            Till.Sql("insert into cashier (emp_no, work_no, psw, name) values ('admin', '001', md5('123456'), '张三')");
            // MC700 is deleted here too because one test inserts it.
            Till.Sql("delete from member where card in ('C7001', 'MC7002', 'MC700')");
            Till.Sql("insert into member (card, name, balance, unit_balance, pay_code, mem_provider_id) values ('C7001', '李四', 0, 50, 'PCU7001', 0), ('MC7002', '王五', 5, 5, 'PCU7002', 0)");
            // Clears this device's log so counts of T1 entries start from zero.
            Till.Sql("delete from consumer_log where device_id='T1'");
        }

        // Runs a call to a server off the UI thread while the UI thread keeps pumping.
        static string Pump(Func<string> call)
        {
            Task<string> task = Task.Run(call);
            // If the UI thread blocked on the task instead, a server step that waits on that
            // thread could never finish. DoEvents keeps it running, and the 10 ms sleep stops the
            // loop from spinning.
            while (!task.IsCompleted) { Application.DoEvents(); Thread.Sleep(10); }
            // Result returns the answer or rethrows the worker's failure wrapped in an
            // AggregateException.
            return task.Result;
        }

        static string Post(string operation, string body)
        {
            return Pump(() =>
            {
                // The listener starts on its own thread after Main_Load: wait for it a little.
                for (int i = 0; ; i++)
                {
                    // Only refused connections are retried, 100 ms apart, for about 5 s (i from 0
                    // to 49). The 51st refusal, or any other WebException such as an HTTP error,
                    // reaches the caller.
                    try
                    {
                        // GB2312 encodes the JSON and decodes the answer, so the Chinese messages
                        // asserted below compare as text. With no proxy set, the request goes
                        // straight to loopback.
                        using (var web = new WebClient { Proxy = null, Encoding = Encoding.GetEncoding("GB2312") })
                        {
                            // This device ID is what ties payments to the consumer_log rows with
                            // device_id 'T1' that the tests count.
                            web.Headers["Device-ID"] = "T1";
                            web.Headers["ICCID"] = "I1";
                            // For example, operation "Counts" posts the body to /hxz/v1/Counts.
                            return web.UploadString("http://127.0.0.1:" + Port + "/hxz/v1/" + operation, body);
                        }
                    }
                    catch (WebException ex) when (ex.Status == WebExceptionStatus.ConnectFailure && i < 50)
                    {
                        Thread.Sleep(100);
                    }
                }
            });
        }

        static string Device(string code)
        {
            return Pump(() =>
            {
                // ReceiveTimeout bounds the read to 5 s, so a server that never answers fails the
                // test with an IOException instead of hanging it.
                using (var client = new TcpClient("127.0.0.1", 6666) { ReceiveTimeout = 5000 })
                {
                    byte[] b = Encoding.ASCII.GetBytes(code);
                    client.GetStream().Write(b, 0, b.Length);
                    var answer = new StreamReader(client.GetStream(), Encoding.ASCII);
                    // ReadToEnd returns only once the server closes the connection, so the whole
                    // reply, such as "OK" or "NOT", is read.
                    return answer.ReadToEnd();
                }
            });
        }

        static string Stamp(int secondsAgo)
        {
            // Builds the 14-digit timestamp that follows a pay code in a QR payload; for example,
            // Stamp(5) at 12:00:00 ends in 115955.
            return DateTime.Now.AddSeconds(-secondsAgo).ToString("yyyyMMddHHmmss");
        }

        [Fact]
        public void ConsumerTerminalPaysFromTheUnitBalanceAndReportsIt()
        {
            Setup(0, 1);
            Members();
            // Counted beforehand, so the test can show that the refused payment adds no order.
            string orders = Till.Scalar("select count(*) from sell_order");
            Till.Run(() =>
            {
                var main = Open();
                // ServerTime answers 14 digits followed by a day name, matched here by \w+day.
                Assert.Matches("\"Time\":\"\\d{14}\\w+day\"", Post("ServerTime", ""));

                Assert.Contains("\"Status\":1", Post("ConsumTransactions", "{\"Order\":\"1\",\"CardNo\":\"C7001\",\"Amount\":12.5}"));
                // 50 less 12.5 leaves 37.50 on the unit balance.
                Assert.Equal("37.50", Till.Scalar("select unit_balance from member where card='C7001'"));
                string local = Till.Scalar("select max(id) from sell_order where card='C7001' and unit_price=12.5");
                // The log ties the device's order number "1" to the local sell_order id.
                Assert.Equal("1", Till.Scalar("select count(*) from consumer_log where device_id='T1' and local_order_id=@0 and order_seq='1' and amount=12.5", local));

                // 100 exceeds the 37.50 left, so the payment is refused with the
                // insufficient-balance message, and neither the balance nor the order count
                // changes.
                string refused = Post("ConsumTransactions", "{\"Order\":\"2\",\"CardNo\":\"C7001\",\"Amount\":100}");
                Assert.Contains("\"Status\":0", refused);
                Assert.Contains("余额不足", refused);
                Assert.Equal("37.50", Till.Scalar("select unit_balance from member where card='C7001'"));
                Assert.Equal((int.Parse(orders) + 1).ToString(), Till.Scalar("select count(*) from sell_order"));

                // The daily totals count only the accepted 12.50 payment.
                Assert.Contains("日总金额12.50元，日总次数1", Post("Counts", ""));
                string last = Post("transaction", "{\"Number\":1}");
                Assert.Contains("\"Consume\":\"12.50\"", last);
                Assert.Contains("\"CardNo\":\"C7001\"", last);
                // Looked up by the local order id; Subsidy reports the 37.5 still on the unit
                // balance.
                string found = Post("TransactionInquiry", "{\"QROrder\":" + local + "}");
                Assert.Contains("\"Amount\":\"12.50\"", found);
                Assert.Contains("\"Subsidy\":\"37.5\"", found);

                // The QR payload is the pay code followed by a stamp. A 5 s old code takes 2.5 and
                // leaves 35.00, while a 200 s old one is refused and leaves the balance as it was.
                Assert.Contains("\"Status\":1", Post("QRCodeTransaction", "{\"Amount\":2.5,\"QR\":\"PCU7001" + Stamp(5) + "\"}"));
                Assert.Equal("35.00", Till.Scalar("select unit_balance from member where card='C7001'"));
                Assert.Contains("二维码已过期", Post("QRCodeTransaction", "{\"Amount\":2.5,\"QR\":\"PCU7001" + Stamp(200) + "\"}"));
                Assert.Equal("35.00", Till.Scalar("select unit_balance from member where card='C7001'"));
                // A card number in place of a pay code also pays, here from balance: 5 less 1
                // gives 4.00.
                Assert.Contains("\"Status\":1", Post("QRCodeTransaction", "{\"Amount\":1,\"QR\":\"MC7002" + Stamp(5) + "\"}"));
                Assert.Equal("4.00", Till.Scalar("select balance from member where card='MC7002'"));
                Close(main);
            }, f => f.DialogResult = DialogResult.OK);
        }

        [Fact]
        public void ConsumerTerminalChargesTheCardItIsGivenNotOneContainingIt()
        {
            Setup(0, 1);
            Members();
            // A stamp whose year begins with 2 makes the payload "MC700" + stamp start with the
            // text MC7002, so both cards could match it.
            Till.Sql("insert into member (mem_id, card, name, balance) values (700, 'MC700', '赵六', 5)");
            Till.Run(() =>
            {
                var main = Open();
                Assert.Contains("\"Status\":1", Post("QRCodeTransaction", "{\"Amount\":1,\"QR\":\"MC700" + Stamp(5) + "\"}"));
                Close(main);
            }, f => f.DialogResult = DialogResult.OK);
            // Only MC700 is charged: its 5 becomes 4.00, MC7002 keeps 5.00, and the order carries
            // member 700's id and name.
            Assert.Equal("4.00 5.00", Till.Scalar("select group_concat(balance order by card separator ' ') from member where card in ('MC700', 'MC7002')"));
            Assert.Equal("700|赵六", Till.Scalar("select concat(customer_id, '|', customer_name) from sell_order where card='MC700' order by id desc limit 1"));
        }

        [Fact]
        public void ConsumerTerminalRefusalsStoreNothing()
        {
            Setup(0, 1);
            Members();
            string orders = Till.Scalar("select count(*) from sell_order");
            Till.Run(() =>
            {
                var main = Open();
                // Each refusal has its own message: a zero amount, an unknown card, an all-digit
                // non-member code (Folder points the till at an offline address), an unknown pay
                // code, and too little unit or plain balance for 10 against 5.
                Assert.Contains("金额无效", Post("ConsumTransactions", "{\"Order\":\"1\",\"CardNo\":\"C7001\",\"Amount\":0}"));
                Assert.Contains("会员不存在", Post("ConsumTransactions", "{\"Order\":\"2\",\"CardNo\":\"C7999\",\"Amount\":1}"));
                Assert.Contains("网络不通，无法使用微信", Post("QRCodeTransaction", "{\"Amount\":1,\"QR\":\"134567890123456789\"}"));
                Assert.Contains("二维码不存在", Post("QRCodeTransaction", "{\"Amount\":1,\"QR\":\"PCU7999" + Stamp(5) + "\"}"));
                Assert.Contains("余额不足", Post("QRCodeTransaction", "{\"Amount\":10,\"QR\":\"PCU7002" + Stamp(5) + "\"}"));
                Assert.Contains("余额不足", Post("QRCodeTransaction", "{\"Amount\":10,\"QR\":\"MC7002" + Stamp(5) + "\"}"));
                // Order id 0 finds no order.
                Assert.Contains("查询失败", Post("TransactionInquiry", "{\"QROrder\":0}"));
                Close(main);
            }, f => f.DialogResult = DialogResult.OK);
            // After all the refusals, no order, no log row and no balance change remains.
            Assert.Equal(orders, Till.Scalar("select count(*) from sell_order"));
            Assert.Equal("0", Till.Scalar("select count(*) from consumer_log where device_id='T1'"));
            Assert.Equal("5.00 5.00", Till.Scalar("select concat(balance, ' ', unit_balance) from member where card='MC7002'"));
        }

        [Fact]
        public void ConsumerTerminalListsTheDishesAndNoOtherGoods()
        {
            Setup(0, 1);
            // Deleted from both tables so that reruns insert the same rows.
            Till.Sql("delete from product where product_id in (7101, 7102, 7103)");
            Till.Sql("delete from product_price where product_id in (7101, 7102, 7103)");
            // Two dishes have is_food 1, and the other item has is_food 0 and must not be listed.
            Till.Sql("insert into product (product_id, product_name, is_food) values (7101, '鱼香肉丝', 1), (7102, '麻婆豆腐', 1), (7103, '矿泉水', 0)");
            Till.Sql("insert into product_price (product_id, product_name, spec_real, unit, retail_price, food_code, OA_product_price_id, is_food) values (7101, '鱼香肉丝', '份', '盘', 22, '701', 9701, 1), (7102, '麻婆豆腐', '份', '盘', 16.5, '702', 9702, 1), (7103, '矿泉水', '550ml', '瓶', 2, '703', 9703, 0)");
            string menus = null;
            Till.Run(() =>
            {
                var main = Open();
                menus = Post("menus", "");
                Close(main);
            }, f => f.DialogResult = DialogResult.OK);
            var answer = JObject.Parse(menus);
            Assert.Equal(1, (int)answer["Status"]);
            // Each entry is joined into one string and sorted, so the server's order doesn't
            // matter. Price comes back with two decimals, so 16.5 becomes 16.50.
            var dishes = answer["Menus"].Select(m => string.Join("|", m["MenuNo"], m["Name"], m["Spec"], m["Unit"], m["Price"], m["MenuID"])).OrderBy(m => m);
            // Only MenuNo values starting with 70 are compared, which leaves out dishes already in
            // the database.
            Assert.Equal(new[] { "701|鱼香肉丝|份|盘|22.00|9701", "702|麻婆豆腐|份|盘|16.50|9702" }, dishes.Where(m => m.StartsWith("70")));
            Assert.DoesNotContain("矿泉水", menus);
        }

        [Fact]
        public void CombinedDeviceAddsScannedGoodsUnlessADialogIsOpen()
        {
            // Starts only the device server on 6666.
            Setup(1, 0);
            Till.Sql("delete from product where product_id=7002");
            Till.Sql("delete from product_price where product_id=7002");
            Till.Sql("insert into product (product_id, product_name, price) values (7002, '矿泉水', 2)");
            Till.Sql("insert into product_price (product_id, product_name, retail_price, bar_code, OA_product_price_id, bargain_start_time, bargain_end_time) values (7002, '矿泉水', 2, '6900000070021', 7002, '2000-01-01', '2000-01-02')");
            string whileOpen = null;
            // -1 stays if the dialog callback never ran.
            int rowsWhileOpen = -1;
            Till.Run(() =>
            {
                var main = Open();
                // A device that resets its connection leaves the server listening.
                using (var reset = new TcpClient("127.0.0.1", 6666) { LingerState = new LingerOption(true, 0) })
                    reset.Close();
                // The server answers OK and adds the scanned product as one row, with the name in
                // column 3.
                Assert.Equal("OK", Device("6900000070021"));
                Assert.Equal(1, Till.Grid(main).RowCount);
                Assert.Equal("矿泉水", Till.Grid(main).Rows[0].Cells[3].Value);

                // Space opens the pay dialog, and the answer callback scans while it is open.
                Till.Type(main, "", Keys.Space);   // the pay dialog, with SendStopHook around it
                // With the dialog open the scan gets NOT and adds no row.
                Assert.Equal("NOT", whileOpen);
                Assert.Equal(1, rowsWhileOpen);
                // After the dialog is cancelled, scanning the same code raises the quantity in
                // column 8 from 1 to 2 instead of adding a row.
                Assert.Equal("1", Till.Grid(main).Rows[0].Cells[8].Value);
                Assert.Equal("OK", Device("6900000070021"));
                Assert.Equal("2", Till.Grid(main).Rows[0].Cells[8].Value);
                Close(main);
            }, f =>
            {
                // Succession is the hand-over dialog raised by Close; any other modal form here is
                // taken as the pay dialog.
                if (f is Succession) { f.DialogResult = DialogResult.OK; return; }
                // Runs inside the timer tick on the UI thread, and Device pumps messages while it
                // waits, so the server can still answer.
                whileOpen = Device("6900000070021");
                // The pay dialog's owner is Main, whose grid is read while the dialog stays open.
                rowsWhileOpen = Till.Grid((Main)f.Owner).RowCount;
                f.DialogResult = DialogResult.Cancel;
            });
        }

        // A port that another program holds: the listener's thread ends instead of spinning.
        [Fact]
        public void ConsumerListenerThatCannotBindItsPortEnds()
        {
            Setup(0, 1);
            // Holds the listener's port on loopback before Main starts, so the listener's bind
            // fails.
            var taken = new TcpListener(IPAddress.Loopback, int.Parse(Port));
            taken.Start();
            try
            {
                Till.Run(() =>
                {
                    var main = Open();
                    // Join returns true only if the listener thread has ended within 2 s.
                    Assert.True(Till.Get<Thread>(main, "threadConsumer").Join(2000));
                    Close(main);
                }, f => f.DialogResult = DialogResult.OK);
            }
            finally { taken.Stop(); }
        }
    }
}

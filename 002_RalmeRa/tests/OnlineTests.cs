/*
 * End-to-end checks of the till's online work against a BackOffice.Server started in-process on
 * port 18090. Each test gets a fresh copy of data.json as the server's store, a working folder
 * pointed at that URL, and a seeded cashier 1001 of provider 10. Open then sets the static Main
 * IDs as an online login would. Tests drive private handlers through Till.Call and answer dialogs
 * in Till.Run's second callback. They compare the server's JSON lists, read through List, with the
 * MySQL tables, the message log and the lpt1 receipt file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeRa.Tests
{
    /// <summary>The till's online jobs against the back-office replacement (stubs/BackOffice), started here.</summary>
    public class OnlineTests : IDisposable
    {
        const string Url = "http://127.0.0.1:18090";
        readonly BackOffice.Server server = new BackOffice.Server();
        /// <summary>
        /// The server works on a temp copy, so changes a test makes, such as closing a pickup
        /// order, stay out of data.json in the output folder.
        /// </summary>
        readonly string data = Path.Combine(Path.GetTempPath(), "backoffice-18090.json");

        public OnlineTests()
        {
            // Copying with overwrite at the start of every test resets the store, because xUnit
            // builds a new instance of the class for each test.
            File.Copy(Path.Combine(Till.Bin, "data.json"), data, true);
            server.Start(Url + "/", data);
            Till.Folder(Url);
            // EmpNo.dat names the emp_no shop01, which matches the cashier row inserted below.
            File.WriteAllText("EmpNo.dat", "shop01\n");
            Till.Sql("delete from cashier where emp_no='shop01'");
            Till.Sql("insert into cashier (emp_no, work_no, psw, name, provider_id, warehouse_id) values ('shop01', '1001', md5('123456'), '王店长', 10, 100)");
            Till.Sql("delete from base_setup where provider_id=10");
            // has_sync starts at 0. The sync test sets it to 1 before it opens Main and joins its
            // thread.
            Till.Sql("insert into base_setup (provider_id, old_barcode_format, barcode_format, use_reserve, has_sync, auto_print) values (10, 'FFWWWWWNNNNNEEEEEC', 'FFWWWWWNNNNNEEEEEC', 0, 0, 1)");
        }

        /// <summary>
        /// Resets the statics that Open sets. A CASHIER_LOG_ID left at 7 would send code that tests
        /// it, such as Succession, down its online branch.
        /// </summary>
        public void Dispose()
        {
            server.Stop();
            Main.PROVIDER_ID = 0;
            Main.WAREHOUSE_ID = 0;
            Main.USER_ID = 0;
            Main.CASHIER_LOG_ID = 0;
        }

        /// <summary>
        /// Returns the server's live JArray for a collection, so tests can read what the till sent
        /// and also edit the data before a run.
        /// </summary>
        JArray List(string name) { return (JArray)server.Data[name]; }

        /// <summary>Opens Main as after an online login of cashier 1001 (provider 10, warehouse 100, server shift 7).</summary>
        static Main Open()
        {
            Main.PROVIDER_ID = 10;
            Main.WAREHOUSE_ID = 100;
            Main.USER_ID = 1;
            Main.CASHIER_LOG_ID = 7;
            var main = Till.OpenMain();
            // EMP_NO is set after OpenMain returns, to the shop01 of the seeded cashier.
            Main.EMP_NO = "shop01";
            return main;
        }

        /// <summary>Pays the basket as Money_type and Money_progress do: sets the pay fields, runs the worker, then AfterPay.</summary>
        static void Pay(Main main, int type, string worker = "PayThread")
        {
            // MONEY and ACTUAL_MONEY both take the basket total from the private dAmount, so the
            // payment is exact with no change.
            main.MONEY = main.ACTUAL_MONEY = Till.Get<double>(main, "dAmount");
            main.MONEY_TYPE = type;
            main.SMoneyType = type.ToString();
            // Only type 3 counts as cash. The tests also use 4 for a member card, and 7 with
            // PayThreadBank for a bank card.
            main.IS_CASH = type == 3;
            main.DISCOUNT = 100;
            main.PAY_CODE = "";
            // The flags are reset so the assertion reflects this payment alone. The worker runs on
            // the calling thread through Till.Call, and S_MSG becomes the assertion message if it
            // fails.
            Main.B_RUN = true;
            Main.B_SUCCESS = false;
            Till.Call(main, worker);
            Assert.True(Main.B_SUCCESS, Main.S_MSG);
            main.AfterPay();
        }

        /// <summary>Runs a handler that opens dialogs of its own after the answering tick (Mono's timer does not tick inside its own handler).</summary>
        static void Later(Form f, Action a) { f.BeginInvoke(a); }

        /// <summary>Picks row 1 of whatever picker opens.</summary>
        static void PickSecond(Form f)
        {
            // The arguments (0, 1) mean column 0, row 1, which is the second listed item.
            Till.Call(f, "DataGridView_goods_CellContentDoubleClick", null, new DataGridViewCellEventArgs(0, 1));
        }

        /// <summary>
        /// Seeds an open shift (status 1, server ID 7) for this machine's MAC address, then logs in
        /// twice. The wrong password must give exactly one "密码错误" message. The right one must open
        /// Main with provider 10, warehouse 100, user 1 and shift 7.
        /// </summary>
        [Fact]
        public void LoginOnlineAsksTheServer()
        {
            // Tools is reached by reflection so that the seeded shift row carries the MAC address
            // of the machine running the test.
            string mac = (string)Till.Call(typeof(Main).Assembly.GetType("RalmeRa.Tools"), "GetMacAddress");
            Till.Sql("delete from cashier_shift_log");
            Till.Sql("insert into cashier_shift_log (provider_id, warehouse_id, user_id, status, oa_id, standby_amount, mac_address, begin_time) values (10, 100, 1, 1, 7, 100, @0, now())", mac);
            // Clearing Main.main first makes the NotNull check prove that this login created the
            // main window.
            Main.main = null;
            Till.Run(() =>
            {
                var login = new Login();
                foreach (string psw in new[] { "000000", "123456" })
                {
                    Till.Get<TextBox>(login, "textBox_workno").Text = "1001";
                    Till.Get<TextBox>(login, "textBox_psw").Text = psw;
                    Till.Call(login, "Do_login", false);
                }
            });
            Assert.Equal(new[] { "密码错误" }, Till.Messages);
            Assert.NotNull(Main.main);
            Assert.Equal(new[] { 10, 100, 1, 7 }, new[] { Main.PROVIDER_ID, Main.WAREHOUSE_ID, Main.USER_ID, Main.CASHIER_LOG_ID });
            // platform.dat must hold provider, warehouse and user on separate lines, and
            // providers.dat must hold the list 10,11.
            Assert.Equal(new[] { "10", "100", "1" }, File.ReadAllLines("platform.dat"));
            Assert.Equal("10,11", File.ReadAllText("providers.dat").Trim());
        }

        /// <summary>
        /// Scans one barcode (price 3.5, no bargain, price ID 101) and picks the second hit of a
        /// name search (6.5 with a 5.90 bargain, ID 102), then pays cash. The uploaded order must
        /// carry rmbPrice 9.4 = 3.5 + 5.90 and shift 7. The local row must store the server's id
        /// and order number with is_uploaded 1, and the lpt1 receipt must show that number.
        /// </summary>
        [Fact]
        public void ScannedGoodsComeWithTheServersPriceAndPayingCashUploadsTheOrder()
        {
            Till.Sql("delete from sell_order");
            string[][] rows = null;
            Till.Run(() =>
            {
                var main = Open();
                Till.Type(main, "6901234567892");
                main.SKey = "可口可乐";
                Till.Call(main, "Add_goods");
                // The cells read are name, spec, price, bargain price, line amount and product
                // price ID. The line amount follows the bargain price when one is set.
                rows = Till.Grid(main).Rows.Cast<DataGridViewRow>().Select(r => new[] { r.Cells[3].Value, r.Cells[4].Value, r.Cells[6].Value, r.Cells[7].Value, r.Cells[11].Value, r.Cells[16].Value }.Select(Convert.ToString).ToArray()).ToArray();
                Pay(main, 3);
            }, PickSecond);
            Assert.Equal(new[] { "可口可乐", "500ml", "3.5", "", "3.5", "101" }, rows[0]);
            Assert.Equal(new[] { "可口可乐", "1.25L", "6.5", "5.90", "5.90", "102" }, rows[1]);
            var order = (JObject)List("orders").Single();
            Assert.Equal(new[] { "3", "9.4", "7" }, new[] { "payMethod", "rmbPrice", "shiftLogId" }.Select(k => (string)order[k]));
            Assert.Equal(new[] { 101, 102 }, order["items"].Select(i => (int)i["productPriceId"]));
            Assert.Equal("1|" + order["id"] + "|" + order["orderSn"], Till.Scalar("select concat(is_uploaded, '|', oa_order_id, '|', order_sn) from sell_order"));
            Assert.Contains("订单编号：" + order["orderSn"], File.ReadAllText("lpt1"));
        }

        /// <summary>
        /// A member with balance 500 and score 120 pays for a 3.00 item by card. The server's order
        /// must show integral 0.3, which is 0.1 point per unit spent, and the member must end at
        /// 497 and 120.3.
        /// </summary>
        [Fact]
        public void MemberCardPayEarnsPointsByTheServersRule()
        {
            Till.Sql("delete from member where card='8800000001'");
            Till.Sql("insert into member (mem_id, card, name, balance, score, provider_id, mem_provider_id, status) values (1, '8800000001', '张三', 500, 120, 10, 10, 1)");
            Till.Run(() =>
            {
                var main = Open();
                main.S_CARD = "8800000001";
                Till.Type(main, "6901234567892");
                Pay(main, 4);
            });
            var order = List("orders").Single();
            Assert.Equal(new[] { "4", "3", "0.3", "8800000001" }, new[] { "payMethod", "cardPrice", "integral", "card" }.Select(k => (string)order[k]));
            Assert.Equal(new[] { 497.0, 120.3 }, new[] { "balance", "score" }.Select(k => (double)List("members")[0][k]));
        }

        /// <summary>
        /// Member 8800000002, whose balance is 50 in the server data as the F3 test shows, tries to
        /// pay 60 by card. PayThread is called directly because Pay would assert success. The run
        /// must end with both flags false, the server's refusal in S_MSG and no order stored on
        /// either side.
        /// </summary>
        [Fact]
        public void ASaleTheServerRefusesIsNotStored()
        {
            Till.Sql("delete from sell_order");
            Till.Run(() =>
            {
                var main = Open();
                main.S_CARD = "8800000002";
                main.SMoney = "60";
                Till.Call(main, "Add_goods");
                main.MONEY = main.ACTUAL_MONEY = 60;
                main.MONEY_TYPE = 4;
                Main.B_RUN = true;
                Till.Call(main, "PayThread");
            });
            Assert.Equal(new object[] { false, false, "订单上传失败！会员余额不足" }, new object[] { Main.B_RUN, Main.B_SUCCESS, Main.S_MSG });
            Assert.Empty(List("orders"));
            Assert.Equal("0", Till.Scalar("select count(*) from sell_order"));
        }

        /// <summary>
        /// Pay type 7 goes through PayThreadBank. The uploaded order must carry the amount as
        /// bankPrice, and the local row must keep the server id.
        /// </summary>
        [Fact]
        public void BankCardPayUploadsTheOrder()
        {
            Till.Sql("delete from sell_order");
            Till.Run(() =>
            {
                var main = Open();
                Till.Type(main, "6920152400013");
                Pay(main, 7, "PayThreadBank");
            });
            var order = List("orders").Single();
            Assert.Equal(new[] { "7", "4.5" }, new[] { "payMethod", "bankPrice" }.Select(k => (string)order[k]));
            Assert.Equal("1|" + order["id"], Till.Scalar("select concat(is_uploaded, '|', oa_order_id) from sell_order"));
        }

        /// <summary>
        /// With IS_RESTAURANT set, foods come from the server both by name (second pick, amount 18,
        /// ID 1102) and by barcode (bargain 4.50, ID 1301). The bargain cell must stay empty for
        /// the food that has no bargain.
        /// </summary>
        [Fact]
        public void RestaurantFoodComesFromTheServer()
        {
            string[][] rows = null;
            Till.Run(() =>
            {
                var main = Open();
                main.IS_RESTAURANT = true;
                main.SKey = "宫保鸡丁";
                Till.Call(main, "Add_food");
                Till.Type(main, "6970000000013");
                rows = Till.Grid(main).Rows.Cast<DataGridViewRow>().Select(r => new[] { r.Cells[3].Value, r.Cells[4].Value, r.Cells[7].Value, r.Cells[11].Value, r.Cells[16].Value }.Select(Convert.ToString).ToArray()).ToArray();
            }, PickSecond);
            Assert.Equal(new[] { "宫保鸡丁", "小份", "", "18", "1102" }, rows[0]);
            Assert.Equal(new[] { "酸梅汤", "杯", "4.50", "4.50", "1301" }, rows[1]);
        }

        /// <summary>
        /// Sets the server's price 1102 to bargainPrice 0 before the run. The line must then show
        /// no bargain and keep the amount at 18, so a zero bargain counts as none rather than as
        /// free.
        /// </summary>
        [Fact]
        public void FoodWithBargainPriceZeroSellsAtItsPrice()
        {
            List("foods").SelectMany(f => f["prices"]).Single(p => (int)p["id"] == 1102)["bargainPrice"] = 0;
            string[] row = null;
            Till.Run(() =>
            {
                var main = Open();
                main.IS_RESTAURANT = true;
                main.SKey = "宫保鸡丁";
                Till.Call(main, "Add_food");
                var r = Till.Grid(main).Rows[0];
                row = new[] { r.Cells[7].Value, r.Cells[11].Value, Till.Get<Label>(main, "label_money").Text }.Select(Convert.ToString).ToArray();
            }, PickSecond);
            Assert.Equal(new[] { "", "18", "￥18.00" }, row);
        }

        /// <summary>
        /// F3 opens Search_member, and the callback types 13900000002 and queues Enter through
        /// Later. The result dialog selects the single hit and returns OK. Main must then hold that
        /// member's card, name and balance.
        /// </summary>
        [Fact]
        public void F3FindsAMemberOnTheServer()
        {
            string[] shown = null;
            Till.Run(() =>
            {
                var main = Open();
                Till.Type(main, "", Keys.F3);
                shown = new[] { main.S_CARD, main.S_NAME, main.S_BALANCE };
            }, f =>
            {
                if (f is Search_member)
                {
                    Till.Get<TextBox>(f, "textBox_card").Text = "13900000002";
                    Later(f, () => Till.Call(f, "Search_member_KeyDown", f, new KeyEventArgs(Keys.Return)));
                }
                else if (f is Search_member_res)
                {
                    var owner = (Search_member)f.Owner;
                    owner.SELECTED_MEM_DATA = owner.SEARCHED_MEM_DATA.Single();
                    f.DialogResult = DialogResult.OK;
                }
            });
            Assert.Equal(new[] { "8800000002", "李四", "50" }, shown);
        }

        /// <summary>
        /// Returning Cancel from the result list must leave S_CARD empty.
        /// </summary>
        [Fact]
        public void CancellingTheMemberListLeavesNoMember()
        {
            string card = null;
            Till.Run(() =>
            {
                var main = Open();
                Till.Type(main, "", Keys.F3);
                card = main.S_CARD;
            }, f =>
            {
                if (f is Search_member)
                {
                    Till.Get<TextBox>(f, "textBox_card").Text = "13900000002";
                    Later(f, () => Till.Call(f, "Search_member_KeyDown", f, new KeyEventArgs(Keys.Return)));
                }
                else if (f is Search_member_res) f.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal("", card);
        }

        /// <summary>
        /// An unknown pickup code must give two messages and add nothing. A known one adds its line
        /// marked paid, with 2, 90 and 10.8 in the cells read. Space then clears the basket,
        /// reports success and closes that pickup order on the server, while the first server entry
        /// stays open.
        /// </summary>
        [Fact]
        public void PickupCodeFillsTheBasketAsPaidAndSpaceClosesIt()
        {
            string[] row = null;
            string money = null;
            Till.Run(() =>
            {
                var main = Open();
                Till.Type(main, "20249999999999999999");
                Till.Type(main, "20240501000000000002");
                var r = Till.Grid(main).Rows.Cast<DataGridViewRow>().Single();
                row = new[] { r.Cells[3].Value, r.Cells[8].Value, r.Cells[10].Value, r.Cells[11].Value, r.Cells[12].Value }.Select(Convert.ToString).ToArray();
                money = Till.Get<Label>(main, "label_money").Text;
                Till.Type(main, "", Keys.Space);
                Assert.Equal(0, Till.Grid(main).RowCount);
            });
            Assert.Equal(new[] { "酸梅汤", "2", "90", "10.8", "已付" }, row);
            Assert.Equal("￥10.80", money);
            Assert.Equal(new[] { "取单错误：取单码不存在！", "无此商品！", "订单自取成功！" }, Till.Messages);
            Assert.Equal(new[] { false, true }, List("pickupOrders").Select(o => (bool)o["closed"]));
        }

        /// <summary>
        /// A second server pickup order with the same code adds one unit of price ID 1201. The
        /// basket then holds both orders: 2 rows, 3 items, and 12.80 = 10.80 + 2.00.
        /// </summary>
        [Fact]
        public void PickupCodeOfTwoOrdersShowsTheirSum()
        {
            List("pickupOrders").Add(new JObject { ["qrCode"] = "20240501000000000002", ["orderId"] = 9003, ["providerId"] = 10, ["closed"] = false,
                ["lines"] = new JArray(new JObject { ["productPriceId"] = 1201, ["number"] = 1 }) });
            string[] shown = null;
            Till.Run(() =>
            {
                var main = Open();
                Till.Type(main, "20240501000000000002");
                shown = new[] { Till.Grid(main).RowCount.ToString(), Till.Get<Label>(main, "label_goods_no").Text, Till.Get<Label>(main, "label_money").Text };
            });
            Assert.Equal(new[] { "2", "【自取订单】共3件", "￥12.80" }, shown);
        }

        /// <summary>
        /// With the server stopped, a cash sale of 12.5 must be stored with is_uploaded 0. Then the
        /// server is restarted, member 8800000003 is added and has_sync is set to 1. Opening Main
        /// and joining its thread must upload the order, mark it uploaded with the server's order
        /// number, save the member with balance 30.00, and flag every server member as downloaded.
        /// </summary>
        [Fact]
        public void SyncUploadsOfflineSalesAndDownloadsMembers()
        {
            Till.Sql("delete from sell_order");
            Till.Sql("delete from member where provider_id=10");
            server.Stop();
            Till.Run(() =>
            {
                var main = Open();
                main.SMoney = "12.5";
                Till.Call(main, "Add_goods");
                Pay(main, 3);
            });
            Assert.Equal("0", Till.Scalar("select is_uploaded from sell_order"));
            server.Start(Url + "/", data);
            List("members").Add(new JObject { ["id"] = 3, ["providerId"] = 10, ["card"] = "8800000003", ["name"] = "王五", ["status"] = 1, ["balance"] = 30 });
            Till.Sql("update base_setup set has_sync=1 where provider_id=10");
            // Join waits for the background thread that the new Main started, so the assertions
            // below see a finished sync.
            Till.Run(() => Till.Get<System.Threading.Thread>(Open(), "thread").Join());
            var order = List("orders").Single();
            Assert.Equal(new[] { "3", "12.5" }, new[] { "payMethod", "rmbPrice" }.Select(k => (string)order[k]));
            Assert.Equal("1|" + order["orderSn"], Till.Scalar("select concat(is_uploaded, '|', order_sn) from sell_order"));
            Assert.Equal("王五|30.00", Till.Scalar("select concat(name, '|', balance) from member where card='8800000003'"));
            Assert.True(List("members").All(m => (bool)m["downloaded"]));
        }

        /// <summary>
        /// Runs Main.UpdateThread with conf.config copied in and an old RalmeRa-1.0.1.txt present.
        /// The "提示" prompt is answered Yes, and the AutoUpdate form must show version 1.0.1, its
        /// title and its notes. Pressing OK must replace the file with the server's copy and keep
        /// the old text as .old.
        /// </summary>
        [Fact]
        public void ANewerVersionBringsUpTheUpdateWhichDownloadsIt()
        {
            File.Copy(Path.Combine(Till.Bin, "conf.config"), "conf.config", true);
            string file = "RalmeRa-1.0.1.txt";
            File.WriteAllText(file, "旧版");
            string prompt = null, shown = null;
            Till.Run(Main.UpdateThread, f =>
            {
                if (f is AutoUpdate)
                {
                    shown = string.Join("|", new[] { "label_version", "label_title", "textBox_content" }.Select(c => f.Controls[c].Text));
                    Later(f, () => Till.Call(f, "Button_OK_Click", null, EventArgs.Empty));
                }
                else
                {
                    prompt = f.Text;
                    f.DialogResult = DialogResult.Yes;
                }
            });
            Assert.Equal("提示", prompt);
            Assert.Equal("新版本：1.0.1|收银台 1.0.1|修复若干问题", shown);
            Assert.Equal(File.ReadAllText(Path.Combine(Till.Bin, "files", "RalmeRa-1.0.1.txt")), File.ReadAllText(file));
            Assert.Equal("旧版", File.ReadAllText(file + ".old"));
        }

        [Fact]
        public void ShiftsAndErrorsReachTheServer()
        {
            object back = Activator.CreateInstance(typeof(Main).Assembly.GetType("RalmeRa.BackInterface"));
            // args[5] starts at 0 and later becomes the last, shift-ID entry of the update list.
            // MethodInfo.Invoke copies ref and out results back into this array.
            var args = new object[] { "10", "1", "100", "200", "00:11:22:33:44:55", 0 };
            typeof(Main).Assembly.GetType("RalmeRa.BackInterface").GetMethod("ShiftLogAdd").Invoke(back, args);
            Main.PROVIDER_ID = 10;
            // The list follows the order Succession builds: standby 200, card, WeChat and Alipay
            // 0, cash 35.5, total 35.5, return 0, shift ID. The server must show standbyAmount
            // 200, rmbAmount 35.5 and a quitAt time.
            Till.Call(back, "ShiftLogUpdate", new System.Collections.Generic.List<string> { "200", "0", "0", "0", "35.5", "35.5", "0", args[5].ToString() });
            Till.Call(back, "UploadErr", "10", "总店", "M01", "更新产品数量失败：超时", "1");
            var shift = List("shiftLogs").Single();
            Assert.Equal(new[] { "1", "200", "35.5" }, new[] { "id", "standbyAmount", "rmbAmount" }.Select(k => (string)shift[k]));
            Assert.NotNull(shift["quitAt"]);
            Assert.Equal("更新产品数量失败：超时", (string)List("errors").Single()["error"]);
        }
    }
}

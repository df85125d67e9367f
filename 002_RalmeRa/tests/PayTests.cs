/*
 * Drives the till's payment path end to end against the database. Each test reseeds the setup, a
 * cashier, a member and two products, fills the basket on the main window inside Till.Run, and
 * answers the pay dialog through the form handler passed as Run's second argument. That handler
 * queues its clicks with BeginInvoke so they run once the dialog is up, and a dialog left open is
 * cancelled so the test can go on. Assertions then read sell_order, stock, member balance and
 * score, the receipt and drawer bytes written to the file lpt1, and the day's log. Stock and
 * member updates commit after the dialog closes, so those checks poll with WaitFor.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RalmeRa.Tests
{
    /// <summary>Taking payment: Money_type / Bank_pay, the stored order, stock, member, receipt and drawer.</summary>
    public class PayTests : IDisposable
    {
        /// <summary>
        /// Bar codes stored in product_price.bar_code by Seed; Basket scans them in shop mode,
        /// while the restaurant test types the food codes 9101 and 9102 instead.
        /// </summary>
        const string Cola = "6971000000013", Biscuit = "6971000000020";

        // Other tests expect shop mode without rounding.
        public void Dispose()
        {
            // xUnit disposes the class instance after every test, so this reset runs even when an
            // assertion has failed; auto_print is left at the 1 that Seed set.
            Till.Sql("update base_setup set is_restaurant=0, need_rounded=0 where provider_id=0");
        }

        static void Seed(int restaurant = 0, int rounded = 0, double colaPrice = 3.50)
        {
            Till.Folder();
            Till.Sql("update base_setup set is_restaurant=@0, need_rounded=@1, auto_print=1 where provider_id=0", restaurant, rounded);
            foreach (string t in new[] { "sell_sub_order", "sell_order", "member_balance_log", "member_score_log", "product_type_member_score" })
                Till.Sql("delete from " + t);
            Till.Sql("delete from product where product_id in (9001,9002)");
            Till.Sql("delete from product_price where product_id in (9001,9002)");
            Till.Sql("delete from member where card='M001'");
            Till.Sql("delete from cashier where emp_no='admin'");
            // The password is stored through MySQL md5 of its text; the failed bank-card test
            // deletes this row mid-test so that the order save reports the user as missing.
            Till.Sql("insert into cashier (emp_no, work_no, psw, name) values ('admin','001',md5('123456'),'张三')");
            Till.Sql("insert into member (card, name, balance, score) values ('M001','李四',50,0)");
            // Both products start with stock 100, so selling two cola leaves 98.00; when
            // restaurant is 1 the food flag is set and 9101/9102 become the codes typed at the
            // till.
            AddProduct(9001, "测试可乐", Cola, colaPrice, restaurant, "9101");
            AddProduct(9002, "测试饼干", Biscuit, 10.00, restaurant, "9102");
        }

        static void AddProduct(int id, string name, string code, double price, int food, string foodCode)
        {
            // id fills both id and product_id; category 77 is the one the member score rule
            // targets, and num 100 here is the product-table stock the restaurant test reads back.
            Till.Sql("insert into product (id, product_id, product_name, product_type_id, unit, price, num, is_food) values (@0,@0,@1,77,'个',@2,100,@3)", id, name, price, food);
            // The price row carries the scanned bar code, the stock read by Stock, and OA ids
            // derived from id, so 9001 gets price id 19001.
            Till.Sql("insert into product_price (product_id, product_name, spec_real, retail_price, unit, num, bar_code, OA_product_id, OA_product_price_id, is_food, food_code)" +
                " values (@0,@1,'500ml',@2,'个',100,@3,@0,@0+10000,@4,@5)", id, name, price, code, food, foodCode);
        }

        // 2 x 3.50 + 1 x 10.00
        static void Basket(Main main, string cola = Cola, string biscuit = Biscuit)
        {
            // Two scans of the same code end up as one line of quantity 2, which is why three
            // scans leave two sell_sub_order rows.
            Till.Type(main, cola);
            Till.Type(main, cola);
            Till.Type(main, biscuit);
        }

        /// <summary>
        /// Runs the steps on the dialog once Till's timer tick has returned, so the message boxes and
        /// Money_progress they open are seen and closed; a dialog still open afterwards is cancelled.
        /// </summary>
        static void Later(Form f, Action steps)
        {
            // BeginInvoke queues the steps on the dialog's message loop instead of running them
            // inside the show handler, so the dialog is fully open before its buttons are clicked.
            f.BeginInvoke((Action)(() =>
            {
                steps();
                // A modal dialog still waiting for input would hold the test; Visible is checked
                // because an accepted OK may already have closed it.
                if (f.Visible && f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
            }));
        }

        /// <summary>Answers Money_type: picks the pay type button, then types each input and presses OK.</summary>
        static Action<Form> Pay(string button, params string[] inputs)
        {
            return f =>
            {
                // Run's handler sees every form that opens, Bank_pay included; only Money_type is
                // answered here.
                if (!(f is Money_type)) return;
                Later(f, () =>
                {
                    // A null button keeps the dialog's default pay type, which the cash sale
                    // stores as money_type 3.
                    if (button != null) Till.Call(f, "Button_type_Click", f.Controls[button], EventArgs.Empty);
                    // Each input is one OK press, so a refused amount can be followed by an
                    // accepted one: "10" then "20" against 17.00 gives one message and then change
                    // 3.00.
                    foreach (string input in inputs)
                    {
                        f.Controls["textBox_input"].Text = input;
                        Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
                    }
                });
            };
        }

        // ProcessOtherThread runs after the pay dialog closes.
        static string WaitFor(string expected, string sql, params object[] args)
        {
            // Polls up to 100 times with 100 ms between tries, about ten seconds. The comparison
            // is exact text, so expected must match the column's formatting, such as "98.00". On
            // timeout the last value read is returned, so the assertion shows what was found.
            string value = null;
            for (int i = 0; i < 100 && value != expected; i++)
            {
                value = Till.Scalar(sql, args);
                if (value != expected) Thread.Sleep(100);
            }
            return value;
        }

        static string Stock(int id)
        {
            // The id is an int, so concatenating it into the SQL needs no quoting.
            return "select num from product_price where product_id=" + id;
        }

        [Fact]
        public void CashSaleStoresOrderReducesStockPrintsReceipt()
        {
            Seed();
            string change = null, total = null;
            int rows = -1;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Basket(main);
                Till.Type(main, "", Keys.Space);
                rows = Till.Grid(main).Rows.Count;
                total = Till.Get<Label>(main, "label_total").Text;
            }, f =>
            {
                // The change label is read as the dialog closes, after the accepted 20 has set it.
                if (f is Money_type) f.FormClosing += (s, e) => change = f.Controls["label_change"].Text;
                Pay(null, "10", "20")(f);
            });
            // The first input of 10 is below the 17.00 due, so it is refused with this message and
            // the dialog stays open for 20.
            Assert.Equal(new[] { "实收现金不能少于应收金额！" }, Till.Messages);
            Assert.Equal("找零：3.00", change);
            // A cash sale stores money_type 3 and is_billed 1, with the received and actual
            // amounts both at the 17.00 due.
            Assert.Equal("17.00|17.00|3|1", Till.Scalar("select concat_ws('|', rmb_price, sell_actual_amount, money_type, is_billed) from sell_order"));
            Assert.Equal("2", Till.Scalar("select count(*) from sell_sub_order"));
            // Stock falls by the quantities sold, 100 − 2 and 100 − 1, once the post-payment work
            // has committed.
            Assert.Equal("98.00", WaitFor("98.00", Stock(9001)));
            Assert.Equal("99.00", WaitFor("99.00", Stock(9002)));
            // The basket is emptied after a successful payment, and label_total read afterwards
            // reports one order worth 17.00.
            Assert.Equal(0, rows);
            Assert.Contains("订单总数量是1，总金额是17.00", total);
            // auto_print sends the receipt to the file lpt1 in the working folder; it is read with
            // Encoding.Default so that its Chinese text compares.
            string receipt = File.ReadAllText("lpt1", Encoding.Default);
            foreach (string s in new[] { "默认门店 收银小票", "收银员：001", "测试可乐", "3.50/个", "测试饼干", "总金额：17.00元", "现金支付：17.00元" })
                Assert.Contains(s, receipt);
            // The customer display's port cannot open here: logged, and payment went on.
            Assert.Contains("发送信息至电子显示条屏失败", File.ReadAllText("log" + DateTime.Now.ToString("yyyyMMdd") + ".txt", Encoding.Default));
        }

        [Fact]
        public void MemberCardPayTakesBalanceAndAddsScore()
        {
            Seed();
            // One score point per 1.00 spent in category 77; presetting the score to 5 lets the
            // score log be checked for 5.00 as the starting value.
            Till.Sql("insert into product_type_member_score (provider_id, product_type_id, amount_value, score_value) values (0,77,1,1)");
            Till.Sql("update member set score=5 where card='M001'");
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                // As Search_member sets them.
                main.S_CARD = "M001";
                main.S_NAME = "李四";
                main.S_SCORE = "0";
                main.S_BALANCE = "50.00";
                Till.Type(main, Biscuit);
                Till.Type(main, "", Keys.Space);
            }, Pay("button_card", ""));
            Assert.Empty(Till.Messages);
            Assert.Equal("4|10.00|M001", Till.Scalar("select concat_ws('|', money_type, card_price, card) from sell_order"));
            // 50.00 − 10.00; the balance log must hold the same before and after values.
            Assert.Equal("40.00", WaitFor("40.00", "select balance from member where card='M001'"));
            Assert.Equal("50.00|40.00", WaitFor("50.00|40.00", "select concat_ws('|', balance_before, balance_after) from member_balance_log where card='M001'"));
            Assert.Equal("5.00", WaitFor("5.00", "select score_before from member_score_log where card='M001'"));
            // Only a rise above 5 is asserted, not an exact new score.
            Assert.True(double.Parse(Till.Scalar("select score from member where card='M001'")) > 5);
        }

        [Fact]
        public void CategoryPointsRuleIsSavedThenUpdated()
        {
            Seed();
            bool saved = false, updated = false;
            Till.Run(() =>
            {
                // Saves the rule for category 77 twice: first with amount 1, then with amount 2.
                var db = new Mysql.MysqlDatabase(null);
                saved = db.SaveOneTypeScore("77", "饮料", "1", "1");
                updated = db.SaveOneTypeScore("77", "饮料", "2", "1");
            });
            Assert.True(saved && updated);
            // The read shows 2.00, so the second save for the same category overwrote amount_value
            // rather than leaving the first values in place.
            Assert.Equal("饮料|2.00|1.00", Till.Scalar("select concat_ws('|', product_type_name, amount_value, score_value) from product_type_member_score"));
        }

        [Fact]
        public void MemberCardScoreCountsTheCardAmountOnceOverSeveralLines()
        {
            Seed();
            Till.Sql("insert into product_type_member_score (provider_id, product_type_id, amount_value, score_value) values (0,77,1,1)");
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                main.S_CARD = "M001";
                main.S_BALANCE = "50.00";
                Basket(main);
                Till.Type(main, "", Keys.Space);
            }, Pay("button_card", ""));
            // With the 1:1 rule, the card amount of 17.00 across two lines becomes 17.00 integral,
            // counted once for the order.
            Assert.Equal("17.00|17.00", Till.Scalar("select concat_ws('|', card_price, integral) from sell_order"));
            Assert.Equal("17.00", WaitFor("17.00", "select score from member where card='M001'"));
        }

        [Fact]
        public void BankCardPayStoresMoneyType7()
        {
            Seed();
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Basket(main);
                // F8 opens Bank_pay directly instead of Money_type, and its OK takes the full
                // amount.
                Till.Type(main, "", Keys.F8);
            }, f => { if (f is Bank_pay) Later(f, () => Till.Call(f, "Button_OK_Click", f, EventArgs.Empty)); });
            Assert.Empty(Till.Messages);
            // Bank pay stores money_type 7, with bank_price carrying the whole 17.00.
            Assert.Equal("7|17.00|17.00", Till.Scalar("select concat_ws('|', money_type, bank_price, sell_actual_amount) from sell_order"));
            Assert.Equal("98.00", WaitFor("98.00", Stock(9001)));
        }

        [Fact]
        public void F10OpensTheCashDrawer()
        {
            Seed();
            // F10 on an empty basket opens the drawer without any sale.
            Till.Run(() => Till.Type(Till.OpenMain(), "", Keys.F10));
            byte[] bytes = File.ReadAllBytes("lpt1");
            // Only the first four bytes written to lpt1 on F10 are compared.
            Assert.Equal(new byte[] { 27, (byte)'p', 0, 60 }, bytes.Take(4).ToArray());
        }

        [Fact]
        public void RestaurantSaleIsStoredAndTheTillGoesOn()
        {
            Seed(restaurant: 1);
            string total = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                // These are the food codes Seed stores when restaurant is 1, typed in place of bar
                // codes.
                Basket(main, "9101", "9102");
                Till.Type(main, "", Keys.Space);
                // ProcessOtherThread commits on its worker thread; the till must still be there.
                WaitFor("101.00", "select num from product where product_id=9002");
                // Gives the worker time past the stock commit, so the next scan runs after the
                // whole save.
                Thread.Sleep(500);
                // A scan after the sale starts a fresh basket, so label_money shows only the one
                // cola at ￥3.50.
                Till.Type(main, "9101");
                total = Till.Get<Label>(main, "label_money").Text;
            }, Pay(null, ""));
            Assert.Empty(Till.Messages);
            Assert.Equal("17.00|1", Till.Scalar("select concat_ws('|', rmb_price, is_food) from sell_order"));
            // In restaurant mode the product table's num rises by the quantity sold: 100 + 2 for
            // cola, and 100 + 1 for the biscuit awaited above.
            Assert.Equal("102.00", Till.Scalar("select num from product where product_id=9001"));
            Assert.Equal("￥3.50", total);
        }

        [Fact]
        public void FailedBankCardSaveIsReportedAndTheTillGoesOn()
        {
            Seed();
            int rows = -1;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Basket(main);
                // Removing the cashier after the basket is filled makes the save at OK fail.
                Till.Sql("delete from cashier where emp_no='admin'");
                Till.Type(main, "", Keys.F8);
                rows = Till.Grid(main).Rows.Count;
            }, f => { if (f is Bank_pay) Later(f, () => Till.Call(f, "Button_OK_Click", f, EventArgs.Empty)); });
            Assert.Equal(new[] { "用户admin不存在！" }, Till.Messages);
            Assert.Equal("0", Till.Scalar("select count(*) from sell_order"));
            // The failed save stores no order and keeps the basket's two lines for another try.
            Assert.Equal(2, rows);
        }

        [Fact]
        public void CombinedPayIsRoundedAndSplit()
        {
            // need_rounded=1 with a cola price of 3.68 gives a due amount whose cents must be
            // rounded.
            Seed(rounded: 1, colaPrice: 3.68);
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                main.S_CARD = "M001";
                main.S_BALANCE = "50.00";
                Basket(main);
                Till.Type(main, "", Keys.Space);
            }, f =>
            {
                if (!(f is Money_type)) return;
                Later(f, () =>
                {
                    Till.Call(f, "Button_type_Click", f.Controls["button_portfolio"], EventArgs.Empty);
                    var box = f.Controls["groupBox_portfolio"].Controls;
                    // 10 + 7 = 17.00 misses the rounded 17.30 due, so the first OK is refused; 7.3
                    // then makes the parts add up.
                    box["textBox_rmb"].Text = "10";
                    box["textBox_card"].Text = "7";
                    Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
                    box["textBox_card"].Text = "7.3";
                    Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
                });
            });
            // 2 x 3.68 + 10.00 = 17.36, rounded down to 17.30
            Assert.Equal(new[] { "组合支付金额合计须等于应收金额！" }, Till.Messages);
            // Combined pay stores money_type 5, the rounded actual amount, each part, and
            // sell_amount still unrounded at 17.36.
            Assert.Equal("5|17.30|10.00|7.30|17.36", Till.Scalar("select concat_ws('|', money_type, sell_actual_amount, rmb_price, card_price, sell_amount) from sell_order"));
            // Only the card part is taken from the balance: 50.00 − 7.30.
            Assert.Equal("42.70", WaitFor("42.70", "select balance from member where card='M001'"));
        }

        [Fact]
        public void ShortcutKeyPicksWeChatAndTakesThePayCode()
        {
            Seed();
            string label = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Basket(main);
                Till.Type(main, "", Keys.Space);
            }, f =>
            {
                if (!(f is Money_type)) return;
                Later(f, () =>
                {
                    Till.Call(f, "Money_type_KeyDown", f, new KeyEventArgs(Keys.Control | Keys.A));  // select all, not Alipay
                    // After Ctrl+A the input label is still the cash one, showing that A held with
                    // Control did not switch the pay type.
                    label = f.Controls["label_input"].Text;
                    // W alone picks WeChat; the pay code is then submitted with Return rather than
                    // the OK button.
                    Till.Call(f, "Money_type_KeyDown", f, new KeyEventArgs(Keys.W));
                    f.Controls["textBox_input"].Text = "134567890123456789";
                    Till.Call(f, "Money_type_KeyDown", f, new KeyEventArgs(Keys.Return));
                });
            });
            Assert.Equal("实收现金：", label);
            Assert.Empty(Till.Messages);
            // money_type 2 puts the whole 17.00 in wx_price with no cash part and stores the typed
            // code.
            Assert.Equal("2|17.00|0.00|134567890123456789", Till.Scalar("select concat_ws('|', money_type, wx_price, rmb_price, pay_code) from sell_order"));
        }

        [Fact]
        public void PayDialogRefusalsAndScannedGoods()
        {
            Seed();
            int rows = -1;
            // Each Space opens a new Money_type, and the handler takes the next step in order, so
            // three presses meet the three steps.
            var steps = new System.Collections.Generic.List<Action<Form>>
            {
                Pay("button_card", ""),          // no member chosen
                Pay("button_wx", ""),            // no pay code
                Pay(null, Biscuit),              // a goods code scanned into the dialog
            };
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Cola);
                // After its step, each dialog still open is cancelled by Later, so the next Space
                // opens a fresh one.
                for (int i = 0; i < 3; i++) Till.Type(main, "", Keys.Space);
                rows = Till.Grid(main).Rows.Count;
            }, f => { if (f is Money_type) { var step = steps[0]; steps.RemoveAt(0); step(f); } });
            // The scanned code draws no message: it adds the biscuit as a second line, and no
            // payment is stored.
            Assert.Equal(new[] { "请先输入会员！", "请扫描付款码！" }, Till.Messages);
            Assert.Equal(2, rows);
            Assert.Equal("0", Till.Scalar("select count(*) from sell_order"));
        }
    }
}

/*
 * Offline checks of parking and recalling baskets, credit sales and their settlement, and the
 * order-history dialog. Seed resets the folder and the relevant MySQL tables, then adds one
 * cashier and products A, B and C. Pay runs a cash payment on a worker thread behind the progress
 * dialog. Tests press keys on Main through Till.Type and answer dialogs in Till.Run's callback,
 * using Press or direct handler calls. They then check messages, grid columns, table contents and
 * the lpt1 receipt.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RalmeRa.Tests
{
    /// <summary>Jobs 12-14: park and recall, credit and settle, order history.</summary>
    public class ParkCreditHistoryTests
    {
        const string A = "6900000000011", B = "6900000000028", C = "6900000000035";

        /// <summary>
        /// Products get IDs 9001 to 9003 in the order A, B, C, prices 3.50, 12.00 and 5.00, and
        /// bargain_price -1, which the basket shows as an empty bargain cell.
        /// </summary>
        static void Seed()
        {
            Till.Folder();
            foreach (string t in new[] { "cashier", "product", "product_price", "delay_list", "delay_sub_list", "sell_order", "sell_sub_order" })
                Till.Sql("delete from " + t);
            Till.Sql("insert into cashier (emp_no, work_no, psw, name) values ('admin', '001', md5('123456'), '张三')");
            int id = 9001;
            foreach (var p in new[] { Tuple.Create(A, "牛奶", "3.50"), Tuple.Create(B, "大米", "12.00"), Tuple.Create(C, "面包", "5.00") })
            {
                Till.Sql("insert into product (product_id, product_name, price, unit, pinyin_name) values (@0, @1, @2, '个', '')", id, p.Item2, p.Item3);
                Till.Sql("insert into product_price (product_id, product_name, spec_real, retail_price, special_price, unit, bar_code, OA_product_id, OA_product_price_id," +
                    " bargain_price, bargain_start_time, bargain_end_time) values (@0, @1, '1个', @2, @2, '个', @3, @0, @0, -1, '2000-01-01', '2000-01-01')", id, p.Item2, p.Item3, p.Item1);
                id++;
            }
        }

        /// <summary>Pays the basket in cash the way Money_type does: fields, PayThread, Money_progress.</summary>
        static void Pay(Main main)
        {
            main.MONEY = Till.Get<double>(main, "dAmount");
            main.MONEY_TYPE = 3;
            main.ACTUAL_MONEY = main.MONEY;
            main.DISCOUNT = 100;
            main.IS_CASH = true;
            Main.B_RUN = true;
            Main.B_SUCCESS = false;
            new Thread(main.PayThread).Start();
            new Money_progress { Owner = main }.ShowDialog();
        }

        static DataGridView Grid(Form f, string name) { return (DataGridView)f.Controls[name]; }

        static string[] Column(DataGridView g, int col)
        {
            return g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[col].Value)).ToArray();
        }

        /// <summary>Presses a key on a dialog's order list (the list's own KeyDown handler).</summary>
        static void Press(Form f, Keys key, int row = 0)
        {
            var g = Grid(f, "dataGridView_order");
            // The current cell chooses the row the handler acts on. row defaults to 0, the first
            // order.
            g.CurrentCell = g.Rows[row].Cells[0];
            Till.Call(f, "DataGridView_order_KeyDown", g, new KeyEventArgs(key));
        }

        /// <summary>
        /// Parks A, A and B with PageDown, sells C, then recalls parked order 1 with PageUp and
        /// pays it. The basket must rebuild both lines as unpaid and not bulk: A at 2 × 3.50 =
        /// 7.00, and B at 12.00. The park row must then be gone, two sales must be stored, and the
        /// receipt must name park number 1.
        /// </summary>
        [Fact]
        public void ParkedOrderIsRecalledWithItsLinesAndPaid()
        {
            Seed();
            string[] listed = null, lines = null;
            object[][] basket = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, A);
                Till.Type(main, A);
                Till.Type(main, B);
                Till.Type(main, "", Keys.Next);
                Assert.Equal(0, Till.Grid(main).RowCount);
                Till.Type(main, C);
                Pay(main);
                Till.Type(main, "", Keys.Prior);
                basket = Till.Grid(main).Rows.Cast<DataGridViewRow>()
                    .Select(r => new[] { r.Cells[1].Value, r.Cells[6].Value, r.Cells[8].Value, r.Cells[11].Value, r.Cells[12].Value, r.Cells[14].Value }).ToArray();
                Assert.Equal("1", Till.Scalar("select count(*) from delay_list"));
                Pay(main);
            }, f =>
            {
                if (!(f is GetDelayedOrder)) return;
                listed = Column(Grid(f, "dataGridView_order"), 0);
                lines = Column(Grid(f, "dataGridView_sub_order"), 1);
                Press(f, Keys.Enter);
            });
            Assert.Contains("挂单成功！挂单号是1。", Till.Messages);
            Assert.Equal(new[] { "1" }, listed);
            Assert.Equal(new[] { "牛奶", "大米" }, lines);
            Assert.Equal(2, basket.Length);
            Assert.Equal(new object[] { A, "3.50", "2.00", "7.00", "未付", "否" }, basket[0].Select(Convert.ToString));
            Assert.Equal(new object[] { B, "12.00", "1.00", "12.00", "未付", "否" }, basket[1].Select(Convert.ToString));
            Assert.Equal("0", Till.Scalar("select count(*) from delay_list"));
            Assert.Equal("2", Till.Scalar("select count(*) from sell_order"));
            Assert.Contains("挂单号：1", File.ReadAllText("lpt1"));
        }

        /// <summary>
        /// Seeds parked orders 5 (one bulk line weighing 0.50) and 6. Typing 7 then G must report
        /// the missing number and leave the basket empty, while 5 then G recalls directly. After
        /// Multiply, PageUp opens the list; searching 6 must list only order 6, and recalling it
        /// must put 面包 in the first row.
        /// </summary>
        [Fact]
        public void TypedNumberRecallsOnlyAnExistingParkedOrder()
        {
            Seed();
            // Parked order 5: one weighed, unpaid line without bargain price; order 6: one line.
            foreach (var o in new[] { new object[] { 5, "鸡蛋", 1, "0.50" }, new object[] { 6, "面包", 0, "0.00" } })
            {
                Till.Sql("insert into delay_list (delay_num, goods_num, delay_time) values (@0, 1, now())", o[0]);
                Till.Sql("insert into delay_sub_list (parent_id, barcode, product_id, product_name, unit, price, number, weight, amount, status, is_bulk, oa_product_price_id," +
                    " special_price, retail_price, bargain_price) values ((select max(id) from delay_list), '2000001', 9001, @0, '个', 8, 1, @2, 4, 0, @1, 9001, 8, 8, -1)", o[1], o[2], o[3]);
            }
            string[] line = null, searched = null;
            string recalled = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, "7", Keys.G);
                Assert.Equal(0, Till.Grid(main).RowCount);
                Till.Type(main, "5", Keys.G);
                var r = Till.Grid(main).Rows[0];
                line = new[] { 3, 7, 12, 14 }.Select(i => Convert.ToString(r.Cells[i].Value)).ToArray();
                Till.Type(main, "", Keys.Multiply);
                Till.Type(main, "", Keys.Prior);
                recalled = Convert.ToString(Till.Grid(main).Rows[0].Cells[3].Value);
            }, f =>
            {
                var box = (TextBox)f.Controls["textBox_credit_num"];
                box.Text = "6";
                Till.Call(f, "TextBox_credit_num_KeyDown", box, new KeyEventArgs(Keys.Enter));
                searched = Column(Grid(f, "dataGridView_order"), 0);
                Press(f, Keys.Enter);
            });
            Assert.Equal(new[] { "挂单号不存在！" }, Till.Messages);
            Assert.Equal(new[] { "鸡蛋", "", "未付", "是" }, line);
            Assert.Equal(new[] { "6" }, searched);
            Assert.Equal("面包", recalled);
        }

        /// <summary>
        /// Two credit sales made with F11, each confirmed in Credit, must get credit numbers 1 and
        /// 2 with money_type 0. The first F12 lists both and settles number 1 in cash through
        /// Money_reverse, which gives money_type 3. The second F12 must list only number 2 and is
        /// cancelled.
        /// </summary>
        [Fact]
        public void CreditSalesAreNumberedAndSettled()
        {
            Seed();
            string[] firstList = null, secondList = null;
            int lists = 0;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, A);
                Till.Type(main, "", Keys.F11);
                Till.Type(main, B);
                Till.Type(main, "", Keys.F11);
                Till.Type(main, "", Keys.F12);
                Till.Type(main, "", Keys.F12);
            }, f =>
            {
                if (f is Credit) Till.Call(f, "Button_OK_Click", null, EventArgs.Empty);
                else if (f is Money_reverse) Till.Call(f, "Button_cash_Click", null, EventArgs.Empty);
                else if (f is GetCreditedOrder && lists++ == 0)
                {
                    firstList = Column(Grid(f, "dataGridView_order"), 0);
                    Press(f, Keys.Enter);
                }
                else if (f is GetCreditedOrder)
                {
                    secondList = Column(Grid(f, "dataGridView_order"), 0);
                    f.DialogResult = DialogResult.Cancel;
                }
            });
            Assert.Empty(Till.Messages);
            Assert.Equal("1,1,3,3.50;1,2,0,12.00", Till.Scalar("select group_concat(is_credit, ',', credit_num, ',', money_type, ',', sell_actual_amount order by id separator ';') from sell_order"));
            Assert.Equal(new[] { "1", "2" }, firstList);
            Assert.Equal(new[] { "2" }, secondList);
        }

        /// <summary>
        /// Seeds one old credit sale (number 4, money_type 0). F11 on an empty basket must give
        /// "无款可收！", and a cancelled Credit dialog keeps the line in the basket. Cancelling the
        /// payment dialog after picking the credit order must leave money_type 0 and store no other
        /// sale.
        /// </summary>
        [Fact]
        public void CreditIsRefusedOnAnEmptyBasketAndCancelledDialogsChangeNothing()
        {
            Seed();
            Till.Sql("insert into sell_order (is_credit, credit_num, money_type, sub_order_count) values (1, 4, 0, 1)");
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, "", Keys.F11);
                Till.Type(main, A);
                Till.Type(main, "", Keys.F11);
                Assert.Equal(1, Till.Grid(main).RowCount);
                Till.Type(main, "", Keys.Multiply);
                Till.Type(main, "", Keys.F12);
            }, f =>
            {
                if (f is GetCreditedOrder) Press(f, Keys.Enter);
                else f.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal(new[] { "无款可收！" }, Till.Messages);
            Assert.Equal("0", Till.Scalar("select group_concat(money_type) from sell_order"));
        }

        /// <summary>
        /// Inserts a finished sale with the given number and money type, plus one 4.5 line per
        /// name, tied to it through max(id).
        /// </summary>
        static void Order(string sn, int moneyType, params string[] names)
        {
            Till.Sql("insert into sell_order (order_sn, cashier_name, sell_amount, sell_actual_amount, money_type, sell_time) values (@0, '张三', 9, 9, @1, now())", sn, moneyType);
            foreach (string n in names)
                Till.Sql("insert into sell_sub_order (sell_order_id, product_name, barcode, sell_unit, sell_price, sell_num, sell_amount) values ((select max(id) from sell_order), @0, '690', '个', 4.5, 1, 4.5)", n);
        }

        /// <summary>
        /// F9 opens the history, which must list both orders and show the first one's lines.
        /// Pressing P on row 1 must switch to and reprint SN200 only, whose money_type 2 prints as
        /// WeChat.
        /// </summary>
        [Fact]
        public void HistoryListsOrdersAndReprintsTheSelectedOne()
        {
            Seed();
            Order("SN100", 3, "牛奶", "大米");
            Order("SN200", 2, "面包");
            string[] orders = null, firstLines = null, secondLines = null;
            Till.Run(() => Till.Type(Till.OpenMain(), "", Keys.F9), f =>
            {
                orders = Column(Grid(f, "dataGridView_order"), 1);
                firstLines = Column(Grid(f, "dataGridView_sub_order"), 1);
                Press(f, Keys.P, 1);
                secondLines = Column(Grid(f, "dataGridView_sub_order"), 1);
                f.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal(new[] { "SN100", "SN200" }, orders);
            Assert.Equal(new[] { "牛奶", "大米" }, firstLines);
            Assert.Equal(new[] { "面包" }, secondLines);
            string slip = File.ReadAllText("lpt1");
            Assert.Contains("订单编号：SN200", slip);
            Assert.Contains("面包", slip);
            Assert.DoesNotContain("牛奶", slip);
            Assert.Contains("支付方式：微信", slip);
        }

        /// <summary>
        /// With PAGE_SIZE at 1, each page holds one order. PageDown moves to SN200, and a second
        /// PageDown stays on the last page. Searching 200 must find SN200, and searching 999 must
        /// empty both grids with one message.
        /// </summary>
        [Fact]
        public void HistoryPagesStopAtTheLastPageAndSearchesByOrderNumber()
        {
            Seed();
            Order("SN100", 3, "牛奶");
            Order("SN200", 3, "大米");
            var seen = new System.Collections.Generic.List<string>();
            int size = Main.PAGE_SIZE;
            // PAGE_SIZE is static, so it is restored in finally even when an assertion inside the
            // run fails.
            Main.PAGE_SIZE = 1;
            try
            {
                // Run after the callback returns, so the message box of the failed search gets answered.
                Till.Run(() => Till.Type(Till.OpenMain(), "", Keys.F9), f => f.BeginInvoke((Action)(() =>
                {
                    Action<Keys> key = k => Till.Call(f, "HistoryOrder_KeyDown", f, new KeyEventArgs(k));
                    Action<string> search = s =>
                    {
                        f.Controls["textBox_key"].Text = s;
                        Till.Call(f, "Button_search_Click", null, EventArgs.Empty);
                    };
                    Func<string> shown = () => string.Join(",", Column(Grid(f, "dataGridView_order"), 1)) + "/" + string.Join(",", Column(Grid(f, "dataGridView_sub_order"), 1));
                    seen.Add(shown());
                    key(Keys.PageDown);
                    seen.Add(shown());
                    key(Keys.PageDown);
                    seen.Add(shown());
                    search("200");
                    seen.Add(shown());
                    search("999");
                    seen.Add(shown());
                    f.DialogResult = DialogResult.Cancel;
                })));
            }
            finally { Main.PAGE_SIZE = size; }
            Assert.Equal(new[] { "SN100/牛奶", "SN200/大米", "SN200/大米", "SN200/大米", "/" }, seen);
            Assert.Equal(new[] { "没有找到订单！" }, Till.Messages);
        }
    }
}

/*
 * Exercises offline selling at the till with data read from the database. Data rewrites the base
 * setup, three goods, a dish and one member. Each test then drives the main window inside
 * Till.Run, answers any dialog it opens through Run's form handler, and reads grid cells, the
 * total label and Till.Messages. Dialog answers go through Enter or Later, which queue their work
 * with BeginInvoke so it runs after the dialog is shown. Grid columns are addressed by index as
 * the assertions use them: 3 the name, 8 the quantity and 11 the line amount.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalmeRa.Tests
{
    /// <summary>Selling offline: adding goods, the search dialogs, basket edits, member prices, restaurant mode.</summary>
    public class SellTests
    {
        /// <summary>
        /// Bar codes for the biscuit and the candy; Unknown matches no product_price row and draws
        /// the not-found message.
        /// </summary>
        const string Biscuit = "6901000000011", Candy = "6901000000028", Unknown = "6909999999999";
        // A scale label in the base setup's format FFWWWWWNNNNNEEEEEC: shop 20, item 12345, 500 g, 5.00.
        const string AppleLabel = "201234500500005000";

        /// <summary>Goods, a dish and a member as the offline searches read them; shop mode, scale format.</summary>
        static void Data()
        {
            Till.Folder();
            // The current and old label formats are the same and use_old_format=0, so AppleLabel
            // is read one way; each test starts in shop mode until the restaurant test presses R.
            Till.Sql("update base_setup set barcode_format='FFWWWWWNNNNNEEEEEC', old_barcode_format='FFWWWWWNNNNNEEEEEC', use_old_format=0, is_restaurant=0, has_combined=0 where provider_id=0");
            Till.Sql("delete from product where product_id between 9001 and 9004");
            Till.Sql("delete from product_price where product_id between 9001 and 9004");
            Till.Sql("delete from member where card='88880001'");
            // Each row fills @0 to @10 by position: id, name, pinyin, bar code, retail, special
            // (member) price, spec, unit, bulk flag, food flag and food code. Both inserts take
            // the same array and each uses only the positions it names.
            foreach (var p in new[] {
                new object[] { 9001, "牛奶饼干", "nnbg", Biscuit, 5.00, 4.50, "200g", "袋", 0, 0, "" },
                new object[] { 9002, "牛奶糖", "nnt", Candy, 2.00, 1.80, "100g", "包", 0, 0, "" },
                new object[] { 9003, "散装苹果", "szpg", "2012345", 10.00, 9.00, "", "kg", 1, 0, "" },
                new object[] { 9004, "红烧肉", "hsr", "", 28.00, 25.00, "份", "份", 0, 1, "801" } })
            {
                // The apple's bar code 2012345 is the shop and item part of AppleLabel, and it is
                // the bulk item; the dish has no bar code and is reached by food code 801.
                Till.Sql("insert into product (provider_id, product_id, product_name, pinyin_name, unit, price, is_bulk, is_food) values (0, @0, @1, @2, @7, @4, @8, @9)", p);
                // OA_product_price_id is id + 100; every row starts with bargain_price -1, and
                // only the bargain test sets a price and a window.
                Till.Sql("insert into product_price (provider_id, product_id, product_name, bar_code, retail_price, special_price, spec_real, unit, OA_product_id, OA_product_price_id, is_food, food_code, bargain_price)"
                    + " values (0, @0, @1, @3, @4, @5, @6, @7, @0, @0 + 100, @9, @10, -1)", p);
            }
            // Score 100 and balance 50.00 are what F3 shows as "100.00" and "50.00"; the card is
            // what Member types, and the mobile number is searched in the cancel test.
            Till.Sql("insert into member (mem_id, card, name, mobile_tel, score, balance, mem_provider_id, join_date) values (9001, '88880001', '李四', '13800000001', 100, 50.00, 0, now())");
        }

        /// <summary>
        /// label_money includes the ￥ sign, so totals compare as "￥5.00".
        /// </summary>
        static string Total(Main main) { return Till.Get<Label>(main, "label_money").Text; }

        /// <summary>
        /// Reads a cell's value as text, such as quantity "2" or amount "10.00", so the cell's
        /// formatting is part of what is compared.
        /// </summary>
        static string Cell(Main main, int row, int col) { return Till.Grid(main).Rows[row].Cells[col].Value.ToString(); }

        /// <summary>
        /// Sends the key with no text typed first.
        /// </summary>
        static void Press(Main main, Keys key) { Till.Type(main, "", key); }

        /// <summary>
        /// Types the text into the dialog's box and presses Enter there, after the current timer
        /// tick (a dialog that Enter opens is then answered by the next ticks); a dialog Enter
        /// leaves open is cancelled.
        /// </summary>
        static void Enter(Form f, string box, string text)
        {
            Later(f, () =>
            {
                f.Controls[box].Text = text;
                // The handler name is built from the form's Name, for example
                // Search_goods_KeyDown, so this works only for dialogs whose handler follows that
                // pattern.
                Till.Call(f, f.Name + "_KeyDown", f, new KeyEventArgs(Keys.Return));
                if (f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
            });
        }

        /// <summary>
        /// Unlike Later in PayTests, this only queues the action and does not cancel a dialog left
        /// open.
        /// </summary>
        static void Later(Form f, Action a) { f.BeginInvoke(a); }

        /// <summary>F3 with the card, picking the first member listed.</summary>
        static void Member(Form f, string card)
        {
            // The same handler answers both dialogs of the member search: card entry first, then
            // Enter on the results grid.
            if (f is Search_member) Enter(f, "textBox_card", card);
            else Till.Call(f, "DataGridView_member_KeyDown", f.Controls["dataGridView_member"], new KeyEventArgs(Keys.Enter));
        }

        [Fact]
        public void ScanAddsGoodsMergesRepeatsAndReadsScaleLabels()
        {
            Data();
            Main main = null;
            string[] one = null, two = null, apple = null;
            Till.Run(() =>
            {
                main = Till.OpenMain();
                // The first scan adds one line at the retail 5.00.
                Till.Type(main, Biscuit);
                one = new[] { Till.Grid(main).RowCount.ToString(), Cell(main, 0, 3), Cell(main, 0, 11), Total(main) };
                Till.Type(main, Biscuit);
                two = new[] { Till.Grid(main).RowCount.ToString(), Cell(main, 0, 8), Cell(main, 0, 11), Total(main) };
                // The label's 00500 grams read as weight 0.500 and its price digits as 5.00; the
                // line is marked 是 and the total becomes 10.00 + 5.00.
                Till.Type(main, AppleLabel);
                apple = new[] { Cell(main, 1, 3), Cell(main, 1, 9), Cell(main, 1, 11), Cell(main, 1, 14), Total(main) };
                // The unknown code adds nothing and leaves one message.
                Till.Type(main, Unknown);
            });
            Assert.Equal(new[] { "1", "牛奶饼干", "5.00", "￥5.00" }, one);
            Assert.Equal(new[] { "1", "2", "10.00", "￥10.00" }, two);
            Assert.Equal(new[] { "散装苹果", "0.500", "5.00", "是", "￥15.00" }, apple);
            Assert.Equal(new[] { "无此商品！" }, Till.Messages);
        }
        [Fact]
        public void F7SearchesByNameAndPicksAmongTheHits()
        {
            Data();
            string[] listed = null;
            string[] line = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Press(main, Keys.F7);
                line = new[] { Cell(main, 0, 3), Cell(main, 0, 11), Total(main) };
            }, f =>
            {
                // The search dialog gets the name fragment; its Enter opens the results list
                // answered below.
                if (f is Search_goods) Enter(f, "textBoxEx_goods", "牛奶");
                else if (f is Search_local_res)
                {
                    var grid = (DataGridView)f.Controls["dataGridView_goods"];
                    listed = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value.ToString()).ToArray();
                    // The hit is found by name, so the order in which the list shows them does not
                    // matter.
                    int candy = Array.IndexOf(listed, "牛奶糖");
                    // Double-clicking column 2 of the candy's row adds it at retail 2.00.
                    Till.Call(f, "DataGridView_goods_CellContentDoubleClick", grid, new DataGridViewCellEventArgs(2, candy));
                }
            });
            Assert.Contains("牛奶饼干", listed);
            Assert.Contains("牛奶糖", listed);
            Assert.Equal(new[] { "牛奶糖", "2.00", "￥2.00" }, line);
            Assert.Empty(Till.Messages);
        }

        [Fact]
        public void F2AddsANoCodeLineAndRefusesAnEmptyAmount()
        {
            Data();
            // The handler reads amount when each dialog opens, so changing it between the two F2
            // presses sends 12.5 first and an empty string second.
            string amount = "12.5";
            string[] line = null;
            int rows = -1;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Press(main, Keys.F2);
                // A no-code line shows code 0, the name 无码商品 and the typed amount as both price
                // and line amount.
                line = new[] { Cell(main, 0, 2), Cell(main, 0, 3), Cell(main, 0, 6), Cell(main, 0, 11), Total(main) };
                amount = "";
                // The empty amount is refused, so the row count stays at one.
                Press(main, Keys.F2);
                rows = Till.Grid(main).RowCount;
            }, f =>
            {
                Enter(f, "textBoxEx_money", amount);
            });
            Assert.Equal(new[] { "0", "无码商品", "12.50", "12.50", "￥12.50" }, line);
            Assert.Equal(1, rows);
            Assert.Equal(new[] { "请输入正确的金额！" }, Till.Messages);
        }

        [Fact]
        public void BasketEditsChangeLinesAndTotal()
        {
            Data();
            var seen = new System.Collections.Generic.List<string>();
            string shown = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Candy);
                Till.Type(main, Biscuit);
                Press(main, Keys.Right);                     // 饼干 x2
                // 2 × 5.00 + 2.00 = 12.00.
                seen.Add(Cell(main, 1, 8) + " " + Total(main));
                Press(main, Keys.Left);                      // 饼干 x1
                seen.Add(Cell(main, 1, 8) + " " + Total(main));
                Press(main, Keys.F4);                        // 数量 3
                // Quantity 3 set in Modify_price gives 15.00, and 15.00 + 2.00 = 17.00.
                seen.Add(Cell(main, 1, 8) + " " + Cell(main, 1, 11) + " " + Total(main));
                Press(main, Keys.F5);                        // 金额 8.00
                // The amount 8 replaces the line amount: 8.00 + 2.00 = 10.00.
                seen.Add(Cell(main, 1, 11) + " " + Total(main));
                Press(main, Keys.Delete);                    // 删除饼干
                seen.Add(Till.Grid(main).RowCount + " " + Total(main));
                Press(main, Keys.Multiply);                  // 全部清除
                seen.Add(Till.Grid(main).RowCount + " " + Total(main));
            }, f =>
            {
                // Modify_price answers F4; any other form here is the amount dialog that F5 opens.
                if (f is Modify_price)
                {
                    shown = f.Controls["label_goods_name"].Text;
                    f.Controls["textBox_num"].Text = "3";
                }
                else f.Controls["textBox_amount"].Text = "8";
                Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
            });
            Assert.Equal(new[] { "2 ￥12.00", "1 ￥7.00", "3 15.00 ￥17.00", "8.00 ￥10.00", "1 ￥2.00", "0 ￥0.00" }, seen);
            Assert.Equal("牛奶饼干", shown);
            Assert.Empty(Till.Messages);
        }

        [Fact]
        public void F3FindsTheMemberAndSwitchesToMemberPrices()
        {
            Data();
            string[] listed = null, member = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                // After the member is picked, the biscuit already in the basket is repriced from
                // 5.00 to its member price 4.50.
                Press(main, Keys.F3);
                member = new[] { main.S_CARD, Till.Get<TextBoxEx>(main, "textBoxEx_mem_name").Text, Till.Get<TextBoxEx>(main, "textBoxEx_score").Text,
                    Till.Get<TextBoxEx>(main, "textBoxEx_balance").Text, Cell(main, 0, 6), Cell(main, 0, 11), Total(main) };
            }, f =>
            {
                if (f is Search_member_res)
                    listed = ((DataGridView)f.Controls["dataGridView_member"]).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value).ToArray();
                Member(f, "88880001");
            });
            Assert.Equal(new[] { "88880001 李四" }, listed);
            Assert.Equal(new[] { "88880001", "李四", "100.00", "50.00", "4.50", "4.50", "￥4.50" }, member);
            Assert.Empty(Till.Messages);
        }

        [Fact]
        public void RestaurantModeAddsDishesByFoodCode()
        {
            Data();
            string[] dish = null;
            bool restaurant = false;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                // R switches on restaurant mode while the basket is still empty.
                Press(main, Keys.R);
                restaurant = main.IS_RESTAURANT;
                // Typing the food code adds the dish once; the F7 search for 801 adds it again,
                // merging into quantity 2 at 28.00, so 56.00.
                Till.Type(main, "801");
                Press(main, Keys.F7);
                dish = new[] { Till.Grid(main).RowCount.ToString(), Cell(main, 0, 3), Cell(main, 0, 8), Cell(main, 0, 11), Total(main) };
                // R with a dish in the basket is refused with the finish-order message.
                Press(main, Keys.R);
            }, f => Enter(f, "textBoxEx_goods", "801"));
            Assert.True(restaurant);
            Assert.Equal(new[] { "1", "红烧肉", "2", "56.00", "￥56.00" }, dish);
            Assert.Equal(new[] { "请先完成当前订单！" }, Till.Messages);
        }
        [Fact]
        public void MemberPricesReachLaterScansAndScaleLabels()
        {
            Data();
            string[] lines = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                // Choosing the member before any scan makes later scans use member prices: candy
                // 1.80 instead of 2.00, and 1.80 + 4.50 = 6.30.
                Press(main, Keys.F3);
                Till.Type(main, Candy);
                Till.Type(main, AppleLabel);
                lines = new[] { Cell(main, 0, 11), Cell(main, 1, 11), Total(main) };
            }, f => Member(f, "88880001"));
            // Label 5.00 at retail 10.00 is rescaled to the member price 9.00.
            Assert.Equal(new[] { "1.80", "4.50", "￥6.30" }, lines);
        }

        [Fact]
        public void UnknownMemberIsReportedAndPricesStayRetail()
        {
            Data();
            string[] state = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                Press(main, Keys.F3);
                // After the refusal S_CARD stays empty, the balance box shows 0.00 and the biscuit
                // keeps its retail 5.00.
                state = new[] { main.S_CARD, Till.Get<TextBoxEx>(main, "textBoxEx_balance").Text, Cell(main, 0, 11), Total(main) };
            }, f => Member(f, "77770000"));
            Assert.Equal(new[] { "", "0.00", "5.00", "￥5.00" }, state);
            Assert.Equal(new[] { "会员不存在！" }, Till.Messages);
        }

        [Fact]
        public void CancellingTheMemberListKeepsRetailPrices()
        {
            Data();
            string[] state = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                Press(main, Keys.F3);
                state = new[] { main.S_CARD, Cell(main, 0, 11), Total(main) };
            }, f => { if (f is Search_member) Enter(f, "textBox_card", "13800000001"); else f.DialogResult = DialogResult.Cancel; });
            Assert.Equal(new[] { "", "5.00", "￥5.00" }, state);
        }

        [Fact]
        public void BargainPriceAppliesOnlyInsideItsWindow()
        {
            Data();
            // The biscuit's window spans now, so its bargain 3.00 shows in column 7 and is
            // charged. The candy's window ended a day ago, so column 7 is empty and retail 2.00
            // applies, making 5.00 in total.
            Till.Sql("update product_price set bargain_price=3.00, bargain_start_time=now() - interval 1 day, bargain_end_time=now() + interval 1 day where product_id=9001");
            Till.Sql("update product_price set bargain_price=1.00, bargain_start_time=now() - interval 2 day, bargain_end_time=now() - interval 1 day where product_id=9002");
            string[] lines = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                Till.Type(main, Candy);
                lines = new[] { Cell(main, 0, 7), Cell(main, 0, 11), Cell(main, 1, 7), Cell(main, 1, 11), Total(main) };
            });
            Assert.Equal(new[] { "3.00", "3.00", "", "2.00", "￥5.00" }, lines);
        }

        [Fact]
        public void DoubleClickEditsPriceAndDiscountAfterRefusingNonNumbers()
        {
            Data();
            string[] line = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                Till.Call(main, "DataGridView_goods_CellContentDoubleClick", Till.Grid(main), new DataGridViewCellEventArgs(3, 0));
                line = new[] { Cell(main, 0, 6), Cell(main, 0, 8), Cell(main, 0, 10), Cell(main, 0, 11), Total(main) };
            }, f => Later(f, () =>
            {
                // "4x" is not a number, so the first OK is refused and the dialog stays open.
                f.Controls["textBox_price"].Text = "4x";
                Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
                f.Controls["textBox_price"].Text = "4";
                // Price 4 at discount 50 and quantity 1 gives 4.00 × 1 × 50% = 2.00.
                f.Controls["textBox_discount"].Text = "50";
                Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
            }));
            Assert.Equal(new[] { "4.00", "1", "50", "2.00", "￥2.00" }, line);
            Assert.Equal(new[] { "单价、数量和折扣必须是数字！" }, Till.Messages);
        }

        [Fact]
        public void F4EditsPriceAndDiscountAsDoubleClickDoes()
        {
            Data();
            string[] line = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                // With the biscuit selected, F4 opens the same editor that the double-click opens.
                Press(main, Keys.F4);
                line = new[] { Cell(main, 0, 6), Cell(main, 0, 8), Cell(main, 0, 10), Cell(main, 0, 11), Total(main) };
            }, f =>
            {
                f.Controls["textBox_price"].Text = "4";
                f.Controls["textBox_num"].Text = "2";
                f.Controls["textBox_discount"].Text = "50";
                // 4.00 × 2 × 50% = 4.00.
                Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
            });
            Assert.Equal(new[] { "4.00", "2", "50", "4.00", "￥4.00" }, line);
        }

        [Fact]
        public void ArrowKeysKeepQuantityAtOneAndSkipWeighedLines()
        {
            Data();
            string[] lines = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Till.Type(main, Biscuit);
                Till.Type(main, AppleLabel);
                Press(main, Keys.Right);                     // 称重商品不变
                Press(main, Keys.Up);
                Press(main, Keys.Left);                      // 数量1不再减
                // Both lines stay at quantity 1, so the total stays 5.00 + 5.00.
                lines = new[] { Cell(main, 0, 8), Cell(main, 1, 8), Cell(main, 1, 11), Total(main) };
            });
            Assert.Equal(new[] { "1", "1", "5.00", "￥10.00" }, lines);
        }

        [Fact]
        public void EmptySearchKeyIsRefused()
        {
            Data();
            int rows = -1;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                Press(main, Keys.F7);
                rows = Till.Grid(main).RowCount;
            }, f => Enter(f, "textBoxEx_goods", " "));
            Assert.Equal(0, rows);
            Assert.Equal(new[] { "条码或拼音码或商品名称不能为空！" }, Till.Messages);
        }
    }
}

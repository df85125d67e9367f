/*
 * Lists a provider's past orders one page at a time, shows the items of the selected order, and
 * reprints a receipt on the owner window's printer. ShowOrder loads a page into dtOrders and the
 * order grid in the same row order, then fills the detail grid. Search, the paging keys and the
 * paging buttons all go through ShowOrder, and iPage is the page index they share. The print
 * shortcut uses the grid's current row index as an index into dtOrders, so the grid and that table
 * must stay aligned row for row.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class HistoryOrder : Form
    {
        //重打小票的快捷键（Main_Load从快捷键设置中读入）
        public static string S_PRINT_SHORTCUTS = "P";
        //支付方式：0挂账，1支付宝，2微信，3现金，4会员卡，5组合支付，7银行卡，8单位支付码
        private static readonly string[] MONEY_TYPES = { "挂账", "支付宝", "微信", "现金", "会员卡", "组合支付", "", "银行卡", "单位支付码" };
        //当前页（从0开始）
        private int iPage = 0;
        //当前页的订单
        private DataTable dtOrders = new DataTable();

        public HistoryOrder()
        {
            InitializeComponent();
        }

        private void HistoryOrder_Load(object sender, EventArgs e)
        {
            //去掉排序功能
            for (int i = 0; i < dataGridView_order.ColumnCount; i++)
            {
                // Sorting is off because a sorted grid would no longer match dtOrders row for row,
                // and printing finds the order by grid row index.
                dataGridView_order.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            for (int i = 0; i < dataGridView_sub_order.ColumnCount; i++)
            {
                dataGridView_sub_order.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            label_tip.Text = "按" + S_PRINT_SHORTCUTS + "键重打选中订单的小票，PageUp/PageDown翻页";
            ShowOrder();
        }

        /// <summary>
        /// 显示当前页订单：不填订单编号时列出全部订单，否则按订单编号搜索
        /// </summary>
        private bool ShowOrder()
        {
            DataTable dtData;
            bool ret;
            string sKey = textBox_key.Text.Trim();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            // A blank key lists every order; otherwise the trimmed text is searched. Both queries
            // skip iPage * PAGE_SIZE orders, e.g. page 2 with a page size of 20 skips 40.
            if (sKey == "")
            {
                ret = mysql.GetAllOrderPage(Main.PROVIDER_ID.ToString(), Main.PAGE_SIZE, iPage * Main.PAGE_SIZE, out dtData);
            }
            else
            {
                ret = mysql.SearchOrder(Main.PROVIDER_ID.ToString(), Main.PAGE_SIZE, iPage * Main.PAGE_SIZE, sKey, out dtData);
            }
            // On failure dtOrders and the grids keep the previous page, so Button_next_Click can
            // roll the page back.
            if (!ret)
            {
                return false;
            }

            // dtOrders is replaced before the grid is rebuilt so that grid row i shows
            // dtOrders.Rows[i]. The first column carries the order id, which SelectionChanged
            // reads back.
            dtOrders = dtData;
            dataGridView_order.Rows.Clear();
            for (int i = 0; i < dtOrders.Rows.Count; i++)
            {
                DataRow dr = dtOrders.Rows[i];
                dataGridView_order.Rows.Add(dr["id"], dr["order_sn"], dr["cashier_name"],
                    dr["sell_amount"], dr["sell_actual_amount"], GetMoneyType(dr), dr["sell_time"]);
            }
            ShowSubOrder(dtOrders.Rows[0]["id"].ToString());
            return true;
        }

        //支付方式名称
        private string GetMoneyType(DataRow drOrder)
        {
            int iMoneyType;
            string sMoneyType = drOrder["money_type"].ToString();
            // Only a numeric code inside the array's range is mapped, e.g. 3 gives 现金. Anything
            // else, such as 9 or non-numeric text, is returned as stored.
            if (int.TryParse(sMoneyType, out iMoneyType) && iMoneyType >= 0 && iMoneyType < MONEY_TYPES.Length)
            {
                sMoneyType = MONEY_TYPES[iMoneyType];
            }
            return sMoneyType;
        }

        /// <summary>
        /// 显示订单详情
        /// </summary>
        private void ShowSubOrder(string sOrderId)
        {
            DataTable dtSubOrders;
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            mysql.GetSubOrders(sOrderId, out dtSubOrders);
            // Clearing first keeps the items of two orders from mixing when the selection changes.
            dataGridView_sub_order.Rows.Clear();
            for (int i = 0; i < dtSubOrders.Rows.Count; i++)
            {
                DataRow dr = dtSubOrders.Rows[i];
                dataGridView_sub_order.Rows.Add(dr["barcode"], dr["product_name"], dr["spec_real"], dr["sell_unit"],
                    dr["sell_price"], dr["sell_num"], dr["weight"], dr["discount"], dr["sell_amount"]);
            }
        }

        /// <summary>
        /// 用收银台的打印机重打一张订单小票
        /// </summary>
        private bool PrintOrder(DataRow drOrder)
        {
            // The owner must be the Main form, because its printer and its GetPrintString helper
            // are reused here.
            Main mForm = (Main)this.Owner;
            DataTable dtSubOrders;
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            mysql.GetSubOrders(drOrder["id"].ToString(), out dtSubOrders);

            Printer printer = mForm.printer;
            // If the port cannot be opened, the reprint stops with a log entry and a message, and
            // close is not called.
            if (!printer.open())
            {
                Log.Write("打开打印端口失败！");
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
                return false;
            }
            // The && chain stops at the first line that fails, and the same flag guards the item
            // loop and the footer.
            bool bPrint = printer.PrintTitle(Main.SHOP_NAME + " 收银小票")
                && printer.PrintLine("收银员：" + drOrder["cashier_name"])
                && printer.PrintLine("订单编号：" + drOrder["order_sn"])
                && printer.PrintLine("--------------------------------")
                && printer.PrintLine(mForm.GetPrintString("商品名称", 16) + "条码编号")
                && printer.PrintLine("价格/单位     数量   金额\n");
            // dNum totals sell_num over all items, e.g. quantities 2 and 0.5 print 总件数：2.5.
            double dNum = 0d;
            for (int i = 0; bPrint && i < dtSubOrders.Rows.Count; i++)
            {
                DataRow dr = dtSubOrders.Rows[i];
                dNum += Convert.ToDouble(dr["sell_num"]);
                // Each item takes two lines, laid out with the widths 16, 14 and 7 passed to
                // GetPrintString.
                bPrint = printer.PrintLine(mForm.GetPrintString(dr["product_name"].ToString(), 16) + dr["barcode"])
                    && printer.PrintLine(mForm.GetPrintString(dr["sell_price"] + "/" + dr["sell_unit"], 14) + mForm.GetPrintString(dr["sell_num"].ToString(), 7) + dr["sell_amount"] + "元");
            }
            // The printed total is the order's actual amount, not a sum of the item amounts.
            bPrint = bPrint
                && printer.PrintLine("--------------------------------")
                && printer.PrintLine("总件数：" + dNum.ToString())
                && printer.PrintLine("总金额：" + drOrder["sell_actual_amount"] + "元")
                && printer.PrintLine("支付方式：" + GetMoneyType(drOrder))
                && printer.PrintEnd();
            printer.close();
            if (!bPrint)
            {
                MessageBoxEx msgBox = new MessageBoxEx("打印失败！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
            }
            return bPrint;
        }

        private void Button_search_Click(object sender, EventArgs e)
        {
            iPage = 0;
            if (!ShowOrder())
            {
                // Stale orders are dropped as well, so the print shortcut cannot act on the
                // previous result.
                dtOrders = new DataTable();
                dataGridView_order.Rows.Clear();
                dataGridView_sub_order.Rows.Clear();
                MessageBoxEx msgBox = new MessageBoxEx("没有找到订单！", "提示");
                msgBox.Owner = this;
                msgBox.ShowDialog();
            }
        }

        //上一页
        private void Button_prev_Click(object sender, EventArgs e)
        {
            if (iPage > 0)
            {
                iPage--;
                ShowOrder();
            }
        }

        //下一页，没有更多订单时停在当前页
        private void Button_next_Click(object sender, EventArgs e)
        {
            // The page is advanced first and rolled back if ShowOrder fails, so iPage stays on the
            // last page that loaded.
            iPage++;
            if (!ShowOrder())
            {
                iPage--;
            }
        }

        private void TextBox_key_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Button_search_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Down enters the order grid; Up on the grid's first row comes back here, in
                // DataGridView_order_KeyDown.
                dataGridView_order.Focus();
            }
        }

        private void HistoryOrder_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                Button_prev_Click(sender, e);
                // Marking the key handled keeps it from being processed further.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                Button_next_Click(sender, e);
                e.Handled = true;
            }
        }

        private void DataGridView_order_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing the grid can raise this event with no current row. Cells[0] holds the order
            // id that ShowOrder added.
            if (dataGridView_order.CurrentRow == null) { return; }
            int nIndex = dataGridView_order.CurrentRow.Index;
            if (nIndex >= 0 && dataGridView_order.Rows[nIndex].Cells[0].Value != null)
            {
                ShowSubOrder(dataGridView_order.Rows[nIndex].Cells[0].Value.ToString());
            }
        }

        private void DataGridView_order_KeyDown(object sender, KeyEventArgs e)
        {
            if (dataGridView_order.CurrentRow == null) { return; }
            int nIndex = dataGridView_order.CurrentRow.Index;
            // The key's enum name is compared case-insensitively with the shortcut, e.g. Keys.P
            // gives "p" and matches "P".
            if (e.KeyCode.ToString().ToLower() == S_PRINT_SHORTCUTS.ToLower())
            {
                //重打选中订单的小票
                PrintOrder(dtOrders.Rows[nIndex]);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up && nIndex == 0)
            {
                textBox_key.Focus();
            }
        }
    }
}

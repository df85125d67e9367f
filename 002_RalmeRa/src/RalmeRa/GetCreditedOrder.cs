/*
 * Lists credited orders from MySQL in the upper grid and the goods lines of the selected order in
 * the lower grid, and lets the user pick one order and hand its number on. On Load, column sorting
 * is turned off and ShowOrder fills both grids. Enter in the digits-only box either reloads every
 * order (blank text) or runs a search, and each change of the current row reloads the lower grid.
 * Enter in the order grid, or the OK button, passes the chosen number to SetOrderNum. The three
 * queries and SetOrderNum are protected virtual, so a derived form can swap the tables and where
 * the chosen number goes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa {
    public partial class GetCreditedOrder : Form {
        /// <summary>
        /// 显示挂起的订单
        /// </summary>
        /// <returns></returns>
        bool ShowOrder() {
            // Each call opens its own MysqlDatabase for this form. Every returned row is a list of
            // strings: index 1 is the order number, 2 the goods count and 3 the time, filling the
            // three columns; index 0 is not shown.
            bool ret = false;
            List<List<string>> credits = new List<List<string>>();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            ret = GetAllOrders(mysql, out credits);
            if (ret) {
                if (credits.Count > 0) {
                    // The grid is cleared only when rows came back, so a failed or empty query
                    // leaves the earlier rows on screen.
                    this.dataGridView_order.Rows.Clear();
                }
                for (int i = 0; i < credits.Count; i++) {
                    this.dataGridView_order.Rows.Add();
                    // Row i matches credits[i] only because the grid was just emptied by Clear.
                    this.dataGridView_order.Rows[i].Cells[0].Value = credits[i][1].ToString();
                    this.dataGridView_order.Rows[i].Cells[1].Value = credits[i][2].ToString();
                    this.dataGridView_order.Rows[i].Cells[2].Value = credits[i][3].ToString();
                }
                if (credits.Count > 0) {
                    // The details of the first order are loaded here directly, so the lower grid
                    // is filled even without a user selection.
                    string sCreditNum = credits[0][1].ToString();
                    //显示挂账号第一个挂账单据详情
                    ShowSubOrder(sCreditNum);
                }
                if (credits.Count > 0) {
                    return true;
                }
            }
            // A failed query and an empty result both give false.
            return false;
        }

        /// <summary>
        /// 搜索挂起订单
        /// </summary>
        /// <param name="sCreditNum"></param>
        bool SearchOrder(string sCreditNum) {
            // Works like ShowOrder but filters through SearchOrders. The parameter is reused to
            // hold the first match's number.
            bool ret = false;
            List<List<string>> credits = new List<List<string>>();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            ret = SearchOrders(mysql, sCreditNum, out credits);
            if (ret) {
                if (credits.Count > 0) {
                    this.dataGridView_order.Rows.Clear();
                }
                for (int i = 0; i < credits.Count; i++) {
                    this.dataGridView_order.Rows.Add();
                    this.dataGridView_order.Rows[i].Cells[0].Value = credits[i][1].ToString();
                    this.dataGridView_order.Rows[i].Cells[1].Value = credits[i][2].ToString();
                    this.dataGridView_order.Rows[i].Cells[2].Value = credits[i][3].ToString();
                }
                if (credits.Count > 0) {
                    sCreditNum = credits[0][1].ToString();
                    //显示挂账号第一个挂账单据详情
                    ShowSubOrder(sCreditNum);
                }
                if (credits.Count > 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 显示订单详情
        /// </summary>
        /// <returns></returns>
        bool ShowSubOrder(string sCreditNum) {
            // Goods rows map indices 2 and 4 through 11 onto the nine columns from barcode to
            // amount; indices 0, 1 and 3 are not shown. An empty result leaves the previous goods
            // lines in place.
            bool ret = false;
            List<List<string>> credits = new List<List<string>>();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            ret = GetSubOrders(mysql, sCreditNum, out credits);
            if (ret) {
                if (credits.Count > 0) {
                    this.dataGridView_sub_order.Rows.Clear();
                }
                for (int i = 0; i < credits.Count; i++) {
                    this.dataGridView_sub_order.Rows.Add();
                    this.dataGridView_sub_order.Rows[i].Cells[0].Value = credits[i][2].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[1].Value = credits[i][4].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[2].Value = credits[i][5].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[3].Value = credits[i][6].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[4].Value = credits[i][7].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[5].Value = credits[i][8].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[6].Value = credits[i][9].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[7].Value = credits[i][10].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[8].Value = credits[i][11].ToString();
                }
                if (credits.Count > 0) {
                    return true;
                }
            }
            return false;
        }

        public GetCreditedOrder() {
            InitializeComponent();
        }

        //挂账单据的查询和所选单号的交回；GetDelayedOrder换成挂单
        protected virtual bool GetAllOrders(Mysql.MysqlDatabase mysql, out List<List<string>> orders) {
            return mysql.GetAllCreditedOrder(out orders);
        }

        protected virtual bool SearchOrders(Mysql.MysqlDatabase mysql, string sNum, out List<List<string>> orders) {
            return mysql.SearchCreditedOrder(sNum, out orders);
        }

        protected virtual bool GetSubOrders(Mysql.MysqlDatabase mysql, string sNum, out List<List<string>> goods) {
            return mysql.GetCreditedOrder(sNum, out goods);
        }

        protected virtual void SetOrderNum(string sNum) {
            // Stores the number in the static Main.CREDIT_NUM rather than returning it.
            Main.CREDIT_NUM = sNum;
        }

        private void Button_OK_Click(object sender, EventArgs e) {
            // CurrentRow is null when the list is empty.
            int nIndex = dataGridView_order.CurrentRow == null ? -1 : dataGridView_order.CurrentRow.Index;
            if (nIndex >= 0) {
                string sCreditNum = dataGridView_order.Rows[nIndex].Cells[0].Value.ToString();
                // The chosen number is handed over through Main.CREDIT_NUM (SetOrderNum), not
                // through a return value.
                SetOrderNum(sCreditNum);//传递参数
            } else {
                // button_OK carries DialogResult.OK, so without this reset the dialog would close
                // with no order chosen.
                DialogResult = DialogResult.None;
            }
        }

        private void TextBox_credit_num_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                // Blank text lists every credited order; any other text searches by it.
                string sCreditNum = textBox_credit_num.Text.Trim();
                if (sCreditNum == "") {
                    ShowOrder();  //显示挂起单据
                } else {
                    SearchOrder(sCreditNum); //搜索单据
                }
            } else if (e.KeyCode == Keys.Escape) {
                // Closes the dialog as cancelled. KeyPreview is on, so the form also sees this
                // key.
                this.DialogResult = DialogResult.Cancel;
            } else if (e.KeyCode == Keys.Down) {
                // Down moves into the order grid; Up on that grid's first row comes back here.
                dataGridView_order.Focus();
            }
        }

        private void TextBox_credit_num_KeyPress(object sender, KeyPressEventArgs e) {
            // Only digits and backspace (char 8) reach the box; every other key is swallowed.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != 8) {
                e.Handled = true;
            }
        }

        private void Button_search_Click(object sender, EventArgs e) {
            // Same choice as Enter in the text box.
            string sCreditnum = textBox_credit_num.Text.Trim();
            if (sCreditnum == "") {
                ShowOrder();
            } else {
                SearchOrder(sCreditnum);
            }
        }

        private void GetCreditedOrder_Load(object sender, EventArgs e) {
            // Disabling sorting keeps rows in query order in both grids.
            for (int i = 0; i < dataGridView_order.ColumnCount; i++) {
                dataGridView_order.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            for (int i = 0; i < dataGridView_sub_order.ColumnCount; i++) {
                dataGridView_sub_order.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            ShowOrder();
        }

        private void DataGridView_order_SelectionChanged(object sender, EventArgs e) {
            // CurrentRow is null when the grid is empty, for example right after Clear.
            if (dataGridView_order.CurrentRow == null) { return; }
            int nIndex = dataGridView_order.CurrentRow.Index;
            // The null check skips a row whose first cell is still empty, as between Rows.Add and
            // the cell assignments in ShowOrder.
            if ((nIndex >= 0 && this.dataGridView_order.Rows[nIndex].Cells[0].Value != null)) {
                string sCreditNum = dataGridView_order.Rows[nIndex].Cells[0].Value.ToString();
                ShowSubOrder(sCreditNum);
            }
        }

        private void DataGridView_order_KeyDown(object sender, KeyEventArgs e) {
            // With no rows there is nothing to choose or move from.
            if (dataGridView_order.RowCount <= 0) { return; }
            if (e.KeyCode == Keys.Enter) {
                int nIndex = dataGridView_order.CurrentRow.Index;
                if (nIndex >= 0) {
                    string sCreditNum = dataGridView_order.Rows[nIndex].Cells[0].Value.ToString();
                    // Unlike Button_OK_Click, this path sets OK itself and closes the dialog
                    // straight away.
                    SetOrderNum(sCreditNum);
                    DialogResult = DialogResult.OK;
                }
            } else if (e.KeyCode == Keys.Up) {
                int nIndex = dataGridView_order.CurrentRow.Index;
                // Only the top row hands focus back to the text box; Up on lower rows keeps the
                // grid's normal behaviour.
                if (nIndex == 0) {
                    textBox_credit_num.Focus();
                }
            }
        }
    }
}

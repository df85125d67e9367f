using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa {
    public partial class GetDelayedOrder : Form {
        /// <summary>
        /// 显示挂起的订单
        /// </summary>
        /// <returns></returns>
        bool ShowOrder() {
            bool ret = false;
            List<List<string>> delays = new List<List<string>>();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            ret = mysql.GetAllDelayedOrder(out delays);
            if (ret) {
                if (delays.Count > 0) {
                    this.dataGridView_order.Rows.Clear();
                }
                for (int i = 0; i < delays.Count; i++) {
                    this.dataGridView_order.Rows.Add();
                    this.dataGridView_order.Rows[i].Cells[0].Value = delays[i][1].ToString();
                    this.dataGridView_order.Rows[i].Cells[1].Value = delays[i][2].ToString();
                    this.dataGridView_order.Rows[i].Cells[2].Value = delays[i][3].ToString();
                }
                if (delays.Count > 0) {
                    string akey = delays[0][1].ToString();
                    //显示第一个挂单详情
                    ShowSubOrder(akey);
                }
                if (delays.Count > 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 搜索挂起订单
        /// </summary>
        /// <param name="sDelayNum"></param>
        bool SearchOrder(string sDelayNum) {
            bool ret = false;
            List<List<string>> delays = new List<List<string>>();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            ret = mysql.SearchDelayedOrder(sDelayNum, out delays);
            if (ret) {
                if (delays.Count > 0) {
                    this.dataGridView_order.Rows.Clear();
                }
                for (int i = 0; i < delays.Count; i++) {
                    this.dataGridView_order.Rows.Add();
                    this.dataGridView_order.Rows[i].Cells[0].Value = delays[i][1].ToString();
                    this.dataGridView_order.Rows[i].Cells[1].Value = delays[i][2].ToString();
                    this.dataGridView_order.Rows[i].Cells[2].Value = delays[i][3].ToString();
                }
                if (delays.Count > 0) {
                    sDelayNum = delays[0][1].ToString();
                    //显示第一个挂单详情
                    ShowSubOrder(sDelayNum);
                }
                if (delays.Count > 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 显示订单详情
        /// </summary>
        /// <returns></returns>
        bool ShowSubOrder(string sDelayNum) {
            bool ret = false;
            List<List<string>> delays = new List<List<string>>();
            Mysql.MysqlDatabase mysql = new Mysql.MysqlDatabase(this);
            ret = mysql.GetDelayedOrder(sDelayNum, out delays);
            if (ret) {
                if (delays.Count > 0) {
                    this.dataGridView_sub_order.Rows.Clear();
                }
                for (int i = 0; i < delays.Count; i++) {
                    this.dataGridView_sub_order.Rows.Add();
                    this.dataGridView_sub_order.Rows[i].Cells[0].Value = delays[i][2].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[1].Value = delays[i][4].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[2].Value = delays[i][5].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[3].Value = delays[i][6].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[4].Value = delays[i][7].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[5].Value = delays[i][8].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[6].Value = delays[i][9].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[7].Value = delays[i][10].ToString();
                    this.dataGridView_sub_order.Rows[i].Cells[8].Value = delays[i][11].ToString();
                }
                if (delays.Count > 0) {
                    return true;
                }
            }
            return false;
        }

        public GetDelayedOrder() {
            InitializeComponent();
        }

        private void Button_OK_Click(object sender, EventArgs e) {
            int nIndex = dataGridView_order.CurrentRow.Index;
            if (nIndex >= 0) {
                string sDelayNum = dataGridView_order.Rows[nIndex].Cells[0].Value.ToString();
                Main.DELAY_NUM = sDelayNum;//传递参数
            } else {
                DialogResult = DialogResult.None;
            }
        }

        private void TextBox_delay_num_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                string sDelayNum = textBox_delay_num.Text.Trim();
                if (sDelayNum == "") {
                    ShowOrder();  //显示挂起单据
                } else {
                    SearchOrder(sDelayNum); //搜索单据
                }
            } else if (e.KeyCode == Keys.Escape) {
                this.DialogResult = DialogResult.Cancel;
            } else if (e.KeyCode == Keys.Down) {
                dataGridView_order.Focus();
            }
        }

        private void TextBox_delay_num_KeyPress(object sender, KeyPressEventArgs e) {
            //只能输入数字和退格
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != 8) {
                e.Handled = true;
            }
        }

        private void Button_search_Click(object sender, EventArgs e) {
            string sDelayNum = textBox_delay_num.Text.Trim();
            if (sDelayNum == "") {
                ShowOrder();
            } else {
                SearchOrder(sDelayNum);
            }
        }

        private void GetDelayedOrder_Load(object sender, EventArgs e) {
            //去掉排序功能
            for (int i = 0; i < dataGridView_order.ColumnCount; i++) {
                dataGridView_order.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            for (int i = 0; i < dataGridView_sub_order.ColumnCount; i++) {
                dataGridView_sub_order.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            ShowOrder();
        }

        private void DataGridView_order_SelectionChanged(object sender, EventArgs e) {
            if (dataGridView_order.CurrentRow == null) { return; }
            int nIndex = dataGridView_order.CurrentRow.Index;
            if ((nIndex >= 0 && this.dataGridView_order.Rows[nIndex].Cells[0].Value != null)) {
                string sDelayNum = dataGridView_order.Rows[nIndex].Cells[0].Value.ToString();
                ShowSubOrder(sDelayNum);
            }
        }

        private void DataGridView_order_KeyDown(object sender, KeyEventArgs e) {
            if (dataGridView_order.RowCount <= 0) { return; }
            if (e.KeyCode == Keys.Enter) {
                int nIndex = dataGridView_order.CurrentRow.Index;
                if (nIndex >= 0) {
                    string sDelayNum = dataGridView_order.Rows[nIndex].Cells[0].Value.ToString();
                    Main.DELAY_NUM = sDelayNum;
                    DialogResult = DialogResult.OK;
                }
            } else if (e.KeyCode == Keys.Up) {
                int nIndex = dataGridView_order.CurrentRow.Index;
                if (nIndex == 0) {
                    textBox_delay_num.Focus();
                }
            }
        }
    }
}

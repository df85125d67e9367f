/*
 * Shows the product lists in the owning Main form's SEARCHED_LOCAL_DATA in a read-only grid and
 * lets the user pick one. Double-click or Enter stores the chosen list and its row index back in
 * Main and closes with OK, while Escape closes with Cancel. Grid rows and list entries share
 * indices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_local_res : Form
    {
        public Search_local_res()
        {
            this.InitializeComponent();
        }

        private void Search_local_res_Load(object sender, EventArgs e)
        {
            //去掉排序功能
            for (int i = 0; i < this.dataGridView_goods.ColumnCount; i++)
            {
                // Sorting stays off because the selection handlers index SEARCHED_LOCAL_DATA by
                // grid row index, and a sorted grid would hand back the wrong product.
                this.dataGridView_goods.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            //获取搜索结果
            Main mForm = (Main)this.Owner;
            // The owner must be a Main; any other owner makes the cast fail.
            List<List<string>> search_local_Response = mForm.SEARCHED_LOCAL_DATA;
            // Each inner list is read by fixed position up to index 16, so it needs at least 17
            // entries. For example, element 13 fills the hidden ID column and element 1 fills the
            // product name.
            for (int i = 0; i < search_local_Response.Count; i++)
            {
                this.dataGridView_goods.Rows.Add();
                this.dataGridView_goods.Rows[i].Cells[0].Value = search_local_Response[i][13];
                this.dataGridView_goods.Rows[i].Cells[1].Value = search_local_Response[i][8];
                this.dataGridView_goods.Rows[i].Cells[2].Value = search_local_Response[i][1];
                this.dataGridView_goods.Rows[i].Cells[3].Value = search_local_Response[i][2];
                this.dataGridView_goods.Rows[i].Cells[4].Value = search_local_Response[i][3];
                this.dataGridView_goods.Rows[i].Cells[5].Value = search_local_Response[i][11];
                this.dataGridView_goods.Rows[i].Cells[6].Value = search_local_Response[i][12];
                this.dataGridView_goods.Rows[i].Cells[7].Value = search_local_Response[i][6];
                this.dataGridView_goods.Rows[i].Cells[8].Value = search_local_Response[i][14];
                // The last column is blank when element 16 parses to a negative number. For
                // example, "-1" becomes "" and "3.5" stays "3.5". Text that double.Parse cannot
                // read throws here.
                this.dataGridView_goods.Rows[i].Cells[9].Value = double.Parse(search_local_Response[i][16]) < 0 ? "" : search_local_Response[i][16];
            }
        }
        //给datagridview添加双击事件
        private void DataGridView_goods_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int index = e.RowIndex;
            // Double-clicking the header gives RowIndex -1 and is ignored.
            if (index > -1)
            {
                Main mForm = (Main)this.Owner;
                List<string> selected_product_price = mForm.SEARCHED_LOCAL_DATA[index];
                mForm.SELECTED_LOCAL_DATA = selected_product_price;
                mForm.SELECTED_INDEX = index;
                // The selection is stored before DialogResult is set, which ends a modal
                // ShowDialog with OK.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void Search_local_res_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void DataGridView_goods_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // CurrentRow is null when the grid is empty, so Enter then does nothing.
                int index = this.dataGridView_goods.CurrentRow == null ? -1 : this.dataGridView_goods.CurrentRow.Index;
                if (index > -1) //有选中行
                {
                    Main mForm = (Main)this.Owner;
                    List<string> selected_product_price = mForm.SEARCHED_LOCAL_DATA[index];
                    mForm.SELECTED_LOCAL_DATA = selected_product_price;
                    mForm.SELECTED_INDEX = index;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

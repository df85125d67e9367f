/*
 * Lists the ProductPriceGetData items in the owning Main form's SEARCHED_DATA.Data.List in a
 * read-only grid and lets the user choose one. Double-click or Enter stores the chosen item and
 * its row index in Main and closes with OK, while Escape closes with Cancel. Row i always stands
 * for Data.List[i].
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_res : Form
    {

        public Search_res()
        {
            this.InitializeComponent();
        }

        private void Search_res_Load(object sender, EventArgs e)
        {
            //去掉排序功能
            for (int i = 0; i < this.dataGridView_goods.ColumnCount; i++)
            {
                // Columns stay unsortable so that grid row i keeps matching Data.List[i], which
                // the selection handlers rely on.
                this.dataGridView_goods.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            //获取搜索结果
            Main mForm = (Main)this.Owner;
            // The owner must be a Main whose SEARCHED_DATA is already set when the form loads.
            GetProductPrice sd = mForm.SEARCHED_DATA;
            for (int i = 0; i < sd.Data.List.Count; i++)
            {
                this.dataGridView_goods.Rows.Add();
                this.dataGridView_goods.Rows[i].Cells[0].Value = sd.Data.List[i].id;
                this.dataGridView_goods.Rows[i].Cells[1].Value = sd.Data.List[i].productId;
                this.dataGridView_goods.Rows[i].Cells[2].Value = sd.Data.List[i].productName;
                this.dataGridView_goods.Rows[i].Cells[3].Value = sd.Data.List[i].productBh;
                this.dataGridView_goods.Rows[i].Cells[4].Value = sd.Data.List[i].barCode;
                this.dataGridView_goods.Rows[i].Cells[5].Value = sd.Data.List[i].specReal;
                this.dataGridView_goods.Rows[i].Cells[6].Value = sd.Data.List[i].unit;
                this.dataGridView_goods.Rows[i].Cells[7].Value = sd.Data.List[i].retailPrice;
                this.dataGridView_goods.Rows[i].Cells[8].Value = sd.Data.List[i].specialPrice;
                // Only a bargainPrice of exactly -1 shows as blank. Any other value gets two
                // decimals; for example, 5 becomes "5.00" and 0.5 becomes "0.50".
                this.dataGridView_goods.Rows[i].Cells[9].Value = sd.Data.List[i].bargainPrice == -1 ? "" : sd.Data.List[i].bargainPrice.ToString("#0.00");
            }
        }

        //给datagridview添加双击事件
        private void DataGridView_goods_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int index = e.RowIndex;
            // Header double-clicks give RowIndex -1 and select nothing.
            if (index > -1)
            {
                Main mForm = (Main)this.Owner;
                ProductPriceGetData selected_product_price = mForm.SEARCHED_DATA.Data.List[index];
                mForm.SELECTED_DATA = selected_product_price;
                mForm.SELECTED_INDEX = index;
                // The item and index are written before closing, so they are readable once a modal
                // ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void Search_res_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Because KeyPreview is on, Escape cancels even while the grid has focus.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void DataGridView_goods_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // An empty grid has no CurrentRow, so the index falls back to -1.
                int index = this.dataGridView_goods.CurrentRow == null ? -1 : this.dataGridView_goods.CurrentRow.Index;
                if (index > -1) //有选中行
                {
                    Main mForm = (Main)this.Owner;
                    ProductPriceGetData selected_product_price = mForm.SEARCHED_DATA.Data.List[index];
                    mForm.SELECTED_DATA = selected_product_price;
                    mForm.SELECTED_INDEX = index;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

/*
 * Lists the food search results held by the owning Main form and lets the user pick one. Load
 * copies each item of SEARCHED_DATA_FOOD.Data.List into the grid row at the same index. A
 * double-click on cell content, or Enter on the current row, writes that item and its index back
 * to the owner and closes with OK, while Escape closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_food_res : Form
    {
        public Search_food_res()
        {
            InitializeComponent();
        }

        private void Search_food_res_Load(object sender, EventArgs e)
        {
            // Sorting is turned off because the pick handlers look up the item by grid row index,
            // which matches the list index only while rows stay in load order.
            for (int c = 0; c < dataGridView_goods.ColumnCount; c++)
            {
                dataGridView_goods.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            Main main_owner = (Main)Owner;
            GetFoodPrice res_data = main_owner.SEARCHED_DATA_FOOD;
            for (int i = 0; i < res_data.Data.List.Count; i++)
            {
                dataGridView_goods.Rows.Add();
                // Cells follow the designer's column order, and the first two, id and FoodId, are
                // hidden columns.
                dataGridView_goods.Rows[i].Cells[0].Value = res_data.Data.List[i].id;
                dataGridView_goods.Rows[i].Cells[1].Value = res_data.Data.List[i].FoodId;
                dataGridView_goods.Rows[i].Cells[2].Value = res_data.Data.List[i].FoodName;
                dataGridView_goods.Rows[i].Cells[3].Value = res_data.Data.List[i].foodHh;
                dataGridView_goods.Rows[i].Cells[4].Value = res_data.Data.List[i].barCode;
                dataGridView_goods.Rows[i].Cells[5].Value = res_data.Data.List[i].specReal;
                dataGridView_goods.Rows[i].Cells[6].Value = res_data.Data.List[i].unit;
                dataGridView_goods.Rows[i].Cells[7].Value = res_data.Data.List[i].retailPrice;
                dataGridView_goods.Rows[i].Cells[8].Value = res_data.Data.List[i].specialPrice;
                // A bargainPrice of exactly -1 shows as an empty cell, and any other value is
                // formatted to two decimals, so 5 becomes "5.00" and 0.5 becomes "0.50".
                dataGridView_goods.Rows[i].Cells[9].Value = res_data.Data.List[i].bargainPrice == -1 ? "" : res_data.Data.List[i].bargainPrice.ToString("#0.00");
            }
        }

        private void DataGridView_goods_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int nRowIndex = e.RowIndex;
            // Index -1 is the column header row, which holds no item.
            if (nRowIndex > -1)
            {
                Main main_owner = (Main)Owner;
                FoodPriceGetData func_data_goods = main_owner.SEARCHED_DATA_FOOD.Data.List[nRowIndex];
                main_owner.SELECTED_DATA_FOOD = func_data_goods;

                main_owner.SELECTED_INDEX = nRowIndex;

                // Setting DialogResult closes the modal form, and the selection fields are written
                // before this so they are already set when it closes.
                this.DialogResult = DialogResult.OK;

            }
        }

        private void Search_food_res_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so this form-level handler sees Escape whichever control has
            // focus.
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void DataGridView_goods_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int nRowIndex = dataGridView_goods.CurrentRow.Index;
                if (nRowIndex > -1)
                {
                    Main main_owner = (Main)Owner;
                    FoodPriceGetData func_data_goods = main_owner.SEARCHED_DATA_FOOD.Data.List[nRowIndex];

                    main_owner.SELECTED_DATA_FOOD = func_data_goods;

                    main_owner.SELECTED_INDEX = nRowIndex;


                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

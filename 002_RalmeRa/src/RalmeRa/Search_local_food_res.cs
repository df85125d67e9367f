/*
 * Lists locally found food rows held by the owning Main form and lets the user pick one. Each
 * entry of SEARCHED_LOCAL_DATA_FOOD is a list of strings read by position, and Load copies chosen
 * positions into the grid row at the same index. A double-click or Enter on a row writes that
 * string list and its index to the owner and closes with OK, while Escape cancels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_local_food_res : Form
    {
        public Search_local_food_res()
        {
            InitializeComponent();
        }

        private void Search_local_food_res_Load(object sender, EventArgs e)
        {
            // Sorting stays off so that grid row i keeps matching SEARCHED_LOCAL_DATA_FOOD[i] in
            // the pick handlers.
            for (int c = 0; c < dataGridView_goods.ColumnCount; c++)
            {
                dataGridView_goods.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            Main main_owner = (Main)Owner;
            List<List<string>> SEARCHED_LOCAL_DATA_FOOD_LIST = main_owner.SEARCHED_LOCAL_DATA_FOOD;
            for (int i = 0; i < SEARCHED_LOCAL_DATA_FOOD_LIST.Count; i++)
            {
                dataGridView_goods.Rows.Add();
                // Fields are taken by fixed position, so each inner list needs at least 17
                // entries; position 13 fills the hidden ID column and position 8 the hidden
                // product ID column.
                dataGridView_goods.Rows[i].Cells[0].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][13];
                dataGridView_goods.Rows[i].Cells[1].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][8];
                dataGridView_goods.Rows[i].Cells[2].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][1];
                dataGridView_goods.Rows[i].Cells[3].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][2];
                dataGridView_goods.Rows[i].Cells[4].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][3];
                dataGridView_goods.Rows[i].Cells[5].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][11];
                dataGridView_goods.Rows[i].Cells[6].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][12];
                dataGridView_goods.Rows[i].Cells[7].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][6];
                dataGridView_goods.Rows[i].Cells[8].Value = SEARCHED_LOCAL_DATA_FOOD_LIST[i][14];
                // Field 16 is parsed as a double only for the sign test: a negative value shows as
                // blank, and otherwise the original string is shown unformatted, so "-1" gives ""
                // and "3.5" stays "3.5". Text that is not a number makes double.Parse throw during
                // Load.
                dataGridView_goods.Rows[i].Cells[9].Value = double.Parse(SEARCHED_LOCAL_DATA_FOOD_LIST[i][16]) < 0 ? "" : SEARCHED_LOCAL_DATA_FOOD_LIST[i][16];
            }
        }

        private void DataGridView_goods_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int nRowIndex = e.RowIndex;
            if (nRowIndex > -1)
            {
                Main main_owner = (Main)Owner;
                // The stored string list itself is handed to the owner, not the grid cells, so
                // hidden fields travel with it.
                List<string> local_data_goods = main_owner.SEARCHED_LOCAL_DATA_FOOD[nRowIndex];
                main_owner.SELECTED_LOCAL_DATA_FOOD = local_data_goods;

                main_owner.SELECTED_INDEX = nRowIndex;

                this.DialogResult = DialogResult.OK;

            }
        }

        private void Search_local_food_res_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void DataGridView_goods_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter acts on the current row rather than on a clicked cell, with the same
                // result as a double-click.
                int nRowIndex = dataGridView_goods.CurrentRow.Index;
                if (nRowIndex > -1)
                {
                    Main main_owner = (Main)Owner;
                    List<string> local_data_goods = main_owner.SEARCHED_LOCAL_DATA_FOOD[nRowIndex];

                    main_owner.SELECTED_LOCAL_DATA_FOOD = local_data_goods;

                    main_owner.SELECTED_INDEX = nRowIndex;


                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

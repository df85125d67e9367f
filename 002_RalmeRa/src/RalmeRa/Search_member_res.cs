/*
 * Lists the member search results held by the owning Search_member form and hands the chosen one
 * back. Load copies each entry of SEARCHED_MEM_DATA into the grid. Double-clicking a row, or
 * pressing Enter on the current row, stores that same entry in SELECTED_MEM_DATA and closes with
 * OK. Grid row indexes double as list indexes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_member_res : Form
    {
        public Search_member_res()
        {
            this.InitializeComponent();
        }

        private void Search_member_res_Load(object sender, EventArgs e)
        {
            //去掉排序功能
            for (int i = 0; i < this.dataGridView_member.ColumnCount; i++)
            {
                // Sorting would reorder the rows and break the row-to-list index match that
                // Select_member relies on.
                this.dataGridView_member.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            //获取搜索结果：卡号、姓名、身份证、手机、积分、余额、入会时间
            Search_member mForm = (Search_member)this.Owner;
            List<List<string>> search_mem_Response = mForm.SEARCHED_MEM_DATA;
            for (int i = 0; i < search_mem_Response.Count; i++)
            {
                this.dataGridView_member.Rows.Add();
                // Each inner list needs at least seven entries. AllowUserToAddRows is off, so
                // Rows[i] is the row just added.
                for (int j = 0; j < 7; j++)
                {
                    this.dataGridView_member.Rows[i].Cells[j].Value = search_mem_Response[i][j];
                }
            }
        }

        //选中会员交回Search_member
        private void Select_member(int index)
        {
            Search_member mForm = (Search_member)this.Owner;
            mForm.SELECTED_MEM_DATA = mForm.SEARCHED_MEM_DATA[index];
            this.DialogResult = DialogResult.OK;
        }

        //给datagridview添加双击事件
        private void DataGridView_member_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row.
            if (e.RowIndex > -1)
            {
                Select_member(e.RowIndex);
            }
        }

        private void Search_member_res_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void DataGridView_member_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // CurrentRow is null when the grid has no rows, which gives -1 here.
                int index = this.dataGridView_member.CurrentRow == null ? -1 : this.dataGridView_member.CurrentRow.Index;
                if (index > -1) //有选中行
                {
                    Select_member(index);
                }
            }
        }
    }
}

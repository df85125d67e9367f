namespace RalmeRa
{
    partial class Search_food_res
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView_goods = new System.Windows.Forms.DataGridView();
            this.Column_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_food_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_food_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_food_bh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_spec_real = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_retail_price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_special_price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_bargain_price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_goods)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_goods
            // 
            this.dataGridView_goods.AllowUserToAddRows = false;
            this.dataGridView_goods.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_goods.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_goods.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_goods.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_id,
            this.Column_food_id,
            this.Column_food_name,
            this.Column_food_bh,
            this.Column_barcode,
            this.Column_spec_real,
            this.Column_unit,
            this.Column_retail_price,
            this.Column_special_price,
            this.Column_bargain_price});
            this.dataGridView_goods.Location = new System.Drawing.Point(7, 12);
            this.dataGridView_goods.Name = "dataGridView_goods";
            this.dataGridView_goods.ReadOnly = true;
            this.dataGridView_goods.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_goods.RowTemplate.Height = 30;
            this.dataGridView_goods.Size = new System.Drawing.Size(955, 470);
            this.dataGridView_goods.TabIndex = 0;
            this.dataGridView_goods.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_goods_CellContentDoubleClick);
            this.dataGridView_goods.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataGridView_goods_KeyDown);
            // 
            // Column_id
            // 
            this.Column_id.HeaderText = "ID";
            this.Column_id.Name = "Column_id";
            this.Column_id.ReadOnly = true;
            this.Column_id.Visible = false;
            // 
            // Column_food_id
            // 
            this.Column_food_id.HeaderText = "餐品ID";
            this.Column_food_id.Name = "Column_food_id";
            this.Column_food_id.ReadOnly = true;
            this.Column_food_id.Visible = false;
            // 
            // Column_food_name
            // 
            this.Column_food_name.HeaderText = "餐品名称";
            this.Column_food_name.Name = "Column_food_name";
            this.Column_food_name.ReadOnly = true;
            this.Column_food_name.Width = 150;
            // 
            // Column_food_bh
            // 
            this.Column_food_bh.HeaderText = "餐品编号";
            this.Column_food_bh.Name = "Column_food_bh";
            this.Column_food_bh.ReadOnly = true;
            this.Column_food_bh.Width = 120;
            // 
            // Column_barcode
            // 
            this.Column_barcode.HeaderText = "条码编号";
            this.Column_barcode.Name = "Column_barcode";
            this.Column_barcode.ReadOnly = true;
            this.Column_barcode.Width = 140;
            // 
            // Column_spec_real
            // 
            this.Column_spec_real.HeaderText = "规格";
            this.Column_spec_real.Name = "Column_spec_real";
            this.Column_spec_real.ReadOnly = true;
            // 
            // Column_unit
            // 
            this.Column_unit.HeaderText = "单位";
            this.Column_unit.Name = "Column_unit";
            this.Column_unit.ReadOnly = true;
            this.Column_unit.Width = 80;
            // 
            // Column_retail_price
            // 
            this.Column_retail_price.HeaderText = "零售价";
            this.Column_retail_price.Name = "Column_retail_price";
            this.Column_retail_price.ReadOnly = true;
            // 
            // Column_special_price
            // 
            this.Column_special_price.HeaderText = "会员价";
            this.Column_special_price.Name = "Column_special_price";
            this.Column_special_price.ReadOnly = true;
            // 
            // Column_bargain_price
            // 
            this.Column_bargain_price.HeaderText = "特价";
            this.Column_bargain_price.Name = "Column_bargain_price";
            this.Column_bargain_price.ReadOnly = true;
            // 
            // Search_food_res
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(966, 484);
            this.Controls.Add(this.dataGridView_goods);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Search_food_res";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "搜素结果";
            this.Load += new System.EventHandler(this.Search_food_res_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Search_food_res_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_goods)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView_goods;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_food_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_food_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_food_bh;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_spec_real;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_unit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_retail_price;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_special_price;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_bargain_price;
    }
}

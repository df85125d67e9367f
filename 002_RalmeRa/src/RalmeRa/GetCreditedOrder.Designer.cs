namespace RalmeRa {
    partial class GetCreditedOrder {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.button_OK = new System.Windows.Forms.Button();
            this.textBox_credit_num = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_cancel = new System.Windows.Forms.Button();
            this.dataGridView_order = new System.Windows.Forms.DataGridView();
            this.Column_delay_num = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_goods_num = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_delay_time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView_sub_order = new System.Windows.Forms.DataGridView();
            this.Column_barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_goods_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_spec_real = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_discount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button_search = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_order)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_sub_order)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(756, 30);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Visible = false;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // textBox_credit_num
            // 
            this.textBox_credit_num.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_credit_num.Location = new System.Drawing.Point(91, 27);
            this.textBox_credit_num.Name = "textBox_credit_num";
            this.textBox_credit_num.Size = new System.Drawing.Size(296, 29);
            this.textBox_credit_num.TabIndex = 1;
            this.textBox_credit_num.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_credit_num_KeyDown);
            this.textBox_credit_num.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_credit_num_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(19, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "挂账号";
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(854, 30);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 23);
            this.button_cancel.TabIndex = 4;
            this.button_cancel.Text = "取消";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Visible = false;
            // 
            // dataGridView_order
            // 
            this.dataGridView_order.AllowUserToAddRows = false;
            this.dataGridView_order.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_order.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_order.ColumnHeadersHeight = 40;
            this.dataGridView_order.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_order.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_delay_num,
            this.Column_goods_num,
            this.Column_delay_time});
            this.dataGridView_order.Location = new System.Drawing.Point(21, 79);
            this.dataGridView_order.Name = "dataGridView_order";
            this.dataGridView_order.ReadOnly = true;
            this.dataGridView_order.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_order.RowTemplate.Height = 30;
            this.dataGridView_order.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_order.Size = new System.Drawing.Size(908, 225);
            this.dataGridView_order.TabIndex = 5;
            this.dataGridView_order.SelectionChanged += new System.EventHandler(this.DataGridView_order_SelectionChanged);
            this.dataGridView_order.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataGridView_order_KeyDown);
            // 
            // Column_delay_num
            // 
            this.Column_delay_num.HeaderText = "挂账号";
            this.Column_delay_num.Name = "Column_delay_num";
            this.Column_delay_num.ReadOnly = true;
            this.Column_delay_num.Width = 150;
            // 
            // Column_goods_num
            // 
            this.Column_goods_num.HeaderText = "商品数量";
            this.Column_goods_num.Name = "Column_goods_num";
            this.Column_goods_num.ReadOnly = true;
            this.Column_goods_num.Width = 200;
            // 
            // Column_delay_time
            // 
            this.Column_delay_time.HeaderText = "挂账时间";
            this.Column_delay_time.Name = "Column_delay_time";
            this.Column_delay_time.ReadOnly = true;
            this.Column_delay_time.Width = 200;
            // 
            // dataGridView_sub_order
            // 
            this.dataGridView_sub_order.AllowUserToAddRows = false;
            this.dataGridView_sub_order.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_sub_order.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_sub_order.ColumnHeadersHeight = 40;
            this.dataGridView_sub_order.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_sub_order.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_barcode,
            this.Column_goods_name,
            this.Column_spec_real,
            this.Column_unit,
            this.Column_price,
            this.Column_number,
            this.Column_weight,
            this.Column_discount,
            this.Column_amount});
            this.dataGridView_sub_order.Location = new System.Drawing.Point(21, 310);
            this.dataGridView_sub_order.Name = "dataGridView_sub_order";
            this.dataGridView_sub_order.ReadOnly = true;
            this.dataGridView_sub_order.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_sub_order.RowTemplate.Height = 30;
            this.dataGridView_sub_order.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_sub_order.Size = new System.Drawing.Size(908, 225);
            this.dataGridView_sub_order.TabIndex = 6;
            // 
            // Column_barcode
            // 
            this.Column_barcode.HeaderText = "条码编号";
            this.Column_barcode.Name = "Column_barcode";
            this.Column_barcode.ReadOnly = true;
            this.Column_barcode.Width = 120;
            // 
            // Column_goods_name
            // 
            this.Column_goods_name.HeaderText = "商品名称";
            this.Column_goods_name.Name = "Column_goods_name";
            this.Column_goods_name.ReadOnly = true;
            this.Column_goods_name.Width = 120;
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
            // Column_price
            // 
            this.Column_price.HeaderText = "单价";
            this.Column_price.Name = "Column_price";
            this.Column_price.ReadOnly = true;
            this.Column_price.Width = 80;
            // 
            // Column_number
            // 
            this.Column_number.HeaderText = "数量";
            this.Column_number.Name = "Column_number";
            this.Column_number.ReadOnly = true;
            this.Column_number.Width = 80;
            // 
            // Column_weight
            // 
            this.Column_weight.HeaderText = "重量";
            this.Column_weight.Name = "Column_weight";
            this.Column_weight.ReadOnly = true;
            this.Column_weight.Width = 80;
            // 
            // Column_discount
            // 
            this.Column_discount.HeaderText = "折扣";
            this.Column_discount.Name = "Column_discount";
            this.Column_discount.ReadOnly = true;
            this.Column_discount.Width = 80;
            // 
            // Column_amount
            // 
            this.Column_amount.HeaderText = "金额";
            this.Column_amount.Name = "Column_amount";
            this.Column_amount.ReadOnly = true;
            // 
            // button_search
            // 
            this.button_search.Location = new System.Drawing.Point(494, 30);
            this.button_search.Name = "button_search";
            this.button_search.Size = new System.Drawing.Size(75, 23);
            this.button_search.TabIndex = 2;
            this.button_search.Text = "搜索";
            this.button_search.UseVisualStyleBackColor = true;
            this.button_search.Visible = false;
            this.button_search.Click += new System.EventHandler(this.Button_search_Click);
            // 
            // GetCreditedOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(950, 547);
            this.Controls.Add(this.button_search);
            this.Controls.Add(this.dataGridView_sub_order);
            this.Controls.Add(this.dataGridView_order);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_credit_num);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetCreditedOrder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "冲账";
            this.Load += new System.EventHandler(this.GetCreditedOrder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_order)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_sub_order)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.TextBox textBox_credit_num;
        protected System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.DataGridView dataGridView_order;
        private System.Windows.Forms.DataGridView dataGridView_sub_order;
        private System.Windows.Forms.Button button_search;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_goods_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_spec_real;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_unit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_price;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_number;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_weight;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_discount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_amount;
        protected System.Windows.Forms.DataGridViewTextBoxColumn Column_delay_num;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_goods_num;
        protected System.Windows.Forms.DataGridViewTextBoxColumn Column_delay_time;
    }
}

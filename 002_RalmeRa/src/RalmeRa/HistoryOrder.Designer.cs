namespace RalmeRa
{
    partial class HistoryOrder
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_key = new System.Windows.Forms.TextBox();
            this.button_search = new System.Windows.Forms.Button();
            this.button_prev = new System.Windows.Forms.Button();
            this.button_next = new System.Windows.Forms.Button();
            this.label_tip = new System.Windows.Forms.Label();
            this.dataGridView_order = new System.Windows.Forms.DataGridView();
            this.Column_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_order_sn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_cashier_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sell_amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sell_actual_amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_money_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sell_time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView_sub_order = new System.Windows.Forms.DataGridView();
            this.Column_sub_barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_goods_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_spec_real = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_unit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_discount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sub_amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_order)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_sub_order)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(19, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "订单编号";
            // 
            // textBox_key
            // 
            this.textBox_key.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_key.Location = new System.Drawing.Point(110, 27);
            this.textBox_key.Name = "textBox_key";
            this.textBox_key.Size = new System.Drawing.Size(296, 29);
            this.textBox_key.TabIndex = 2;
            this.textBox_key.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_key_KeyDown);
            // 
            // button_search
            // 
            this.button_search.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_search.Location = new System.Drawing.Point(420, 26);
            this.button_search.Name = "button_search";
            this.button_search.Size = new System.Drawing.Size(90, 30);
            this.button_search.TabIndex = 3;
            this.button_search.Text = "搜索";
            this.button_search.UseVisualStyleBackColor = true;
            this.button_search.Click += new System.EventHandler(this.Button_search_Click);
            // 
            // button_prev
            // 
            this.button_prev.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_prev.Location = new System.Drawing.Point(530, 26);
            this.button_prev.Name = "button_prev";
            this.button_prev.Size = new System.Drawing.Size(90, 30);
            this.button_prev.TabIndex = 4;
            this.button_prev.Text = "上一页";
            this.button_prev.UseVisualStyleBackColor = true;
            this.button_prev.Click += new System.EventHandler(this.Button_prev_Click);
            // 
            // button_next
            // 
            this.button_next.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_next.Location = new System.Drawing.Point(630, 26);
            this.button_next.Name = "button_next";
            this.button_next.Size = new System.Drawing.Size(90, 30);
            this.button_next.TabIndex = 5;
            this.button_next.Text = "下一页";
            this.button_next.UseVisualStyleBackColor = true;
            this.button_next.Click += new System.EventHandler(this.Button_next_Click);
            // 
            // label_tip
            // 
            this.label_tip.AutoSize = true;
            this.label_tip.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_tip.Location = new System.Drawing.Point(19, 607);
            this.label_tip.Name = "label_tip";
            this.label_tip.Size = new System.Drawing.Size(56, 14);
            this.label_tip.TabIndex = 6;
            this.label_tip.Text = "重打小票";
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
            this.Column_id,
            this.Column_order_sn,
            this.Column_cashier_name,
            this.Column_sell_amount,
            this.Column_sell_actual_amount,
            this.Column_money_type,
            this.Column_sell_time});
            this.dataGridView_order.Location = new System.Drawing.Point(21, 70);
            this.dataGridView_order.MultiSelect = false;
            this.dataGridView_order.Name = "dataGridView_order";
            this.dataGridView_order.ReadOnly = true;
            this.dataGridView_order.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_order.RowTemplate.Height = 30;
            this.dataGridView_order.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_order.Size = new System.Drawing.Size(958, 260);
            this.dataGridView_order.TabIndex = 1;
            this.dataGridView_order.SelectionChanged += new System.EventHandler(this.DataGridView_order_SelectionChanged);
            this.dataGridView_order.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataGridView_order_KeyDown);
            // 
            // Column_id
            // 
            this.Column_id.HeaderText = "单号";
            this.Column_id.Name = "Column_id";
            this.Column_id.ReadOnly = true;
            this.Column_id.Width = 80;
            // 
            // Column_order_sn
            // 
            this.Column_order_sn.HeaderText = "订单编号";
            this.Column_order_sn.Name = "Column_order_sn";
            this.Column_order_sn.ReadOnly = true;
            this.Column_order_sn.Width = 200;
            // 
            // Column_cashier_name
            // 
            this.Column_cashier_name.HeaderText = "收银员";
            this.Column_cashier_name.Name = "Column_cashier_name";
            this.Column_cashier_name.ReadOnly = true;
            this.Column_cashier_name.Width = 100;
            // 
            // Column_sell_amount
            // 
            this.Column_sell_amount.HeaderText = "应收金额";
            this.Column_sell_amount.Name = "Column_sell_amount";
            this.Column_sell_amount.ReadOnly = true;
            this.Column_sell_amount.Width = 110;
            // 
            // Column_sell_actual_amount
            // 
            this.Column_sell_actual_amount.HeaderText = "实收金额";
            this.Column_sell_actual_amount.Name = "Column_sell_actual_amount";
            this.Column_sell_actual_amount.ReadOnly = true;
            this.Column_sell_actual_amount.Width = 110;
            // 
            // Column_money_type
            // 
            this.Column_money_type.HeaderText = "支付方式";
            this.Column_money_type.Name = "Column_money_type";
            this.Column_money_type.ReadOnly = true;
            this.Column_money_type.Width = 110;
            // 
            // Column_sell_time
            // 
            this.Column_sell_time.HeaderText = "销售时间";
            this.Column_sell_time.Name = "Column_sell_time";
            this.Column_sell_time.ReadOnly = true;
            this.Column_sell_time.Width = 200;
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
            this.Column_sub_barcode,
            this.Column_sub_goods_name,
            this.Column_sub_spec_real,
            this.Column_sub_unit,
            this.Column_sub_price,
            this.Column_sub_number,
            this.Column_sub_weight,
            this.Column_sub_discount,
            this.Column_sub_amount});
            this.dataGridView_sub_order.Location = new System.Drawing.Point(21, 338);
            this.dataGridView_sub_order.MultiSelect = false;
            this.dataGridView_sub_order.Name = "dataGridView_sub_order";
            this.dataGridView_sub_order.ReadOnly = true;
            this.dataGridView_sub_order.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_sub_order.RowTemplate.Height = 30;
            this.dataGridView_sub_order.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_sub_order.Size = new System.Drawing.Size(958, 260);
            this.dataGridView_sub_order.TabIndex = 7;
            // 
            // Column_sub_barcode
            // 
            this.Column_sub_barcode.HeaderText = "条码编号";
            this.Column_sub_barcode.Name = "Column_sub_barcode";
            this.Column_sub_barcode.ReadOnly = true;
            this.Column_sub_barcode.Width = 140;
            // 
            // Column_sub_goods_name
            // 
            this.Column_sub_goods_name.HeaderText = "商品名称";
            this.Column_sub_goods_name.Name = "Column_sub_goods_name";
            this.Column_sub_goods_name.ReadOnly = true;
            this.Column_sub_goods_name.Width = 160;
            // 
            // Column_sub_spec_real
            // 
            this.Column_sub_spec_real.HeaderText = "规格";
            this.Column_sub_spec_real.Name = "Column_sub_spec_real";
            this.Column_sub_spec_real.ReadOnly = true;
            this.Column_sub_spec_real.Width = 100;
            // 
            // Column_sub_unit
            // 
            this.Column_sub_unit.HeaderText = "单位";
            this.Column_sub_unit.Name = "Column_sub_unit";
            this.Column_sub_unit.ReadOnly = true;
            this.Column_sub_unit.Width = 70;
            // 
            // Column_sub_price
            // 
            this.Column_sub_price.HeaderText = "单价";
            this.Column_sub_price.Name = "Column_sub_price";
            this.Column_sub_price.ReadOnly = true;
            this.Column_sub_price.Width = 80;
            // 
            // Column_sub_number
            // 
            this.Column_sub_number.HeaderText = "数量";
            this.Column_sub_number.Name = "Column_sub_number";
            this.Column_sub_number.ReadOnly = true;
            this.Column_sub_number.Width = 80;
            // 
            // Column_sub_weight
            // 
            this.Column_sub_weight.HeaderText = "重量";
            this.Column_sub_weight.Name = "Column_sub_weight";
            this.Column_sub_weight.ReadOnly = true;
            this.Column_sub_weight.Width = 80;
            // 
            // Column_sub_discount
            // 
            this.Column_sub_discount.HeaderText = "折扣";
            this.Column_sub_discount.Name = "Column_sub_discount";
            this.Column_sub_discount.ReadOnly = true;
            this.Column_sub_discount.Width = 70;
            // 
            // Column_sub_amount
            // 
            this.Column_sub_amount.HeaderText = "金额";
            this.Column_sub_amount.Name = "Column_sub_amount";
            this.Column_sub_amount.ReadOnly = true;
            this.Column_sub_amount.Width = 90;
            // 
            // HistoryOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(1000, 630);
            this.Controls.Add(this.label_tip);
            this.Controls.Add(this.dataGridView_sub_order);
            this.Controls.Add(this.dataGridView_order);
            this.Controls.Add(this.button_next);
            this.Controls.Add(this.button_prev);
            this.Controls.Add(this.button_search);
            this.Controls.Add(this.textBox_key);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistoryOrder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "历史订单";
            this.Load += new System.EventHandler(this.HistoryOrder_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HistoryOrder_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_order)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_sub_order)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_key;
        private System.Windows.Forms.Button button_search;
        private System.Windows.Forms.Button button_prev;
        private System.Windows.Forms.Button button_next;
        private System.Windows.Forms.Label label_tip;
        private System.Windows.Forms.DataGridView dataGridView_order;
        private System.Windows.Forms.DataGridView dataGridView_sub_order;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_order_sn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_cashier_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sell_amount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sell_actual_amount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_money_type;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sell_time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_goods_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_spec_real;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_unit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_price;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_number;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_weight;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_discount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sub_amount;
    }
}

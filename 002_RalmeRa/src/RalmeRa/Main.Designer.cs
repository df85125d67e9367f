using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Main : Form
    {
        /// <summary>
        /// Controls are added in front-to-back order, so panel_total, added last, is drawn behind
        /// the total labels placed over it; adding it earlier would hide them. Keep the
        /// BeginInit/SuspendLayout and EndInit/ResumeLayout pairs around all property settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle bargainCellStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.button_clear = new Button();
            this.label_goods_no = new Label();
            this.label_money = new Label();
            this.label_company = new Label();
            this.label_time = new Label();
            this.button_exit = new Button();
            this.dataGridView_goods = new DataGridView();
            this.Column_no = new DataGridViewTextBoxColumn();
            this.Column_barcode = new DataGridViewTextBoxColumn();
            this.Column_product_id = new DataGridViewTextBoxColumn();
            this.Column_product_name = new DataGridViewTextBoxColumn();
            this.Column_spec_real = new DataGridViewTextBoxColumn();
            this.Column_sell_unit = new DataGridViewTextBoxColumn();
            this.Column_sell_price = new DataGridViewTextBoxColumn();
            this.Column_bargain_price = new DataGridViewTextBoxColumn();
            this.Column_sell_num = new DataGridViewTextBoxColumn();
            this.Column_weight = new DataGridViewTextBoxColumn();
            this.Column_discount = new DataGridViewTextBoxColumn();
            this.Column_sell_amount = new DataGridViewTextBoxColumn();
            this.Column_status = new DataGridViewTextBoxColumn();
            this.Column_oa_product_id = new DataGridViewTextBoxColumn();
            this.Column_is_bulk = new DataGridViewTextBoxColumn();
            this.Column_pinyin = new DataGridViewTextBoxColumn();
            this.Column_price_id = new DataGridViewTextBoxColumn();
            this.Column_mem_price = new DataGridViewTextBoxColumn();
            this.Column_retail_price = new DataGridViewTextBoxColumn();
            this.label_cashier = new Label();
            this.notifyIcon_logo = new NotifyIcon(this.components);
            this.contextMenuStrip_main = new ContextMenuStrip(this.components);
            this.toolStripMenuItem_background = new ToolStripMenuItem();
            this.toolStripMenuItem_exit = new ToolStripMenuItem();
            this.serialPort_led = new System.IO.Ports.SerialPort(this.components);
            this.button_open_cashbox = new Button();
            this.button_print = new Button();
            this.label_net = new Label();
            this.label_total = new Label();
            this.panel_total = new Panel();
            this.richTextBox_amount = new RichTextBoxEx();
            this.richTextBox_info = new RichTextBoxEx();
            this.textBoxEx_score = new TextBoxEx();
            this.textBoxEx_balance = new TextBoxEx();
            this.textBoxEx_mem_name = new TextBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_goods)).BeginInit();
            this.contextMenuStrip_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_clear
            // 
            this.button_clear.BackColor = Color.Transparent;
            this.button_clear.FlatStyle = FlatStyle.Popup;
            this.button_clear.Location = new Point(596, 705);
            this.button_clear.Name = "button_clear";
            this.button_clear.Size = new Size(93, 31);
            this.button_clear.TabIndex = 19;
            this.button_clear.TabStop = false;
            this.button_clear.Text = "清空（&L）";
            this.button_clear.UseVisualStyleBackColor = false;
            this.button_clear.Visible = false;
            // 
            // label_goods_no
            // 
            this.label_goods_no.AutoSize = true;
            this.label_goods_no.BackColor = Color.Transparent;
            this.label_goods_no.Font = new Font("宋体", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_goods_no.ForeColor = Color.DarkSlateBlue;
            this.label_goods_no.Location = new Point(815, 755);
            this.label_goods_no.Name = "label_goods_no";
            this.label_goods_no.Size = new Size(59, 20);
            this.label_goods_no.TabIndex = 11;
            this.label_goods_no.Text = "共?件";
            // 
            // label_money
            // 
            this.label_money.AutoSize = true;
            this.label_money.BackColor = Color.Transparent;
            this.label_money.Font = new Font("宋体", 42F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label_money.ForeColor = Color.Maroon;
            this.label_money.Location = new Point(813, 700);
            this.label_money.Name = "label_money";
            this.label_money.Size = new Size(197, 56);
            this.label_money.TabIndex = 12;
            this.label_money.Text = "￥0.00";
            // 
            // label_company
            // 
            this.label_company.AutoSize = true;
            this.label_company.BackColor = Color.Transparent;
            this.label_company.Location = new Point(816, 795);
            this.label_company.Name = "label_company";
            this.label_company.Size = new Size(149, 12);
            this.label_company.TabIndex = 15;
            this.label_company.Text = "示例科技有限公司";
            // 
            // label_time
            // 
            this.label_time.AutoSize = true;
            this.label_time.BackColor = Color.Transparent;
            this.label_time.Location = new Point(983, 795);
            this.label_time.Name = "label_time";
            this.label_time.Size = new Size(29, 12);
            this.label_time.TabIndex = 16;
            this.label_time.Text = "时间";
            // 
            // button_exit
            // 
            this.button_exit.BackColor = Color.Transparent;
            this.button_exit.FlatStyle = FlatStyle.Popup;
            this.button_exit.Location = new Point(596, 747);
            this.button_exit.Name = "button_exit";
            this.button_exit.Size = new Size(93, 31);
            this.button_exit.TabIndex = 20;
            this.button_exit.TabStop = false;
            this.button_exit.Text = "退出（&E）";
            this.button_exit.UseVisualStyleBackColor = false;
            this.button_exit.Visible = false;
            this.button_exit.Click += new EventHandler(this.Button_exit_Click);
            // 
            // dataGridView_goods
            // 
            this.dataGridView_goods.AllowUserToAddRows = false;
            this.dataGridView_goods.AllowUserToDeleteRows = false;
            this.dataGridView_goods.BorderStyle = BorderStyle.Fixed3D;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("宋体", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView_goods.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView_goods.ColumnHeadersHeight = 30;
            this.dataGridView_goods.Columns.AddRange(new DataGridViewColumn[] {
                this.Column_no,
                this.Column_barcode,
                this.Column_product_id,
                this.Column_product_name,
                this.Column_spec_real,
                this.Column_sell_unit,
                this.Column_sell_price,
                this.Column_bargain_price,
                this.Column_sell_num,
                this.Column_weight,
                this.Column_discount,
                this.Column_sell_amount,
                this.Column_status,
                this.Column_oa_product_id,
                this.Column_is_bulk,
                this.Column_pinyin,
                this.Column_price_id,
                this.Column_mem_price,
                this.Column_retail_price});
            this.dataGridView_goods.Location = new Point(12, 12);
            this.dataGridView_goods.Name = "dataGridView_goods";
            this.dataGridView_goods.ReadOnly = true;
            this.dataGridView_goods.RowHeadersVisible = false;
            this.dataGridView_goods.RowTemplate.DefaultCellStyle.Font = new Font("宋体", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_goods.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0, 0, 64);
            this.dataGridView_goods.RowTemplate.Height = 30;
            this.dataGridView_goods.ScrollBars = ScrollBars.None;
            this.dataGridView_goods.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_goods.Size = new Size(1224, 674);
            this.dataGridView_goods.TabIndex = 10;
            this.dataGridView_goods.TabStop = false;
            this.dataGridView_goods.CellContentDoubleClick += new DataGridViewCellEventHandler(this.DataGridView_goods_CellContentDoubleClick);
            this.dataGridView_goods.CellEndEdit += new DataGridViewCellEventHandler(this.DataGridView_goods_CellEndEdit);
            this.dataGridView_goods.CellMouseClick += new DataGridViewCellMouseEventHandler(this.DataGridView_goods_CellMouseClick);
            this.dataGridView_goods.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.DataGridView_goods_RowsRemoved);
            this.dataGridView_goods.KeyDown += new KeyEventHandler(this.DataGridView_goods_KeyDown);
            // 
            // Column_no
            // 
            this.Column_no.HeaderText = "编号";
            this.Column_no.Name = "Column_no";
            this.Column_no.ReadOnly = true;
            this.Column_no.Visible = false;
            this.Column_no.Width = 70;
            // 
            // Column_barcode
            // 
            this.Column_barcode.FillWeight = 117.9361F;
            this.Column_barcode.HeaderText = "商品条码";
            this.Column_barcode.Name = "Column_barcode";
            this.Column_barcode.ReadOnly = true;
            this.Column_barcode.Width = 180;
            // 
            // Column_product_id
            // 
            this.Column_product_id.HeaderText = "商品ID";
            this.Column_product_id.Name = "Column_product_id";
            this.Column_product_id.ReadOnly = true;
            this.Column_product_id.Visible = false;
            // 
            // Column_product_name
            // 
            this.Column_product_name.FillWeight = 164.5856F;
            this.Column_product_name.HeaderText = "商品名称";
            this.Column_product_name.Name = "Column_product_name";
            this.Column_product_name.ReadOnly = true;
            this.Column_product_name.Width = 251;
            // 
            // Column_spec_real
            // 
            this.Column_spec_real.FillWeight = 73.55925F;
            this.Column_spec_real.HeaderText = "规格";
            this.Column_spec_real.Name = "Column_spec_real";
            this.Column_spec_real.ReadOnly = true;
            this.Column_spec_real.Width = 112;
            // 
            // Column_sell_unit
            // 
            this.Column_sell_unit.HeaderText = "单位";
            this.Column_sell_unit.Name = "Column_sell_unit";
            this.Column_sell_unit.ReadOnly = true;
            this.Column_sell_unit.Visible = false;
            this.Column_sell_unit.Width = 55;
            // 
            // Column_sell_price
            // 
            this.Column_sell_price.FillWeight = 77.38673F;
            this.Column_sell_price.HeaderText = "单价";
            this.Column_sell_price.Name = "Column_sell_price";
            this.Column_sell_price.ReadOnly = true;
            this.Column_sell_price.Width = 119;
            // 
            // Column_bargain_price
            // 
            bargainCellStyle.ForeColor = Color.Red;
            bargainCellStyle.SelectionForeColor = Color.Red;
            this.Column_bargain_price.DefaultCellStyle = bargainCellStyle;
            this.Column_bargain_price.FillWeight = 74.29931F;
            this.Column_bargain_price.HeaderText = "特价";
            this.Column_bargain_price.Name = "Column_bargain_price";
            this.Column_bargain_price.ReadOnly = true;
            this.Column_bargain_price.Width = 113;
            // 
            // Column_sell_num
            // 
            this.Column_sell_num.FillWeight = 63.92857F;
            this.Column_sell_num.HeaderText = "数量";
            this.Column_sell_num.Name = "Column_sell_num";
            this.Column_sell_num.ReadOnly = true;
            this.Column_sell_num.Width = 95;
            // 
            // Column_weight
            // 
            this.Column_weight.FillWeight = 113.8056F;
            this.Column_weight.HeaderText = "重量（kg）";
            this.Column_weight.Name = "Column_weight";
            this.Column_weight.ReadOnly = true;
            this.Column_weight.Width = 170;
            // 
            // Column_discount
            // 
            this.Column_discount.HeaderText = "折扣(%)";
            this.Column_discount.Name = "Column_discount";
            this.Column_discount.ReadOnly = true;
            this.Column_discount.Visible = false;
            this.Column_discount.Width = 90;
            // 
            // Column_sell_amount
            // 
            this.Column_sell_amount.FillWeight = 114.4988F;
            this.Column_sell_amount.HeaderText = "金额（元）";
            this.Column_sell_amount.Name = "Column_sell_amount";
            this.Column_sell_amount.ReadOnly = true;
            this.Column_sell_amount.Width = 175;
            // 
            // Column_status
            // 
            this.Column_status.HeaderText = "状态";
            this.Column_status.Name = "Column_status";
            this.Column_status.ReadOnly = true;
            this.Column_status.Visible = false;
            this.Column_status.Width = 60;
            // 
            // Column_oa_product_id
            // 
            this.Column_oa_product_id.HeaderText = "OA产品ID";
            this.Column_oa_product_id.Name = "Column_oa_product_id";
            this.Column_oa_product_id.ReadOnly = true;
            this.Column_oa_product_id.Visible = false;
            // 
            // Column_is_bulk
            // 
            this.Column_is_bulk.HeaderText = "是否散装称重商品";
            this.Column_is_bulk.Name = "Column_is_bulk";
            this.Column_is_bulk.ReadOnly = true;
            this.Column_is_bulk.Visible = false;
            // 
            // Column_pinyin
            // 
            this.Column_pinyin.HeaderText = "拼音码";
            this.Column_pinyin.Name = "Column_pinyin";
            this.Column_pinyin.ReadOnly = true;
            this.Column_pinyin.Visible = false;
            // 
            // Column_price_id
            // 
            this.Column_price_id.HeaderText = "OA规格ID";
            this.Column_price_id.Name = "Column_price_id";
            this.Column_price_id.ReadOnly = true;
            this.Column_price_id.Visible = false;
            // 
            // Column_mem_price
            // 
            this.Column_mem_price.HeaderText = "会员价";
            this.Column_mem_price.Name = "Column_mem_price";
            this.Column_mem_price.ReadOnly = true;
            this.Column_mem_price.Visible = false;
            // 
            // Column_retail_price
            // 
            this.Column_retail_price.HeaderText = "零售价";
            this.Column_retail_price.Name = "Column_retail_price";
            this.Column_retail_price.ReadOnly = true;
            this.Column_retail_price.Visible = false;
            // 
            // label_cashier
            // 
            this.label_cashier.AutoSize = true;
            this.label_cashier.BackColor = Color.Transparent;
            this.label_cashier.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_cashier.ForeColor = SystemColors.ControlText;
            this.label_cashier.Location = new Point(89, 793);
            this.label_cashier.Name = "label_cashier";
            this.label_cashier.Size = new Size(70, 14);
            this.label_cashier.TabIndex = 17;
            this.label_cashier.Text = "工号-姓名";
            // 
            // notifyIcon_logo
            // 
            this.notifyIcon_logo.ContextMenuStrip = this.contextMenuStrip_main;
            this.notifyIcon_logo.Icon = ((Icon)(resources.GetObject("notifyIcon_logo.Icon")));
            this.notifyIcon_logo.Text = "示例收银";
            this.notifyIcon_logo.Visible = true;
            this.notifyIcon_logo.MouseClick += new MouseEventHandler(this.NotifyIcon_logo_MouseClick);
            this.notifyIcon_logo.MouseDoubleClick += new MouseEventHandler(this.NotifyIcon_logo_MouseDoubleClick);
            // 
            // contextMenuStrip_main
            // 
            this.contextMenuStrip_main.BackColor = SystemColors.GradientInactiveCaption;
            this.contextMenuStrip_main.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItem_background,
                this.toolStripMenuItem_exit});
            this.contextMenuStrip_main.Name = "contextMenuStrip_main";
            this.contextMenuStrip_main.Size = new Size(101, 26);
            // 
            // toolStripMenuItem_background
            // 
            this.toolStripMenuItem_background.Name = "toolStripMenuItem_background";
            this.toolStripMenuItem_background.Size = new Size(100, 22);
            this.toolStripMenuItem_background.Text = "进入后台";
            this.toolStripMenuItem_background.Click += new EventHandler(this.ToolStripMenuItem_background_Click);
            // 
            // toolStripMenuItem_exit
            // 
            this.toolStripMenuItem_exit.Image = ((Image)(resources.GetObject("toolStripMenuItem_exit.Image")));
            this.toolStripMenuItem_exit.Name = "toolStripMenuItem_exit";
            this.toolStripMenuItem_exit.Size = new Size(100, 22);
            this.toolStripMenuItem_exit.Text = "退出";
            this.toolStripMenuItem_exit.Click += new EventHandler(this.ToolStripMenuItem_exit_Click);
            // 
            // serialPort_led
            // 
            this.serialPort_led.PortName = "COM2";
            // 
            // button_open_cashbox
            // 
            this.button_open_cashbox.BackColor = Color.Transparent;
            this.button_open_cashbox.FlatStyle = FlatStyle.Popup;
            this.button_open_cashbox.Location = new Point(500, 705);
            this.button_open_cashbox.Name = "button_open_cashbox";
            this.button_open_cashbox.Size = new Size(93, 31);
            this.button_open_cashbox.TabIndex = 17;
            this.button_open_cashbox.TabStop = false;
            this.button_open_cashbox.Text = "打开钱箱（&B）";
            this.button_open_cashbox.UseVisualStyleBackColor = false;
            this.button_open_cashbox.Visible = false;
            // 
            // button_print
            // 
            this.button_print.BackColor = Color.Transparent;
            this.button_print.FlatStyle = FlatStyle.Popup;
            this.button_print.Location = new Point(500, 747);
            this.button_print.Name = "button_print";
            this.button_print.Size = new Size(93, 31);
            this.button_print.TabIndex = 18;
            this.button_print.TabStop = false;
            this.button_print.Text = "打印小票（&P）";
            this.button_print.UseVisualStyleBackColor = false;
            this.button_print.Visible = false;
            this.button_print.Click += new EventHandler(this.Button_print_Click);
            // 
            // label_net
            // 
            this.label_net.AutoSize = true;
            this.label_net.ForeColor = Color.Red;
            this.label_net.Location = new Point(13, 794);
            this.label_net.Name = "label_net";
            this.label_net.Size = new Size(53, 12);
            this.label_net.TabIndex = 24;
            this.label_net.Text = "网络不通";
            this.label_net.Visible = false;
            // 
            // label_total
            // 
            this.label_total.AutoSize = true;
            this.label_total.ForeColor = SystemColors.ControlText;
            this.label_total.Location = new Point(230, 794);
            this.label_total.Name = "label_total";
            this.label_total.Size = new Size(29, 12);
            this.label_total.TabIndex = 25;
            this.label_total.Text = "当天";
            // 
            // panel_total
            // 
            this.panel_total.BorderStyle = BorderStyle.Fixed3D;
            this.panel_total.Location = new Point(804, 697);
            this.panel_total.Name = "panel_total";
            this.panel_total.Size = new Size(432, 82);
            this.panel_total.TabIndex = 30;
            // 
            // richTextBox_amount
            // 
            this.richTextBox_amount.BackColor = SystemColors.GradientInactiveCaption;
            this.richTextBox_amount.BorderStyle = BorderStyle.None;
            this.richTextBox_amount.Cursor = Cursors.No;
            this.richTextBox_amount.Font = new Font("宋体", 36F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox_amount.ForeColor = SystemColors.InfoText;
            this.richTextBox_amount.Location = new Point(490, 702);
            this.richTextBox_amount.Name = "richTextBox_amount";
            this.richTextBox_amount.ReadOnly = true;
            this.richTextBox_amount.RightToLeft = RightToLeft.Yes;
            this.richTextBox_amount.ScrollBars = RichTextBoxScrollBars.None;
            this.richTextBox_amount.Size = new Size(305, 73);
            this.richTextBox_amount.TabIndex = 29;
            this.richTextBox_amount.TabStop = false;
            this.richTextBox_amount.Text = "";
            // 
            // richTextBox_info
            // 
            this.richTextBox_info.BackColor = SystemColors.GradientInactiveCaption;
            this.richTextBox_info.BorderStyle = BorderStyle.FixedSingle;
            this.richTextBox_info.Cursor = Cursors.No;
            this.richTextBox_info.Font = new Font("宋体", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox_info.ForeColor = SystemColors.InfoText;
            this.richTextBox_info.Location = new Point(12, 697);
            this.richTextBox_info.Name = "richTextBox_info";
            this.richTextBox_info.ReadOnly = true;
            this.richTextBox_info.Size = new Size(790, 82);
            this.richTextBox_info.TabIndex = 28;
            this.richTextBox_info.TabStop = false;
            this.richTextBox_info.Text = "";
            // 
            // textBoxEx_score
            // 
            this.textBoxEx_score.Font = new Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBoxEx_score.ForeColor = Color.Black;
            this.textBoxEx_score.Location = new Point(593, 747);
            this.textBoxEx_score.Name = "textBoxEx_score";
            this.textBoxEx_score.PlaceHolderStr = "积分";
            this.textBoxEx_score.ReadOnly = true;
            this.textBoxEx_score.Size = new Size(96, 31);
            this.textBoxEx_score.TabIndex = 16;
            this.textBoxEx_score.TabStop = false;
            this.textBoxEx_score.Visible = false;
            // 
            // textBoxEx_balance
            // 
            this.textBoxEx_balance.Font = new Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBoxEx_balance.ForeColor = Color.Black;
            this.textBoxEx_balance.Location = new Point(500, 747);
            this.textBoxEx_balance.Name = "textBoxEx_balance";
            this.textBoxEx_balance.PlaceHolderStr = "余额";
            this.textBoxEx_balance.ReadOnly = true;
            this.textBoxEx_balance.Size = new Size(93, 31);
            this.textBoxEx_balance.TabIndex = 15;
            this.textBoxEx_balance.TabStop = false;
            this.textBoxEx_balance.Visible = false;
            // 
            // textBoxEx_mem_name
            // 
            this.textBoxEx_mem_name.Font = new Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBoxEx_mem_name.ForeColor = Color.Black;
            this.textBoxEx_mem_name.Location = new Point(500, 705);
            this.textBoxEx_mem_name.Name = "textBoxEx_mem_name";
            this.textBoxEx_mem_name.PlaceHolderStr = "会员姓名";
            this.textBoxEx_mem_name.ReadOnly = true;
            this.textBoxEx_mem_name.Size = new Size(189, 31);
            this.textBoxEx_mem_name.TabIndex = 14;
            this.textBoxEx_mem_name.TabStop = false;
            this.textBoxEx_mem_name.Visible = false;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GradientInactiveCaption;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(1246, 822);
            this.Controls.Add(this.richTextBox_amount);
            this.Controls.Add(this.richTextBox_info);
            this.Controls.Add(this.textBoxEx_score);
            this.Controls.Add(this.textBoxEx_balance);
            this.Controls.Add(this.textBoxEx_mem_name);
            this.Controls.Add(this.label_total);
            this.Controls.Add(this.label_net);
            this.Controls.Add(this.button_print);
            this.Controls.Add(this.button_open_cashbox);
            this.Controls.Add(this.label_cashier);
            this.Controls.Add(this.dataGridView_goods);
            this.Controls.Add(this.button_exit);
            this.Controls.Add(this.label_time);
            this.Controls.Add(this.label_company);
            this.Controls.Add(this.label_money);
            this.Controls.Add(this.label_goods_no);
            this.Controls.Add(this.button_clear);
            this.Controls.Add(this.panel_total);
            this.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.KeyPreview = true;
            this.Name = "Main";
            this.Text = "示例收银POS系统";
            this.FormClosing += new FormClosingEventHandler(this.Main_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.Main_FormClosed);
            this.Load += new EventHandler(this.Main_Load);
            this.SizeChanged += new EventHandler(this.Main_SizeChanged);
            this.KeyDown += new KeyEventHandler(this.Main_KeyDown);
            this.KeyPress += new KeyPressEventHandler(this.Main_KeyPress);
            this.Resize += new EventHandler(this.Main_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_goods)).EndInit();
            this.contextMenuStrip_main.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Button button_clear;
        private Label label_goods_no;
        private Label label_money;
        private Label label_company;
        private Label label_time;
        private Button button_exit;
        private DataGridView dataGridView_goods;
        private DataGridViewTextBoxColumn Column_no;
        private DataGridViewTextBoxColumn Column_barcode;
        private DataGridViewTextBoxColumn Column_product_id;
        private DataGridViewTextBoxColumn Column_product_name;
        private DataGridViewTextBoxColumn Column_spec_real;
        private DataGridViewTextBoxColumn Column_sell_unit;
        private DataGridViewTextBoxColumn Column_sell_price;
        private DataGridViewTextBoxColumn Column_bargain_price;
        private DataGridViewTextBoxColumn Column_sell_num;
        private DataGridViewTextBoxColumn Column_weight;
        private DataGridViewTextBoxColumn Column_discount;
        private DataGridViewTextBoxColumn Column_sell_amount;
        private DataGridViewTextBoxColumn Column_status;
        private DataGridViewTextBoxColumn Column_oa_product_id;
        private DataGridViewTextBoxColumn Column_is_bulk;
        private DataGridViewTextBoxColumn Column_pinyin;
        private DataGridViewTextBoxColumn Column_price_id;
        private DataGridViewTextBoxColumn Column_mem_price;
        private DataGridViewTextBoxColumn Column_retail_price;
        private Label label_cashier;
        private NotifyIcon notifyIcon_logo;
        private ContextMenuStrip contextMenuStrip_main;
        private ToolStripMenuItem toolStripMenuItem_background;
        private ToolStripMenuItem toolStripMenuItem_exit;
        private System.IO.Ports.SerialPort serialPort_led;
        private Button button_open_cashbox;
        private Button button_print;
        private Label label_net;
        private Label label_total;
        private Panel panel_total;
        private RichTextBoxEx richTextBox_amount;
        private RichTextBoxEx richTextBox_info;
        private TextBoxEx textBoxEx_score;
        private TextBoxEx textBoxEx_balance;
        private TextBoxEx textBoxEx_mem_name;

        #region "全局变量定义"
        //当前窗体实例（供其他线程和窗体访问）
        public static Main main = null;
        //检测更新线程
        public static System.Threading.Thread tUpdateThread = null;
        private static TimeDelegate timeDelegate = null;
        private static DownloadTimeDelegate downloadTimeDelegate = null;
        //查询条码和无码金额
        public string SKey = "";
        public string SMoney = "";
        //订单支付方式
        public string SMoneyType = "3";
        //支付后处理会员余额、积分、单位余额的交接数据
        private string sCardIn = "";
        private double dCardPriceIn = 0;
        private double dScoreIn = 0;
        private double dBalanceIn = 0;
        private double dUnitBalanceIn = 0;
        private string sPayCodeIn = "";
        private double dUnitPriceIn = 0;
        private ScreenController led = null;
        private Money_type formMoneyType = null;
        private IntPtr han = IntPtr.Zero;
        private Server socketServer = null;
        private ConsumerServer consumerServer = null;
        private System.Threading.Thread thread = null;


        //单页记录显示的数目
        public static int PAGE_SIZE = 30;
        //POS机操作员
        public static string EMP_NO = "";
        //收银员工号
        public static string WORK_NO = "";
        //CASHIER_ID
        public static int CASHIER_ID = 0;
        //CASHIER_NAME
        public static string CASHIER_NAME = "";
        public static int USER_ID = 0;
        public static int PROVIDER_ID = 0;
        public static int WAREHOUSE_ID = 0;
        public static double RESERVE = 0.00;
        /// <summary>
        /// This is set once when the class is first touched, not at login, unless assigned again
        /// elsewhere.
        /// </summary>
        public static DateTime LOGIN_TIME = DateTime.Now;
        //WEB后台上存储交班记录的ID
        public static int CASHIER_LOG_ID = 0;
        //客户端本地存储交班记录的ID
        public static int LOCAL_CASHIER_LOG_ID = 0;
        //自动更新程序
        public static AutoUpdate update_form = null;
        //机器码
        public static string MACHINE_CODE = "";
        //店名称（全称）
        public static string SHOP_NAME = "";
        //收银员权限判断（比如锁屏后的强制退出）
        public static int PRIVILEGE = 0;
        //赊欠数目
        public static string DELAY_NUM = "0";
        //挂单数目
        public static string CREDIT_NUM = "0";

        //获取数据方法是否正常运行
        public static bool B_RUN = false;

        //获取数据方法是否成功
        public static bool B_SUCCESS = false;

        //消息明细
        public static string S_MSG = "";

        //商品条码输入内容
        public static string S_KEYCHARS = "";

        private delegate void DownloadTimeDelegate();

        //父窗体父子窗体关联，通过这种方式实现消息通知
        public static Form FROM_FORM = null;

        //收银小票上需要打印的附属信息定义
        public static string[] S_SHORTCUTS = new string[19];

        //通道统计供应商
        public static string S_PROVIDERIDS = "";

        #endregion

        public static bool B_HAS_HOOK = true;

        #region "鼠标键盘钩子"

        /// <summary>
        /// 鼠标事件
        /// </summary>
        private enum MouseEventFlag : uint
        {
            /// <summary>
            /// These are the Win32 mouse_event bits and can be combined, e.g. LeftDown | LeftUp =
            /// 0x0006 for one click; with Absolute, coordinates run 0 to 65535 across the screen.
            /// </summary>
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            XDown = 0x0080,
            XUp = 0x0100,
            Wheel = 0x0800,
            VirtualDesk = 0x4000,
            Absolute = 0x8000
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetCursorPos(int X, int Y);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);

        #endregion

        #region "回调委托"

        delegate void TimeDelegate(string s);

        #endregion
    }
}

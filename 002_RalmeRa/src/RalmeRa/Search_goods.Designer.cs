namespace RalmeRa
{
    partial class Search_goods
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
            this.label_barcode = new System.Windows.Forms.Label();
            this.textBoxEx_goods = new RalmeRa.TextBoxEx();
            this.SuspendLayout();
            // 
            // label_barcode
            // 
            this.label_barcode.AutoSize = true;
            this.label_barcode.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_barcode.Location = new System.Drawing.Point(26, 49);
            this.label_barcode.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label_barcode.Name = "label_barcode";
            this.label_barcode.Size = new System.Drawing.Size(133, 29);
            this.label_barcode.TabIndex = 6;
            this.label_barcode.Text = "商品条码";
            // 
            // textBoxEx_goods
            // 
            this.textBoxEx_goods.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxEx_goods.Location = new System.Drawing.Point(164, 43);
            this.textBoxEx_goods.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.textBoxEx_goods.Name = "textBoxEx_goods";
            this.textBoxEx_goods.PlaceHolderStr = "条码/拼音码/商品名称";
            this.textBoxEx_goods.Size = new System.Drawing.Size(400, 41);
            this.textBoxEx_goods.TabIndex = 7;
            // 
            // Search_goods
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(606, 128);
            this.Controls.Add(this.textBoxEx_goods);
            this.Controls.Add(this.label_barcode);
            this.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Search_goods";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "搜索商品";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Search_goods_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextBoxEx textBoxEx_goods;
        private System.Windows.Forms.Label label_barcode;
    }
}

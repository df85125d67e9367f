namespace RalmeRa
{
    partial class Search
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
            this.label_money = new System.Windows.Forms.Label();
            this.textBoxEx_money = new RalmeRa.TextBoxEx();
            this.SuspendLayout();
            // 
            // label_money
            // 
            this.label_money.AutoSize = true;
            this.label_money.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_money.Location = new System.Drawing.Point(26, 49);
            this.label_money.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label_money.Name = "label_money";
            this.label_money.Size = new System.Drawing.Size(133, 29);
            this.label_money.TabIndex = 6;
            this.label_money.Text = "收款金额";
            // 
            // textBoxEx_money
            // 
            this.textBoxEx_money.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxEx_money.Location = new System.Drawing.Point(164, 43);
            this.textBoxEx_money.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.textBoxEx_money.Name = "textBoxEx_money";
            this.textBoxEx_money.PlaceHolderStr = "无码商品金额";
            this.textBoxEx_money.Size = new System.Drawing.Size(400, 41);
            this.textBoxEx_money.TabIndex = 7;
            // 
            // Search
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(606, 128);
            this.Controls.Add(this.textBoxEx_money);
            this.Controls.Add(this.label_money);
            this.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Search";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "无码收款";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Search_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextBoxEx textBoxEx_money;
        private System.Windows.Forms.Label label_money;
    }
}

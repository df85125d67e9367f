namespace RalmeRa
{
    partial class Money_reverse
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
            this.label_credit_num = new System.Windows.Forms.Label();
            this.button_cash = new System.Windows.Forms.Button();
            this.button_wx = new System.Windows.Forms.Button();
            this.button_alipay = new System.Windows.Forms.Button();
            this.button_card = new System.Windows.Forms.Button();
            this.button_bank = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_credit_num
            // 
            this.label_credit_num.AutoSize = true;
            this.label_credit_num.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_credit_num.Location = new System.Drawing.Point(20, 25);
            this.label_credit_num.Name = "label_credit_num";
            this.label_credit_num.Size = new System.Drawing.Size(98, 21);
            this.label_credit_num.TabIndex = 0;
            this.label_credit_num.Text = "挂账号：";
            // 
            // button_cash
            // 
            this.button_cash.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_cash.Location = new System.Drawing.Point(20, 70);
            this.button_cash.Name = "button_cash";
            this.button_cash.Size = new System.Drawing.Size(120, 50);
            this.button_cash.TabIndex = 1;
            this.button_cash.Text = "现金";
            this.button_cash.UseVisualStyleBackColor = true;
            this.button_cash.Click += new System.EventHandler(this.Button_cash_Click);
            // 
            // button_wx
            // 
            this.button_wx.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_wx.Location = new System.Drawing.Point(150, 70);
            this.button_wx.Name = "button_wx";
            this.button_wx.Size = new System.Drawing.Size(120, 50);
            this.button_wx.TabIndex = 2;
            this.button_wx.Text = "微信";
            this.button_wx.UseVisualStyleBackColor = true;
            this.button_wx.Click += new System.EventHandler(this.Button_wx_Click);
            // 
            // button_alipay
            // 
            this.button_alipay.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_alipay.Location = new System.Drawing.Point(280, 70);
            this.button_alipay.Name = "button_alipay";
            this.button_alipay.Size = new System.Drawing.Size(120, 50);
            this.button_alipay.TabIndex = 3;
            this.button_alipay.Text = "支付宝";
            this.button_alipay.UseVisualStyleBackColor = true;
            this.button_alipay.Click += new System.EventHandler(this.Button_alipay_Click);
            // 
            // button_card
            // 
            this.button_card.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_card.Location = new System.Drawing.Point(410, 70);
            this.button_card.Name = "button_card";
            this.button_card.Size = new System.Drawing.Size(120, 50);
            this.button_card.TabIndex = 4;
            this.button_card.Text = "会员卡";
            this.button_card.UseVisualStyleBackColor = true;
            this.button_card.Click += new System.EventHandler(this.Button_card_Click);
            // 
            // button_bank
            // 
            this.button_bank.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_bank.Location = new System.Drawing.Point(540, 70);
            this.button_bank.Name = "button_bank";
            this.button_bank.Size = new System.Drawing.Size(120, 50);
            this.button_bank.TabIndex = 5;
            this.button_bank.Text = "银行卡";
            this.button_bank.UseVisualStyleBackColor = true;
            this.button_bank.Click += new System.EventHandler(this.Button_bank_Click);
            // 
            // Money_reverse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(670, 145);
            this.Controls.Add(this.button_bank);
            this.Controls.Add(this.button_card);
            this.Controls.Add(this.button_alipay);
            this.Controls.Add(this.button_wx);
            this.Controls.Add(this.button_cash);
            this.Controls.Add(this.label_credit_num);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Money_reverse";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "冲账方式";
            this.Load += new System.EventHandler(this.Money_reverse_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Money_reverse_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_credit_num;
        private System.Windows.Forms.Button button_cash;
        private System.Windows.Forms.Button button_wx;
        private System.Windows.Forms.Button button_alipay;
        private System.Windows.Forms.Button button_card;
        private System.Windows.Forms.Button button_bank;
    }
}

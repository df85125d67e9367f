namespace RalmeRa
{
    partial class Succession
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
            this.button_OK = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label_cashier = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label_order_count = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label_sell_amount = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label_cash = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label_card = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label_wx = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label_alipay = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label_return = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label_member_charge = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label_reserve = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            this.button_OK.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_OK.Location = new System.Drawing.Point(60, 394);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(100, 36);
            this.button_OK.TabIndex = 20;
            this.button_OK.Text = "确定交班";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_cancel.Location = new System.Drawing.Point(220, 394);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(100, 36);
            this.button_cancel.TabIndex = 21;
            this.button_cancel.Text = "取消";
            this.button_cancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(30, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "收银员";
            // 
            // label_cashier
            // 
            this.label_cashier.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_cashier.Location = new System.Drawing.Point(160, 20);
            this.label_cashier.Name = "label_cashier";
            this.label_cashier.Size = new System.Drawing.Size(200, 24);
            this.label_cashier.TabIndex = 1;
            this.label_cashier.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(30, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 24);
            this.label2.TabIndex = 2;
            this.label2.Text = "订单数";
            // 
            // label_order_count
            // 
            this.label_order_count.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_order_count.Location = new System.Drawing.Point(160, 56);
            this.label_order_count.Name = "label_order_count";
            this.label_order_count.Size = new System.Drawing.Size(200, 24);
            this.label_order_count.TabIndex = 3;
            this.label_order_count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(30, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 24);
            this.label3.TabIndex = 4;
            this.label3.Text = "销售总额";
            // 
            // label_sell_amount
            // 
            this.label_sell_amount.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_sell_amount.Location = new System.Drawing.Point(160, 92);
            this.label_sell_amount.Name = "label_sell_amount";
            this.label_sell_amount.Size = new System.Drawing.Size(200, 24);
            this.label_sell_amount.TabIndex = 5;
            this.label_sell_amount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(30, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 24);
            this.label4.TabIndex = 6;
            this.label4.Text = "现金";
            // 
            // label_cash
            // 
            this.label_cash.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_cash.Location = new System.Drawing.Point(160, 128);
            this.label_cash.Name = "label_cash";
            this.label_cash.Size = new System.Drawing.Size(200, 24);
            this.label_cash.TabIndex = 7;
            this.label_cash.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(30, 164);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 24);
            this.label5.TabIndex = 8;
            this.label5.Text = "会员卡";
            // 
            // label_card
            // 
            this.label_card.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_card.Location = new System.Drawing.Point(160, 164);
            this.label_card.Name = "label_card";
            this.label_card.Size = new System.Drawing.Size(200, 24);
            this.label_card.TabIndex = 9;
            this.label_card.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(30, 200);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 24);
            this.label6.TabIndex = 10;
            this.label6.Text = "微信";
            // 
            // label_wx
            // 
            this.label_wx.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_wx.Location = new System.Drawing.Point(160, 200);
            this.label_wx.Name = "label_wx";
            this.label_wx.Size = new System.Drawing.Size(200, 24);
            this.label_wx.TabIndex = 11;
            this.label_wx.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(30, 236);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 24);
            this.label7.TabIndex = 12;
            this.label7.Text = "支付宝";
            // 
            // label_alipay
            // 
            this.label_alipay.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_alipay.Location = new System.Drawing.Point(160, 236);
            this.label_alipay.Name = "label_alipay";
            this.label_alipay.Size = new System.Drawing.Size(200, 24);
            this.label_alipay.TabIndex = 13;
            this.label_alipay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(30, 272);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(120, 24);
            this.label8.TabIndex = 14;
            this.label8.Text = "退货金额";
            // 
            // label_return
            // 
            this.label_return.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_return.Location = new System.Drawing.Point(160, 272);
            this.label_return.Name = "label_return";
            this.label_return.Size = new System.Drawing.Size(200, 24);
            this.label_return.TabIndex = 15;
            this.label_return.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new System.Drawing.Point(30, 308);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(120, 24);
            this.label9.TabIndex = 16;
            this.label9.Text = "会员充值";
            // 
            // label_member_charge
            // 
            this.label_member_charge.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_member_charge.Location = new System.Drawing.Point(160, 308);
            this.label_member_charge.Name = "label_member_charge";
            this.label_member_charge.Size = new System.Drawing.Size(200, 24);
            this.label_member_charge.TabIndex = 17;
            this.label_member_charge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new System.Drawing.Point(30, 344);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(120, 24);
            this.label10.TabIndex = 18;
            this.label10.Text = "备用金";
            // 
            // label_reserve
            // 
            this.label_reserve.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_reserve.Location = new System.Drawing.Point(160, 344);
            this.label_reserve.Name = "label_reserve";
            this.label_reserve.Size = new System.Drawing.Size(200, 24);
            this.label_reserve.TabIndex = 19;
            this.label_reserve.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Succession
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(400, 450);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_cashier);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label_order_count);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label_sell_amount);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label_cash);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label_card);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label_wx);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label_alipay);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label_return);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label_member_charge);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label_reserve);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Succession";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "交班";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Succession_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_cashier;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_order_count;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_sell_amount;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label_cash;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label_card;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label_wx;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label_alipay;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label_return;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label_member_charge;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label_reserve;
    }
}

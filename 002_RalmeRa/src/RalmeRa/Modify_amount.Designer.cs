namespace RalmeRa
{
    partial class Modify_amount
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
            this.label_name = new System.Windows.Forms.Label();
            this.label_goods_name = new System.Windows.Forms.Label();
            this.label_spec = new System.Windows.Forms.Label();
            this.label_spec_real = new System.Windows.Forms.Label();
            this.label_amount = new System.Windows.Forms.Label();
            this.textBox_amount = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_name.Location = new System.Drawing.Point(24, 29);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(94, 21);
            this.label_name.TabIndex = 0;
            this.label_name.Text = "商品名称";
            // 
            // label_goods_name
            // 
            this.label_goods_name.AutoSize = true;
            this.label_goods_name.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_goods_name.Location = new System.Drawing.Point(150, 29);
            this.label_goods_name.Name = "label_goods_name";
            this.label_goods_name.Size = new System.Drawing.Size(0, 21);
            this.label_goods_name.TabIndex = 1;
            this.label_goods_name.Text = "";
            // 
            // label_spec
            // 
            this.label_spec.AutoSize = true;
            this.label_spec.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_spec.Location = new System.Drawing.Point(24, 75);
            this.label_spec.Name = "label_spec";
            this.label_spec.Size = new System.Drawing.Size(94, 21);
            this.label_spec.TabIndex = 2;
            this.label_spec.Text = "规格";
            // 
            // label_spec_real
            // 
            this.label_spec_real.AutoSize = true;
            this.label_spec_real.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_spec_real.Location = new System.Drawing.Point(150, 75);
            this.label_spec_real.Name = "label_spec_real";
            this.label_spec_real.Size = new System.Drawing.Size(0, 21);
            this.label_spec_real.TabIndex = 3;
            this.label_spec_real.Text = "";
            // 
            // label_amount
            // 
            this.label_amount.AutoSize = true;
            this.label_amount.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_amount.Location = new System.Drawing.Point(24, 121);
            this.label_amount.Name = "label_amount";
            this.label_amount.Size = new System.Drawing.Size(94, 21);
            this.label_amount.TabIndex = 4;
            this.label_amount.Text = "金额";
            // 
            // textBox_amount
            // 
            this.textBox_amount.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_amount.Location = new System.Drawing.Point(150, 116);
            this.textBox_amount.Name = "textBox_amount";
            this.textBox_amount.Size = new System.Drawing.Size(260, 31);
            this.textBox_amount.TabIndex = 5;
            // 
            // button_OK
            // 
            this.button_OK.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_OK.Location = new System.Drawing.Point(110, 172);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(100, 36);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_cancel.Location = new System.Drawing.Point(250, 172);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(100, 36);
            this.button_cancel.TabIndex = 7;
            this.button_cancel.Text = "取消";
            this.button_cancel.UseVisualStyleBackColor = true;
            // 
            // Modify_amount
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(460, 232);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.textBox_amount);
            this.Controls.Add(this.label_amount);
            this.Controls.Add(this.label_spec_real);
            this.Controls.Add(this.label_spec);
            this.Controls.Add(this.label_goods_name);
            this.Controls.Add(this.label_name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Modify_amount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "修改金额";
            this.Load += new System.EventHandler(this.Modify_amount_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.Label label_goods_name;
        private System.Windows.Forms.Label label_spec;
        private System.Windows.Forms.Label label_spec_real;
        private System.Windows.Forms.Label label_amount;
        private System.Windows.Forms.TextBox textBox_amount;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_cancel;
    }
}

namespace RalmeRa
{
    partial class Search_member_res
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView_member = new System.Windows.Forms.DataGridView();
            this.Column_card = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_sfz = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_phone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_score = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_balance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_join_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_member)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_member
            // 
            this.dataGridView_member.AllowUserToAddRows = false;
            this.dataGridView_member.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_member.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_member.ColumnHeadersHeight = 40;
            this.dataGridView_member.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_member.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_card,
            this.Column_name,
            this.Column_sfz,
            this.Column_phone,
            this.Column_score,
            this.Column_balance,
            this.Column_join_date});
            this.dataGridView_member.Location = new System.Drawing.Point(8, 12);
            this.dataGridView_member.Name = "dataGridView_member";
            this.dataGridView_member.ReadOnly = true;
            this.dataGridView_member.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView_member.RowTemplate.Height = 40;
            this.dataGridView_member.Size = new System.Drawing.Size(955, 466);
            this.dataGridView_member.TabIndex = 0;
            this.dataGridView_member.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_member_CellContentDoubleClick);
            this.dataGridView_member.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataGridView_member_KeyDown);
            // 
            // Column_card
            // 
            this.Column_card.HeaderText = "会员卡号";
            this.Column_card.Name = "Column_card";
            this.Column_card.ReadOnly = true;
            this.Column_card.Width = 140;
            // 
            // Column_name
            // 
            this.Column_name.HeaderText = "会员姓名";
            this.Column_name.Name = "Column_name";
            this.Column_name.ReadOnly = true;
            this.Column_name.Width = 120;
            // 
            // Column_sfz
            // 
            this.Column_sfz.HeaderText = "身份证号";
            this.Column_sfz.Name = "Column_sfz";
            this.Column_sfz.ReadOnly = true;
            this.Column_sfz.Width = 200;
            // 
            // Column_phone
            // 
            this.Column_phone.HeaderText = "手机号";
            this.Column_phone.Name = "Column_phone";
            this.Column_phone.ReadOnly = true;
            this.Column_phone.Width = 140;
            // 
            // Column_score
            // 
            this.Column_score.HeaderText = "积分";
            this.Column_score.Name = "Column_score";
            this.Column_score.ReadOnly = true;
            this.Column_score.Width = 90;
            // 
            // Column_balance
            // 
            this.Column_balance.HeaderText = "余额";
            this.Column_balance.Name = "Column_balance";
            this.Column_balance.ReadOnly = true;
            this.Column_balance.Width = 100;
            // 
            // Column_join_date
            // 
            this.Column_join_date.HeaderText = "入会时间";
            this.Column_join_date.Name = "Column_join_date";
            this.Column_join_date.ReadOnly = true;
            this.Column_join_date.Width = 120;
            // 
            // Search_member_res
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ClientSize = new System.Drawing.Size(967, 484);
            this.Controls.Add(this.dataGridView_member);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Search_member_res";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "会员搜索结果";
            this.Load += new System.EventHandler(this.Search_member_res_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Search_member_res_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_member)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView_member;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_card;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_sfz;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_phone;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_score;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_balance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_join_date;
    }
}

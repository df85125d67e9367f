namespace RalmeRa
{
    partial class Login
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_psw;
        private System.Windows.Forms.Button button_sure;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.Button button_reg;
        private System.Windows.Forms.Label label_company;
        private System.Windows.Forms.Button button_modify_pwd;
        private System.Windows.Forms.NotifyIcon notifyIcon_login;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_login;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_exit;
        private System.Windows.Forms.Label label_version;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_workno;
        private System.Windows.Forms.Label label4;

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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Login));
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_psw = new System.Windows.Forms.TextBox();
            this.button_sure = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.button_reg = new System.Windows.Forms.Button();
            this.label_company = new System.Windows.Forms.Label();
            this.button_modify_pwd = new System.Windows.Forms.Button();
            this.notifyIcon_login = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip_login = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.label_version = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_workno = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.contextMenuStrip_login.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(120, 238);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 24);
            this.label3.TabIndex = 2;
            this.label3.Text = "密码";
            // 
            // textBox_psw
            // 
            this.textBox_psw.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_psw.Location = new System.Drawing.Point(218, 233);
            this.textBox_psw.Name = "textBox_psw";
            this.textBox_psw.PasswordChar = '*';
            this.textBox_psw.Size = new System.Drawing.Size(382, 35);
            this.textBox_psw.TabIndex = 2;
            // 
            // button_sure
            // 
            this.button_sure.BackColor = System.Drawing.Color.Transparent;
            this.button_sure.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_sure.Location = new System.Drawing.Point(408, 399);
            this.button_sure.Name = "button_sure";
            this.button_sure.Size = new System.Drawing.Size(126, 34);
            this.button_sure.TabIndex = 3;
            this.button_sure.Text = "确认";
            this.button_sure.UseVisualStyleBackColor = false;
            this.button_sure.Click += new System.EventHandler(this.Button_sure_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.BackColor = System.Drawing.Color.Transparent;
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_cancel.Location = new System.Drawing.Point(273, 399);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(126, 34);
            this.button_cancel.TabIndex = 4;
            this.button_cancel.Text = "取消";
            this.button_cancel.UseVisualStyleBackColor = false;
            this.button_cancel.Click += new System.EventHandler(this.Button_cancel_Click);
            // 
            // button_reg
            // 
            this.button_reg.BackColor = System.Drawing.Color.Transparent;
            this.button_reg.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_reg.Location = new System.Drawing.Point(612, 497);
            this.button_reg.Name = "button_reg";
            this.button_reg.Size = new System.Drawing.Size(112, 40);
            this.button_reg.TabIndex = 4;
            this.button_reg.Text = "注册";
            this.button_reg.UseVisualStyleBackColor = false;
            this.button_reg.Visible = false;
            // 
            // label_company
            // 
            this.label_company.AutoSize = true;
            this.label_company.BackColor = System.Drawing.Color.Transparent;
            this.label_company.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_company.Location = new System.Drawing.Point(316, 497);
            this.label_company.Name = "label_company";
            this.label_company.Size = new System.Drawing.Size(175, 14);
            this.label_company.TabIndex = 16;
            this.label_company.Text = "云帆软件工作室";
            // 
            // button_modify_pwd
            // 
            this.button_modify_pwd.BackColor = System.Drawing.Color.Transparent;
            this.button_modify_pwd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_modify_pwd.Location = new System.Drawing.Point(638, 180);
            this.button_modify_pwd.Name = "button_modify_pwd";
            this.button_modify_pwd.Size = new System.Drawing.Size(112, 27);
            this.button_modify_pwd.TabIndex = 5;
            this.button_modify_pwd.Text = "修改密码";
            this.button_modify_pwd.UseVisualStyleBackColor = false;
            this.button_modify_pwd.Visible = false;
            this.button_modify_pwd.Click += new System.EventHandler(this.Button_modify_pwd_Click);
            // 
            // notifyIcon_login
            // 
            this.notifyIcon_login.ContextMenuStrip = this.contextMenuStrip_login;
            this.notifyIcon_login.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon_login.Icon")));
            this.notifyIcon_login.Text = "登录";
            this.notifyIcon_login.Visible = true;
            this.notifyIcon_login.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_login_MouseDoubleClick);
            // 
            // contextMenuStrip_login
            // 
            this.contextMenuStrip_login.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_exit});
            this.contextMenuStrip_login.Name = "contextMenuStrip_login";
            this.contextMenuStrip_login.Size = new System.Drawing.Size(101, 26);
            // 
            // toolStripMenuItem_exit
            // 
            this.toolStripMenuItem_exit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_exit.Image")));
            this.toolStripMenuItem_exit.Name = "toolStripMenuItem_exit";
            this.toolStripMenuItem_exit.Size = new System.Drawing.Size(100, 22);
            this.toolStripMenuItem_exit.Text = "退出";
            this.toolStripMenuItem_exit.Click += new System.EventHandler(this.ToolStripMenuItem_exit_Click);
            // 
            // label_version
            // 
            this.label_version.AutoSize = true;
            this.label_version.BackColor = System.Drawing.Color.Transparent;
            this.label_version.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_version.Location = new System.Drawing.Point(712, 10);
            this.label_version.Name = "label_version";
            this.label_version.Size = new System.Drawing.Size(56, 16);
            this.label_version.TabIndex = 17;
            this.label_version.Text = "版本号";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(592, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 16);
            this.label2.TabIndex = 18;
            this.label2.Text = "零售版版本号：";
            // 
            // textBox_workno
            // 
            this.textBox_workno.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_workno.Location = new System.Drawing.Point(218, 127);
            this.textBox_workno.Name = "textBox_workno";
            this.textBox_workno.Size = new System.Drawing.Size(382, 35);
            this.textBox_workno.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(120, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 24);
            this.label4.TabIndex = 19;
            this.label4.Text = "工号";
            // 
            // Login
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(810, 555);
            this.Controls.Add(this.textBox_workno);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label_version);
            this.Controls.Add(this.button_modify_pwd);
            this.Controls.Add(this.label_company);
            this.Controls.Add(this.button_reg);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_sure);
            this.Controls.Add(this.textBox_psw);
            this.Controls.Add(this.label3);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "登录云帆收银POS系统";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Login_FormClosed);
            this.Load += new System.EventHandler(this.Login_Load);
            this.Shown += new System.EventHandler(this.Login_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Login_KeyDown);
            this.contextMenuStrip_login.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

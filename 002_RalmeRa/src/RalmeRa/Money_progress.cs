using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Money_progress : Form
    {
        public Money_progress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 等待收款线程结束（Main.B_RUN为false）：成功则收款后操作，失败则提示S_MSG。
        /// </summary>
        private void Timer_wait_Tick(object sender, EventArgs e)
        {
            if (Main.B_RUN)
            {
                return;
            }
            timer_wait.Stop();
            if (Main.B_SUCCESS)
            {
                Main.main.AfterPay();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBoxEx msg = new MessageBoxEx(Main.S_MSG, "提示");
                msg.Owner = this;
                msg.ShowDialog();
                this.DialogResult = DialogResult.Cancel;
            }
        }
    }
}

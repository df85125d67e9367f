namespace RalmeRa
{
    /// <summary>
    /// 银行卡收款的等待窗体：与Money_progress相同，等待PayThreadBank结束。
    /// </summary>
    public class Money_progress_bank : Money_progress
    {
        public Money_progress_bank()
        {
            this.Text = "银行卡收款";
            label_progress.Text = "正在刷卡，请稍候…";
        }
    }
}

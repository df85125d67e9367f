/*
 * A fixed-size message dialog whose ShowDialog can be called from a worker thread once Owner is
 * set.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class MessageBoxEx : Form
    {
        public MessageBoxEx(string sText, string sCaption)
        {
            InitializeComponent();
            label_msg.Text = sText;
            this.Text = sCaption;
        }

        /// <summary>
        /// 工作线程里弹出的提示交给所有者窗体的界面线程显示。
        /// </summary>
        public new DialogResult ShowDialog()
        {
            Form owner = this.Owner;
            // When the owner's UI thread differs from the caller's, the base ShowDialog runs there
            // through Invoke, and its result is passed back.
            if (owner != null && !owner.IsDisposed && owner.InvokeRequired)
            {
                return (DialogResult)owner.Invoke(new Func<DialogResult>(base.ShowDialog));
            }
            return base.ShowDialog();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}

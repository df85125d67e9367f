/*
 * Dialog for looking up goods. On Enter it passes the trimmed barcode, pinyin code or name to the
 * owning Main form as SKey, clears SMoney and closes with OK. Escape closes with Cancel.
 */
using System;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Search_goods : Form
    {
        public Search_goods()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 条码、拼音码或商品名称交给Main的SKey，无码金额清空
        /// </summary>
        private bool Do_sure()
        {
            string strKey = textBoxEx_goods.Text.Trim();
            // A blank or all-space entry shows a prompt and returns false, leaving the dialog open
            // for another try.
            if (strKey == "")
            {
                MessageBoxEx jmsg = new MessageBoxEx("条码或拼音码或商品名称不能为空！", "提示");
                jmsg.Owner = this;
                jmsg.ShowDialog();
                return false;
            }

            Main main_owner = (Main)Owner;
            main_owner.SKey = strKey;
            main_owner.SMoney = "";

            return true;
        }

        /// <summary>
        /// KeyPreview is on, so Enter and Escape reach this handler even while the text box has
        /// focus.
        /// </summary>
        private void Search_goods_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.Return)
            {
                if (Do_sure())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}

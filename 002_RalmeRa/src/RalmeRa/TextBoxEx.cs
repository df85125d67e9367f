/*
 * A TextBox that paints grey placeholder text over itself after each WM_PAINT while it is empty
 * and unfocused. Setting PlaceHolderStr invalidates the control, so the new text is drawn at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RalmeRa
{
    /// <summary>
    /// 文本框：内容为空时显示灰色的提示文字PlaceHolderStr。
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private string sPlaceHolderStr = "";

        public string PlaceHolderStr
        {
            get { return sPlaceHolderStr; }
            set { sPlaceHolderStr = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The base handler paints first, so the hint lands on top. An empty PlaceHolderStr
            // skips the drawing.
            if (m.Msg == 0x000F && Text == "" && !Focused && sPlaceHolderStr != "")//WM_PAINT
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, sPlaceHolderStr, Font, ClientRectangle, SystemColors.GrayText, BackColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }

    public class RichTextBoxEx : RichTextBox
    {
    }
}

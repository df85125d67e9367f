/*
 * Turns a standard button flat and borderless, with a dark orange background while hovered or
 * pressed and no dotted focus rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RalmeRa
{
    internal class MyButton : Button
    {
        public MyButton()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.DarkOrange;
            this.FlatAppearance.MouseOverBackColor = Color.DarkOrange;
        }

        /// <summary>
        /// Returning false hides the focus rectangle even when the button is reached with the
        /// keyboard.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
    }
}

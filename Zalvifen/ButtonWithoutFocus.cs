/*
 * A button that opens a menu on left mouse down and swallows the other mouse and key messages
 * MessageFilter marks, so normal press handling is bypassed; hover handling is emptied too.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Zalvifen
{
    public class ButtonWithoutFocus : Button
    {

        public ButtonWithoutFocus()
        {
            this.Cursor = Cursors.Default;
        }

        protected override void OnMouseEnter(EventArgs e){
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x201) //WM_LBUTTONDOWN
            {
                // Left-button-down never reaches base.WndProc, so the button does not go through
                // its usual press or focus handling for it.
                MessageFilter.ShowMenuAtClick(this, m);
            }
            else if (MessageFilter.IsRelevantMouseMessage(m) || MessageFilter.IsKeyMessage(m))
            {
                return;
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }


}

using System.Windows.Forms;

namespace Zalvifen
{
    public class ContextMenuTextBox : TextBox
    {
        public ContextMenuTextBox()
        {
            this.Cursor = Cursors.Default;
        }        
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // 0x201 is WM_LBUTTONDOWN. The click only refreshes the control and is not passed on.
            if (m.Msg == 0x201)   //如果鼠标在TextBox中的工作
            {
                ShellUtilities.RefreshControl(this);
                return;
            }
            // Filtered messages are dropped before the base control sees them.
            if (WindowMessageFilter.IsMouseMessage(m) || WindowMessageFilter.IsKeyMessage(m))
                return;
            else
                base.WndProc(ref m);    //调用基类方法
        }
    }
}

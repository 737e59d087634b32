using System;using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalvifen
{
	public class ContextMenuRichTextBox:RichTextBox
	{				

		public ContextMenuRichTextBox()
		{
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// 0x201 is WM_LBUTTONDOWN. It is forwarded instead of handled, so clicking does not place
		/// a caret.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
		    if(m.Msg==0x201)   //如果鼠标在RichTextBox中的工作
		    {
		        MessageFilter.ShowMenuAtClick(this, m);
		        return;
		    }

		    // Mouse and key messages are swallowed, so the box cannot be edited by hand.
		    if(MessageFilter.IsRelevantMouseMessage(m) || MessageFilter.IsKeyMessage(m))
		        return;
		    else
		        base.WndProc (ref m);    //调用基类方法
		}
	}
}

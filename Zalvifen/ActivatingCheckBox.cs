/*
 * CheckBox that sends one message code to ShellUtilities.RefreshControl instead of the base
 * handler, does the same in OnMouseDown, and drops the mouse and key messages WindowMessageFilter
 * selects, so none of these reach the base CheckBox.
 */
using System.Windows.Forms;

namespace Zalvifen
{
	public class ActivatingCheckBox : System.Windows.Forms.CheckBox
	{
		public ActivatingCheckBox()
		{
			Cursor = System.Windows.Forms.Cursors.Default;
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			ShellUtilities.RefreshControl(this);
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if ((m.Msg) == (0x0201))
			{
				ShellUtilities.RefreshControl(this);
			}
			else
			{
				if (WindowMessageFilter.IsMouseMessage(m) || WindowMessageFilter.IsKeyMessage(m))
				{
					return;
				}
				base.WndProc(ref m);
			}
		}
	}

}

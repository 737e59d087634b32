/*
 * CheckBox that hands one message code to MessageFilter.ShowMenuAtClick, does nothing in
 * OnMouseDown, and drops the mouse and key messages MessageFilter selects, so none of these reach
 * the base CheckBox.
 */
using System.Windows.Forms;

namespace Zalvifen
{
	public class SuppressClickCheckBox : System.Windows.Forms.CheckBox
	{
		public SuppressClickCheckBox()
		{
			Cursor = System.Windows.Forms.Cursors.Default;
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if ((m.Msg) == (0x0201))
			{
				MessageFilter.ShowMenuAtClick(this, m);
			}
			else
			{
				if (MessageFilter.IsRelevantMouseMessage(m) || MessageFilter.IsKeyMessage(m))
				{
					return;
				}
				base.WndProc(ref m);
			}
		}
	}

}

namespace Zalvifen
{
	using System.Windows.Forms;



	public class ClickFilterLabel : Label 
	{
	
		public ClickFilterLabel()
		{
			// remove the special cursor that .net assigns to the label
			// otherwise it's locked perpetually in the 'very busy' cursor
			// while the mouse is over the label
			Cursor = Cursors.Default;
		}

		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
			if(m.Msg == WindowMessageFilter.LeftButtonDown)
			{
                // This message is forwarded instead of being handled by the label.
                MessageFilter.ShowMenuAtClick(this, m);
            }
            else if(!MessageFilter.IsRelevantMouseMessage(m) &&
				!MessageFilter.IsKeyMessage(m))
				base.WndProc(ref m);
		}
	}
}

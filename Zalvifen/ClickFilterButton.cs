namespace Zalvifen
{
    using System;
	using System.Windows.Forms;

	using Zalvifen;


	public class ClickFilterButton : System.Windows.Forms.Button
	{
		public ClickFilterButton()
		{
			// remove the special cursor that .net assigns to the label
			// otherwise it's locked perpetually in the 'very busy' cursor
			// while the mouse is over the label
			Cursor = Cursors.Default;
		}
		/// <summary>
		/// Left empty so hovering causes no visual change.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{}
		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
			// This message triggers a refresh instead of normal handling.
			if(m.Msg == WindowMessageFilter.LeftButtonDown)
				ShellUtilities.RefreshControl(this);
			else if(!WindowMessageFilter.IsMouseMessage(m) &&
				!WindowMessageFilter.IsKeyMessage(m))
				base.WndProc(ref m);
		}
	}
}

namespace Zalvifen
{
    using System;
	using System.Windows.Forms;



	public class ClickFilterRadioButton : RadioButton 
	{
	
		public ClickFilterRadioButton()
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
			// This message is forwarded; other mouse and key messages are swallowed.
			if(m.Msg == WindowMessageFilter.LeftButtonDown)
				MessageFilter.ShowMenuAtClick(this,m);
			else if(!MessageFilter.IsRelevantMouseMessage(m) &&
				    !MessageFilter.IsKeyMessage(m))
				base.WndProc(ref m);
		}
	}
}

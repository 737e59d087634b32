/*
 * A panel whose window procedure sends message 0x201 to MessageFilter.ShowMenuAtClick. It also
 * drops any mouse or key message MessageFilter flags, and passes all other messages to the base
 * panel.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace Zalvifen
{
	public class DragPanel : System.Windows.Forms.Panel
	{
		public DragPanel()
		{
			Cursor = System.Windows.Forms.Cursors.Default;
		}

		protected override void OnMouseDown( System.Windows.Forms.MouseEventArgs e )
		{
			// A mouse-down asks the owning form, which must implement IMenuFactory, for a menu at
			// the click point.
			IMenuFactory factory = this.FindForm() as IMenuFactory;
			factory.CreateMenu( this, e.X, e.Y );
		}
		
		protected override void WndProc( ref System.Windows.Forms.Message m )
		{
			if ( m.Msg == 0x201 )
			{
				MessageFilter.ShowMenuAtClick( this, m );
				return;
			}
			
			if ( MessageFilter.IsRelevantMouseMessage( m ) || MessageFilter.IsKeyMessage( m ) )
				return;
				
			base.WndProc( ref m );
		}
	}
}

/*
 * Provides a drop-down-list combo box that takes no focus and ignores the usual mouse handlers.
 * WndProc sends left-button presses to ShellUtilities.RefreshControl, drops the messages
 * WindowMessageFilter flags, and passes all others to ComboBox.
 */
using System;
using System.Windows.Forms;
namespace Zalvifen {
	public class SelectOnlyComboBox: ComboBox {
		public SelectOnlyComboBox(){
			this.SetStyle( ControlStyles.Selectable, false);
			this.Cursor= Cursors.Default;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}
		protected override void OnMouseEnter( EventArgs e){
			// Do nothing.
		}
		protected override void OnMouseDown( MouseEventArgs e){
			// Do nothing.
		}
		protected override void OnGotFocus( EventArgs e){
			// Do nothing.
		}
		protected override void WndProc( ref Message m ) {
			bool c = m.Msg == WindowMessageFilter.LeftButtonDown;
			if( c){
				// Returning here keeps the press from reaching ComboBox, so the native list does
				// not open.
				ShellUtilities.RefreshControl( this);
				return;
			}
			// Messages flagged by either check are swallowed; only the rest reach the base
			// handler.
			c = !WindowMessageFilter.IsMouseMessageAlt( m) && !WindowMessageFilter.IsKeyMessage( m);
			if( !c) return;
			base.WndProc( ref m);
		}
	}
}

/*
 * Provides a drop-down-list combo box that takes no focus and ignores the usual mouse handlers.
 * WndProc sends left-button presses to MessageFilter.ShowMenuAtClick, drops the messages
 * MessageFilter flags, and passes all others to ComboBox.
 */
using System;
using System.Windows.Forms;
namespace Zalvifen {
	public class DropDownListComboBox: ComboBox {
		public DropDownListComboBox(){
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
				MessageFilter.ShowMenuAtClick( this, m);
				return;
			}
			// Messages flagged by either check are swallowed; only the rest reach the base
			// handler.
			c = !MessageFilter.IsRelevantMessage( m) && !MessageFilter.IsKeyMessage( m);
			if( !c) return;
			base.WndProc( ref m);
		}
	}
}

/*
 * A panel whose background is drawn by an assigned Section, using the connection from the hosting
 * form's default menu context, and whose mouse input opens menus instead of normal handling.
 */
namespace Zalvifen
{
	using System.Security.Cryptography;
	using System.Data.SqlClient;
	using System.Xml.Serialization;
	using Systr = System.Text.RegularExpressions;
	using System.Drawing.Imaging;
	
	using System.Drawing;
	
	using System.Windows.Forms;
	
	public class PaintablePanel:Panel {
		public Section BackPainter = null;
		
		public PaintablePanel() {
			Cursor=Cursors.Default;
		}
		public Section Painter { get{return BackPainter;} set{BackPainter=value;} }
		/// <summary>
		/// Requires Painter to be set and the containing form to implement IMenuFactory; a null
		/// context passes a null connection to DrawGrid.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground(e);
			IMenuFactory form=FindForm() as IMenuFactory;
			ContextHolder curState= form.CreateDefaultMenu();
			Painter.DrawGrid(e.Graphics,this,curState==null?null:curState.Connection);
		}
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
		}
		/// <summary>
		/// Does not call base, so MouseDown handlers are not raised.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			IMenuFactory form = FindForm() as IMenuFactory;
			form.CreateMenu(this, e.X, e.Y);
		}
		/// <summary>
		/// A left-button press goes to the menu helper and is consumed; other mouse and key
		/// messages it flags are dropped before base processing.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if(m.Msg == 0x0201) { // WM_LBUTTONDOWN
				MessageFilter.ShowMenuAtClick(this, m);
				return ;
			}
			if(MessageFilter.IsRelevantMouseMessage(m) || MessageFilter.IsKeyMessage(m)) return ;
			base.WndProc(ref m);
		}
	}
}

/*
 * User control painted as a text box frame. When visual styles are available it draws the themed
 * text box background and fills the inside with BackColor. Otherwise it draws a plain rectangle
 * border whose pen depends on the highlight. The one-pixel default padding keeps children off the
 * edge, and highlighting widens that padding.
 */
namespace Zalvifen
{
    using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
    using System.ComponentModel;



	public class TextBoxFrame : System.Windows.Forms.UserControl
	{
		public const int DefaultSize = 25;

		public bool HighlightState = false;
		public System.ComponentModel.IContainer Components = null;
				
		public TextBoxFrame()
		{
			this.Padding = new Padding(1);
			this.InitializeComponent();
		}
		[DefaultValue(false)]
		public bool Highlighted
		{
			get { return HighlightState; }
			set 
			{
				// Padding grows by 2 on each side only on a false-to-true change and shrinks by 2
				// only on true-to-false, so repeating a value leaves it alone. For example, 1
				// becomes 3 and then 1 again.
				int delta = 2;
				if(!HighlightState && value)
				{
					this.Padding = new Padding(this.Padding.Left + delta, this.Padding.Top + delta, this.Padding.Right + delta, this.Padding.Bottom + delta);
				}
				else if(HighlightState && !value)
				{
					this.Padding = new Padding(this.Padding.Left - delta, this.Padding.Top - delta, this.Padding.Right - delta, this.Padding.Bottom - delta);
				} 
                HighlightState = value;
                this.Invalidate();
			}
		}
        public void DrawBorder(PaintEventArgs e)
		{
			// Only this unthemed path shows the highlight; the themed path ignores HighlightState.
			Pen pen = HighlightState ? Highlight2.Pen : DisplayStyles.AccentPenAccess;
			Rectangle bounds = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
			e.Graphics.DrawRectangle(pen, bounds);
            base.OnPaint(e);
		}
        public void DrawThemedBackground(PaintEventArgs e)
		{
            VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
			Rectangle bounds = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            renderer.DrawBackground(e.Graphics, bounds);
			SolidBrush brush = new SolidBrush(this.BackColor);
			// Shrinking by one pixel keeps the themed edge and fills the inside; for example, a
			// 100x25 client area fills 98x23 at (1,1).
			bounds.Inflate(-1, -1);
			e.Graphics.FillRectangle(brush, bounds);
			brush.Dispose();
		}
        protected override void OnPaint(PaintEventArgs e)
        {
            // Uses the plain border when visual styles are off or the theme lacks the text box
            // element.
            if (!VisualStyleRenderer.IsSupported || !VisualStyleRenderer.IsElementDefined(VisualStyleElement.TextBox.TextEdit.Normal))
            {
                DrawBorder(e);
            }
            else
            {
                DrawThemedBackground(e);
            }
        }
		protected override void Dispose(bool disposing)
		{
			if (disposing && (Components != null))
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent()
		{
			this.Components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}
		#endregion
	}
}

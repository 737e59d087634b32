using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Used on two Panels from which we need a label to separate their area - this just
	/// draws a line, very slick.
	/// </summary>
	internal class SeparatorLabel2 : System.Windows.Forms.Label
	{
        public SeparatorLabel2()
		{
			// Fixed height with a sunken border makes the label a two-pixel horizontal rule.
			AutoSize = false;
			this.Height = 2;
			BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.MaximumSize = new Size(10000,2);
		}

		protected override void OnAutoSizeChanged(EventArgs e)
		{
			// Forces AutoSize back off whenever it is turned on, so the label keeps its two-pixel
			// height.
			AutoSize = false;
			base.OnAutoSizeChanged (e);
		}
	}
}

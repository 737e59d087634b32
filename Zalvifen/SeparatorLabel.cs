/*
 * A sunken, 2-pixel-high line used as a divider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	internal class SeparatorLabel : Label
	{
		public SeparatorLabel()
		{
			AutoSize = false;
			base.Height = 2;
			BorderStyle = BorderStyle.Fixed3D;
			MaximumSize = new Size(10000, 2);
		}

		protected override void OnAutoSizeChanged(EventArgs e)
		{
			// Any attempt to turn AutoSize on is undone, so the text cannot resize the line.
			AutoSize = false;
			base.OnAutoSizeChanged(e);
		}
	}
}

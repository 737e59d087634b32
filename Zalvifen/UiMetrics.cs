/*
 * Holds fixed layout sizes and one shared default font for the UI.
 */
using System.Drawing;
using System.Windows.Forms;
namespace Zalvifen {
	public static class UiMetrics {
		/// <summary>
		/// GraphicsUnit.World makes the 11 a world unit, so the drawn size depends on the Graphics
		/// transform. The same Font instance is returned to every caller.
		/// </summary>
		public static System.Drawing.Font DefaultFont = new System.Drawing.Font( "Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);
		public static Font Font {
			get { return DefaultFont; }
		}
		public static int WideColumnWidth {
			get { return 82; }
		}
		public static int RowHeight {
			get { return 23; }
		}
		public static int IconSize {
			get { return 18; }
		}
	}
}

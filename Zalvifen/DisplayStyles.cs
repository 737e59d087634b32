namespace Zalvifen {
	using System.Windows.Forms;
	using System.Drawing;

	/// <summary>
	/// Process-wide drawing settings kept in statics: a lazily built header font, fixed row and
	/// padding sizes, a blue accent pen and a shared display Mode.
	/// </summary>
	public class DisplayStyles {

		public DisplayStyles() {}

		public static Choice DefaultMode = Choice.No;

		public static System.Drawing.Font FontCache = null;	
		public static System.Drawing.Font HeaderFont {
			get {
				// Built once from PimFont, bold and one size unit larger, then reused until
				// replaced.
				if (FontCache == null) {
					FontCache = new System.Drawing.Font(PimSettingsStore.PimFont.Name,PimSettingsStore.PimFont.Size+1,FontStyle.Bold, PimSettingsStore.PimFont.Unit);
				}
				return FontCache;
			}
			set {
				// Setting disposes the cached font first, so code still holding it must not draw
				// with it; setting null makes the next read rebuild it.
				if (FontCache!=null) FontCache.Dispose();
				FontCache=value;
			}
		}

		public static int RowHeight{ 
			get { 
				return 28;
			}
		}
		public static int CellPadding{ 
			get { 
				return 4;
			}
		}
		public static System.Drawing.Pen accentPen = new System.Drawing.Pen(Color.Blue,1);

		public static Choice Mode {
			get   { return DefaultMode;}
			set   { DefaultMode = value;}
		}

		public static Pen AccentPenAccess{get{return accentPen;}}
	}
}

/*
 * Supplies fixed colors through static getters: opaque black, a dark grey with each channel at 46,
 * and plain yellow for both highlight and selection. Each getter builds its value afresh and
 * nothing is cached.
 */
using System.Drawing;

namespace Zalvifen
{
	public class ColorPalette
	{
		public ColorPalette()
		{
		}
		public static System.Drawing.Color BlackColor
		{
			get
			{
                return System.Drawing.Color.FromArgb(255, 0, 0, 0);
			}
		}

        public static System.Drawing.Color DarkGreyColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(255, 46, 46, 46);
            }
        }

        public static System.Drawing.Color HighlightColor
		{
			get
			{               
				return System.Drawing.Color.Yellow;
			}
		}

		public static System.Drawing.Color SelectionColor
		{
			get
			{
				return System.Drawing.Color.Yellow;

			}
		}
	}
}

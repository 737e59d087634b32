/*
 * Supplies a fixed light blue, RGB 195, 218, 249, as a shared color.
 */
using System.Drawing;

namespace Zalvifen
{
	public class ColorTheme
	{
		public static Color LightBlue
		{
			get
			{
				return Color.FromArgb(195, 218, 249);
			}
		}
	}
}

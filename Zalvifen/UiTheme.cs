/*
 * Shared static font, colors and pen used when painting controls.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
	/// <summary>
	/// A class to manage the control paint states
	/// </summary>
	public class UiTheme
	{
		public UiTheme()
		{
		}

		/// <summary>
		/// Size 11 in world units, not points.
		/// </summary>
		public static System.Drawing.Font BaseFont = new System.Drawing.Font("Tahoma", 11, System.Drawing.GraphicsUnit.World);
		public static System.Drawing.Font DefaultFont
		{
			get
			{
				return BaseFont;
			}
		}

		public static Color LightGreenColor
		{
			get
			{
				return Color.FromArgb(212,221,156);
			}
		}
		public static Color PaleYellowColor
		{
			get
			{
				return Color.FromArgb(237,241,213);
			}
		}

		public static Color PaleBlueColor
		{
			get
			{
				return Color.FromArgb(238,240,246);
			}
		}

		public static Color DarkGrayColor //text color
		{
			get
			{
				return Color.FromArgb(70,70,70);
			}
		}

		public static Color BorderColor
		{
			get
			{
				return Color.FromArgb(220, 223, 229);
			}
		}

		public static Color SelectionBorderColor
		{
			get
			{
				// Same RGB value as BorderColor.
				return Color.FromArgb(220, 223, 229);
			}
		}
	}

	public class DrawingDefaults
	{
		public DrawingDefaults()
		{
		}

		/// <summary>
		/// A public const is copied into calling assemblies when they are compiled, so a change
		/// here needs them rebuilt.
		/// </summary>
		public const int BorderWidth = 2;
		/// <summary>
		/// The color is built from one packed 32-bit ARGB integer.
		/// </summary>
		public static System.Drawing.Pen HighlightPen = new System.Drawing.Pen(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(2029977855)));
	}
}

using System.Drawing;

namespace Zalvifen
{
	/// <summary>
	/// Contains various constants of the GUI classes
	/// </summary>
	public class UiFonts
	{
		/// <summary>
		/// Font used for bold entries
		/// </summary>
		public static Font BoldTahoma = new Font("Tahoma", 11, FontStyle.Bold, GraphicsUnit.World);

		/// <summary>
		/// Font used for regular entries
		/// </summary>
		public static Font RegularTahoma = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);

		/// <summary>
		/// Gets the row height
		/// </summary>
		public static int RowHeight
		{
			// Fixed row height in pixels, used alongside the 11-unit Tahoma fonts above.
			get
			{
				return 33;
			}
		}

		/// <summary>
		/// Gets the font used for bold entries
		/// </summary>
		public static Font BoldFont
		{
			get
			{
				return BoldTahoma;
			}
		}

		/// <summary>
		/// Gets the item height
		/// </summary>
		public static int ItemHeight
		{
			// Fixed item height, which is smaller than RowHeight.
			get
			{
				return 20;
			}
		}

		/// <summary>
		/// Gets the font used for regular entries
		/// </summary>
		public static Font RegularFont
		{
			get
			{
				return RegularTahoma;
			}
		}
	}
}

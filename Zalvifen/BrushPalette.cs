using System.Drawing;
using Zalvifen;

namespace Zalvifen
{
	/// <summary>
	/// Contains various color defenitions of the GUI classes
	/// </summary>
	public class BrushPalette
	{
		/// <summary>
		/// Brush used to draw Node selection
		/// </summary>
		public static SolidBrush AccentBrushCache = null;
		
		/// <summary>
		/// Brush used to draw text
		/// </summary>
		public static SolidBrush LightBrushCache = null;

		/// <summary>
		/// Node Selection Color
		/// </summary>
		public static Color AccentColor
        {
            get
            {
                // Picks the accent colour according to DisplayStyles.Mode.
                if (DisplayStyles.Mode == Choice.Yes) return Color.FromArgb(255, 33, 102, 204);
                return Color.FromArgb(70, 70, 70);    
            }    
        }

		/// <summary>
		/// Node Selection Brush
		/// </summary>
		public static Brush AccentBrush 
		{
			get 
			{
				// The brush is built once from the colour at first use; later changes to
				// DisplayStyles.Mode do not update it.
				if ( AccentBrushCache == null )
					AccentBrushCache = new SolidBrush( AccentColor );
				return AccentBrushCache;
			}
		}

		/// <summary>
		/// Text Color
		/// </summary>
        public static Color LightColor
        {
            get
            {
                if (DisplayStyles.Mode == Choice.Yes) return Color.FromArgb(255, 145, 150, 156);
                return Color.White;
            }   
        }

		/// <summary>
		/// Text Brush
		/// </summary>
		public static Brush LightBrush 
		{
			get 
			{
				// Cached on first access in the same way as AccentBrush, so a later mode change
				// keeps the old colour.
				if ( LightBrushCache == null )
					LightBrushCache = new SolidBrush( LightColor );
				return LightBrushCache;
			}
		}
	}
}

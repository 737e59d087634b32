/*
 * Fixed look-and-feel values shared across the UI: a background colour, two fonts and a set of
 * spacing sizes, all read through static properties.
 */
using System.Drawing;

namespace Zalvifen
{
    public class Theme
    {
        public Theme()
        {
        }

        /// <summary>
        /// Both fonts are single shared instances created once, when the class is first used, so
        /// disposing one affects every user. GraphicsUnit.World makes their size follow the drawing
        /// surface's transform rather than a point size.
        /// </summary>
        public static Font DefaultFontFace = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);
        public static Font AltFontFace = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.World);

        public static Color BackgroundColor
        {
            // RGB 238, 240, 246. A new Color is built on each read, which costs little because
            // Color is a value type.
            get { return Color.FromArgb(238, 240, 246); }
        }

        public static Font DefaultFont
        {
            get { return DefaultFontFace; }
        }

        public static Font AltFont
        {
            get { return AltFontFace; }
        }

        public static int PanelWidth
        {
            get { return 115; }
        }

        public static int RowHeight
        {
            get { return 21; }
        }

        public static int SmallGap
        {
            get { return 10; }
        }

        public static int ButtonWidth
        {
            get { return 88; }
        }

        public static int ToolbarHeight
        {
            get { return 24; }
        }

        public static int Margin
        {
            get { return 6; }
        }

        public static int Padding
        {
            get { return 6; }
        }

        public static int SmallMargin
        {
            get { return 4; }
        }

        public static int BorderWidth
        {
            get { return 2; }
        }

        public static int MediumMargin
        {
            get { return 3; }
        }

        public static int Unit
        {
            get { return 1; }
        }
    }
}

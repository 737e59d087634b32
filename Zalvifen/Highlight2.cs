/*
 * Supplies one shared yellow pen and brush for drawing highlights, along with a fixed marker size.
 */
namespace Zalvifen
{
    public static class Highlight2
    {
        public const int MarkerSize = 25;
        /// <summary>
        /// A static instance that every caller of Pen shares.
        /// </summary>
        public static System.Drawing.Pen YellowPen = new System.Drawing.Pen(System.Drawing.Color.Yellow, 3);
        public static System.Drawing.Brush YellowBrush = System.Drawing.Brushes.Yellow;

        public static System.Drawing.Pen Pen
        {
            get { return YellowPen; }
        }

        public static System.Drawing.Brush Brush
        {
            get { return YellowBrush; }
        }
    }
}

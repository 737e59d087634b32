namespace Zalvifen
{
    /// <summary>
    /// An object whose string representation is empty.
    /// </summary>
    public class EmptyText {
        public EmptyText() {
        }

        /// <summary>
        /// Converts the object to it's string representation.
        /// </summary>
        public override string ToString() {
            return string.Empty;
        }

    }
}

/*
 * Holds a saved search for display. ToString prefixes it with "Filter: ", and a null search shows
 * as an empty value.
 */
namespace Zalvifen {
    /// <summary>
    /// Wrapper for a DataFilter object.
    /// </summary>
    public class FilterDescriptor  {
        public SavedSearch Filter;

        internal FilterDescriptor(SavedSearch dataFilter) {
            Filter = dataFilter;
        }

        public override string ToString() {
            return string.Format("Filter: {0}", Filter);
        }
    }
}

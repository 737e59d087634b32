using System.Collections;

namespace Zalvifen
{
    /// <summary>
    // Defines conjunction of ItemFilter
    /// </summary>
    public class CompositeFilter : IFolderFilter
    {
        public ArrayList filters = new ArrayList();

        /// <summary>
        // Queries the result of binary logical AND operation (all ItemFilters must return true for this AND ItemFilter to return true)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual bool Accepts(DomainObject item)
        {
            // Returns false at the first rejecting filter, so later filters are not evaluated. An
            // empty list accepts every item.
            foreach (IFolderFilter filter in filters)
            {
                if (!filter.Accepts(item))
                    return false;
            }

            return true;
        }

        /// <summary>
        // Adds a filter to the list which is applied to determine whether an item returns true (belong to a node) or false (doesn't belongt to a node)
        /// </summary>
        /// <param name="filter"></param>
        public void Add(IFolderFilter filter)
        {
            // Null filters are ignored silently, so a loop over the list never meets a null entry.
            if (filter != null)
                filters.Add(filter);
        }
    }
}

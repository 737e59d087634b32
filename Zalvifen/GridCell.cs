/*
 * Wraps a domain object in a record reference, and exposes that reference and its key.
 */
using System.Windows.Forms;

using Zalvifen.Pim;

namespace Zalvifen
{
    public class GridCell
    {
        public RecordReference Item = null;

        public GridCell(Grid grid, DomainObject wbo)
        {
                Item = new RecordReference(wbo);
        }

        public EntityKey Node
        {
            // Returns null when no reference is held.
            get { return Item != null ? Item.RecordValue : null; }
        }

        public RecordReference Handler
        {
            get { return Item; }
        }
    }
}

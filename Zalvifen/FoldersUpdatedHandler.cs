/*
 * Declares an event handler that passes the sender and an EntityKey array.
 */
using System.Data;

namespace Zalvifen {
    public delegate void FoldersUpdatedHandler(object sender, EntityKey[] folderschanged);
}

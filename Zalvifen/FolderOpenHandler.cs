/*
 * Declares an event handler that passes the sender and one EntityKey.
 */
using System.Data;

namespace Zalvifen {
    public delegate void FolderOpenHandler(object sender, EntityKey bo);
}

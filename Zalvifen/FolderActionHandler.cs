/*
 * Declares a callback that receives one EntityKey and returns nothing.
 */
using System.Data;

namespace Zalvifen {
    public delegate void FolderActionHandler(EntityKey tbo);
}

/*
 * Declares a sender-plus-EntityKey event handler and a three-value ViewKind enum.
 */
using System.Data;

namespace Zalvifen {
    public delegate void FolderEventHandler(object sender, EntityKey folder);
    public enum ViewKind {
        Details,
        Icons,
        Tiles,
    }
}

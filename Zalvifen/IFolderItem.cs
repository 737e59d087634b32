/*
 * Extends IDataHolder with a read-only ParentFolder EntityKey.
 */
using System.Data;

namespace Zalvifen {
    public interface IFolderItem : IDataHolder {
        EntityKey ParentFolder {
            get;
        }
    }
}

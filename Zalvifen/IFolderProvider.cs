/*
 * Exposes one read-only IFolderController through its Folders property.
 */
namespace Zalvifen {
    public interface IFolderProvider {
        IFolderController Folders {
            get;
        }
    }
}

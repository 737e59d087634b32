/*
 * Exposes a read-only row collection and a flag for whether it is loaded.
 */
namespace Zalvifen {
    public interface IListSource {
        IRowCollection SourceList {
            get;
        }
        bool IsLoaded {
            get;
        }
    }
}

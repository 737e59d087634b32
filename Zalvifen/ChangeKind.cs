/*
 * Four change kinds valued 0 to 3; Created is the default.
 */
namespace Zalvifen {
    public enum ChangeKind {
        Created,
        Modified,
        Deleted,
        Renamed,
    }
}

/*
 * Four access rights, each its own bit, so Read | Write gives 3.
 */
namespace Zalvifen {
    public enum AccessFlags : int {
        Read = 1,
        Write = 2,
        Execute = 4,
        Delete = 8,
    }
}

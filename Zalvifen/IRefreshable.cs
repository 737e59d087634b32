/*
 * Declares a single parameterless Refresh method.
 */
namespace Zalvifen {
    public interface IRefreshable {
        void Refresh();
    }
}

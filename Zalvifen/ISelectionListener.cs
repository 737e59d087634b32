/*
 * Declares one callback, OnSelectionChanged, which receives a ModelWorkspace.
 */
namespace Zalvifen {
    public interface ISelectionListener {
        void OnSelectionChanged(ModelWorkspace workspace);
    }
}

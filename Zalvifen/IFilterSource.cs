/*
 * Supplies filter text and creates a SelectableControlBase, and it offers Matches and ApplyFilter
 * calls that take an IFolderController.
 */
namespace Zalvifen {
    public interface IFilterSource {
        string FilterText {
            get;
        }
        SelectableControlBase CreateFilter();
        bool Matches(IFolderController controller);
        SelectableControlBase ApplyFilter(IFolderController controller);
    }
}

/*
 * Declares a FoldersChangedHandler delegate and folder operations: delete and copy checks, copy
 * and move calls taking a BinaryConstraintControl, and mapping of a control to an
 * IFolderController.
 */
using System.Data;

namespace Zalvifen {
    public delegate void FoldersChangedHandler(object sender, EntityKey[] folderschanged);
    public interface IFolderOperations {
        bool CanDelete(IRowCollection rows);
        bool CanCopy(IFolderController controller);
        void CopyTo(BinaryConstraintControl control, IFolderController controller);
        void MoveTo(BinaryConstraintControl control, IRowCollection rows);
        IFolderController Resolve(BinaryConstraintControl control);
    }
}

/*
 * Exposes one method that returns an IEditorView.
 */
namespace Zalvifen {
    public interface IEditorProvider {
        IEditorView GetEditor();
    }
}

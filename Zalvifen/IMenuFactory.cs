/*
 * Declares a factory that builds a ContextHolder for a control at x and y or as a default, plus a
 * mouse-select handler, a two-value Direction enum and IPathResolver.
 */
using System.Windows.Forms;

namespace Zalvifen {
    public interface IMenuFactory {
        ContextHolder CreateMenu(Control control, int x, int y);
        ContextHolder CreateDefaultMenu();
    }
    public delegate void MouseSelectHandler(object sender, ControlEventArgs e);
    public enum Direction {
        Forward,
        Backward,
    }
    public interface IPathResolver {
        IExtendedHandler ResolvePath(EntityModel model);
    }
}

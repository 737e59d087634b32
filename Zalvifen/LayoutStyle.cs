/*
 * Four layout styles valued 0 to 3; Flow is the default.
 */
namespace Zalvifen {
    public enum LayoutStyle {
        Flow,
        Grid,
        Stack,
        Dock,
    }
}

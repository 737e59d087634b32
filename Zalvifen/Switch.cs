/*
 * Two-state flag where Disabled is 0 and therefore the default.
 */
namespace Zalvifen {
    public enum Switch {
        Disabled = 0,
        Enabled = 1
    }
}

/*
 * Off is zero, so an unset ToggleState reads as Off.
 */
namespace Zalvifen {
    public enum ToggleState {
        Off,
        On,
    }
}

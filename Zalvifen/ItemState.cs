/*
 * Four item states valued 0 to 3; Normal is the default.
 */
namespace Zalvifen {
    public enum ItemState {
        Normal,
        Selected,
        Hidden,
        Locked,
    }
}

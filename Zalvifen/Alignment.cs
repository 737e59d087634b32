/*
 * Three placements; Left is zero and so is the default value.
 */
namespace Zalvifen {
    public enum Alignment {
        Left,
        Center,
        Right,
    }
}

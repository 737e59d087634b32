/*
 * Three priorities valued 0 to 2, so the default value is Low, not Normal.
 */
namespace Zalvifen {
    public enum Priority2 {
        Low,
        Normal,
        High,
    }
}

/*
 * Two-valued answer enum; Yes is 0, so default(Choice) is Yes.
 */
namespace Zalvifen {
    public enum Choice {
        Yes = 0,
        No = 1
    }
}

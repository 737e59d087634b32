/*
 * Three states, Idle 0, Busy 1, Failed 2; default is Idle.
 */
namespace Zalvifen {
    public enum Status {
        Idle = 0,
        Busy = 1,
        Failed = 2
    }
}

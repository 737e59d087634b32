/*
 * Four ordered levels, Low 0 up to Critical 3, comparable as integers.
 */
namespace Zalvifen {
    public enum Grade {
        Low = 0,
        Medium = 1,
        High = 2,
        Critical = 3
    }
}

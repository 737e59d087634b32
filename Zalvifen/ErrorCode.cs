/*
 * Eight outcome codes; None is zero, the default, and Unknown is last.
 */
namespace Zalvifen {
    public enum ErrorCode {
        None,
        NotFound,
        AccessDenied,
        InvalidArgument,
        IOError,
        Timeout,
        Cancelled,
        Unknown,
    }
}

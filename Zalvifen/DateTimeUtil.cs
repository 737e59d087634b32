/*
 * UTC date helpers. NowUtc passes the current time through ToString and DataTypeUtil.ToDateTime
 * and restores the original DateTimeKind, so it keeps only what that string round trip preserves.
 */
namespace Zalvifen {
    public class DateTimeUtil {
        public static System.DateTime NowUtc {
            get {
                return RoundTrip(System.DateTime.UtcNow);
            }
        }
        /// <summary>
        /// This is local midnight today converted to UTC, not midnight of the UTC date.
        /// </summary>
        public static System.DateTime TodayUtc {
            get {
                return System.DateTime.Today.ToUniversalTime();
            }
        }
        public static System.DateTime RoundTrip(System.DateTime value) {
            return System.DateTime.SpecifyKind(DataTypeUtil.ToDateTime(value.ToString()), value.Kind);
        }
    }
}

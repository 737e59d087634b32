/*
 * Value type holding three strings; a default instance has all three null.
 */
namespace Zalvifen {
    public struct Triple {
        public string First;
        public string Second;
        public string Third;
    }
}

/*
 * Exposes two read-only untyped values, Primary and Secondary.
 */
namespace Zalvifen {
    public interface IValueHolder {
        object Primary {
            get;
        }
        object Secondary {
            get;
        }
    }
}

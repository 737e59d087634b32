/*
 * Exposes a single read-only ITerm through its Widget property.
 */
namespace Zalvifen {
    public interface IWidgetProvider {
        ITerm Widget {
            get;
        }
    }
}

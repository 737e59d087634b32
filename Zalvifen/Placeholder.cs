/*
 * An empty class with no members or behaviour.
 */
namespace Zalvifen {
    public class Placeholder {
    }
}

/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Zalvifen {
    public delegate void ActionCallback();
}

/*
 * Declares a sender-plus-EventArgs handler and a two-value DisplayMode enum.
 */
using System;

namespace Zalvifen {
    public delegate void ChangedEventHandler(object sender, EventArgs e);
    public enum DisplayMode {
        Compact,
        Expanded,
    }
}

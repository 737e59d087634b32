/*
 * Declares a plain handler that takes a sender and EventArgs.
 */
using System;

namespace Zalvifen {
    public delegate void NotifyEventHandler(object sender, EventArgs e);
}

/*
 * Delegate for change notifications carrying a sender and plain EventArgs.
 */
using System;
namespace Zalvifen {
    public delegate void ChangedHandler(object sender, EventArgs e);
}

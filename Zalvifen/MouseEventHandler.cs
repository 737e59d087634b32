/*
 * Declares a handler that takes a sender and Windows Forms MouseEventArgs.
 */
using System.Windows.Forms;

namespace Zalvifen {
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
}

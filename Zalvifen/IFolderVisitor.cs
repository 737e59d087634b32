/*
 * Declares a status handler delegate and a visitor that receives a BackgroundTaskScheduler.
 */
using System;

namespace Zalvifen {
    public delegate void StatusChangedHandler(object sender, EventArgs e);
    public interface IFolderVisitor {
        void Visit(BackgroundTaskScheduler scheduler);
    }
}

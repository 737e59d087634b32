/*
 * Carries a dialog's chosen record back to the caller. It starts cancelled, so only an explicit
 * acceptance clears Cancel.
 */
using System.ComponentModel;

namespace Zalvifen
{
    public class ClosingArgs : CancelEventArgs
    {
        public RecordReference ResultValue = null;

        public ClosingArgs()
        {
            this.Cancel = true;
        }

        public RecordReference Result
        {
            get { return this.ResultValue; }
            set { this.ResultValue = value; }
        }
    }
}

/*
 * Exposes a panel's data item, its visibility and the UserControl that hosts it, all read-only.
 */
using System.Windows.Forms;

namespace Zalvifen {
    public interface IPanelHost {
        IDataHolder PanelItem {
            get;
        }
        bool Visible {
            get;
        }
        UserControl HostControl {
            get;
        }
    }
}

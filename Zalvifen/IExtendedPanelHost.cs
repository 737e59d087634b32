/*
 * Extends IPanelHost with Attach and Detach calls for a DomainObject.
 */
namespace Zalvifen {
    public interface IExtendedPanelHost : IPanelHost {
        void Attach(DomainObject item);
        void Detach(DomainObject item);
    }
}

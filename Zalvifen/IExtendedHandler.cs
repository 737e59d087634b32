/*
 * Extends IQueryProvider with a Handle call that takes a ModelWorkspace.
 */
namespace Zalvifen {
    public interface IExtendedHandler : IQueryProvider {
        void Handle(ModelWorkspace workspace);
    }
}

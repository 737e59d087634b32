/*
 * Declares a predicate that decides whether one DomainObject is accepted.
 */
namespace Zalvifen {
    public interface IFolderFilter {
        bool Accepts(DomainObject item);
    }
}

/*
 * Extends IPathResolver with a read-only IDatabaseDialect Source and a SourceName string.
 */
namespace Zalvifen {
    public interface IExtendedSource : IPathResolver {
        IDatabaseDialect Source {
            get;
        }
        string SourceName {
            get;
        }
    }
}

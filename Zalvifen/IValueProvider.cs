/*
 * Named source that yields a value for each DomainObject record.
 */
namespace Zalvifen {
    public interface IValueProvider {
        string Label { get; }
        object GetValue(DomainObject record);
    }
}

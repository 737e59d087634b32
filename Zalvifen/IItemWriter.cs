/*
 * Writes a DomainObject either on its own or through a given IRecordBinding.
 */
namespace Zalvifen {
    public interface IItemWriter {
        void Write(DomainObject item);
        void WriteTo(DomainObject item, IRecordBinding binding);
    }
}

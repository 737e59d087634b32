/*
 * A filter holding one domain object, exposed as both Record and Row, that accepts values exactly
 * as its base FilterBase2 does.
 */
namespace Zalvifen {
    public class RecordFilter : FilterBase2 {
        public DomainObject Record;

        public RecordFilter(DomainObject abo) {
            this.Record = abo;
        }

        public DomainObject Row {
            get {
                return this.Record;
            }
        }

        public override bool Accepts(IRecordBinding binding, object value) {
            return base.Accepts(binding, value);
        }
    }
}

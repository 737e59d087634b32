/*
 * Supplies the "datetime" type's current value: the session timestamp of the given object, or the
 * current UTC time for a null object, sent through its string form to DataTypeUtil.ToDateTime.
 */
using Zalvifen;

namespace Zalvifen {
	public class DateTimeDataType : IValueProvider {
		public DateTimeDataType() {
		}
			
		public string TypeName {
			get { return "datetime"; }
		}
		string IValueProvider.Label { get { return TypeName; } }

		public object GetValue(DomainObject obj) {
			return DataTypeUtil.ToDateTime((obj==null ? DateTimeUtil.NowUtc : obj.Session.Timestamp).ToString());
		}
	}
}

/*
 * Constant value for action expressions, holding a data type name and a raw value.
 */
namespace Zalvifen {
	/// <summary>
	/// Represents a constant value action expression
	/// </summary>
	public class TypedValue : IValueProvider {
		public string DataTypeName = null;
		public object ValueObject = null;
			
		public TypedValue(string dataType, object value) {
			DataTypeName =  dataType;
			ValueObject = value;
		}
		
		public string DataType{
			get{
				return DataTypeName;
			}
		}
		string IValueProvider.Label { get { return DataType; } }
		
		public object Value{
			get{
				return ValueObject;
			}
		}
		
		public object GetValue(DomainObject target) {
			// Converts on every call using DataTypeName and ignores the target; Value returns the
			// unconverted object.
			return DataTypeUtil.ConvertValue(DataTypeName, ValueObject);
		}
	}
}

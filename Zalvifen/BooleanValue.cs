/*
 * Wraps a boolean that may be absent: IsNull marks absence, Value then gives null instead of the
 * bool, and ValueObject builds a new "boolean" term from BoolValue on every read.
 */
namespace Zalvifen
{
	public class BooleanValue : IDataHolder, IWidgetProvider{
		public bool IsNull;
		public bool BoolValue;

		public BooleanValue(object boolValue){
			if(boolValue == null){
				this.IsNull = true;
				this.BoolValue = false;
			} else {
				this.IsNull = false;
				this.BoolValue = DataTypeUtil.ToBoolean(boolValue);
			}
		}

        /// <summary>
        /// Both flags false gives null; otherwise BoolValue follows isTrue, so passing true for
        /// both gives a non-null true.
        /// </summary>
        public BooleanValue(bool isTrue, bool isFalse){
			this.IsNull = !isTrue && !isFalse;
			this.BoolValue = isTrue;
		}
  
		public ITerm ValueObject{
			get{ return new AttributeValue2("boolean", this.BoolValue);}
		}

		public object Value{
			get{ return (this.IsNull ? null : (object)this.BoolValue);}
		}

		object IDataHolder.Data { get { return Value; } }
		ITerm IWidgetProvider.Widget { get { return ValueObject; } }
	}
}

/*
 * Pairs a data-type name with its text form and exposes both through IDataHolder and
 * IWidgetProvider, whose explicit members forward to Value and Typed.
 */
namespace Zalvifen
{
	public class TypedTextValue : IDataHolder, IWidgetProvider
	{
		public string DataTypeName;
		public string TextValue;

		public TypedTextValue (string dataType, object textValue)
		{
			DataTypeName = dataType;
			// Null becomes an empty string, so ToString and Value never return null.
			TextValue = textValue == null ? string.Empty : textValue.ToString ();
		}

		public string DataType
		{
			get
			{
				return DataTypeName;
			}
		}

		public object Value
		{
			get
			{
				return TextValue;
			}
		}

		public ITerm Typed
		{
			get
			{
				// Builds a new AttributeValue2 on each read from the current field values, so
				// later changes to the public fields show up in the next read.
				return new AttributeValue2 (DataTypeName, TextValue);
			}
		}

		public override string ToString ()
		{
			return TextValue;
		}

		object IDataHolder.Data { get { return Value; } }
		ITerm IWidgetProvider.Widget { get { return Typed; } }
	}
}

/*
 * Holds the selected option of an enumeration attribute and exposes its name both as the data
 * value and as a string-typed widget term.
 */
namespace Zalvifen
{
	public class EnumValue : IDataHolder, IWidgetProvider
	{
		public EnumValue(AttributeMetadata enumx)
		{
			this.Definition = enumx;
		}

		/// <summary>
		/// The value is matched against the attribute's EnumSet by its ToString text. A null value
		/// leaves no option selected, so Value returns null.
		/// </summary>
		public EnumValue(AttributeDef attribute, object value)
		{
			this.Definition = ((value != null) ? attribute.EnumSet[value.ToString()] : null);
		}

		public AttributeMetadata Option
		{
			get
			{
				return this.Definition;
			}
		}

		public ITerm DataType
		{
			get
			{
				// A null definition yields a null string value, matching Value.
				return new AttributeValue2("string", AttributeMetadata.AreNotEqual(this.Definition, null) ? this.Definition.EnumName : null);
			}
		}

		public object Value
		{
			get
			{
				return AttributeMetadata.AreNotEqual(this.Definition, null) ? this.Definition.EnumName : null;
			}
		}

		public AttributeMetadata Definition;

		object IDataHolder.Data { get { return Value; } }
		ITerm IWidgetProvider.Widget { get { return DataType; } }
	}
}

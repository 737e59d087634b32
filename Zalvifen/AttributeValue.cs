/*
 * Pairs an attribute definition with a value of any type, both set by the constructor; each
 * property returns the public field of the same name.
 */
using System;
using System.Web;


namespace Zalvifen
{

	/// <summary>
	/// Summary description for AttributeValue.
	/// </summary>
	public class AttributeValue
	{
		public AttributeValue(AttributeDef attribute, object value)
		{
			this.attribute = attribute;
			this.value = value;
		}

		public AttributeDef attribute;
		public AttributeDef Attribute
		{
			get
			{
				return attribute;
			}
		}

		public object value = null;
		public object Value
		{
			get
			{
				return value;
			}
		}

	}
}

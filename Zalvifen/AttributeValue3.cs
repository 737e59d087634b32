using System;

namespace Zalvifen
{
	/// <summary>
	/// Pairs an attribute with the value assigned to it. The value may be null.
	/// </summary>
	public class AttributeValue3
	{
		public AttributeDef Attribute;
		public object Value=null;
		public AttributeValue3(AttributeDef attribute,object value)
		{
			Attribute = attribute;
			Value =value;
		}

		public AttributeDef Attribute2{get{return Attribute;}}
		public object Value2{get{return Value;}}
	}
}

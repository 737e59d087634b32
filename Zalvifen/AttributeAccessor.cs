/*
 * Value provider bound to one attribute definition, which is given directly or found by a
 * parameter's ObjectGuid in MetadataStore.AttributeIndex.
 */
using System;

namespace Zalvifen
{
	public class AttributeAccessor : IValueProvider
	{
		public AttributeDef Attribute;
		public AttributeAccessor(AttributeDef attribute)
		{
			Attribute = attribute;
		}

		public AttributeAccessor(ExpressionDefinition parameter)
		{
			Attribute = MetadataStore.AttributeIndex[parameter.ObjectGuid];
		}

		public string DisplayText
		{
			get { return null; }
		}
		string IValueProvider.Label { get { return DisplayText; } }

		public AttributeDef Definition
		{
			get { return Attribute; }
		}

		/// <summary>
		/// Ignores the row and returns the attribute definition itself.
		/// </summary>
		public virtual object GetValue(DomainObject row)
		{
			return Attribute;
		}
	}
}

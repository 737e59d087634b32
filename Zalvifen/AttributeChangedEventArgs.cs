/*
 * Carries one attribute's change for event handlers: the attribute definition and its new and old
 * values, set once by the constructor and exposed again through three read-only properties.
 */
using System;

namespace Zalvifen
{
	public class AttributeChangedEventArgs : EventArgs
	{
		public AttributeDef Attribute;
		public object NewValue;
		public object OldValue;
		
		public AttributeChangedEventArgs (AttributeDef attribute, object value, object oldValue) : base(){
			this.Attribute = attribute;
			this.NewValue = value;
			this.OldValue = oldValue;
        }

		public AttributeDef AttributeDefinition{
			get{ return Attribute;}
		}
		public object ValueChanged{
			get{ return NewValue;}
		}
		public object PreviousValue{
			get{ return OldValue;}
		}
	}
}

/*
 * Two exceptions with formatted messages: one for a parameter alias missing from a parent's
 * ActionParameters collection, and one for a property whose value was not specified, each
 * deserializable.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
  
    [Serializable]
    public class ParameterNotFoundException : FormattedException3
    {
        public ParameterNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public ParameterNotFoundException(object alias, object parent)
            : base("Parameter {0} not found in {1}'s ActionParameters collection.", alias, parent) { }
    }

	[Serializable]
	public class PropertyValueMissingException : FormattedException3
	{
		public PropertyValueMissingException(SerializationInfo info, StreamingContext context) : base(info, context){}
		public PropertyValueMissingException(object propertyName): base("Value for property {0} has not been specified..", propertyName){}
	}
}

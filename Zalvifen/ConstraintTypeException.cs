/*
 * Signals an undefined constraint type by putting the given type name into the message template;
 * the SerializationInfo constructor rebuilds the exception when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
	// Constraint type not defined.
	[Serializable]
	public class ConstraintTypeException : FormattedException3
	{
		public ConstraintTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public ConstraintTypeException(string constraintType) : base("constraintType {0} not defined.", constraintType) { }
	}
}

/*
 * Serializable exception for an undefined condition type, whose message inserts the given type
 * name into a format string.
 */
namespace Zalvifen
{
	using System;
	using System.Runtime.Serialization;

	[Serializable()]
	public class ConditionTypeException : FormattedException3
	{
		public ConditionTypeException(SerializationInfo info,StreamingContext context) : base(info,context) {}
		public ConditionTypeException(string conditionType) : base("conditionType {0} not defined.", new object[] { conditionType }) {}
	}
}

/*
 * Serializable exception for an undefined expression type, with the type name formatted into the
 * message; the other constructor restores it from serialized data.
 */
namespace Zalvifen {
	using System;
	using System.Runtime.Serialization;
	[Serializable()]

	public class ExpressionTypeException : FormattedException3{
		public ExpressionTypeException(
			System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
			: base(info, context){
		}
		public ExpressionTypeException(string exprType) 
			: base("exprType {0} not defined.",new object[]{exprType}){
		}
	}
}

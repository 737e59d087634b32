/*
 * Reports that a domain object's property holds an inconsistent value, building the message from
 * the object's schema logical name, its Uuid and the property name; the other constructor serves
 * deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
	/// <summary>
	/// BusinessObjectException exception.
	/// </summary>

	[Serializable()]
	public class BusinessObjectPropertyException : FormattedException3{
		public BusinessObjectPropertyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){	
		}
		public BusinessObjectPropertyException(DomainObject wbo, string propertyName) : base("Business Object {0}({1}) property {2} has inconsistent value.", wbo.Schema.LogicalName, wbo.Uuid, propertyName){
		}
	}
}

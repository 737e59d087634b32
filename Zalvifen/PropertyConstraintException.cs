/*
 * Serializable exception for a property value constraint violation; the property name fills the
 * message template handed to FormattedException3.
 */
namespace Zalvifen {
  using System;
  using System.Runtime.Serialization;

  [Serializable()]
  public class PropertyConstraintException: FormattedException3 {

    public PropertyConstraintException(SerializationInfo info, StreamingContext context):
      base(info, context) { }

    public PropertyConstraintException(object propertyName):
      base("Property {0} value constraint violation.", propertyName) { }
  }
}

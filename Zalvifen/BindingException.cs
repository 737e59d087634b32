/*
 * Serializable exception for binding errors; the message and its arguments go to
 * FormattedException3, and a deserialization constructor is provided.
 */
namespace Zalvifen {
  using System;
  using System.Runtime.Serialization;

  [Serializable()]
  public class BindingException: FormattedException3 {
    
    public BindingException(SerializationInfo info, StreamingContext context):
		base(info, context) { }    
    
    public BindingException(string msg, params object[] args): base(msg, args) { }
  }
}

/*
 * Exception whose message is formatted from an entity and a Guid; the serialization constructor
 * rebuilds it from serialized state.
 */
using System; 

namespace Zalvifen {

[Serializable()]
public class DuplicateEntityException:FormattedException3 {
	public DuplicateEntityException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context):base(info,context){}
	public DuplicateEntityException(Entity entity,Guid id):base("{0}({1} already exist",new object[]{entity,id}){}
}
}

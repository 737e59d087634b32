/*
 * Signals that an entity instance, given by its entity and id, is absent from the work space; both
 * values fill the message.
 */
namespace Zalvifen
{
	using System;
	using System.Security.Cryptography;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	[Serializable]
	public class EntityNotLoadedException : FormattedException3 {
		/// <summary>
		/// Deserialization constructor, needed for the type to round-trip as a Serializable
		/// exception.
		/// </summary>
		public EntityNotLoadedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context){}
		public EntityNotLoadedException(Entity entity, Guid id):base("{0}({1}) has not been loaded in work space.",new object[]{entity,id}) {}
	}
}

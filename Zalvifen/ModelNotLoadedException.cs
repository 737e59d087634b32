/*
 * Exception for a named model that is not loaded; the model name fills the message, and the other
 * constructor supports deserialization.
 */
namespace Zalvifen
{
	[global::System.Serializable]
	public class ModelNotLoadedException : FormattedException3
	{
		public ModelNotLoadedException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public ModelNotLoadedException(string modelName)
			: base("Model {0} not loaded", new object[1] { modelName })
		{
		}
	}
}

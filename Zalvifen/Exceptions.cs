/*
 * Two exception types pass a plain message to FormattedException3 with no format arguments; the
 * parameterless forms pass an empty message.
 */
namespace Zalvifen {
	public class StoreException : FormattedException3 {
		public StoreException() : base(string.Empty, new object[0]) {}
		public StoreException(string msg) : base(msg, new object[0]) {}
	}
	public class ModelException : FormattedException3 {
		public ModelException() : base(string.Empty, new object[0]) {}
		public ModelException(string msg) : base(msg, new object[0]) {}
	}
}

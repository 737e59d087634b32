namespace Zalvifen {
	/// <summary>
	/// General attribute exceptions
	/// </summary>
	public class SimpleException : FormattedException3 {
		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleException"/> class.
		/// </summary>
		public SimpleException()
			: base(string.Empty) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleException"/> class.
		/// </summary>
		/// <param name="msg">The MSG.</param>
		public SimpleException(string msg)
			: base(msg) {
		}
	}
}

/*
 * Defines an exception whose message is built with string.Format only when arguments are supplied.
 */
using System;
using System.Runtime.Serialization;
namespace Zalvifen {
	[Serializable]
	public class FormattedException3: Exception {
		public FormattedException3( SerializationInfo info, StreamingContext context): base(info, context){}
		/// <summary>
		/// With no arguments the text is used as is, so a message such as "a {b}" does not throw a
		/// FormatException.
		/// </summary>
		public FormattedException3( string formatString, params object[]args): base( args.Length== 0?
			formatString: string.Format( formatString, args)){}
	}
}

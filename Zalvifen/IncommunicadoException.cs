/*
 * Exception derived from FormattedException3, passing an empty or given message with no format
 * arguments.
 */
using System;

namespace Zalvifen
{
	public class IncommunicadoException : FormattedException3
	{
		public IncommunicadoException() : base(String.Empty, new object[0])
		{			
			// EMPTY
		}



		public IncommunicadoException(string msg) : base(msg, new object[0])
		{
			// EMPTY
		}
	}
}

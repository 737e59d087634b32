/*
 * Serializable exception derived from FormattedException3, and the parameterless constructor
 * passes an empty message.
 */
using System;

namespace Zalvifen
{
	[Serializable]
	public class ValidationException2 : FormattedException3
	{
		public ValidationException2() : base(string.Empty)
		{
		}
		public ValidationException2(string msg) : base(msg)
		{
		}
	}
}

/*
 * A model error built from a format string and arguments, which can be serialized through the
 * streaming constructor.
 */
using System;
using System.Runtime.Serialization;
using Microsoft.Win32;

namespace Zalvifen
{
	[Serializable]
	public class ModelException3 : FormattedException3
	{
		public ModelException3(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModelException3(string format, params object[] args)
			: base(format, args)
		{
		}
	}
}

/*
 * Serializable exception derived from FormattedException3, and the parameterless constructor
 * passes an empty message.
 */
using System;

namespace Zalvifen
{
	[Serializable]
	public class ConfigurationException2 : FormattedException3
	{
		public ConfigurationException2() : base(string.Empty)
		{
		}
		public ConfigurationException2(string msg) : base(msg)
		{
		}
	}
}

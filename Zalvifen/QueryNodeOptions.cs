using System;

namespace Zalvifen
{
	/// <summary>
	/// Option bits of a QueryNode, the same values as AttributeFlags.FlagSimple and FlagAssociate.
	/// </summary>
	[Flags]
	public enum QueryNodeOptions : int
	{
		Columns = AttributeFlags.FlagSimple,
		Lookups = AttributeFlags.FlagAssociate,
	}
}

/*
 * Fixed GUID identifiers for the constraint, condition and projection types, exposed as static
 * read-only fields.
 */
namespace Zalvifen
{
	using System;

	public class WellKnownIds
	{
		public static readonly Guid ConstraintTypeId = new Guid("d7c4ba93-99d6-4ccd-9815-325b80dae80d");
		public static readonly Guid ConditionTypeId = new Guid("8e34696f-88af-4c88-945b-ffe1e2f0a37f");
		public static readonly Guid ProjectionTypeId = new Guid("a1bbfb9e-ab15-4283-abea-dc9150cb1bf4");
	}
}

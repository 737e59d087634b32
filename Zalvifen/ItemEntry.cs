using System;

namespace Zalvifen
{
	/// summary
	/// business action that does nothing on execution.
	/// /summary
	public class ItemEntry : BusinessAction
	{
		internal ItemEntry(Guid id, MetadataStore cache) : base(id, cache)
		{
		}

		/// <summary>
		/// Intentionally empty, so executing this action leaves the object unchanged.
		/// </summary>
		public override void Execute(DomainObject obj)
		{
		}
	}
}

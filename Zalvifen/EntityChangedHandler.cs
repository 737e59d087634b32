using System;

namespace Zalvifen {
	/// <summary>
	/// Passes the entity and id of the record that became selected.
	/// </summary>
	public delegate void EntityChangedHandler(Entity schema, Guid uuid);
}

using System.Runtime.CompilerServices; // Required for indexer support.
namespace Zalvifen
{
	public interface IIndexedByName
	{
		/// <summary>
		/// Exposed to COM and VB callers as EntityAt.
		/// </summary>
		[IndexerName("EntityAt")]
		Entity this[string key] { get; }
	}
}

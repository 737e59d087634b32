using System.Runtime.CompilerServices; // Required for indexer support.
namespace Zalvifen
{
	public interface IIndexedLookup
	{
		/// <summary>
		/// Exposed to COM and VB callers as AttributeByName.
		/// </summary>
		[IndexerName("AttributeByName")]
		EntityAttributeBase this[string key] { get; }
	}
}

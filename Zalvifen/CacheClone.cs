/*
 * MetadataStore subtype whose Clone returns a new CacheClone, passing on no state.
 */
namespace Zalvifen
{

	public class CacheClone : MetadataStore
	{

		public CacheClone() {}

		public override MetadataStore Clone()
		{
			return new CacheClone();
		}

	}
}

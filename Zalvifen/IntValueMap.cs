namespace Zalvifen
{
	// indexer based on two objects, default value used on an empty intersection
	public class IntValueMap : PairDictionary
	{
		public int DefaultValue = -1;
		public IntValueMap() : this(-1)
		{
		}
		public IntValueMap(int defaultValue)
		{
			this.DefaultValue = defaultValue;
		}

		public new int this[object key1, object key2]
		{
			get
			{
				object c = base[key1, key2];
				// A null from the pair lookup reads as DefaultValue, so by default a stored -1
				// looks the same as a missing pair.
				return c != null ? (int)c : DefaultValue;
			}
			set
			{
				base[key1, key2] = value;
			}
		}
	}
}

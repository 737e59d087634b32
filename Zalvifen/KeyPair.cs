/*
 * A two-part key for use in hash tables. Equality compares each part with its counterpart in the
 * same position, and the hash XORs the two parts' hashes, so equal pairs hash alike.
 */
namespace Zalvifen
{
	public class KeyPair
	{
		public object FirstValue;

		public object SecondValue;

		public KeyPair(object value1, object value2)
		{
			// Both parts must be non-null, since hashing and equality call methods on them.
			DebugAssert.AssertTrue(value1 != null && value2 != null);
			FirstValue = value1;
			SecondValue = value2;
		}

		public object First => FirstValue;

		public object Second => SecondValue;

		public override int GetHashCode()
		{
			return FirstValue.GetHashCode() ^ SecondValue.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			KeyPair other = obj as KeyPair;
			return other != null && other.First.Equals(FirstValue) && other.Second.Equals(SecondValue);
		}
	}
}

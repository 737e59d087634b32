/*
 * Stores values under a pair of keys: every access wraps the two keys in a new KeyPair, so finding
 * an entry relies on KeyPair's equality and hashing.
 */
namespace Zalvifen
{
    public class PairDictionary
    {
        public System.Collections.Hashtable
            entries = new System.Collections.Hashtable();

        [System.Runtime.CompilerServices.IndexerName("Item")]
        public object this[object first, object second]
        {
            get 
            {
                // A pair that was never stored yields null, as Hashtable does.
                return entries[new KeyPair(first, second)];
            }
            set
            {
                // Storing under an existing pair replaces its value.
                entries[new KeyPair(first, second)]
                    = value;
            }
        }

        public void Clear()
        {
            entries.Clear();
        }

        public PairDictionary()
        {
        }
    }
}

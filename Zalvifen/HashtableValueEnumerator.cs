/*
 * Wraps a Hashtable's entry enumerator so that enumeration yields only the values; MoveNext and
 * Reset pass straight through.
 */
using System.Collections;

namespace Zalvifen
{
    public class HashtableValueEnumerator : IEnumerator
    {
        public IDictionaryEnumerator Entries = null;

        public HashtableValueEnumerator(Hashtable map)
        {
            Entries = map.GetEnumerator();
        }

        public object CurrentValue
        {
            get
            {
                return Entries.Value;
            }
        }

        /// <summary>
        /// As with the wrapped enumerator, this is valid only after MoveNext has returned true.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return CurrentValue;
            }
        }

        public bool MoveNext()
        {
            return Entries.MoveNext();
        }

        public void Reset()
        {
            Entries.Reset();
        }
    }
}

/*
 * Exposes a Hashtable as IEnumerable by creating a new HashtableValueEnumerator over the stored
 * map on each GetEnumerator call.
 */
using System.Collections;


namespace Zalvifen
{
	/// <summary>
	/// Summary description for HashtableEnumerable.
	/// </summary>
	public class HashtableEnumerable : IEnumerable
	{
		public Hashtable map = null;
		public HashtableEnumerable( Hashtable map )
		{
			this.map = map;
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new HashtableValueEnumerator( map );
		}

		#endregion
	}
}

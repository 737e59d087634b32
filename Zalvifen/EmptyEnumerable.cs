using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// Provide a new empty enumerable stream
	/// </summary>
	public class EmptyEnumerable : IEnumerable
	{
		/// <summary>
		/// Wraps an enumerator object
		/// </summary>
		public System.Collections.IEnumerator Enumerator = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="EmptyEnumerable"/> class.
		/// </summary>
		/// <param name="enumerator">The enumerator.</param>
		public EmptyEnumerable(System.Collections.IEnumerator enumerator) {
			// The enumerator is handed back as given on every enumeration and is never reset, so a
			// second foreach continues where the first one stopped.
			Enumerator = enumerator;
		}

		/// <summary>
		/// Singleton Empty enumerable stream
		/// </summary>
		public static System.Collections.IEnumerable EmptyItems = new System.Collections.ArrayList();

		/// <summary>
		/// Returns an ennumerable that return no items in any enumeration
		/// </summary>
		public static System.Collections.IEnumerable Empty {
			get {
				return EmptyItems;
			}
		}

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"></see> that can be used to iterate through the collection.
		/// </returns>
		System.Collections.IEnumerator IEnumerable.GetEnumerator() {
			// When the enumerator passed in was null, the foreach over this object throws.
			return Enumerator;
		}

		#endregion
	}
}

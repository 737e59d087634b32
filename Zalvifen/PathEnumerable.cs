using System;
using System.Collections;

namespace Zalvifen {
	/// <summary>
	/// Enumerates the objects reached by following each navigation path from Top.
	/// </summary>
	public class PathEnumerable : IEnumerable {
		public string[] Paths;
		public object Top = null;

		/// <summary>
		/// Makes an IEnumerable from a path of BOs by navigating a list of navigations
		/// </summary>
		/// <param name="top">Objects to be navigated, or an IEnumerable</param>
		/// <param name="pathes">array of navigation strings</param>
		public PathEnumerable(object top, string[] pathes) {
			Top = top;
			// Copies the paths so later changes to the caller's array do not affect enumeration; a
			// null array throws.
			Paths = new string[pathes.Length];
			pathes.CopyTo(Paths, 0);
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator() {
			return new NestedPropertyEnumerator(this);
		}
		#endregion
	}
}

/*
 * Walks an entity's attributes and yields only those the given query node accepts. The object is
 * its own enumerable, so each GetEnumerator call returns this same cursor, not a fresh one.
 */
using System.Collections;

namespace Zalvifen {
	public class FilteredAttributeEnumerator : IEnumerable, IEnumerator {
		public QueryNode Plan=null;
		public IEnumerator Items=null;

		public FilteredAttributeEnumerator(QueryNode columnPlan) {
			Plan=columnPlan;
			Items=((IEnumerable)columnPlan.Entity.Attributes).GetEnumerator();
		}
				
		public IEnumerator GetEnumerator() {
			return this;
		}
		
		public object Current {
			get {
				return Items.Current;
			}
		}
		
		/// <summary>
		/// Skips rejected attributes; the cast requires every entry to be an AttributeDef.
		/// </summary>
		public bool MoveNext() {
			while (Items.MoveNext()) {
				if (Plan.HasChild((AttributeDef)Items.Current)) return true;
			}
			return false;
		}
		
		public void Reset() {
			Items.Reset();
		}
	}
}

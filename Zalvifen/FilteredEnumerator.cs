/*
 * Wraps an IEnumerator so that MoveNext skips elements an IValidator rejects and Current passes
 * each element through an optional IValueConverter.
 */
using System;
using System.Collections;
namespace Zalvifen {
	public class FilteredEnumerator: IEnumerator {
		public FilteredEnumerator( IEnumerator enumerator, IValueConverter adapter): this( enumerator, adapter, null){
			// Param Constructor.
		}
		public FilteredEnumerator( IEnumerator enumerator, IValidator predicate): this( enumerator, null, predicate){
			// Param Constructor.
		}
		public IEnumerator Enumerator= null;
		public IValueConverter Adapter= null;
		public IValidator Predicate= null;
		public FilteredEnumerator( IEnumerator enumerator, IValueConverter adapter, IValidator predicate){
			// Complete Constructor.
			Enumerator = enumerator;
			Adapter= adapter;
			Predicate= predicate;
		}
		public object Current{
			// The adapter runs on every read of Current, so two reads give two separate converted
			// objects.
			get { return Adapter != null ? Adapter.Transform( Enumerator.Current): Enumerator.Current;}
		}
		public bool MoveNext(){
			// The predicate sees the raw element, not the converted one. A null predicate accepts
			// everything.
			while( Enumerator.MoveNext()){
				bool accepted = Predicate == null || Predicate.Validate( Enumerator.Current);
				if( accepted) return true;
			}
			return false;
		}
		/// <summary>
		/// Reset is passed straight to the wrapped enumerator.
		/// </summary>
		public void Reset(){
			Enumerator.Reset();
		}
	}
}

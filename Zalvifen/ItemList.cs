/*
 * Presents a RemoteAssociateCollection as an ICollection of CellWrapper items. Enumeration wraps
 * the collection's enumerator in a FilteredEnumerator that uses this object as the converter, so
 * every element comes out as a new CellWrapper. Adding unwraps a CellWrapper back to the stored
 * object, and the two static conversions map null to null.
 */
using System;
using System.Collections;

namespace Zalvifen {
	public class ItemList: ICollection, IValueConverter {
		public RemoteAssociateCollection Collection= null;
		public ItemList( RemoteAssociateCollection collection){
			Collection= collection;
		}
		public static RemoteAssociateCollection ToCollection( ItemList list){
			return list!= null ? list.Collection: null;
		}
		public static ItemList FromCollection( RemoteAssociateCollection collection){
			return collection!= null ? new ItemList( collection): null;
		}
		public Entity Schema{
			get { return Collection.ElementType;}
		}
		public FormSection TypeInfo{
			get { return FormSection.FromWebObject( Collection.Parent);}
		}
		/// <summary>
		/// Each call creates a new element in the collection.
		/// </summary>
		public CellWrapper GetRoot(){
			return CellWrapper.WrapObject( Collection.CreateNew());
		}
		public CellWrapper GetItemById( Guid id){
			// Creates an element with the given id rather than looking up an existing one.
			return CellWrapper.WrapObject( Collection.CreateWithId( id));
		}
		public void AddItem( CellWrapper item){
			Collection.Add( CellWrapper.UnwrapObject( item));
		}
		public void Add( CellWrapper item){ AddItem( item);}
		/// <summary>
		/// Returns one more than the largest Order among the items, so an empty list gives 1, and
		/// orders 0, 2 and 1 give 3.
		/// </summary>
		public int GetMaxDepth(){
			int max = 0;
			CellWrapper cell;
			IEnumerator enumerator= GetEnumerator();
			try {
				while( enumerator.MoveNext()){
					cell=( CellWrapper) enumerator.Current;
					max= cell.Order> max? cell.Order: max;
				}
			} finally {
				// The enumerator is disposed only when it implements IDisposable.
				IDisposable disposable= enumerator as IDisposable;
				if( disposable!= null) disposable.Dispose();
			}
			return max= max+ 1;
		}
		public int Count{
			get { return Collection.Count;}
		}
		/// <summary>
		/// IsReadOnly returns the collection's IsSynchronized flag, and ICollection.IsSynchronized
		/// returns IsReadOnly, so both report that flag.
		/// </summary>
		public bool IsReadOnly{
			get { return Collection.IsSynchronized;}
		}
		bool ICollection.IsSynchronized{
			get { return IsReadOnly;}
		}
		public object SyncRoot{
			get { return Collection.SyncRoot;}
		}
		public void CopyTo( Array array, int index){
			Collection.CopyTo( array, index);
		}
		object IValueConverter.Transform( object item){
			return new CellWrapper(( DomainObject) item);
		}
		public IEnumerator GetEnumerator(){
			return new FilteredEnumerator( Collection.GetEnumerator(), ( IValueConverter) this);
		}
	}
}

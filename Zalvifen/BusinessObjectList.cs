using System;
using System.Collections;

namespace Zalvifen{
	/// <summary>
	/// Wraps a RemoteAssociateCollection and exposes its items as FormTab objects, using Transform
	/// on enumeration.
	/// </summary>
	public class BusinessObjectList:ICollection, IEnumerable, IValueConverter
	{

		#region " Member Fields "

		//--------------------------------------------------------------
		public RemoteAssociateCollection InnerCollection=null;
		// Object's environment;
		//

		#endregion


		#region " Constructors "

		//--------------------------------------------------------------
		public BusinessObjectList( RemoteAssociateCollection collection )	{
			InnerCollection=collection;
		}
		#endregion

		#region Conversions
		//--------------------------------------------------------------
		public static RemoteAssociateCollection UnwrapCollection(BusinessObjectList list)	{
			// Null in gives null out, so callers can pass an absent list through without checks.
			return  list!=null?list.InnerCollection:null;
		}
		//..................................................
		public static BusinessObjectList WrapCollection( RemoteAssociateCollection collection )	{
			return collection!=null?new BusinessObjectList(collection):null;
		}
		#endregion

		#region " Entity & Object Management "


		//--------------------------------------------------------------
		public Entity Metadata{
			get	{
				// Every member except the static converters requires InnerCollection to be
				// non-null.
				return InnerCollection.ElementType;
			}
		}
		//--------------------------------------------------------------
		public FormModel Relationships{
			get	{
				return FormModel.FromRecord( InnerCollection.Parent );
			}

		}
		//--------------------------------------------------------------
		public FormTab GetFirst( )	{
			// Despite its name, this creates a new row in the inner collection rather than reading
			// an existing one.
			return FormTab.FromRow( InnerCollection.CreateNew() );
		}
		//--------------------------------------------------------------
		public FormTab GetById(System.Guid id)	{
			// Creates a row with the given id through CreateWithId; it does not look one up.
			return FormTab.FromRow(InnerCollection.CreateWithId(id));
		}

		//--------------------------------------------------------------
		public void Add(FormTab tab)	{
			InnerCollection.Add(FormTab.ToRow(tab));
		}
		//--------------------------------------------------------------
		public int NextOrdinal( ) {
			// :: Summary
			//	Returns the maximal value of the "order" attribute +1
			// ------------------------------------
			// ::	In:
			//		NONE;
			// :: Out:
			//		(int); -> Index
			//
			int Index = 0;
			foreach( FormTab E in this )
				Index = E.Order > Index ? E.Order : Index;
			return ++Index;
		}
		#endregion


		#region ICollection Members
		//--------------------------------------------------------------
		public int Count {
			get {
				// :: Summary
				//	Returns the count of items in the collection
				// ------------------------------------
				// ::	In:
				//		NONE;
				// :: Out:
				//		int; -> Number of objects in the collection;
				return InnerCollection.Count;
			}
		}

		//--------------------------------------------------------------
		public bool IsSynchronized {
			get {
				// :: Summary
				//	Returns TRUE, only if the collection is Synchronized
				// ------------------------------------
				// ::	In:
				//		NONE;
				// :: Out:
				//		bool;
				return InnerCollection.IsSynchronized;
			}
		}

		//--------------------------------------------------------------
		public object SyncRoot {
			// :: Summary
			//	Returns a synchronizing object
			// ------------------------------------
			// ::	In:
			//		NONE;
			// :: Out:
			//		object -> Collection SyncRoot;
			
			get {
				return InnerCollection.SyncRoot;
			}
		}

		//--------------------------------------------------------------
		public void CopyTo(Array array, int index) {
			// :: Summary
			//	Makes a shallow copy of the collection into an array
			// ------------------------------------
			// ::	In:
			//		Array, starting index;
			// :: Out:
			//		NONE;
			InnerCollection.CopyTo(array, index);
		}
		#endregion

		#region IValueConverter Members
		//..................................................
		object IValueConverter.Transform(object value) {
			// Used by FilteredEnumerator to turn each raw DomainObject into a FormTab. It throws
			// if an item is not a DomainObject.
			return new FormTab((DomainObject)value);
		}
		#endregion

		#region IEnumerable Members
		//--------------------------------------------------------------
		public IEnumerator GetEnumerator() {
			// :: Summary
			//	Retrieves an IEnumerator for collection iteration
			// ------------------------------------
			// ::	In:
			//		NONE;
			// :: Out:
			//		IEnumerator; -> IEnumerator for iteration;
			return new FilteredEnumerator(InnerCollection.GetEnumerator(), this);
		}

		#endregion
	}//cls BusinessObjectList
}//nmsp Zalvifen

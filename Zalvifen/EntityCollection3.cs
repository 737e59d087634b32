using System;
using System.Collections;

namespace Zalvifen{
	/// <summary>
	/// Wraps a RemoteAssociateCollection and exposes its items as RelationshipItem objects, using
	/// Transform on enumeration.
	/// </summary>
	public class EntityCollection3 :ICollection, IEnumerable, IValueConverter
	{

		#region " Member Fields "

		//--------------------------------------------------------------
		public RemoteAssociateCollection InnerCollection=null;
		// Object's environment;
		//

		#endregion


		#region " Constructors "

		//--------------------------------------------------------------
		public EntityCollection3( RemoteAssociateCollection collection )	{
			InnerCollection=collection;
		}
		#endregion

		#region Conversions
		//--------------------------------------------------------------
		public static RemoteAssociateCollection UnwrapCollection(EntityCollection3 list)	{
			// Null in gives null out.
			return  list != null ? list.InnerCollection : null;
		}
		//..................................................
		public static EntityCollection3 WrapCollection( RemoteAssociateCollection collection )	{
			return collection != null ? new EntityCollection3(collection) : null;
		}
		#endregion

		#region " Entity & Object Management "


		//--------------------------------------------------------------
		public Entity Metadata{
			get	{
				// Every instance member requires a non-null InnerCollection.
				return InnerCollection.ElementType;
			}
		}
		//--------------------------------------------------------------
		public ModelDefinition Relations{
			get	{
				return ModelDefinition.WrapModel(InnerCollection.Parent);
			}

		}
		//--------------------------------------------------------------
		public RelationshipItem GetFirst( ) {
			// Creates a new row in the inner collection; it does not fetch an existing first
			// element.
			return RelationshipItem.WrapRecord( InnerCollection.CreateNew() );
		}
		//--------------------------------------------------------------
		public RelationshipItem GetById(System.Guid id) {
			// Creates a row with the given id rather than looking one up.
			return RelationshipItem.WrapRecord(InnerCollection.CreateWithId( id ));
		}

		//--------------------------------------------------------------
		public void Add( RelationshipItem item ) {
			// Adding null passes null straight to the inner collection.
			InnerCollection.Add( RelationshipItem.UnwrapRecord( item ));
		}

		//..................................................
		public RelationshipItem this[ string RelationshipName ] {
			// :: Summary
			//	Retrives the relationship according to its <Name>
			// ------------------------------------
			// ::	In:
			//		String name;
			// :: Out:
			//		RelationshipItem -> A target item that contains the appropriate Name;
			get {
				// A linear, case-sensitive search that returns the first match by RelationName, or
				// null if nothing matches. When names repeat, the earlier item wins.
				foreach(RelationshipItem currentRelationship in this ) {
					if ( currentRelationship.RelationName == RelationshipName )
						return currentRelationship;
				}
				return null;
			}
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
			// Used by FilteredEnumerator to wrap each raw DomainObject. It throws if an item is
			// not a DomainObject.
			return new RelationshipItem((DomainObject)value);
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
	}//cls EntityCollection3
}//nmsp Zalvifen

namespace Zalvifen
{
	using System;

	/// <summary>
	/// A collection of the objects whose RemoteAssociate attribute points to Parent. Membership is
	/// kept by that back-reference, not by a separate list.
	/// </summary>
	public class RemoteAssociateCollection : WorkingCollectionBase
	{
		public AggregatingRecord RemoteAssociate = null;
		public DomainObject ParentCollection = null;


		public RemoteAssociateCollection(DomainObject parent, AggregateAttributeDefinition collectionAttribute) : this(parent, collectionAttribute.Rule) {}
		public RemoteAssociateCollection(DomainObject parent, AggregatingRecord remoteAssociate) : base(new EntityCollection2(remoteAssociate.Entity))
		{
			RemoteAssociate = remoteAssociate;
			ParentCollection = parent;
		}

		public AggregatingRecord Associate
		{
			get
			{
				return RemoteAssociate;
			}
		}

		public DomainObject Parent
		{
			get
			{
				return ParentCollection;
			}
		}

		/// <summary>
		/// The collection always shares its parent's session, so the parent must be set before this
		/// property is read.
		/// </summary>
		public override ModelWorkspace WorkingSet
		{
			get
			{
				return ParentCollection.Session;
			}
		}

		public static EntityCollection2 ToKey(RemoteAssociateCollection collection)
		{
			return collection.InnerCollection;
		}

		/// <summary>
		/// Create a new workingobject with a new Oid in persistence and link it to the parent of this working collection
		/// </summary>
		public DomainObject CreateNew()
		{
			return CreateWithId(Guid.NewGuid());
		}

		/// <summary>
		/// Create a new workingobject with a given Oid in persistence and link it to the parent of this working collection
		/// </summary>
		public DomainObject CreateWithId(Guid newObjectsIid)
		{
			DomainObject wo = this.WorkingSet.AddElement(new EntityKey(this.ElementType, newObjectsIid), true);
			wo.SetValueOf(RemoteAssociate, ParentCollection);
			return wo;
		}

		/// <summary>
		/// Adding only writes the back-reference to the parent; the collection is expected to pick
		/// the object up through that link.
		/// </summary>
		public override void Add(DomainObject wob)
		{
			DebugAssert.Verify(wob.Session == this.WorkingSet, "Workingobject's workingset does not match workingcollection", new object[0]);

			wob.WriteMember(RemoteAssociate, ParentCollection);
		}


		/// <summary>
		/// A live object is detached by clearing its back-reference. A deleted or disposed object
		/// can no longer be written, so it is removed from the inner collection by id instead.
		/// </summary>
		public override void Remove(DomainObject wob)
		{
			DebugAssert.Verify(wob.Session == this.WorkingSet, "Workingobject's workingset does not match workingcollection", new object[0]);

			
			if (!(wob.IsDeleted || wob.IsDisposed))
			{
				wob.WriteMember(RemoteAssociate, null);
			}
			else
			{
				this.RemoveItem(DomainObject.GetId(wob));
			}
		}
	}
}

namespace Zalvifen
{
	/// <summary>
	/// A DomainObject's collections (its IItemTable). A one-to-many collection is kept under the
	/// reference attribute of its members (a collection attribute's Rule, a relation's File), so
	/// the collection attribute and the members' reference reach the same collection; a
	/// many-to-many collection is kept under its association end. The Get/Set/AddItem letters
	/// never load; GetCollection and its aliases load a collection the object does not hold yet.
	/// </summary>
	public class ObjectCollections : IItemTable
	{
		public DomainObject Owner;
		public FilterFactory Entries;

		public ObjectCollections(DomainObject owner, FilterFactory entries)
		{
			Owner = owner;
			Entries = entries;
		}

		public static AttributeDef KeyOf(AttributeDef attribute)
		{
			if (attribute is AggregateAttributeDefinition)
				return ((AggregateAttributeDefinition)attribute).Rule;
			return attribute;
		}

		public WorkingCollectionBase Held(AttributeDef key)
		{
			LinkedValue entry = (LinkedValue)Entries.FindItem(key);
			return entry == null ? null : (WorkingCollectionBase)entry.Payload;
		}

		/// <summary>
		/// Stores a collection for the attribute; when one is already held, the given keys are
		/// added to it instead, so members registered before a load finished are kept.
		/// </summary>
		public void Keep(AttributeDef attribute, WorkingCollectionBase collection)
		{
			AttributeDef key = KeyOf(attribute);
			WorkingCollectionBase held = Held(key);
			if (held == null)
			{
				WorkingCollectionBase own;
				if (attribute is AssociationEnd)
					own = collection is IntersectAttributeRelation && ((IntersectAttributeRelation)collection).WorkingObject == Owner ? collection : new IntersectAttributeRelation(Owner, (AssociationEnd)attribute);
				else
					own = collection is RemoteAssociateCollection && ((RemoteAssociateCollection)collection).Parent == Owner ? collection : new RemoteAssociateCollection(Owner, (AggregatingRecord)key);
				((LinkedValue)Entries.GetOrAdd(key)).Load(own);
				held = own;
			}
			if (collection != null && collection != held)
			{
				foreach (EntityKey item in collection.InnerCollection)
					held.AddItem(item);
			}
		}

		public void AddKey(AttributeDef key, EntityKey item)
		{
			WorkingCollectionBase held = Held(key);
			if (held != null) held.AddItem(item);
		}

		public void RemoveKey(AttributeDef key, EntityKey item)
		{
			WorkingCollectionBase held = Held(key);
			if (held != null) held.RemoveItem(item);
		}

		public WorkingCollectionBase this[string name]
		{
			get { return GetCollection(Owner.Schema.Attributes[name]); }
		}

		public WorkingCollectionBase FindItem(string name)
		{
			return Held(KeyOf(Owner.Schema.Attributes[name]));
		}

		public RemoteAssociateCollection GetItemA(AggregateAttributeDefinition definition) { return (RemoteAssociateCollection)Held(definition.Rule); }
		public RemoteAssociateCollection GetItemB(RelationAttribute attribute) { return (RemoteAssociateCollection)Held(attribute.File); }
		public RemoteAssociateCollection GetItemC(AggregatingRecord record) { return (RemoteAssociateCollection)Held(record); }
		public IntersectAttributeRelation GetItemD(AssociationEnd end) { return (IntersectAttributeRelation)Held(end); }

		public void SetItemA(AggregateAttributeDefinition definition, WorkingCollectionBase collection) { Keep(definition, collection); }
		public void SetItemB(RelationAttribute attribute, WorkingCollectionBase collection) { Keep(attribute.File, collection); }
		public void SetItemC(AggregatingRecord record, WorkingCollectionBase collection) { Keep(record, collection); }
		public void SetItemD(AssociationEnd end, WorkingCollectionBase collection) { Keep(end, collection); }

		/// <summary>
		/// A, B and C add a member, D, E and F remove one, each only in a collection already held.
		/// A many-to-many collection is started by its first link, because a load registers its
		/// links before it stores the collection.
		/// </summary>
		public void AddItemA(RelationAttribute attribute, EntityKey key) { AddKey(attribute.File, key); }
		public void AddItemB(AggregatingRecord record, EntityKey key) { AddKey(record, key); }
		public void AddItemC(AssociationEnd end, EntityKey key)
		{
			if (Held(end) == null) Keep(end, null);
			AddKey(end, key);
		}
		public void AddItemD(RelationAttribute attribute, EntityKey key) { RemoveKey(attribute.File, key); }
		public void AddItemE(AggregatingRecord record, EntityKey key) { RemoveKey(record, key); }
		public void AddItemF(AssociationEnd end, EntityKey key) { RemoveKey(end, key); }

		/// <summary>
		/// The collection of a collection attribute, an association end, or of the objects whose
		/// reference attribute points at this one. A stored object loads what it does not hold;
		/// a new one starts empty.
		/// </summary>
		public WorkingCollectionBase GetCollection(AttributeDef attribute)
		{
			if (attribute is AggregateAttributeDefinition)
				return GetAssociates((AggregateAttributeDefinition)attribute);
			if (attribute is AssociationEnd)
				return GetIntersections((AssociationEnd)attribute);
			if (attribute is LazyEntityCollection)
				return (WorkingCollectionBase)Owner.ReadPath(((LazyEntityCollection)attribute).Source);
			if (!(attribute is AggregatingRecord))
				throw new CollectionException(attribute.Name);

			AggregatingRecord record = (AggregatingRecord)attribute;
			RemoteAssociateCollection held = GetItemC(record);
			if (held != null) return held;
			if (Owner.CanLoad) return Owner.Session.ResolveCollection(Owner, record);
			Keep(record, null);
			return GetItemC(record);
		}

		public WorkingCollectionBase Get(AttributeDef attribute) { return GetCollection(attribute); }
		public WorkingCollectionBase GetItems(EntityAttributeBase attribute) { return GetCollection(attribute); }

		public RemoteAssociateCollection GetAssociates(AggregateAttributeDefinition definition)
		{
			RemoteAssociateCollection held = GetItemA(definition);
			if (held != null) return held;
			if (Owner.CanLoad) return Owner.Session.ResolveCollection(Owner, definition.Rule);
			Keep(definition, null);
			return GetItemA(definition);
		}

		public IntersectAttributeRelation GetIntersections(AssociationEnd end)
		{
			IntersectAttributeRelation held = GetItemD(end);
			if (held != null) return held;
			if (Owner.CanLoad) return Owner.Session.ResolveAssociation(Owner, end);
			Keep(end, null);
			return GetItemD(end);
		}
	}
}

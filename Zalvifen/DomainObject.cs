using System;
using System.Collections.Generic;

namespace Zalvifen
{
	/// <summary>
	/// The runtime instance of an entity in a ModelWorkspace. Each attribute has an entry
	/// (LinkedValue) in one of three tables: simple values (Values), references to other objects
	/// held as EntityKey (Fields), and collections (Collections). An entry keeps the value loaded
	/// from the store apart from the value set in the workspace. Reads of an attribute the object
	/// does not hold yet load it through the workspace, unless the object is new.
	/// </summary>
	public class DomainObject
	{
		public EntityKey KeyValue;
		public ModelWorkspace OwnerWorkspace;
		/// <summary>
		/// Name while pending (just built), Size loaded from the store and unchanged, Type created
		/// in the workspace, Modified changed since loading, Created deleted, Attributes disposed
		/// (a created object that was deleted again).
		/// </summary>
		public ColumnKind StateValue = ColumnKind.Name;
		public FilterFactory ValueEntries = new FilterFactory();
		public FilterFactory FieldEntries = new FilterFactory();
		public FilterFactory CollectionEntries = new FilterFactory();
		public ObjectValues ValueView;
		public ObjectFields FieldView;
		public ObjectCollections CollectionView;

		public DomainObject(EntityKey key, ModelWorkspace workspace)
		{
			KeyValue = key;
			OwnerWorkspace = workspace;
			ValueView = new ObjectValues(this, ValueEntries);
			FieldView = new ObjectFields(this, FieldEntries);
			CollectionView = new ObjectCollections(this, CollectionEntries);
		}

		public static EntityKey GetId(DomainObject obj)
		{
			return obj == null ? null : obj.KeyValue;
		}

		public static implicit operator EntityKey(DomainObject obj)
		{
			return GetId(obj);
		}

		public Guid Uuid { get { return KeyValue.Id; } }
		public Entity Schema { get { return KeyValue.Entity; } }
		public ModelWorkspace Session { get { return OwnerWorkspace; } }
		public ModelWorkspace Workspace { get { return OwnerWorkspace; } }

		/// <summary>
		/// The logical (type) name of the object's entity, and the object as XML, with what it
		/// aggregates (a view's filters) nested as GetTree(..., 15) loads it, which the metadata
		/// readers parse (ReadDataView, ReadFromXml).
		/// </summary>
		public string DebugText { get { return Schema.LogicalName; } }
		public string FullText
		{
			get
			{
				XmlModelWriter writer = new XmlModelWriter();
				writer.WriteEntity(this, new QueryNode(Schema, AttributeFlags.FlagLinkOrCollection | AttributeFlags.FlagChecked));
				writer.Flush();
				return writer.ToString();
			}
		}

		public IFolderCollection Fields { get { return FieldView; } }
		public IItemTable Collections { get { return CollectionView; } }
		public IItemTable Accessors { get { return CollectionView; } }
		public IPropertyBag Values { get { return ValueView; } }

		#region State

		/// <summary>
		/// Setting State assigns it as it is (undo uses this); ApplyState moves between states.
		/// </summary>
		public ColumnKind State
		{
			get { return StateValue; }
			set { StateValue = value; }
		}

		public bool IsPending { get { return StateValue == ColumnKind.Name; } }
		public bool IsLoaded { get { return StateValue == ColumnKind.Size; } }
		public bool IsCreated { get { return StateValue == ColumnKind.Type; } }
		public bool IsModified { get { return StateValue == ColumnKind.Modified; } }
		public bool IsDeleted { get { return StateValue == ColumnKind.Created; } }
		public bool IsDisposed { get { return StateValue == ColumnKind.Attributes; } }
		public bool IsLoadedOrModified { get { return IsLoaded || IsModified; } }

		/// <summary>
		/// Loaded and created apply only to a pending object, modified only to a loaded one;
		/// deleting a created object disposes of it. A real change is recorded for undo and
		/// reported to the workspace; a pending object becoming loaded is not a change.
		/// </summary>
		public void ApplyState(ColumnKind state)
		{
			ColumnKind next = state;
			switch (state)
			{
			case ColumnKind.Size:
			case ColumnKind.Type:
				if (StateValue != ColumnKind.Name) next = StateValue;
				break;
			case ColumnKind.Modified:
				if (StateValue != ColumnKind.Size) next = StateValue;
				break;
			case ColumnKind.Created:
				if (StateValue == ColumnKind.Type || StateValue == ColumnKind.Attributes) next = ColumnKind.Attributes;
				break;
			}
			if (next == StateValue)
				return;
			if (StateValue == ColumnKind.Name && next == ColumnKind.Size)
			{
				StateValue = next;
				return;
			}
			Session.OnRemoved(this, next);
			StateValue = next;
			Session.OnDeleted(this);
		}

		/// <summary>
		/// Only objects that exist in the store can load what they do not hold yet.
		/// </summary>
		internal bool CanLoad
		{
			get { return IsLoaded || IsModified || IsDeleted; }
		}

		#endregion

		#region Values

		public object this[string attributeName]
		{
			get { return ReadMember(Schema.Attributes[attributeName]); }
			set { WriteMember(Schema.Attributes[attributeName], value); }
		}

		public object GetNamedValue(string attributeName)
		{
			return this[attributeName];
		}

		public void SetNamedValue(string attributeName, object value)
		{
			this[attributeName] = value;
		}

		/// <summary>
		/// The attribute's value: an object for simple attributes, an EntityKey (or null) for
		/// references, a WorkingCollectionBase for collections. What the object does not hold yet
		/// is loaded through the workspace.
		/// </summary>
		public object ReadMember(AttributeDef attribute)
		{
			if (attribute is LazyEntityCollection)
				return ReadPath(((LazyEntityCollection)attribute).Source);
			if (attribute is EntityAttributeBase)
				return CollectionView.GetCollection(attribute);

			LinkedValue entry = FindEntry(attribute);
			if (entry != null && entry.IsLinked)
				return entry.Payload;
			if (!CanLoad)
				return null;
			if (attribute is AggregatingRecord)
				return Session.SetReference(this, (AggregatingRecord)attribute);
			return Session.SetAttribute(this, attribute);
		}

		/// <summary>
		/// The value the object holds, without loading anything; null when it holds none.
		/// </summary>
		public object GetValueOf(AttributeDef attribute)
		{
			if (attribute is LazyEntityCollection)
				return ReadPath(((LazyEntityCollection)attribute).Source);
			if (attribute is EntityAttributeBase)
				return CollectionView.Held(ObjectCollections.KeyOf(attribute));

			LinkedValue entry = FindEntry(attribute);
			return entry == null ? null : entry.Payload;
		}

		/// <summary>
		/// Sets a value in the workspace. The value is converted to the attribute's data kind
		/// (references become EntityKey). Setting the value the object already has does nothing;
		/// otherwise the change is recorded for undo, reference collections of the old and new
		/// target are updated, and a loaded object becomes modified.
		/// </summary>
		public void WriteMember(AttributeDef attribute, object value)
		{
			if (attribute is LazyEntityCollection)
			{
				WritePath(((LazyEntityCollection)attribute).Source, value);
				return;
			}
			if (attribute is EntityAttributeBase)
			{
				CollectionView.Keep(attribute, (WorkingCollectionBase)value);
				return;
			}

			object newValue = DataTypeUtil.ConvertReference(attribute, value);
			AggregatingRecord record = attribute as AggregatingRecord;
			if (record != null)
			{
				newValue = DataTypeUtil.ToEntityKey(newValue);
				// The old target must be known to take this object out of its collection.
				ReadMember(record);
			}

			LinkedValue entry = (LinkedValue)(record != null ? FieldEntries : ValueEntries).GetOrAdd(attribute);
			object oldValue = entry.Payload;
			if (entry.IsLinked && DataTypeUtil.AreEqual(oldValue, newValue))
				return;

			Session.OnAttributeSet(this, entry, oldValue);
			entry.Value = newValue;
			if (record != null)
			{
				Session.Associate(this, record, (EntityKey)oldValue);
				Session.AttachTo(this, record, (EntityKey)newValue);
			}
			ApplyState(ColumnKind.Modified);
			Session.OnChanged(this, entry);
		}

		public void SetValueOf(AttributeDef attribute, object value)
		{
			WriteMember(attribute, value);
		}

		/// <summary>
		/// Takes a value read from the store: no state change, no undo, no notification.
		/// </summary>
		public void SetReferenceOf(AttributeDef attribute, object value)
		{
			if (attribute is EntityAttributeBase)
			{
				CollectionView.Keep(attribute, (WorkingCollectionBase)value);
				return;
			}
			object loaded = DataTypeUtil.ConvertReference(attribute, value);
			if (attribute is AggregatingRecord)
				((LinkedValue)FieldEntries.GetOrAdd(attribute)).Load(DataTypeUtil.ToEntityKey(loaded));
			else
				((LinkedValue)ValueEntries.GetOrAdd(attribute)).Load(loaded);
		}

		#endregion

		#region Paths

		/// <summary>
		/// Follows every step of the path but the last as a reference and returns the object
		/// reached, or null where a reference on the way is empty.
		/// </summary>
		public DomainObject Follow(IRowCollection path, out AttributeDef last)
		{
			List<AttributeDef> steps = new List<AttributeDef>(path);
			last = steps.Count > 0 ? steps[steps.Count - 1] : null;
			DomainObject obj = this;
			for (int i = 0; i < steps.Count - 1 && obj != null; i++)
				obj = obj.Session[DataTypeUtil.ToEntityKey(obj.ReadMember(steps[i]))];
			return AttributeDef.IsSameAs(last, null) ? null : obj;
		}

		public object ReadPath(IRowCollection path)
		{
			AttributeDef last;
			DomainObject obj = Follow(path, out last);
			return obj == null ? null : obj.ReadMember(last);
		}

		/// <summary>
		/// Writing needs every object on the way; an empty reference throws.
		/// </summary>
		public void WritePath(IRowCollection path, object value)
		{
			AttributeDef last;
			DomainObject obj = Follow(path, out last);
			if (obj == null)
				throw new InvalidCompositeAttributeException(path);
			obj.WriteMember(last, value);
		}

		#endregion

		#region Entries

		public LinkedValue FindEntry(AttributeDef attribute)
		{
			if (attribute is AggregatingRecord)
				return (LinkedValue)FieldEntries.FindItem(attribute);
			return (LinkedValue)ValueEntries.FindItem(attribute);
		}

		/// <summary>
		/// The attribute's entry, or null while the object holds nothing for it.
		/// </summary>
		public IRecordBinding GetEntryFor(AttributeDef attribute)
		{
			if (attribute is LazyEntityCollection)
				return GetEntryAtPath(((LazyEntityCollection)attribute).Source);
			if (attribute is EntityAttributeBase)
				return CollectionEntries.GetRelationship(ObjectCollections.KeyOf(attribute));
			return FindEntry(attribute);
		}

		public IRecordBinding GetEntry(string attributeName)
		{
			return GetEntryFor(Schema.Attributes[attributeName]);
		}

		public IRecordBinding GetEntryAtPath(IRowCollection path)
		{
			AttributeDef last;
			DomainObject obj = Follow(path, out last);
			return obj == null ? null : obj.GetEntryFor(last);
		}

		#endregion

		/// <summary>
		/// The value of the entity's name attribute (a folder's name for its tree node); the
		/// logical name and id where the entity has none or the value is empty.
		/// </summary>
		public override string ToString()
		{
			object name = Schema.NameAttribute == null ? null : ReadMember(Schema.NameAttribute);
			if (name != null && name.ToString().Length > 0)
				return name.ToString();
			return Schema.LogicalName + "(" + Uuid.ToString("B") + ")";
		}
	}
}

using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// A DomainObject's references to other objects (its IFolderCollection), held as EntityKey.
	/// Get and the object getters load a reference the object does not hold yet; Take does not.
	/// Put and the setters change the reference in the workspace, Replace takes one read from the
	/// store.
	/// </summary>
	public class ObjectFields : IFolderCollection
	{
		public DomainObject Owner;
		public FilterFactory Entries;

		public ObjectFields(DomainObject owner, FilterFactory entries)
		{
			Owner = owner;
			Entries = entries;
		}

		public DomainObject this[string name]
		{
			get { return GetObject(Owner.Schema.AsLookup[name]); }
			set { SetValue(Owner.Schema.AsLookup[name], value); }
		}

		public IEnumerator GetEnumerator2()
		{
			return Entries.GetEnumerator();
		}

		public IRecordBinding Find(AggregatingRecord record)
		{
			return Entries.GetRelationship(record);
		}

		public void Remove(AggregatingRecord record)
		{
			Entries.Apply(record);
		}

		public EntityKey Get(AggregatingRecord record)
		{
			return (EntityKey)Owner.ReadMember(record);
		}

		public void Replace(AggregatingRecord record, EntityKey key)
		{
			Owner.SetReferenceOf(record, key);
		}

		public EntityKey Take(AggregatingRecord record)
		{
			return (EntityKey)Owner.GetValueOf(record);
		}

		public void Put(AggregatingRecord record, EntityKey key)
		{
			Owner.WriteMember(record, key);
		}

		public DomainObject GetObject(AggregatingRecord record)
		{
			return Owner.Session[Get(record)];
		}

		public DomainObject GetReference(AggregatingRecord record) { return GetObject(record); }
		public DomainObject GetLinked(AggregatingRecord record) { return GetObject(record); }

		public void SetValue(AggregatingRecord record, DomainObject value)
		{
			Owner.WriteMember(record, value);
		}
	}
}

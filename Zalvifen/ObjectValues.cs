using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// A DomainObject's simple values (its IPropertyBag). Enumeration yields the entries
	/// (IRecordBinding). Fetch and the indexer load a value the object does not hold yet; Lookup
	/// does not. Store and the indexer set a value in the workspace, Assign takes one read from
	/// the store.
	/// </summary>
	public class ObjectValues : IPropertyBag
	{
		public DomainObject Owner;
		public FilterFactory Entries;

		public ObjectValues(DomainObject owner, FilterFactory entries)
		{
			Owner = owner;
			Entries = entries;
		}

		public object this[ClassifiedAttribute attribute]
		{
			get { return Owner.ReadMember(attribute); }
			set { Owner.WriteMember(attribute, value); }
		}

		public IEnumerator GetEnumerator()
		{
			return Entries.GetEnumerator();
		}

		public IRecordBinding Contains(ClassifiedAttribute attribute)
		{
			return Entries.GetRelationship(attribute);
		}

		public void Clear(ClassifiedAttribute attribute)
		{
			Entries.Apply(attribute);
		}

		public object Lookup(ClassifiedAttribute attribute)
		{
			return Owner.GetValueOf(attribute);
		}

		public void Store(ClassifiedAttribute attribute, object value)
		{
			Owner.WriteMember(attribute, value);
		}

		public object Fetch(ClassifiedAttribute attribute)
		{
			return Owner.ReadMember(attribute);
		}

		public void Assign(ClassifiedAttribute attribute, object value)
		{
			Owner.SetReferenceOf(attribute, value);
		}
	}
}

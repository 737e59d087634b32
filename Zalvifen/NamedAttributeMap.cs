/*
 * A collection of parameter ids that can also be looked up by alias. The alias index is built on
 * first access, from the entries present at that time.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class NamedAttributeMap : EntityIdCollection
	{
		public System.Guid ParentGuid = Guid.Empty;
		public Hashtable NameIndex = null;

		public NamedAttributeMap(Guid parent, MetadataStore cache) : base(cache)
		{
			ParentGuid = parent;
		}

		/// <summary>
		/// Nothing here clears NameIndex, so entries added after the first lookup are not found
		/// until BuildIndex is called again.
		/// </summary>
		public Hashtable Index { get {if(NameIndex == null) BuildIndex(); return NameIndex; }}

		public ExpressionDefinition FindByName(string name)
		{
			if(this.Index[name] == null) return null;
			else return Cache.FetchParameter((System.Guid)this.Index[name]);
		}

		/// <summary>
		/// Returns true when a definition with this alias exists, and false otherwise.
		/// </summary>
		public virtual bool IsNullValue(string name)
		{
            return this.FindByName(name) != null;
		}

		public void BuildIndex()
		{
			Hashtable index = new Hashtable();
			foreach(System.Guid id in this.Entries)
			{
				ExpressionDefinition definition = Cache.FetchParameter(id);
				// Entries with an empty alias are left out of the index. If two entries share an
				// alias, the later one overwrites the earlier.
				if(!DataTypeUtil.IsEmpty("string", definition.Alias)) index[definition.Alias] = definition.Id;
			}
			NameIndex = index;
		}
		
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public ExpressionDefinition this[string name]
		{
			get
			{
				return FindByName(name);
			}
		}
	}
}

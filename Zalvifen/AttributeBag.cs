/*
 * Maps attribute aliases to parameter definitions for one parent condition. The entry ids come
 * from the base collection. The alias-to-id table is built lazily the first time Index is read,
 * then reused until BuildIndex runs again.
 */
using System.Collections;

namespace Zalvifen
{
	public class AttributeBag : EntityIdCollection
	{
		public global::System.Guid parentId = global::System.Guid.Empty;

		public Hashtable NameIndex = null;

		public AttributeBag(global::System.Guid parent, MetadataStore cache)
			: base(cache)
		{
			parentId = parent;
		}

		public Hashtable Index
		{
			get
			{
				if (NameIndex == null)
				{
					BuildIndex();
				}
				return NameIndex;
			}
		}

		public ExpressionDefinition GetAttribute(string alias)
		{
			// A missing alias gives null from the Hashtable, so unknown names return null instead
			// of throwing.
			if (Index[alias] == null)
			{
				return null;
			}
			return Cache.FetchParameter((global::System.Guid)Index[alias]);
		}

		public virtual bool HasAttribute(string alias)
		{
			return GetAttribute(alias) != null;
		}

		public void BuildIndex()
		{
			Hashtable hashtable = new Hashtable();
			foreach (global::System.Guid item in (IEnumerable)Entries)
			{
				ExpressionDefinition expression = Cache.FetchParameter(item);
				// Entries with an empty alias are skipped, and when two entries share an alias the
				// later one wins.
				if (!DataTypeUtil.IsEmpty("string", expression.Alias))
				{
					hashtable[expression.Alias] = expression.Id;
				}
			}
			NameIndex = hashtable;
		}

		public ConditionDefinition Entity
		{
			get
			{
				return Cache.FetchCondition(parentId);
			}
		}

		public ExpressionDefinition this[string alias]
		{
			get
			{
				return GetAttribute(alias);
			}
		}
	}
}

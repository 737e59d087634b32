/*
 * Resolves one entity's attribute definitions by name. On first use of Index, a name-to-Guid
 * Hashtable is built from the inherited Guids and then reused, and lookups fetch the definition by
 * Guid from CacheStore. Changes to Guids after that point are not seen until attributeCache is set
 * back to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
	public class EntityAttributes : ObjectIdList4, IEnumerable
	{
		public EntityAttributes(Guid parent, MetadataStore cache) : base(cache)
		{
			this.parentId = parent;
		}

		/// <summary>
		/// Throws AttributeNotFoundException for an unknown name, where FindAttribute returns null
		/// instead.
		/// </summary>
		public AttributeDef this[string name]
		{
			get
			{
				AttributeDef attribute = this.FindAttribute(name);
				bool flag = AttributeDef.IsSameAs(attribute, null);
				if (flag)
				{
					throw new AttributeNotFoundException(name, CacheStore.FetchEntity(this.parentId));
				}
				return attribute;
			}
		}

		public IRowCollection CreateAttribute(string name, params string[] path)
		{
			return new AttributePath(CacheStore.FetchEntity(this.parentId), name, path);
		}

		public Hashtable Index
		{
			get
			{
				bool flag = this.attributeCache == null;
				if (flag)
				{
					this.BuildIndex();
				}
				return this.attributeCache;
			}
		}

		public AttributeDef FindAttribute(string name)
		{
			return (this.Index[name] == null) ? null : CacheStore.FetchAttribute((Guid)this.Index[name]);
		}

		public virtual bool HasAttribute(string name)
		{
			return AttributeDef.IsDifferentFrom(this.FindAttribute(name), null);
		}
		public bool Contains(string name) { return HasAttribute(name); }

		/// <summary>
		/// Attributes with a null or empty name are left out. Names are case-sensitive keys, and
		/// when two attributes share a name, the later one in Guids wins.
		/// </summary>
		public void BuildIndex()
		{
			Hashtable hashtable = new Hashtable();
			foreach (object obj in this.Guids)
			{
				Guid key = (Guid)obj;
				AttributeDef attribute = CacheStore.FetchAttribute(key);
				bool flag = !DataTypeUtil.IsEmpty("string", attribute.AttributeName);
				if (flag)
				{
					hashtable[attribute.AttributeName] = attribute.Id;
				}
			}
			this.attributeCache = hashtable;
		}

		public Guid parentId = Guid.Empty;

		public Hashtable attributeCache = null;
	}
}

/*
 * Gives typed access to a "form" record, reading and writing its fields by name through the
 * wrapped DomainObject. A FormModel either creates a new record in a workspace or wraps an
 * existing one. The static helpers convert between forms, records and lookup keys, passing null
 * through. Equality and hashing use the record's Uuid, so two wrappers of the same record are
 * equal.
 */
using System;


namespace Zalvifen
{
	public class FormModel : IFolderSource
	{
		public FormModel(ModelWorkspace ws)
		{
			this.Inner = null;
			this.Inner = ws.CreateNew(ws.Model.Entities["form"]);
		}

		public FormModel(DomainObject wbo)
		{
			this.Inner = wbo;
		}

		/// <summary>
		/// Chains to the workspace constructor first, so the new record exists before Title and
		/// Entity are written.
		/// </summary>
		public FormModel(ModelWorkspace ws, string title, Entity entity)
			: this(ws)
		{
			this.Title = title;
			this.Entity = entity;
		}

		public static EntityKey ToLookup(FormModel form)
		{
			return DomainObject.GetId((form != null) ? form.Inner : null);
		}

		public static DomainObject ToRecord(FormModel form)
		{
			return (form != null) ? form.Inner : null;
		}

		public static FormModel FromRecord(DomainObject record)
		{
			return (record != null) ? new FormModel(record) : null;
		}

		public virtual string Title
		{
			get
			{
				return (string)this.Inner["title"];
			}
			set
			{
				this.Inner["title"] = value;
			}
		}

		public virtual string FormName
		{
			get
			{
				return (string)this.Inner["formname"];
			}
			set
			{
				this.Inner["formname"] = value;
			}
		}

		/// <summary>
		/// The field is unboxed directly, so a null or non-int value throws.
		/// </summary>
		public virtual int FormCode
		{
			get
			{
				return (int)this.Inner["formcode"];
			}
			set
			{
				this.Inner["formcode"] = value;
			}
		}

		public virtual string Description
		{
			get
			{
				return (string)this.Inner["description"];
			}
			set
			{
				this.Inner["description"] = value;
			}
		}

		public BusinessObjectList Tabs
		{
			get
			{
				return BusinessObjectList.WrapCollection((RemoteAssociateCollection)this.Inner.Collections["tabs"]);
			}
		}

		public Guid Id
		{
			get
			{
				return this.Inner.Uuid;
			}
		}

		public string Code
		{
			get
			{
				return this.Inner.DebugText;
			}
		}

		public string Path
		{
			get
			{
				return this.Inner.FullText;
			}
		}

		public override bool Equals(object obj)
		{
			return obj is FormModel && ((FormModel)obj).Id == this.Id;
		}

		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}

		public DomainObject Wrapped
		{
			get
			{
				return this.Inner;
			}
		}

		public object this[string name]
		{
			get
			{
				return this.Inner[name];
			}
			set
			{
				this.Inner[name] = value;
			}
		}

		/// <summary>
		/// The stored value is an EntityKey. The getter looks up the entity by the key's Id in the
		/// schema's metadata store. The setter builds a key from the given entity's Id against the
		/// "entity" entity of the "model" model.
		/// </summary>
		public Entity Entity
		{
			get
			{
				MetadataStore metadataStore = this.Wrapped.Schema.Cache;
				return metadataStore.FetchEntity((Guid)((EntityKey)this.Wrapped.Fields["formentity"]).Id);
			}
			set
			{
				MetadataStore metadataStore = this.Wrapped.Schema.Cache;
				EntityKey key = new EntityKey(metadataStore.GetModelByName("model").Entities["entity"], value.Id);
				ModelWorkspace workspace = this.Wrapped.Session;
				this.Wrapped["formentity"] = key;
			}
		}

		/// <summary>
		/// The ordinal is taken from NextOrdinal before the tab returned by GetFirst is labelled
		/// and given that order.
		/// </summary>
		public FormTab AddTab(string label)
		{
			int order = this.Tabs.NextOrdinal();
			FormTab tab = this.Tabs.GetFirst();
			tab.Label = label;
			tab.Order = order;
			return tab;
		}

		public DomainObject Inner = null;
	}
}

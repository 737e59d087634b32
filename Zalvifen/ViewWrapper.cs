/*
 * A typed view over a domain object of the dataview entity. Scalar properties read and write named
 * fields of the wrapped object. Grid, form, model view and data group properties convert linked
 * objects through their wrappers' static helpers. Equality and hashing use the object's Uuid, so
 * two wrappers of the same object compare equal.
 */
using System.Runtime.CompilerServices;

namespace Zalvifen
{
	public class ViewWrapper : IFolderSource
	{
		public DomainObject WrappedItem = null;

		public ViewWrapper(ModelWorkspace ws)
		{
			// Creates a fresh dataview object in the workspace instead of wrapping an existing
			// one.
			WrappedItem = ws.CreateNew(ws.Model.Entities["dataview"]);
		}

		public ViewWrapper(DomainObject wbo)
		{
			WrappedItem = wbo;
		}

		public static EntityKey ToAttribute(ViewWrapper view)
		{
			// A null view passes null on to DomainObject.GetId.
			return DomainObject.GetId(view?.WrappedItem);
		}

		public static DomainObject ToItem(ViewWrapper view)
		{
			return view?.WrappedItem;
		}

		public static ViewWrapper FromItem(DomainObject item)
		{
			return (item != null) ? new ViewWrapper(item) : null;
		}

		public virtual string Name
		{
			get
			{
				return (string)WrappedItem["name"];
			}
			set
			{
				WrappedItem["name"] = value;
			}
		}

		public virtual byte[] Icon
		{
			get
			{
				return (byte[])WrappedItem["icon"];
			}
			set
			{
				WrappedItem["icon"] = value;
			}
		}

		public virtual int Order
		{
			get
			{
				// Unboxing fails if the field holds null, so Order and the two flags assume their
				// fields have values.
				return (int)WrappedItem["order"];
			}
			set
			{
				WrappedItem["order"] = value;
			}
		}

		public virtual bool CanCreate
		{
			get
			{
				return (bool)WrappedItem["cancreate"];
			}
			set
			{
				WrappedItem["cancreate"] = value;
			}
		}

		public virtual bool IsHidden
		{
			get
			{
				return (bool)WrappedItem["ishidden"];
			}
			set
			{
				WrappedItem["ishidden"] = value;
			}
		}

		public GridWrapper MainGrid
		{
			get
			{
				return GridWrapper.FromBusinessObject(WrappedItem.Fields["maingrid"]);
			}
			set
			{
				WrappedItem.Fields["maingrid"] = GridWrapper.ToBusinessObject(value);
			}
		}

		public GridWrapper LookupGrid
		{
			get
			{
				return GridWrapper.FromBusinessObject(WrappedItem.Fields["lookupgrid"]);
			}
			set
			{
				WrappedItem.Fields["lookupgrid"] = GridWrapper.ToBusinessObject(value);
			}
		}

		public FormModel MainForm
		{
			get
			{
				return FormModel.FromRecord(WrappedItem.Fields["mainform"]);
			}
			set
			{
				WrappedItem.Fields["mainform"] = FormModel.ToRecord(value);
			}
		}

		public FormModel PreviewForm
		{
			get
			{
				return FormModel.FromRecord(WrappedItem.Fields["previewform"]);
			}
			set
			{
				WrappedItem.Fields["previewform"] = FormModel.ToRecord(value);
			}
		}

		public ModelView2 ModelView
		{
			get
			{
				return ModelView2.FromBacking(WrappedItem.Fields["modelview"]);
			}
			set
			{
				WrappedItem.Fields["modelview"] = ModelView2.ToBacking(value);
			}
		}

		public ViewItem2 DataGroup
		{
			get
			{
				return ViewItem2.FromWorkbookObject(WrappedItem.Fields["datagroup"]);
			}
			set
			{
				WrappedItem.Fields["datagroup"] = ViewItem2.ToWorkbookObject(value);
			}
		}

		public EntityCollection Filters => EntityCollection.FromInner((RemoteAssociateCollection)WrappedItem.Collections["filters"]);

		public global::System.Guid Id => WrappedItem.Uuid;

		public string DisplayName => WrappedItem.DebugText;

		public string Tooltip => WrappedItem.FullText;

		public override bool Equals(object obj)
		{
			// Only the Uuid is compared, so wrappers built separately around the same record are
			// equal.
			return obj is ViewWrapper && ((ViewWrapper)obj).Id == Id;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public DomainObject Item => WrappedItem;

		/// <summary>
		/// Gives the indexer the name Field for languages that call indexers by name.
		/// </summary>
		[IndexerName("Field")]
		public object this[string name]
		{
			get
			{
				return WrappedItem[name];
			}
			set
			{
				WrappedItem[name] = value;
			}
		}

		public Entity DataViewEntity
		{
			get
			{
				MetadataStore store = Item.Schema.Cache;
				// Looks up the entity metadata by the Uuid of the linked dataviewentity object.
				return store.FetchEntity(Item.Fields["dataviewentity"].Uuid);
			}
			set
			{
				MetadataStore store = Item.Schema.Cache;
				// The key is typed by the entity named entity in the model named model, and
				// carries the given entity's Id.
				EntityKey key = new EntityKey(store.GetModelByName("model").Entities["entity"], value.Id);
				Item["dataviewentity"] = key;
			}
		}

		public FilterWrapper CreateFilter(string name, string expression)
		{
			// Depth is read before Head is called, and the new filter's Order takes that value;
			// for example, a depth of 3 gives Order 3.
			int depth = Filters.GetDepth();
			FilterWrapper filter = Filters.Head();
			filter.Name = name;
			filter.FilterExpression = expression;
			filter.Order = depth;
			return filter;
		}
	}
}

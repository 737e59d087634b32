/*
 * Pairs an entity key with display text and exposes the key as data, as parent folder and as a
 * lookup widget.
 */
namespace Zalvifen {
	public class RecordReference : IDataHolder, IWidgetProvider, IFolderItem {
		public EntityKey Record = null;
		public string DisplayText = string.Empty;

		public RecordReference(DomainObject wbo) {
			if (wbo != null) {
				Record = DomainObject.GetId(wbo);
				DisplayText = wbo.ToString();
			}
		}

		/// <summary>
		/// Loads the record into a fresh workspace to read its text; any failure, including a null
		/// key, clears Record and shows the not-found marker.
		/// </summary>
		public RecordReference(EntityKey tbo) {
			this.Record = null;
			this.DisplayText = string.Empty;
			try {
				Record = tbo;

				
				ModelWorkspace cache = new ModelWorkspace(tbo.Entity.Model);
				cache.GetAtDepth(tbo, 256);
				this.DisplayText = cache[tbo].ToString();
			}
			catch {
				this.Record = null;
				this.DisplayText = "***NOT FOUND***";
			}
		}

		public RecordReference(EntityKey tbo, string name) {
			this.Record = tbo; 
			this.DisplayText = name;
		}

		public EntityKey RecordValue { get { return Record; } }
		/// <summary>
		/// The "lookup" kind is the one SqlServerDatabase maps to a Guid column.
		/// </summary>
		public ITerm LookupValue { get { return new AttributeValue2("lookup", Record);} }
		public object Reference { get { return Record;} }

		public override string ToString() {
			return DisplayText;
		}

		object IDataHolder.Data { get { return Reference; } }
		EntityKey IFolderItem.ParentFolder { get { return Record; } }
		ITerm IWidgetProvider.Widget { get { return LookupValue; } }
	}
}

/*
 * Typed wrapper over a DomainObject of the "htmlpage" entity, giving a URL, a base folder, an
 * index resource and a mimes collection. Implicit conversions map a page to its DomainObject or
 * EntityKey and back, turning null into null, and equality follows the object's Uuid.
 */
namespace Zalvifen {
	using System;
	using System.Data;
	using System.Security.Cryptography;
	
	public class HtmlPage  
        : IFolderSource {

        public HtmlPage(ModelWorkspace ws){
			Wrapped = null;
            // Creates a new object of the model's "htmlpage" entity in the workspace and wraps it.
            Wrapped = ws.CreateNew( ws.Model.Entities["htmlpage"] );
		}		
    
		#region Entity Fields

		public DomainObject Wrapped=null;

		#endregion

		#region Essential Methods

		public HtmlPage(DomainObject wbo) {
			Wrapped = wbo;
		}
		public static implicit operator EntityKey( HtmlPage src)
    	{
			return DomainObject.GetId( src == null ? null : src.Wrapped );
    	}
		public static implicit operator DomainObject ( HtmlPage src)
		{
			return src == null ? null : src.Wrapped;
		}
		public static  implicit operator HtmlPage   ( DomainObject src)
		{
			return src == null ? null :new HtmlPage(src);
		}
		/// <summary>
		/// Relies on the implicit conversion, so a null object gives null.
		/// </summary>
		public static HtmlPage FromRow(DomainObject src) { return src; }

		#endregion


		#region Fields

		public  virtual string Url {
		    // Unlike the folder and resource members, Url goes through the indexer and is cast to
		    // string.
		    get { return (string)Wrapped["url"];}
			set { Wrapped["url"] = value;}
		}
		public  Folder ItemBase {
		    get { return Folder.FromEntity(Wrapped.Fields["itembase"]); }
		    set { Wrapped.Fields["itembase"] = Folder.ToEntity(value);}
		}
		public  WebResource   IndexPage {
		    get { return WebResource.FromBag(Wrapped.Fields["indexpage"]); }
		    set { Wrapped.Fields["indexpage"] = WebResource.ToBag(value);}
		}

		#endregion
        #region Property

        public  ViewCollection Mimes {
			get {
				// The collection is fetched on each access and must be a RemoteAssociateCollection
				// or the cast throws.
				return ViewCollection.FromSource((RemoteAssociateCollection)Wrapped.Collections["mimes"]);
			}
		}

        #endregion

        #region Essential Methods

        public System.Guid Id {
            get { return Wrapped.Uuid;}
        }
        
        public  string Name {
        get { return Wrapped.DebugText;}
        }

        public string Description {
        get { return Wrapped.FullText;}
        }

        public override bool Equals(object obj) {
			// Pages compare equal when their objects share a Uuid, matching GetHashCode.
			return (obj is HtmlPage && ((HtmlPage)obj).Id == this.Id);
		}
		public override int GetHashCode() {
			return this.Id.GetHashCode();
		}
		public DomainObject Underlying{get {return Wrapped;}}

        [System.Runtime.CompilerServices.IndexerName("Field")]
        public object this[string name] {
            get { return Wrapped[name]; } 
            set { Wrapped[name] = value; }
        }
        #endregion
	}
}

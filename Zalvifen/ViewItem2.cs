/*
 * A typed wrapper over a domain object, reading and writing its "label", "order" and "modelview"
 * fields and exposing its "dataviews" collection. One constructor creates a new object of the
 * model's "datagroup" entity through the workspace; the other wraps an existing object. The static
 * helpers convert between wrapper, object and link, passing null through where the code checks it.
 * Equality and hash use the wrapped object's Uuid, so two wrappers of the same object are equal.
 */
using System;

namespace Zalvifen {
	public class ViewItem2 : IFolderSource {
		public ViewItem2(ModelWorkspace ws) {
			WorkbookObject=null;
			WorkbookObject=ws.CreateNew(ws.Model.Entities["datagroup"]);
		}

		public DomainObject WorkbookObject=null;
		
		public ViewItem2(DomainObject wbo) {
			WorkbookObject=wbo;
		}
		
		public static EntityKey ToLink(ViewItem2 item) {
			return DomainObject.GetId(item!=null ? item.WorkbookObject : null);
		}

		public static DomainObject ToWorkbookObject(ViewItem2 item) {
			return item!=null ? item.WorkbookObject : null;
		}

		public static ViewItem2 FromWorkbookObject(DomainObject obj) {
			return obj!=null ? new ViewItem2(obj) : null;
		}
		
		public virtual string Label {
			get {
				return (string)WorkbookObject["label"];
			}
			set {
				WorkbookObject["label"]=value;
			}
		}
		
		public virtual int Order {
			get {
				// Unboxing throws if the field holds null or a value that is not a boxed int.
				return (int)WorkbookObject["order"];
			}
			set {
				WorkbookObject["order"]=value;
			}
		}
		
		public ModelView2 ModelView {
			get {
				// The field's backing value is converted both ways by ModelView2, which keeps the
				// stored form out of this class.
				return ModelView2.FromBacking(WorkbookObject.Fields["modelview"]);
			}
			set {
				WorkbookObject.Fields["modelview"]=ModelView2.ToBacking(value);
			}
		}
		
		public FieldCollection DataViews {
			get {
				return (FieldCollection)(RemoteAssociateCollection)WorkbookObject.Collections["dataviews"];
			}
		}
		
		public Guid Id {
			get {
				return WorkbookObject.Uuid;
			}
		}
		
		public string Name {
			get {
				return WorkbookObject.DebugText;
			}
		}
				
		public string Summary {
			get {
				return WorkbookObject.FullText;
			}
		}
		
		public override bool Equals(object obj) {
			return obj is ViewItem2 && ((ViewItem2)obj).Id==Id;
		}
		
		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		public DomainObject Inner {
			get {
				return WorkbookObject;
			}
		}

		public object this[string key] {
			get { return WorkbookObject[key]; }
			set { WorkbookObject[key]=value; }
		}
	}
}

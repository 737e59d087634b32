/*
 * Wraps a DomainObject of the "action" entity and exposes its fields as typed properties, each
 * reading or writing the wrapped object by attribute key on every access, so the wrapper keeps no
 * state beyond that one reference. The static helpers convert between wrappers, raw objects and
 * record keys, passing null straight through. Equality follows the wrapped object's Uuid. The
 * Entity override and CreateNode work through the linked rule and the parameters collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.Web;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace Zalvifen {
    public class ActionWrapper : FilterBuilder, IFolderSource {
        public ActionWrapper(ModelWorkspace ws) {
            // Creates a fresh "action" object in the given workspace, while the other constructor
            // adopts an existing object as it is, without a null check.
            wrappedObject = ws.CreateNew(ws.Model.Entities["action"]);
        }

        public DomainObject wrappedObject = null;
        public ActionWrapper(DomainObject wbo) {
            wrappedObject = wbo;
        }

		  #region
		  public static EntityKey ToRecord(ActionWrapper wrapper) { return DomainObject.GetId(wrapper?.wrappedObject); }
		  public static DomainObject Unwrap(ActionWrapper wrapper) { return wrapper?.wrappedObject; }
		  /// <summary>
		  /// A null object gives a null wrapper rather than a wrapper around null, which matches
		  /// ToRecord and Unwrap, since both also accept a null wrapper.
		  /// </summary>
		  public static ActionWrapper Wrap(DomainObject obj) { return obj != null ? new ActionWrapper(obj) : (ActionWrapper )null; }
		  #endregion

		  #region Fields
        public virtual string ActionName {
            get { return (string) wrappedObject["actionname"]; }
            set { wrappedObject["actionname"] = (string) value; }
        }

        public virtual string ActionType {
            get { return (string) wrappedObject["actiontype"]; }
            set { wrappedObject["actiontype"] = (string) value; }
        }

        public virtual string Description {
            get { return (string) wrappedObject["description"]; }
            set { wrappedObject["description"] = (string) value; }
        }

        /// <summary>
        /// The getter unboxes, so the "order" field must hold a boxed int; a null or any other type
        /// throws.
        /// </summary>
        public virtual int Order {
            get { return (int) wrappedObject["order"]; }
            set { wrappedObject["order"] = value;}
        }

        public NodeCollection Parameters {
            get  { return NodeCollection.FromCollection((RemoteAssociateCollection) wrappedObject.Collections["parameters"]); }
        }

        public BusinessRule Rule {
            get  { return BusinessRule.FromRecord(wrappedObject.Fields["rule"]); }
            set { wrappedObject.Fields["rule"] = BusinessRule.ToRecord(value); }
        }

        public System.Guid Id {
            get  { return wrappedObject.Uuid; }
        }

        public string Name {
            get  { return wrappedObject.DebugText; }
        }

        public string Caption {
            get  { return wrappedObject.FullText; }
        }

        /// <summary>
        /// Two distinct wrapper instances are equal when their objects share a Uuid, and
        /// GetHashCode uses that same Uuid so equal wrappers hash alike.
        /// </summary>
        public override bool Equals(object other) {
            return other is ActionWrapper && ((ActionWrapper) other).Id == Id;
        }

        public override int GetHashCode() {
		      return Id.GetHashCode();
        }

        public DomainObject Source {
            get {
                return wrappedObject;
            }
        }
        public object this[string key] {
            get { return wrappedObject[key];}
            set { wrappedObject[key] = value;}
        }
        #endregion
        #region Links
		  #region Entity4
        public Entity  Entity4 {
            get {
                MetadataStore store = Source.Schema.Cache;
                return store.FetchEntity(Source.Fields["entity"].Uuid);
            }
            // The setter reads value.Id, so value must not be null; it builds a key for the
            // "entity" entity of the model named "model" and stores it in the "entity" field, the
            // same field the getter resolves through the metadata cache.
            set {
                MetadataStore store = Source.Schema.Cache;
                EntityKey key = new EntityKey(store.GetModelByName("model").Entities["entity"], value.Id);
                ModelWorkspace session = Source.Session;
                Source["entity"] = key;
            }
        }
		  #endregion
		  #endregion
		  #region Override
		  /// <summary>
		  /// The target entity comes from the rule's rule set, so Rule must be set; assignments are
		  /// silently ignored.
		  /// </summary>
		  public override Entity Entity {
            get { return Rule.RuleSet.TargetEntity; }
            set { }
        }
		  #endregion
		  #region Methods
        /// <summary>
        /// Takes the Parameter returned by Parameters.GetRows() and stamps it with the requested
        /// type before handing it back.
        /// </summary>
        public override Parameter CreateNode(string type) {
		      Parameter res = Parameters.GetRows();
		      res.ParameterType= type;
		      return res;
        }
		  #endregion
    }
}

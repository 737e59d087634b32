/*
 * Declares two exception types built on FormattedException3 and a business action that removes an
 * entity. EntityRemover evaluates the expression held in its first visible parameter against the
 * target object, logs the object it gets back, and submits that object's id through the target's
 * session.
 */
using System;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Management;
using PersistData = System.Collections.Specialized.HybridDictionary;

namespace Zalvifen
{
    public class InvalidSectionException : FormattedException3
    {
        public InvalidSectionException(string sectionType) : base(sectionType) { }
    }

    [Serializable]
    public class SerializableFormException : FormattedException3
    {
        public SerializableFormException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context
            )
            : base(info, context) { }
        public SerializableFormException(string msg, params object[] args)
            : base(msg, args) 
        {
        }
    }

    /// <summary>
    /// an action that deletes the object it is given
    /// </summary>
    public class EntityRemover : BusinessAction
    {
        internal EntityRemover(System.Guid id, MetadataStore cache)
            : base(id, cache)
        {
        }
        public Entity ResolvedItem
        {
            get
            {
                // The entity is fetched from the cache on each access, not stored in a field.
                return Cache.FetchEntity(EntityId);
            }
        }
        public override void Execute(DomainObject target)
        {
            // Only parameter 0 is read. It must be an ExpressionDefinition, and the value it
            // yields must be a DomainObject; otherwise a cast throws InvalidCastException.
            IValueProvider provider = ((ExpressionDefinition)VisibleParameters[0]).Expression;
            DomainObject toDelete = (DomainObject)provider.GetValue(target);
            Log.Info("deleting " + toDelete);
            target.Session.Submit(
                DomainObject.GetId(toDelete)
                );
        }
    }
}

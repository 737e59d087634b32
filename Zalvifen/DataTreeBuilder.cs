/*
 * Walks the objects of a workspace and sorts each changed object into one of four Guid-keyed maps,
 * according to its state. Deleted objects go to ExpandGroup, created objects to ExpandEntity and
 * modified objects to ExpandLeaf. ExpandEntity also follows field references of linked schemas
 * into further objects through ExpandNode. VisitedKeys is shared by all three expand methods, so
 * each object is processed at most once per builder, and reference cycles end. Callers read the
 * outcome afterwards through the four list properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalvifen.Pim;



namespace Zalvifen
{
    public class DataTreeBuilder
    {
        public ValueAdapter Entities = new ValueAdapter();
        public ValueAdapter Links = new ValueAdapter();
        public ValueAdapter Groups = new ValueAdapter();
        public ValueAdapter Leaves = new ValueAdapter();

        /// <summary>
        /// Maps each processed object's Uuid to the object. It is filled before any recursion so
        /// that a cycle back to the same object returns at once.
        /// </summary>
        public Hashtable VisitedKeys = new Hashtable();

        public DataTreeBuilder()
        { }

        public IEnumerable EntityList
        {
            get { return this.Entities.Values; }
        }

        public IEnumerable LinkList
        {
            get { return this.Links.Values; }
        }

        public IEnumerable GroupList
        {
            get { return this.Groups.Values; }
        }

        public IEnumerable LeafList
        {
            get { return this.Leaves.Values; }
        }

        /// <summary>
        /// A null lookup result means nothing is stored under this id yet. The new tracker is
        /// stored, so later calls with the same id return the same instance.
        /// </summary>
        public EntityTracker GetOrAddEntity(Entity schema, Guid id)
        {
            EntityTracker tracker =  (EntityTracker)this.Entities.ConvertTo(id);
            if (tracker == null)
            {
                tracker = new EntityTracker(schema, id);
                this.Entities.SetProperty(id, tracker);
            }
            return tracker;
        }

        /// <summary>
        /// Each call stores under a fresh random Guid, so two calls with the same name and value
        /// make two separate entries.
        /// </summary>
        public EntityTracker CreateNamedEntity(Entity schema, string name, object value)
        {
            EntityTracker tracker = new EntityTracker(schema);
            tracker.SetValue(name, value);
            this.Entities.SetProperty(Guid.NewGuid(), tracker);
            return tracker;
        }

        /// <summary>
        /// Unlike the other getters, this one does not store a new record. ExpandEntity stores it
        /// under the object's Uuid only after all its fields are processed.
        /// </summary>
        public EntityRecord GetLink(Entity schema, Guid id)
        {
            EntityRecord record = (EntityRecord)this.Links.ConvertTo(id);
            if (record == null)
            {
                record = new EntityRecord(schema, id);
            }
            return record;
        }

        public EntityBuilder GetGroup(Entity schema, Guid id)
        {
            EntityBuilder builder =  (EntityBuilder)this.Groups.ConvertTo(id);
            if (builder == null)
            {
                builder = new EntityBuilder(schema, id);
                this.Groups.SetProperty(id, builder);
            }
            return builder;
        }

        public EntityTracker GetLeaf(Entity schema, Guid id)
        {
            EntityTracker tracker = (EntityTracker)this.Leaves.ConvertTo(id);
            if (tracker == null)
            {
                tracker = new EntityTracker(schema, id);
                this.Leaves.SetProperty(id, tracker);
            }
            return tracker;
        }

        public EntityTracker CreateNamedLeaf(Entity schema, string name, object value)
        {
            EntityTracker tracker = new EntityTracker(schema);
            tracker.SetValue(name, value);
            this.Leaves.SetProperty(Guid.NewGuid(), tracker);
            return tracker;
        }

        /// <summary>
        /// Builds a link record from cached, non-null attribute values and field values.
        /// </summary>
        public void ExpandEntity(DomainObject item)
        {
            if (this.VisitedKeys.Contains(item.Uuid)) return;
            this.VisitedKeys.Add(item.Uuid, item);
            EntityRecord record = this.GetLink(item.Schema, item.Uuid);
            foreach (IRecordBinding binding in item.Values)
            {
                // Bindings that are not cached or have a null payload are left out of the record.
                if (!binding.IsCached || binding.Payload == null) continue;
                ClassifiedAttribute attribute = binding.Owner as ClassifiedAttribute;
                record.GetOrCreateCell(attribute, binding.Payload);
            }
            // The non-generic enumerator may or may not be disposable, so the finally block checks
            // for IDisposable before disposing it.
            IEnumerator fields = item.Fields.GetEnumerator2();
            try
            {
                while (fields.MoveNext())
                {
                    IRecordBinding binding = (IRecordBinding)fields.Current;
                    if (!binding.IsCached || binding.Payload == null) continue;

                    AggregatingRecord field = (AggregatingRecord)binding.Owner;
                    // For linked schemas the field payload is treated as a key into the session.
                    // The referenced object is expanded recursively. Other schemas store the field
                    // in a leaf tracker instead.
                    if (item.Schema is LinkedEntity)
                    {
                        record.GetOrCreateCell(field, binding.Payload);
                        DomainObject target = item.Session[binding.Payload as EntityKey];
                        if (target != null) this.ExpandNode(target);
                    }
                    else
                    {
                        EntityTracker leaf = this.GetLeaf(item.Schema, item.Uuid);
                        leaf.GetOrCreateState(field, binding.Payload);
                    }
                }
            }
            finally
            {
                IDisposable disposable = fields as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            // Registered after recursion, so nested objects reached through this one are stored
            // before it.
            this.Links.SetProperty(item.Uuid, record);
        }

        /// <summary>
        /// Registers a group builder for the object. For each active field, it also records a state
        /// with a null payload in the entity tracker under the same Uuid.
        /// </summary>
        public void ExpandGroup(DomainObject item)
        {
            if (this.VisitedKeys.Contains(item.Uuid)) return;
            this.VisitedKeys.Add(item.Uuid, item);
            EntityBuilder group = this.GetGroup(item.Schema, item.Uuid);
            IEnumerator fields = item.Fields.GetEnumerator2();
            try
            {
                while (fields.MoveNext())
                {
                    IRecordBinding binding = (IRecordBinding)fields.Current;
                    if (!binding.IsActive) continue;

                    AggregatingRecord field = (AggregatingRecord)binding.Owner;
                    EntityTracker tracker = this.GetOrAddEntity(item.Schema, item.Uuid);
                    tracker.GetOrCreateState(field, null);
                }
            }
            finally
            {
                IDisposable disposable = fields as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
        }

        /// <summary>
        /// Unlike ExpandEntity, cached bindings are kept even when their payload is null.
        /// </summary>
        public void ExpandLeaf(DomainObject item)
        {
            if (this.VisitedKeys.Contains(item.Uuid)) return;
            this.VisitedKeys.Add(item.Uuid, item);
            EntityTracker tracker = this.GetLeaf(item.Schema, item.Uuid);
            foreach (IRecordBinding binding in item.Values)
            {
                if (!binding.IsCached) continue;

                AttributeDef owner = binding.Owner;
                ClassifiedAttribute attribute = owner as ClassifiedAttribute;
                tracker.GetOrCreateState(attribute, binding.Payload);
            }
            IEnumerator fields = item.Fields.GetEnumerator2();
            try
            {
                while (fields.MoveNext())
                {
                    IRecordBinding binding = (IRecordBinding)fields.Current;
                    if (!binding.IsCached) continue;

                    AggregatingRecord field = (AggregatingRecord)binding.Owner;
                    tracker.GetOrCreateState(field, binding.Payload);
                    // When an active field's context resolves to a deleted object, the field is
                    // also recorded with a null payload in the entity tracker for this object.
                    if (binding.IsActive && binding.Context != null)
                    {
                        DomainObject target = item.Session[binding.Context as EntityKey];
                        if (target != null && target.IsDeleted)
                        {
                            EntityTracker entity = this.GetOrAddEntity(item.Schema, item.Uuid);
                            entity.GetOrCreateState(field, null);
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = fields as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
        }

        public void ExpandAll(ModelWorkspace workspace)
        {
            foreach (DomainObject item in workspace)
                {
                    ExpandNode(item);
                }
        }

        /// <summary>
        /// The checks run in order, so an object flagged as both deleted and created is handled as
        /// deleted. An object with none of the three flags is ignored.
        /// </summary>
        public void ExpandNode(DomainObject item)
        {
            if (item.IsDeleted)
                ExpandGroup(item);
            else if (item.IsCreated)
                ExpandEntity(item);
            else if (item.IsModified)
                ExpandLeaf(item);
        }
    }
}

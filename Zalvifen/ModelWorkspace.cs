/*
 * Keeps an in-memory identity map of DomainObjects for one EntityModel, keyed by Guid, plus a map
 * of link objects keyed by link entity and end keys. Objects enter through AddElement,
 * FindOrCreate, Refresh or the indexer. The indexer falls back to a QueryPlan, which is run by the
 * IExtendedHandler that serviceProvider resolves for the schema. The On* hooks push undo entries
 * onto an optional stack and set isDirty, and Undo replays that stack newest first. Close hands
 * the workspace to the model's handler and then clears it.
 */
using System;
using System.Collections;




namespace Zalvifen
{
    public class ModelWorkspace : System.Collections.IEnumerable
    {

        /// <summary>
        /// Evaluate, Compile and Close use this without a null check, so they need it set;
        /// GetModelService alone returns null when it is missing.
        /// </summary>
        public IPathResolver serviceProvider;
        /// <summary>
        /// Optional; OnChanged and OnDeleted forward to it only when it is set.
        /// </summary>
        public IItemWriter listener;
        /// <summary>
        /// Null while undo is off, and Record drops entries then. EnableUndo creates it; ClearUndo,
        /// Clear and the end of Undo null it again.
        /// </summary>
        public System.Collections.Generic.Stack<ISelectionListener> undoStack;

        public EntityModel model = null;
        /// <summary>
        /// Stores objects under DomainObject.Uuid but Find and FindOrCreate look up by key.Id, so a
        /// stored object is found again only while the two agree.
        /// </summary>
        public System.Collections.Hashtable objectsById = new System.Collections.Hashtable();
        /// <summary>
        /// Link objects keyed by an ObjectTriple of link entity and the two end keys, owner side
        /// first; AddRelation fills it and DeleteRelation removes entries.
        /// </summary>
        public System.Collections.Hashtable relations = new System.Collections.Hashtable();
        public System.DateTime timestamp = DateTimeUtil.NowUtc;

        public bool isDirty = false;
        /// <summary>
        /// True only while Undo replays entries; Record asserts it is false, so replayed entries
        /// must not record new ones.
        /// </summary>
        public bool isUndoing = false;

        public ModelWorkspace(EntityModel model)
            : this(model, GlobalState.Provider)
        {
        }

        public ModelWorkspace(EntityModel model, IPathResolver serviceProvider)
        {
            this.model = model;
            this.serviceProvider = serviceProvider;
        }

        public EntityModel Model
        {
            get { return model; }
        }

        public int Count
        {
            get { return objectsById.Count; }
        }

        public System.DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        public IExtendedHandler GetModelService()
        {
            return serviceProvider == null ? null : serviceProvider.ResolvePath(model);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new HashtableValueEnumerator(objectsById);
        }

        /// <summary>
        /// Also turns undo off through ClearUndo, so EnableUndo is needed again before changes are
        /// recorded.
        /// </summary>
        public void Clear()
        {
            ClearUndo();
            objectsById.Clear();
            relations.Clear();
        }


        public void RemoveDeleted()
        {
            // Collects first and removes afterwards, because removing from objectsById while
            // enumerating it would invalidate the enumerator.
            System.Collections.Generic.List<DomainObject> removed = new System.Collections.Generic.List<DomainObject>();

            foreach (DomainObject obj in this)
            {
                if (obj.IsDisposed)
                    removed.Add(obj);
            }

            foreach (DomainObject obj in removed)
            {
                objectsById.Remove(obj.Uuid);
            }
        }


        /// <summary>
        /// Counts stored objects whose Schema is the given entity under ==, without looking at
        /// attribute values. Example: three Order objects and one Customer object give 3 for Order.
        /// </summary>
        public int CountReferencesTo(Entity entity)
        {
            int count = 0;

            foreach (DomainObject obj in this)
            {
                if (obj.Schema == entity)
                    count++;
            }

            return count;
        }


        /// <summary>
        /// Null key gives null and a cached object is returned as is. Otherwise a key from another
        /// EntityModel gets a placeholder from FindOrCreate, while a key of this model is loaded
        /// through Query with no attribute names.
        /// </summary>
        public DomainObject this[EntityKey key]
        {
            get
            {
                if (EntityKey.AreEqual(key, null))
                    return null;

                DomainObject obj = Find(key);
                if (obj != null)
                    return obj;

                if (EntityModel.IsNotEqualTo(key.Entity.Model, Model))
                    return FindOrCreate(key);
                else
                    return Query(key, new string[0]);
            }
        }


        public DomainObject GetObject(EntityKey key)
        {
            return this[key];
        }


        public WorkingCollectionBase CreateView(EntityCollection2 collection)
        {
            return new WorkspaceNode(collection, this);
        }


        /// <summary>
        /// Looks up the entity by name, then creates a new object of it with a fresh Guid rather
        /// than finding an existing one.
        /// </summary>
        public DomainObject GetByName(string name)
        {
            return CreateNew(model.Entities[name]);
        }


        public DomainObject CreateNew(Entity entity)
        {
            return CreateWithId(entity, System.Guid.NewGuid(), true);
        }


        public DomainObject CreateWithId(Entity entity, System.Guid id, bool createAggregates)
        {
            return AddElement(new EntityKey(entity, id), createAggregates);
        }


        /// <summary>
        /// A new object is stored and fires OnAdded, which records an undo entry and sets isDirty.
        /// New and existing objects alike then get the Type state and any missing aggregate and
        /// association collections. With createAggregates true, each non-nullable aggregating
        /// BranchSelector gets a child: a new one through CreateNew when empty, otherwise its
        /// existing key is added recursively.
        /// </summary>
        public virtual DomainObject AddElement(EntityKey key, bool createAggregates)
        {
            // Only keys of this workspace's model may be added; the indexer routes keys of other
            // models to FindOrCreate instead.
            DebugAssert.AssertTrue(EntityModel.IsEqualTo(key.Entity.Model, Model));

            DomainObject obj = Find(key);
            if (obj == null)
            {
                obj = new DomainObject(key, this);
                objectsById[obj.Uuid] = obj;
                OnAdded(obj);
            }

            obj.ApplyState(ColumnKind.Type);

            foreach (AttributeDef attribute in key.Entity.Attributes)
            {
                if (attribute is BranchSelector)
                {
                    if (!createAggregates)
                        continue;

                    BranchSelector selector = attribute as BranchSelector;
                    if (!(selector.IsAggregating && !selector.Nullable))
                        continue;

                    EntityKey childKey = obj.Fields.Get(selector);
                    if (EntityKey.AreEqual(childKey, null))
                    {
                        // CreateNew recurses into AddElement with createAggregates true, so a
                        // chain of required aggregates is built depth first.
                        childKey = DomainObject.GetId(CreateNew(selector.ActiveKey));
                        obj.SetValueOf(selector, childKey);
                    }
                    else
                    {
                        AddElement(childKey, true);
                    }
                }
                else if (attribute is AggregateAttributeDefinition)
                {
                    AggregateAttributeDefinition definition = attribute as AggregateAttributeDefinition;
                    object items = obj.Collections.GetItemA(definition);
                    // Collections are created only when missing, so calling AddElement again on an
                    // existing object keeps the items it already has.
                    if (items == null)
                        obj.Collections.SetItemA(definition, new RemoteAssociateCollection(obj, definition));
                }
                else if (attribute is AssociationEnd)
                {
                    AssociationEnd end = attribute as AssociationEnd;
                    object items = obj.Collections.GetItemD(end);
                    if (items == null)
                        obj.Collections.SetItemD(end, new IntersectAttributeRelation(obj, end));
                }
            }

            OnCreated(obj);
            return obj;
        }


        public DomainObject Find(EntityKey key)
        {
            // Pure cache lookup: it does not query the handler, and gives null for a null or
            // unknown key.
            return EntityKey.AreEqual(key, null) ? null : (DomainObject)objectsById[key.Id];
        }


        /// <summary>
        /// Both existing and new objects get only the Size state. A new object gets no collections
        /// and fires no OnAdded, so no undo entry is recorded and isDirty is unchanged.
        /// </summary>
        public DomainObject FindOrCreate(EntityKey key)
        {
            if (EntityKey.AreEqual(key, null))
                return null;

            DomainObject obj = (DomainObject)objectsById[key.Id];
            if (obj != null)
            {
                obj.ApplyState(ColumnKind.Size);
                return obj;
            }

            obj = new DomainObject(key, this);
            obj.ApplyState(ColumnKind.Size);
            objectsById[obj.Uuid] = obj;
            return obj;
        }


        /// <summary>
        /// An unknown key gets a new stored object in Created state and returns at once. A known
        /// live object gets Created state. It is taken out of the collection of each object that an
        /// EntityAttributeBase selector points to, and Refresh recurses into its aggregating
        /// children before OnUpdated fires.
        /// </summary>
        public DomainObject Refresh(EntityKey key)
        {
            DomainObject obj = (DomainObject)objectsById[key.Id];

            if (obj == null)
            {
                obj = new DomainObject(key, this);
                obj.ApplyState(ColumnKind.Created);
                objectsById[obj.Uuid] = obj;
                return obj;
            }

            if (obj.IsDeleted || obj.IsDisposed)
                return obj;

            obj.ApplyState(ColumnKind.Created);

            foreach (AttributeDef attribute in obj.Schema.Attributes)
            {
                if (attribute is BranchSelector)
                {
                    BranchSelector selector = attribute as BranchSelector;
                    EntityKey target = obj.Fields.Get(selector);
                    if (EntityKey.AreNotEqual(target, null) && selector.ActiveValue is EntityAttributeBase)
                    {
                        // this[target] may load the target through Query if it is not cached yet.
                        this[target].Collections.GetCollection(selector).Remove(obj);
                    }

                    if (selector.IsAggregating)
                    {
                        EntityKey childKey = obj.Fields.Get(selector);
                        if (EntityKey.AreNotEqual(childKey, null))
                            Refresh(childKey);
                    }
                }
                else if (attribute is AggregateAttributeDefinition)
                {
                    AggregateAttributeDefinition definition = attribute as AggregateAttributeDefinition;
                    if (definition.IsAggregating)
                    {
                        RemoteAssociateCollection items = obj.Collections.GetItemA(definition);
                        if (items != null)
                        {
                            // Loops on items[0] until the collection is empty, so each recursive
                            // Refresh has to take that child out of items for Count to drop.
                            while (items.Count > 0)
                                Refresh(DomainObject.GetId(items[0]));
                        }
                    }
                }
            }

            OnUpdated(obj);
            return obj;
        }


        /// <summary>
        /// Deletes the object, as Refresh does.
        /// </summary>
        public DomainObject Submit(EntityKey key)
        {
            return Refresh(key);
        }


        /// <summary>
        /// Builds the QueryNode for the key's entity and copies whatever it selects through
        /// CopyGraph.
        /// </summary>
        public DomainObject CopyTree(EntityKey key)
        {
            QueryNode node = new QueryNode(key.Entity, 15);
            return CopyGraph(key, node);
        }


        /// <summary>
        /// Loads the source tree once and then copies in two passes. CopyChildren creates every
        /// copy before LinkCopies sets any reference, so references inside the tree can be pointed
        /// at copies. Returns the root's copy.
        /// </summary>
        public DomainObject CopyGraph(EntityKey key, QueryNode node)
        {
            DomainObject source = Evaluate(new QueryPlan(node, key.Id));
            System.Collections.Hashtable copies = new System.Collections.Hashtable();
            CopyChildren(source, node, copies);
            return LinkCopies(source, node, copies);
        }


        public void CopyChildren(DomainObject source, QueryNode node, System.Collections.Hashtable copies)
        {
            // createAggregates is false, so the copy gets no extra required children beyond what
            // the walk copies; each copy has a fresh Guid.
            DomainObject copy = AddElement(new EntityKey(source.Schema, System.Guid.NewGuid()), false);
            // Keyed by source object; a source reached twice gets a second copy that replaces the
            // first in this map.
            copies[source] = copy;

            foreach (AttributeDef attribute in source.Schema.Attributes)
            {
                QueryNode child = node.FindChild(attribute);
                if (child == null)
                    continue;

                if (attribute is AggregatingRecord)
                {
                    AggregatingRecord record = attribute as AggregatingRecord;
                    DomainObject target = source.Fields.GetObject(record);
                    if (target != null)
                        CopyChildren(target, child, copies);
                }
                else if (attribute is EntityAttributeBase)
                {
                    EntityAttributeBase collectionAttribute = attribute as EntityAttributeBase;
                    WorkingCollectionBase items = source.Collections.GetItems(collectionAttribute);
                    foreach (DomainObject item in items)
                    {
                        CopyChildren(item, child, copies);
                    }
                }
            }
        }


        public DomainObject LinkCopies(DomainObject source, QueryNode node, System.Collections.Hashtable copies)
        {
            DomainObject copy = (DomainObject)copies[source];

            foreach (AttributeDef attribute in source.Schema.Attributes)
            {
                // Attributes without a child node are skipped entirely, plain ClassifiedAttribute
                // values included.
                if (!node.HasChild(attribute))
                    continue;

                if (attribute is ClassifiedAttribute)
                {
                    copy.SetValueOf(attribute, source.ReadMember(attribute));
                }
                else if (attribute is AggregatingRecord)
                {
                    AggregatingRecord record = attribute as AggregatingRecord;
                    DomainObject target = source.Fields.GetObject(record);
                    if (target != null)
                    {
                        // If the target was copied, the copy's reference points to that copy;
                        // otherwise it keeps pointing at the original target.
                        if (copies.Contains(target))
                            copy.SetValueOf(record, copies[target]);
                        else
                            copy.SetValueOf(record, target);

                        QueryNode child = node.FindChild(attribute);
                        if (child != null)
                            LinkCopies(target, child, copies);
                    }
                }
                else if (attribute is EntityAttributeBase)
                {
                    QueryNode child = node.FindChild(attribute);
                    if (child != null)
                    {
                        EntityAttributeBase collectionAttribute = attribute as EntityAttributeBase;
                        // The copy's collection is not assigned here; the walk only recurses so
                        // each item copy gets its own values and references.
                        WorkingCollectionBase items = source.Collections.GetItems(collectionAttribute);
                        foreach (DomainObject item in items)
                        {
                            LinkCopies(item, child, copies);
                        }
                    }
                }
            }

            return copy;
        }


        public WorkingCollectionBase CreateAccessor(Entity entity)
        {
            return CreateView(new EntityCollection2(entity));
        }


        /// <summary>
        /// Loads the named attribute through Query and then reads it. Any exception from either
        /// step is replaced by PropertyNotLoadedException, without the original as inner exception.
        /// </summary>
        public virtual object SetAttribute(DomainObject obj, AttributeDef attribute)
        {
            try
            {
                EntityKey key = DomainObject.GetId(obj);
                Query(key, attribute.Name);
                return obj.GetValueOf(attribute);
            }
            catch
            {
                throw new PropertyNotLoadedException(attribute);
            }
        }


        /// <summary>
        /// Same pattern as SetAttribute for a reference, failing with AssociateNotLoadedException.
        /// </summary>
        public virtual object SetReference(DomainObject obj, AggregatingRecord record)
        {
            try
            {
                EntityKey key = DomainObject.GetId(obj);
                Query(key, record.Name);
                return obj.GetValueOf(record);
            }
            catch
            {
                throw new AssociateNotLoadedException((AttributeDef)record);
            }
        }


        /// <summary>
        /// Queries the record's own entity for objects whose record value equals obj, that is, the
        /// objects pointing at obj. The result is stored as obj's C collection and read back
        /// through GetItemC; any failure becomes CollectionNotLoadedException.
        /// </summary>
        public virtual RemoteAssociateCollection ResolveCollection(DomainObject obj, AggregatingRecord record)
        {
            try
            {
                Entity entity = record.Entity;
                QueryPlan plan = new QueryPlan(entity, new string[] { record.Name });
                plan.AddValueCondition(record, obj);
                WorkingCollectionBase items = Compile(plan);
                obj.Collections.SetItemC(record, items);
                return obj.Collections.GetItemC(record);
            }
            catch
            {
                throw new CollectionNotLoadedException(record);
            }
        }


        public virtual IntersectAttributeRelation ResolveAssociation(DomainObject obj, AssociationEnd end)
        {
            try
            {
                QueryPlan plan = new QueryPlan(obj.Schema, obj.Uuid, new string[] { end.Name });
                // The returned object is ignored; the result is whatever obj's D collection holds
                // after this load.
                Evaluate(plan);
                return obj.Collections.GetItemD(end);
            }
            catch
            {
                throw new CollectionNotLoadedException((EntityAttributeBase)end);
            }
        }


        /// <summary>
        /// Acts only for the associatefrom and collectionto kinds with a non-null key, adding obj's
        /// key to the target's collection. The target comes through the indexer and may be loaded.
        /// </summary>
        public void Associate(DomainObject obj, AggregatingRecord record, EntityKey key)
        {
            if (EntityKey.AreNotEqual(key, null))
            {
                if (record.DisplayName2 == "associatefrom" || record.DisplayName2 == "collectionto")
                {
                    DomainObject target = this[key];
                    target.Collections.AddItemE(record, DomainObject.GetId(obj));
                }
            }
        }


        /// <summary>
        /// Like Associate but uses AddItemB. For doublelinkfrom and doublelinkto it instead sets a
        /// back-reference, built from the target's schema, on the target to obj.
        /// </summary>
        public void AttachTo(DomainObject obj, AggregatingRecord record, EntityKey key)
        {
            if (EntityKey.AreNotEqual(key, null))
            {
                if (record.DisplayName2 == "associatefrom" || record.DisplayName2 == "collectionto")
                {
                    DomainObject target = this[key];
                    target.Collections.AddItemB(record, DomainObject.GetId(obj));
                }
                else if (record.DisplayName2 == "doublelinkfrom" || record.DisplayName2 == "doublelinkto")
                {
                    DomainObject target = this[key];
                    AttributeDef backReference = record.CreateAggregateRecord(target.Schema);
                    target.SetValueOf(backReference, obj);
                }
            }
        }


        /// <summary>
        /// Both ends are loaded or created through the indexer first. The map key puts the owner
        /// side first: when end is the owner item it uses (Document, first, second), else the keys
        /// swap. So (a, b) asked from the target side looks up (Document, b, a). Returns null when
        /// nothing is stored.
        /// </summary>
        public DomainObject FindRelation(AssociationEnd end, EntityKey first, EntityKey second)
        {
            RelatedItemLoader active = end.ActiveEnd;

            DomainObject firstObject = this[first];

            DomainObject secondObject = this[second];

            ObjectTriple key = AttributeDef.IsSameAs(active.OwnerItem, end) ? new ObjectTriple(active.Document, first, second) : new ObjectTriple(active.Document, second, first);

            DomainObject relation = (DomainObject)relations[key];

            if (relation != null)
            {
                if (AttributeDef.IsSameAs(active.OwnerItem, end))
                {
                    // Debug checks that the stored link's targets match the orientation used to
                    // build the key.
                    DebugAssert.AssertTrue(EntityKey.AreEqual((EntityKey)relation.ReadMember(active.Document.PrimaryTarget), first));
                    DebugAssert.AssertTrue(EntityKey.AreEqual((EntityKey)relation.ReadMember(active.Document.SecondaryTarget), second));
                }
                else
                {
                    DebugAssert.AssertTrue(EntityKey.AreEqual((EntityKey)relation.ReadMember(active.Document.PrimaryTarget), second));
                    DebugAssert.AssertTrue(EntityKey.AreEqual((EntityKey)relation.ReadMember(active.Document.SecondaryTarget), first));
                }
            }

            return relation;
        }



        public DomainObject GetOrCreateRelation(AssociationEnd end, EntityKey first, EntityKey second)
        {
            DomainObject relation = FindRelation(end, first, second);

            if (relation != null)
                return relation;

            RelatedItemLoader active = end.ActiveEnd;

            relation = CreateNew(active.Document);

            // Ends are passed owner side first, so AddRelation stores the new link under the same
            // triple that FindRelation builds.
            EntityKey from = AttributeDef.IsSameAs(active.OwnerItem, end) ? first : second;

            EntityKey to = AttributeDef.IsSameAs(active.OwnerItem, end) ? second : first;

            AddRelation(DomainObject.GetId(relation), from, to);

            return relation;
        }


        /// <summary>
        /// The cast requires relationKey's entity to be a LinkedEntity. Both targets are set and
        /// the link is stored under (entity, firstKey, secondKey). An undo entry is recorded, and
        /// then each end is added to the other's collection.
        /// </summary>
        public void AddRelation(EntityKey relationKey, EntityKey firstKey, EntityKey secondKey)
        {
            LinkedEntity linked = (LinkedEntity)relationKey.Entity;

            DomainObject relation = this[relationKey];

            DomainObject first = this[firstKey];

            DomainObject second = this[secondKey];

            relation.SetValueOf(linked.PrimaryTarget, first);

            relation.SetValueOf(linked.SecondaryTarget, second);

            // FindRelation looks up with a freshly built ObjectTriple, so hits depend on how
            // ObjectTriple compares and on this owner-first order.
            ObjectTriple key = new ObjectTriple(linked, firstKey, secondKey);

            relations[key] = relation;

            OnRelationAdded(relation, first, second);

            ConnectEnds(relation, first, second);
        }


        public void RemoveRelation(AssociationEnd end, EntityKey first, EntityKey second)
        {
            DomainObject relation = FindRelation(end, first, second);

            if (relation != null) DeleteRelation(DomainObject.GetId(relation));
        }



        /// <summary>
        /// The ends are read before anything changes, then detached, unmapped and recorded for
        /// undo; Refresh on the link runs last.
        /// </summary>
        public void DeleteRelation(EntityKey relationKey)
        {
            LinkedEntity linked = (LinkedEntity)relationKey.Entity;

            DomainObject relation = this[relationKey];

            DomainObject first = relation.Fields.GetObject(linked.PrimaryTarget);

            DomainObject second = relation.Fields.GetObject(linked.SecondaryTarget);

            EntityKey firstKey = DomainObject.GetId(first);

            EntityKey secondKey = DomainObject.GetId(second);

            DisconnectEnds(relation, first, second);

            ObjectTriple key = new ObjectTriple(linked, firstKey, secondKey);

            relations.Remove(key);

            OnRelationRemoved(relation, first, second);

            Refresh(relationKey);
        }


        /// <summary>
        /// Uses only the first loader whose From and To entities match the ends' schemas exactly;
        /// if none matches, no collection changes. Example: first a Student, second a Course,
        /// loader Student to Course. The course goes into the student's OwnerItem collection and
        /// the student into the course's TargetItem collection.
        /// </summary>
        public void ConnectEnds(DomainObject relation, DomainObject first, DomainObject second)
        {
            LinkedEntity linked = (LinkedEntity)relation.Schema;

            foreach (RelatedItemLoader loader in linked.Data)
            {
                if (loader.FromEntity == first.Schema && loader.ToEntity == second.Schema)
                {
                    first.Collections.AddItemC(loader.OwnerItem, DomainObject.GetId(second));

                    second.Collections.AddItemC(loader.TargetItem, DomainObject.GetId(first));

                    break;
                }
            }
        }


        /// <summary>
        /// Mirror of ConnectEnds, calling AddItemF instead of AddItemC for the same matching
        /// loader.
        /// </summary>
        public void DisconnectEnds(DomainObject relation, DomainObject first, DomainObject second)
        {
            LinkedEntity linked = (LinkedEntity)relation.Schema;

            foreach (RelatedItemLoader loader in linked.Data)
            {
                if (loader.FromEntity == first.Schema && loader.ToEntity == second.Schema)
                {
                    first.Collections.AddItemF(loader.OwnerItem, DomainObject.GetId(second));

                    second.Collections.AddItemF(loader.TargetItem, DomainObject.GetId(first));

                    break;
                }
            }
        }


        public DomainObject GetValues(EntityKey key, AttributeDef attribute)
        {
            return Query(key, attribute.Name);
        }


        /// <summary>
        /// Loads one object by Entity and Id, asking only for the named attributes; the indexer
        /// passes an empty list.
        /// </summary>
        public DomainObject Query(EntityKey key, params string[] names)
        {
            QueryPlan plan = new QueryPlan(key.Entity, key.Id, names);

            return Evaluate(plan);
        }


        public DomainObject GetAtDepth(EntityKey key, int depth)
        {
            return GetTree(key.Entity, key.Id, depth);
        }


        public DomainObject GetTree(Entity entity, System.Guid id, int depth)
        {
            QueryPlan plan = new QueryPlan(entity, id, depth);

            return Evaluate(plan);
        }


        /// <summary>
        /// Handlers are resolved per plan schema, so entities of one model may be served by
        /// different handlers.
        /// </summary>
        public virtual DomainObject Evaluate(QueryPlan plan)
        {
            IExtendedHandler handler = serviceProvider.ResolvePath(plan.Schema);

            return handler.OpenReader(this, plan);
        }


        public virtual WorkingCollectionBase Compile(QueryPlan plan)
        {
            IExtendedHandler handler = serviceProvider.ResolvePath(plan.Schema);

            return handler.ExecuteQuery(this, plan);
        }


        public virtual void Close()
        {
            IExtendedHandler handler = serviceProvider.ResolvePath(Model);

            // Handle runs before Clear so the handler still sees every object; if it throws,
            // nothing is cleared and isDirty keeps its value.
            handler.Handle(this);

            Clear();
            isDirty = false;
        }


        public IItemWriter Listener
        {
            get { return listener; }
            set { listener = value; }
        }


        public bool HasChanges
        {
            get { return isDirty; }
        }


        public void Record(ISelectionListener entry)
        {
            DebugAssert.AssertTrue(!isUndoing);

            // Entries sit newest on top, so Undo replays them in reverse order.
            if (undoStack != null) undoStack.Push(entry);
        }


        public void EnableUndo()
        {
            // Keeps an existing stack and its entries if undo is already on.
            if (undoStack == null) undoStack = new System.Collections.Generic.Stack<ISelectionListener>();

            isUndoing = false;
        }


        public void ClearUndo()
        {
            undoStack = null;

            isUndoing = false;
        }


        /// <summary>
        /// Replays each entry by calling OnSelectionChanged with this workspace, then turns undo
        /// off. Example: add A, then add B, undoes B before A.
        /// </summary>
        public void Undo()
        {
            if (undoStack == null)
                return;

            isUndoing = true;

            while (undoStack.Count > 0)
            {
                ISelectionListener entry = undoStack.Pop();
                entry.OnSelectionChanged(this);
            }

            undoStack = null;

            isUndoing = false;
        }


        /// <summary>
        /// Records an undo entry for the attribute change but leaves isDirty alone; OnChanged sets
        /// it.
        /// </summary>
        public virtual void OnAttributeSet(DomainObject obj, IRecordBinding binding, object oldValue)
        {
            Record(new PropertyBinding(obj, binding));
        }


        /// <summary>
        /// Only changes, deletions, adds, updates and link changes set isDirty. Only Close resets
        /// it, so after Clear alone HasChanges stays true.
        /// </summary>
        public virtual void OnChanged(DomainObject obj, IRecordBinding binding)
        {
            if (listener != null) listener.WriteTo(obj, binding);

            isDirty = true;
        }


        /// <summary>
        /// Records a StateRestorer undo entry only; it neither sets isDirty nor notifies the
        /// listener.
        /// </summary>
        public virtual void OnRemoved(DomainObject obj, ColumnKind kind)
        {
            Record(new StateRestorer(obj));
        }


        public virtual void OnDeleted(DomainObject obj)
        {
            if (listener != null) listener.Write(obj);

            isDirty = true;
        }


        /// <summary>
        /// Called only by AddElement for newly stored objects; FindOrCreate and Refresh store
        /// objects without it.
        /// </summary>
        public virtual void OnAdded(DomainObject obj)
        {
            Record(new WboRemover(obj));

            isDirty = true;
        }


        public virtual void OnCreated(DomainObject obj)
        {
        }


        public virtual void OnUpdated(DomainObject obj)
        {
            isDirty = true;
        }


        public virtual void OnRelationAdded(DomainObject relation, DomainObject first, DomainObject second)
        {
            Record(new IntersectOperation(relation, first, second));

            isDirty = true;
        }


        public virtual void OnRelationRemoved(DomainObject relation, DomainObject first, DomainObject second)
        {
            Record(new IntersectionClause(relation, first, second));

            isDirty = true;
        }

    }

}

/*
 * Builds domain objects from SQL queries driven by a tree of QueryNode objects, placing each row's
 * object into a workspace or session by entity and id. ReadObject and ReadCollection run the root
 * plan. LoadRelations fills values and single references from the current row and recurses into
 * joined child nodes. LoadChildren then loads collections, many-to-many ends and unjoined
 * references with extra queries. An IntValueMap shared across the whole load records, per object
 * and node, whether its row values (1) or its children (2) are done; this stops repeated work and
 * endless recursion over cycles.
 */
using System;
using System.Data;
using System.Collections;

namespace Zalvifen {

    public class EntityLoader : ModelReaderBase {
        /// <summary>
        /// Connection handed to every SqlQueryBuilder, including the extra queries for collections
        /// and references.
        /// </summary>
        public DatabaseConnection dataSource;
        /// <summary>
        /// Root plan, used only by ReadObject and ReadCollection; nested loads build their own
        /// plans from its child nodes.
        /// </summary>
        public QueryPlan queryPlan;

        public EntityLoader(DatabaseConnection da, QueryPlan qp) {
            this.dataSource = da; this.queryPlan = qp;
        }

        /// <summary>
        /// Delegates the lookup by entity/id key to FindOrCreate; the progress map is keyed by the
        /// instance it returns.
        /// </summary>
        public DomainObject CreateEntity(ModelWorkspace workspace, Entity entity, Guid id) {
            EntityKey entityKey = new EntityKey(entity, id);
            return workspace.FindOrCreate(entityKey);
        }

        /// <summary>
        /// Assigns a loaded value to one attribute according to its kind: plain value, single
        /// reference with its inverse, or a whole collection. Attributes of any other kind are
        /// ignored.
        /// </summary>
        public void SetLink(DomainObject instance, AttributeDef property, object value) {
            if (property is ClassifiedAttribute) {
                instance.SetReferenceOf(property, value);
            } else if (property is AggregatingRecord) {
                AggregatingRecord relationship = property as AggregatingRecord;
                DomainObject relatedInstance = (DomainObject)value;
                instance.SetReferenceOf(relationship, relatedInstance);
                if (relatedInstance != null) {
                    // The inverse attribute is looked up on the related object's schema. The
                    // back-pointer is set only when that inverse is also a single reference,
                    // keeping both ends consistent.
                    AttributeDef property2 = relationship.CreateAggregateRecord(relatedInstance.Schema);
                    if (AttributeDef.IsDifferentFrom(property2, null))
                        if (property2 is AggregatingRecord) relatedInstance.SetReferenceOf(property2, instance);
                }
            } else if (property is AggregateAttributeDefinition) {
                // The value must be a RemoteAssociateCollection here, otherwise the cast throws.
                instance.Collections.SetItemA((AggregateAttributeDefinition)property, (RemoteAssociateCollection)value);
            }
        }

        /// <summary>
        /// Expects exactly one row. No row throws EntityNotFoundException, and a second row throws
        /// NonUniqueLoadException.
        /// </summary>
        public override DomainObject ReadObject(ModelWorkspace workspace, Entity entity) {
            DomainObject instance = null;
            IntValueMap completedColumns = new IntValueMap();
            SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
            IReaderWrapper reader = builder.BuildQuery(queryPlan);
            try {
                bool notEmpty = reader.Read();
                if (!notEmpty) throw new EntityNotFoundException(queryPlan.Definition);

                // The id column is the context name plus "_id"; for a context named c that is
                // c_id.
                Guid id = DataTypeUtil.ToGuid(((IDataRecord)reader)[queryPlan.ContextName + "_id"]);
                instance = CreateEntity(workspace, queryPlan.Definition, id);
                DebugAssert.AssertTrue(!instance.IsCreated);
                // Values from the row, including those of joined child nodes, are taken before the
                // reader advances.
                LoadRelations(instance, queryPlan.Context, reader, completedColumns);

                notEmpty = reader.Read();
                if (notEmpty) throw new NonUniqueLoadException(queryPlan.Definition);
            } finally { if (reader != null) reader.Dispose(); }

            // Runs after the reader is disposed, because loading children issues its own queries.
            LoadChildren(instance, queryPlan.Context, completedColumns);

            return instance;
        }

        /// <summary>
        /// Works in two phases. First every row becomes an object with its row values; then, with
        /// the reader closed, children are loaded for each object.
        /// </summary>
        public override WorkingCollectionBase ReadCollection(ModelWorkspace workspace, Entity entity) {
            IntValueMap completedColumns = new IntValueMap();
            WorkingCollectionBase instances = workspace.CreateAccessor(queryPlan.Definition);
            SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
            IReaderWrapper reader = builder.BuildQuery(queryPlan);
            try {
                while (reader.Read()) {
                    Guid id = DataTypeUtil.ToGuid(((IDataRecord)reader)[queryPlan.ContextName + "_id"]);
                    DomainObject instance = CreateEntity(workspace, queryPlan.Definition, id);
                    DebugAssert.AssertTrue(!instance.IsCreated);

                    LoadRelations(instance, queryPlan.Context, reader, completedColumns);
                    instances.Add(instance);
                }
            } finally { if (reader != null) reader.Dispose(); }


            System.Collections.IEnumerator ie = instances.GetEnumerator();
            try {
                while (ie.MoveNext()) {
                    DomainObject instance = (DomainObject)ie.Current;
                    LoadChildren(instance, queryPlan.Context, completedColumns);
                }
            } finally {
                System.IDisposable disposable = ie as System.IDisposable;
                if (disposable != null) disposable.Dispose();
            }

            return instances;
        }

        /// <summary>
        /// Copies the current row's columns for one query node into owner, then follows single
        /// references whose target node is joined into the same row. A column name is the node
        /// name, an underscore and the attribute name; node c and attribute title give c_title.
        /// </summary>
        public void LoadRelations(DomainObject owner, QueryNode partQuery, IReaderWrapper reader, IntValueMap completedColumns) {
            // Marked before the loop, so a reference cycle that leads back to this object and node
            // is not read again.
            completedColumns[owner, partQuery] = 1;
            DebugAssert.AssertTrue(owner.Schema == partQuery.Entity);
            foreach (AttributeDef property in partQuery.FilteredLinks) {
                string clumnName = partQuery.Name + "_" + property.Name;
                if (property is ClassifiedAttribute) {
                    ClassifiedAttribute complexProperty = property as ClassifiedAttribute;
                    if (complexProperty.IsSystem) {
                        // System values are stored compressed; they are decompressed, then decoded
                        // by the attribute's DataKind.
                        byte[] data = (byte[])((IDataRecord)reader)[clumnName];
                        byte[] unpacked = ValueCodec.Decompress(data);
                        object oss = ValueCodec.FromBytes(complexProperty.DataKind, unpacked);
                        SetLink(owner, complexProperty, oss);
                    } else if (complexProperty.SubTypeName == "file" && complexProperty.DataKind=="image") {
                        if (DatabaseProvider.Provider.Schema != null) {
                        byte[] filename = DatabaseProvider.Provider.Schema.LoadBlob(owner.Uuid, complexProperty);

                        SetLink(owner, complexProperty, filename);
                        } else
                        SetLink(owner, complexProperty, ((IDataRecord)reader)[clumnName]);
                    } else {
                        SetLink(owner, complexProperty, ((IDataRecord)reader)[clumnName]);
                    }
                } else if (property is BranchSelector) {
                    BranchSelector relation = property as BranchSelector;
                    // A null result clears the reference and moves on to the next attribute.
                    object id = DataTypeUtil.TryConvertValue("guid", ((IDataRecord)reader)[clumnName], null);
                    if (id == null) {
                        SetLink(owner, relation, null);
                        continue;
                    }
                    DomainObject related = CreateEntity(owner.Session, relation.ActiveKey, (Guid)id);
                    SetLink(owner, relation, related);
                    // If the target's node is joined into this query, its columns are in the same
                    // row, so it is filled now unless it is already marked.
                    QueryNode ec = partQuery.FindChild(relation);
                    if (ec != null && completedColumns[related, ec] < 1)
                        LoadRelations(related, ec, reader, completedColumns);
                } else if (property is EntityRelation) {
                    EntityRelation relation = property as EntityRelation;
                    // This reference uses two columns with no extra separator, the name plus
                    // entity and the name plus id, e.g. c_ownerentity and c_ownerid. The entity
                    // Guid picks the target's schema from the cache; the target's own values are
                    // not loaded here.
                    object entity = DataTypeUtil.TryConvertValue("guid", ((IDataRecord)reader)[clumnName + "entity"], null);
                    object id = DataTypeUtil.TryConvertValue("guid", ((IDataRecord)reader)[clumnName + "id"], null);
                    if (entity == null || id == null) {
                        SetLink(owner, relation, null);
                        continue;
                    }
                    Entity e = owner.Schema.Cache.FetchEntity((Guid)entity);
                    DomainObject associated = CreateEntity(owner.Session, e, (Guid)id);
                    SetLink(owner, relation, associated);
                } else if (property is RowSelector) {
                    RowSelector relation = property as RowSelector;
                    object id = DataTypeUtil.TryConvertValue("guid", ((IDataRecord)reader)[clumnName], null);
                    if (id == null) {
                        SetLink(owner, relation, null);
                        continue;
                    }
                    // Same as the BranchSelector case, but the target entity comes from Entity3.
                    DomainObject related = CreateEntity(owner.Session, relation.Entity3, (Guid)id);
                    SetLink(owner, relation, related);

                    QueryNode ec = partQuery.FindChild(relation);
                    if (ec != null && completedColumns[related, ec] < 1)
                        LoadRelations(related, ec, reader, completedColumns);
                }
            }
        }

        /// <summary>
        /// Marks owner's children as done for this node, then makes two passes over its schema's
        /// attributes. The first loads collections and many-to-many ends that have a child node.
        /// The second follows single references whose targets need a query of their own.
        /// </summary>
        public void LoadChildren(DomainObject owner, QueryNode partQuery, IntValueMap completedColumns) {
            completedColumns[owner, partQuery] = 2;

            System.Collections.IEnumerator properties = ((IEnumerable)owner.Schema.Attributes).GetEnumerator();

            try {
                while (properties.MoveNext()) {
                    AttributeDef attribute = (AttributeDef)properties.Current;
                    if (!partQuery.HasChild(attribute)) continue;
                    if (attribute is AggregateAttributeDefinition) {
                        LoadCollection(owner, partQuery, (AggregateAttributeDefinition)attribute, completedColumns);
                    } else if (attribute is AssociationEnd) {
                        LoadJoined(owner, partQuery, (AssociationEnd)attribute, completedColumns);
                    }
                }
            } finally {
                System.IDisposable disposable = properties as System.IDisposable;
                if (disposable != null) disposable.Dispose();
            }

            properties = ((IEnumerable)owner.Schema.Attributes).GetEnumerator();
            try {
                while (properties.MoveNext()) {
                    AttributeDef attribute = (AttributeDef)properties.Current;

                    if (!(attribute is AggregatingRecord)) continue;

                    AggregatingRecord relation = attribute as AggregatingRecord;
                    QueryNode childComponent = partQuery.FindChild(relation);
                    IRecordBinding binding = owner.GetEntryFor(relation);
                    // Only an active binding whose Context holds the target key can be followed;
                    // the target is then fetched from the session by that key.
                    bool linked = binding != null && binding.IsActive && binding.Context != null;
                    if (childComponent == null || !linked) continue;
                    DomainObject related = owner.Session[binding.Context as EntityKey];
                    DebugAssert.AssertTrue(!related.IsCreated);
                    // When the target's row values are not yet read, it is queried on its own by
                    // its Uuid through the child node.
                    if (completedColumns[related, childComponent] < 1) {
                        QueryPlan plan = new QueryPlan(childComponent, related.Uuid);
                        SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
                        IReaderWrapper reader = builder.BuildQuery(plan);
                        try {
                            // When there is no row, the target stays unfilled and its children are
                            // skipped; continue still runs the finally block, so the reader is
                            // disposed.
                            if (!reader.Read()) { continue; }
                            LoadRelations(related, childComponent, reader, completedColumns);
                        } finally {
                            if (reader != null) reader.Dispose();
                        }
                    }
                    // Recurses only for targets whose children are not yet marked done, which ends
                    // cycles.
                    if (completedColumns[related, childComponent] < 2)
                        LoadChildren(related, childComponent, completedColumns);
                }
            } finally {
                System.IDisposable disposable = properties as System.IDisposable;
                if (disposable != null) disposable.Dispose();
            }
        }

        /// <summary>
        /// Loads a one-to-many collection unless owner already has one. Children are selected where
        /// the collection's Rule attribute equals owner, and ordered by LeftAttribute when it is
        /// set.
        /// </summary>
        public void LoadCollection(DomainObject owner, QueryNode partQuery, AggregateAttributeDefinition attribute, IntValueMap completedColumns) {
            if (owner.Collections.GetItemA(attribute) != null) return;
            QueryNode children = partQuery.FindChild(attribute);
            if (children == null) {
                RemoteAssociateCollection list = new RemoteAssociateCollection(owner, attribute);
                // With no child node, only ids are fetched (empty column list). Each id is read
                // from the column named after the entity's id attribute, and the child objects get
                // no other values here.
                QueryPlan plan = new QueryPlan(attribute.Entity2, new string[0]);
                plan.AddValueCondition(attribute.Rule, owner);
                if (AttributeDef.IsDifferentFrom(attribute.LeftAttribute, null))
                    plan.AddOrderBy(attribute.LeftAttribute, true);
                SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
                IReaderWrapper reader = builder.BuildQuery(plan);
                try {
                    while (reader.Read()) {
                        Guid id = DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + attribute.Entity2.IdAttributeName]);
                        DomainObject childins = CreateEntity(owner.Session, attribute.Entity2, id);
                        // Points each child's Rule reference back at owner.
                        SetLink(childins, attribute.Rule, owner);
                        list.AddItem(DomainObject.GetId(childins));
                    }
                } finally {
                    if (reader != null) reader.Dispose();
                }
                owner.Collections.SetItemA(attribute, list);
            } else {
                // With a child node, each row carries the child's own columns, which LoadRelations
                // reads before the back-reference is set.
                QueryPlan plan = new QueryPlan(children);
                plan.AddValueCondition(attribute.Rule, owner);
                if (AttributeDef.IsDifferentFrom(attribute.LeftAttribute, null))
                    plan.AddOrderBy(attribute.LeftAttribute, true);
                RemoteAssociateCollection list = new RemoteAssociateCollection(owner, attribute);
                SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
                IReaderWrapper reader = builder.BuildQuery(plan);
                try {
                    while (reader.Read()) {
                        Guid id = DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_id"]);
                        DomainObject childins = CreateEntity(owner.Session, attribute.Entity2, id);
                        DebugAssert.AssertTrue(!childins.IsCreated);
                        if (completedColumns[childins, children] < 1)
                            LoadRelations(childins, children, reader, completedColumns);
                        SetLink(childins, attribute.Rule, owner);
                        list.AddItem(DomainObject.GetId(childins));
                    }
                } finally {
                    if (reader != null) reader.Dispose();
                }
                // Stored before children are loaded, so a recursive visit back to owner finds it
                // and returns at the top.
                owner.Collections.SetItemA(attribute, list);
                // Items go in as keys but come out of the enumerator as DomainObject instances.
                // Each gets its children loaded unless it is already marked.
                IEnumerator enumerator = list.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        DomainObject childins = (DomainObject)enumerator.Current;
                        if (completedColumns[childins, children] >= 2) continue;
                        LoadChildren(childins, children, completedColumns);
                    }
                } finally {
                    System.IDisposable disposable = enumerator as System.IDisposable;
                    if (disposable != null) disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads a many-to-many end through its LinkedEntity, where each link row names a primary
        /// and a secondary target. Returns at once when owner already holds this end.
        /// </summary>
        public void LoadJoined(DomainObject owner, QueryNode partQuery, AssociationEnd property, IntValueMap completedColumns) {
            if (owner.Collections.GetItemD(property) != null) return;
            LinkedEntity link = property.EndOptions;
            Entity left = property.LeftTarget;
            Entity right = property.RightTarget;
            QueryNode children = partQuery.FindChild(property);
            if (children == null) {
                QueryPlan plan = new QueryPlan(link, new string[0]);
                plan.Context.AddLink(link.PrimaryTarget);
                plan.Context.AddLink(link.SecondaryTarget);
                // When this property is the active end's source, owner sits on the primary side
                // and is filtered there; otherwise it sits on the secondary side.
                if (AttributeDef.IsSameAs(property, property.ActiveEnd.SourceAttribute))
                    plan.AddValueCondition(link.PrimaryTarget, owner);
                else
                    plan.AddValueCondition(link.SecondaryTarget, owner);
                // With no child node, rows are only registered in the session as link/left/right
                // triples; the stored object is the one built from owner and property.
                IntersectAttributeRelation list = new IntersectAttributeRelation(owner, property);
                SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
                IReaderWrapper reader = builder.BuildQuery(plan);
                try {
                    while (reader.Read()) {
                        EntityKey linkKey = DomainObject.GetId(CreateEntity(owner.Session, link, DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + link.IdAttributeName])));
                        EntityKey leftKey = DomainObject.GetId(CreateEntity(owner.Session, left, DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + link.PrimaryTarget.Name])));
                        EntityKey rightKey = DomainObject.GetId(CreateEntity(owner.Session, right, DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + link.SecondaryTarget.Name])));
                        owner.Session.AddRelation(linkKey, leftKey, rightKey);
                    }
                } finally {
                    if (reader != null) reader.Dispose();
                }
                owner.Collections.SetItemD(property, list);
            } else {
                QueryPlan plan = new QueryPlan(link, new string[0]);
                plan.Context.AddLink(link.PrimaryTarget);
                plan.Context.AddLink(link.SecondaryTarget);
                if (AttributeDef.IsSameAs(property, property.ActiveEnd.SourceAttribute)) {
                    // With a child node, that node is attached to the side opposite owner, so the
                    // partner's own columns arrive in the same row.
                    plan.Context.SetLinkNode(link.SecondaryTarget, children);
                    plan.AddValueCondition(link.PrimaryTarget, owner);
                } else {
                    plan.Context.SetLinkNode(link.PrimaryTarget, children);
                    plan.AddValueCondition(link.SecondaryTarget, owner);
                }
                WorkingCollectionBase list = owner.Session.CreateAccessor(property.Entity2);
                SqlQueryBuilder builder = new SqlQueryBuilder(dataSource);
                IReaderWrapper reader = builder.BuildQuery(plan);
                try {
                    while (reader.Read()) {
                        DomainObject linkins = CreateEntity(owner.Session, link, DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + link.IdAttributeName]));
                        DomainObject leftins = CreateEntity(owner.Session, left, DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + link.PrimaryTarget.Name]));
                        DomainObject rightins = CreateEntity(owner.Session, right, DataTypeUtil.ToGuid(((IDataRecord)reader)[plan.ContextName + "_" + link.SecondaryTarget.Name]));
                        owner.Session.AddRelation(DomainObject.GetId(linkins), DomainObject.GetId(leftins), DomainObject.GetId(rightins));
                        // The partner is whichever end is not owner by reference; when the left
                        // end is owner, the right end is taken.
                        DomainObject childins = object.ReferenceEquals(leftins, owner) ? rightins : leftins;
                        if (completedColumns[childins, children] < 1)
                            LoadRelations(childins, children, reader, completedColumns);
                        list.AddItem(DomainObject.GetId(childins));
                    }
                } finally {
                    if (reader != null) reader.Dispose();
                }
                // Stored before the partners' children are loaded, so a walk back to owner returns
                // early.
                owner.Collections.SetItemD(property, list);
                IEnumerator enumerator = list.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        DomainObject childins = (DomainObject)enumerator.Current;
                        if (completedColumns[childins, children] >= 2) continue;
                        LoadChildren(childins, children, completedColumns);
                    }
                } finally {
                    System.IDisposable disposable = enumerator as System.IDisposable;
                    if (disposable != null) disposable.Dispose();
                }
            }
        }
    }
}

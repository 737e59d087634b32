/*
 * Wraps the domain object of a model record and exposes its name fields, its entity and relation
 * collections, and factories for entities, intersect entities and typed relations. Relation
 * factories work in layers: name-based overloads add attributes to the entities, a typed method
 * asserts the attribute kinds and sets aggregate type, role and nullability, and CreateRelation
 * fills in names and endpoints. Names follow one scheme: the display name as given, the CS name as
 * AppHelpers.ToIdentifier of it, the internal name as that identifier lowercased. Equality and
 * hashing use the wrapped object's Uuid.
 */
using System;

namespace Zalvifen
{
	public class ModelDefinition : IFolderSource
	{
		/// <summary>
		/// Prepended to every generated DbName.
		/// </summary>
		public const string EmptyName = "";

		public DomainObject Wrapped = null;

		public ModelDefinition(ModelWorkspace ws)
		{
			// Creates a fresh model object in the given workspace.
			Wrapped = ws.CreateNew(ws.Model.Entities["model"]);
		}

		public ModelDefinition(DomainObject wbo)
		{
			Wrapped = wbo;
		}

		public ModelDefinition(ModelWorkspace ws, string modelName, string dbName)
			: this(ws, XmlModelLookup.GetModelId(modelName), modelName, dbName)
		{
		}

		public ModelDefinition(ModelWorkspace ws, Guid id, string modelName, string dbName)
		{
			// Adds the model under a key built from the model entity and the given id; the
			// name-only overload takes that id from XmlModelLookup.
			Wrapped = ws.AddElement(new EntityKey(ws.Model.Entities["model"], id), true);
			SetNames(modelName, dbName);
		}

		public ModelDefinition(string modelName)
		{
			// Looks up an existing model by its modelname attribute in a workspace over the model
			// index; Wrapped holds whatever Evaluate returns for that plan.
			ModelWorkspace workspace = new ModelWorkspace(MetadataStore.ModelIndex["model"]);
			QueryPlan plan = new QueryPlan(workspace.Model.Entities["model"], 15);
			plan.AddValueCondition(plan.Definition.Attributes["modelname"], modelName);
			Wrapped = workspace.Evaluate(plan);
		}

		/// <summary>
		/// These helpers accept a null model: ToWrapped and WrapModel return null, and ToModel
		/// passes null on to DomainObject.GetId.
		/// </summary>
		public static EntityKey ToModel(ModelDefinition model)
		{
			return DomainObject.GetId(model != null ? model.Wrapped : null);
		}

		public static DomainObject ToWrapped(ModelDefinition model)
		{
			return model != null ? model.Wrapped : null;
		}

		public static ModelDefinition WrapModel(DomainObject wbo)
		{
			return wbo != null ? new ModelDefinition(wbo) : null;
		}

		public virtual string ModelName
		{
			get { return (string)Wrapped["modelname"]; }
			set { Wrapped["modelname"] = value; }
		}

		public virtual string DisplayName
		{
			get { return (string)Wrapped["displayname"]; }
			set { Wrapped["displayname"] = value; }
		}

		public virtual string CsName
		{
			get { return (string)Wrapped["csname"]; }
			set { Wrapped["csname"] = value; }
		}

		public virtual string DbName
		{
			get { return (string)Wrapped["dbname"]; }
			set { Wrapped["dbname"] = value; }
		}

		public EntityListWrapper Entities
		{
			// Each read wraps the current "entities" collection anew; the collection must be a
			// RemoteAssociateCollection or the cast throws.
			get { return EntityListWrapper.FromCollection((RemoteAssociateCollection)Wrapped.Collections["entities"]); }
		}

		public EntityCollection3 Relations
		{
			get { return EntityCollection3.WrapCollection((RemoteAssociateCollection)Wrapped.Collections["relations"]); }
		}

		public Guid Id
		{
			get { return Wrapped.Uuid; }
		}

		public string Label
		{
			get { return Wrapped.DebugText; }
		}

		public string Comment
		{
			get { return Wrapped.FullText; }
		}

		public override bool Equals(object obj)
		{
			// Two wrappers are equal when their wrapped objects share a Uuid, even if they wrap
			// different DomainObject instances; GetHashCode uses the same Guid so the two stay
			// consistent.
			return obj is ModelDefinition && ((ModelDefinition)obj).Id == Id;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public DomainObject Underlying
		{
			get { return Wrapped; }
		}

		public object this[string name]
		{
			get { return Wrapped[name]; }
			set { Wrapped[name] = value; }
		}

		public void SetNames(string displayName, string dbName)
		{
			// Example: SetNames("Sales", "sales_db") stores DisplayName "Sales", CsName as
			// ToIdentifier("Sales"), ModelName as that identifier lowercased, and DbName
			// "sales_db" unchanged.
			DisplayName = displayName;
			ModelName = AppHelpers.ToIdentifier(displayName).ToLower();
			CsName = AppHelpers.ToIdentifier(displayName);
			DbName = dbName;
		}

		public EntityWrapper2 CreateEntity(string name)
		{
			// Derives all four names from one display name; the lowercased identifier passed first
			// also selects the entity id.
			return CreateEntityDetailed(AppHelpers.ToIdentifier(name).ToLower(), name, AppHelpers.ToIdentifier(name), EmptyName + AppHelpers.ToIdentifier(name).ToLower());
		}

		public EntityWrapper2 CreateEntityDetailed(string entityName, string displayName, string csName, string dbName)
		{
			// The entity is fetched from Entities by the id XmlModelLookup gives for entityName,
			// so the id depends only on that name; its type and four names are then overwritten.
			EntityWrapper2 entity = Entities.GetById(XmlModelLookup.GetEntityId(entityName));
			entity.EntityType = "entity";
			entity.EntityName = entityName;
			entity.DisplayName = displayName;
			entity.CsName = csName;
			entity.DbName = dbName;
			return entity;
		}

		public EntityWrapper CreateIntersect(string name)
		{
			// Fetched the same way as in CreateEntityDetailed, converted to an EntityWrapper, then
			// typed "intersect" instead of "entity".
			EntityWrapper intersect = EntityWrapper.FromEntity(EntityWrapper2.ToBag(Entities.GetById(XmlModelLookup.GetEntityId(AppHelpers.ToIdentifier(name).ToLower()))));
			intersect.EntityType = "intersect";
			intersect.EntityName = AppHelpers.ToIdentifier(name).ToLower();
			intersect.DisplayName = name;
			intersect.CsName = AppHelpers.ToIdentifier(name);
			intersect.DbName = EmptyName + AppHelpers.ToIdentifier(name).ToLower();
			return intersect;
		}

		public EntityWrapper CreateIntersectLinked(string name, EntityWrapper2 fromEntity, EntityWrapper2 toEntity)
		{
			EntityWrapper intersect = CreateIntersect(name);
			// The intersect gets two associate attributes, named "from" and "to" plus each end
			// entity's name, each with its own associate relation named by joining the intersect's
			// CsName with the attribute identifier. Both attributes are then made non-nullable and
			// stored as the intersect's FromAttribute and ToAttribute.
			string fromName = "from" + fromEntity.EntityName;
			string toName = "to" + toEntity.EntityName;
			RelationshipItem relation = CreateAssociate(intersect.CsName + AppHelpers.ToIdentifier(fromName), intersect, fromName, fromEntity);
			intersect.FromAttribute = relation.FromAttribute;
			intersect.FromAttribute.IsNullable = false;
			relation = CreateAssociate(intersect.CsName + AppHelpers.ToIdentifier(toName), intersect, toName, toEntity);
			intersect.ToAttribute = relation.FromAttribute;
			intersect.ToAttribute.IsNullable = false;
			return intersect;
		}

		public RelationshipItem CreateLink(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, string toName)
		{
			// CreateDoubleLink marks both attributes non-nullable; the checks below run afterwards
			// and make them nullable, so this order matters.
			RelationshipItem relation = CreateLinkByName(name, fromEntity, fromName, toEntity, toName);
			if (relation.FromAttribute != null)
			{
				relation.FromAttribute.IsNullable = true;
			}
			if (relation.ToAttribute != null)
			{
				relation.ToAttribute.IsNullable = true;
			}
			return relation;
		}

		public RelationshipItem CreateLinkByName(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, string toName)
		{
			// A null fromName leaves fromAttribute null, which fails the assertion in
			// CreateDoubleLink; a null toName gives a one-sided link.
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddAssociateAttribute(fromName) : null;
			AttributeItem toAttribute = toName != null ? toEntity.AddAssociateAttribute(toName) : null;
			return CreateDoubleLink(name, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateLinkToTarget(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddAssociateAttribute(fromName) : null;
			return CreateDoubleLink(name, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateDoubleLink(string name, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			DebugAssert.AssertTrue(fromAttribute != null && fromAttribute.IsAnyAssociate);
			DebugAssert.AssertTrue(toAttribute == null || toAttribute.IsAnyAssociate);
			// With a target attribute the link is two-sided: aggregating/doublelinkfrom on the
			// source and aggregated/doublelinkto on the target, both non-nullable. Without one
			// only the source is set, as an aggregating associatefrom. Either way the relation
			// type is "doublelink".
			if (toAttribute != null)
			{
				fromAttribute.AggregateType = "aggregating";
				fromAttribute.RoleType = "doublelinkfrom";
				fromAttribute.IsNullable = false;
				toAttribute.AggregateType = "aggregated";
				toAttribute.RoleType = "doublelinkto";
				toAttribute.IsNullable = false;
			}
			else
			{
				fromAttribute.AggregateType = "aggregating";
				fromAttribute.RoleType = "associatefrom";
				fromAttribute.IsNullable = false;
			}
			RelationshipItem relation = CreateRelation(name, fromEntity, fromAttribute, toEntity, toAttribute);
			relation.RelationType = "doublelink";
			return relation;
		}

		public RelationshipItem CreateAssociate(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity)
		{
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddAssociateAttribute(fromName) : null;
			return CreateAssociateLink(name, fromEntity, fromAttribute, toEntity);
		}

		public RelationshipItem CreateAssociateLink(string name, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity)
		{
			DebugAssert.AssertTrue(fromAttribute != null && fromAttribute.IsAnyAssociate);
			// Plain association: no aggregation, and the attribute's nullability is left as it
			// was.
			fromAttribute.AggregateType = "none";
			fromAttribute.RoleType = "associatefrom";
			RelationshipItem relation = CreateRelation(name, fromEntity, fromAttribute, toEntity, null);
			relation.RelationType = "associate";
			return relation;
		}

		public RelationshipItem CreateCollection(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, string toName)
		{
			// Collection attribute on the source, associate attribute on the target; a null name
			// leaves an attribute null and fails the assertions in CreateCollectionBetween.
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddCollectionAttribute(fromName) : null;
			AttributeItem toAttribute = toName != null ? toEntity.AddAssociateAttribute(toName) : null;
			return CreateCollectionBetween(name, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateCollectionLink(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddCollectionAttribute(fromName) : null;
			return CreateCollectionBetween(name, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateCollectionBetween(string name, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			DebugAssert.AssertTrue(fromAttribute != null && fromAttribute.IsCollection);
			DebugAssert.AssertTrue(toAttribute != null && toAttribute.IsAnyAssociate);
			// Bound collection: the owner side aggregates, and the child side is aggregated and
			// non-nullable.
			fromAttribute.AggregateType = "aggregating";
			fromAttribute.RoleType = "collectionfrom";
			toAttribute.AggregateType = "aggregated";
			toAttribute.RoleType = "collectionto";
			toAttribute.IsNullable = false;
			RelationshipItem relation = CreateRelation(name, fromEntity, fromAttribute, toEntity, toAttribute);
			relation.RelationType = "collection";
			return relation;
		}

		public RelationshipItem CreateCollectionByName(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, string toName)
		{
			// Same attributes as CreateCollection, but the relation is built by
			// CreateUnboundCollection, without aggregation.
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddCollectionAttribute(fromName) : null;
			AttributeItem toAttribute = toName != null ? toEntity.AddAssociateAttribute(toName) : null;
			return CreateUnboundCollection(name, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateCollectionFrom(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddCollectionAttribute(fromName) : null;
			return CreateUnboundCollection(name, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateUnboundCollection(string name, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			DebugAssert.AssertTrue(fromAttribute != null && fromAttribute.IsCollection);
			DebugAssert.AssertTrue(toAttribute != null && toAttribute.IsAnyAssociate);
			// Unlike CreateCollectionBetween, neither side aggregates and nullability is
			// untouched, though the relation type is still "collection".
			fromAttribute.AggregateType = "none";
			fromAttribute.RoleType = "collectionfrom";
			toAttribute.AggregateType = "none";
			toAttribute.RoleType = "collectionto";
			RelationshipItem relation = CreateRelation(name, fromEntity, fromAttribute, toEntity, toAttribute);
			relation.RelationType = "collection";
			return relation;
		}

		public RelationshipItem CreateIntersectRelation(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, string toName)
		{
			// Builds the intersect entity and its two links first, then adds intersect-collection
			// attributes on each end; the resulting relation records the intersect entity.
			EntityWrapper intersect = CreateIntersectLinked(name, fromEntity, toEntity);
			return CreateIntersectFrom(name, intersect, fromEntity, fromName, toEntity, toName);
		}

		public RelationshipItem CreateIntersectFrom(string name, EntityWrapper intersect, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity, string toName)
		{
			AttributeItem fromAttribute = fromName != null ? fromEntity.AddIntersectCollectionAttribute(fromName) : null;
			AttributeItem toAttribute = toName != null ? toEntity.AddIntersectCollectionAttribute(toName) : null;
			return CreateIntersectBetween(name, intersect, fromEntity, fromAttribute, toEntity, toAttribute);
		}

		public RelationshipItem CreateIntersectBetween(string name, EntityWrapper intersect, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			DebugAssert.AssertTrue(fromAttribute != null && fromAttribute.IsIntersectCollection);
			DebugAssert.AssertTrue(toAttribute != null && toAttribute.IsIntersectCollection);
			fromAttribute.AggregateType = "none";
			fromAttribute.RoleType = "intersectfrom";
			toAttribute.AggregateType = "none";
			toAttribute.RoleType = "intersectto";
			RelationshipItem relation = CreateRelation(name, fromEntity, fromAttribute, toEntity, toAttribute);
			relation.RelationType = "intersect";
			relation.IntersectEntity = intersect;
			return relation;
		}

		public RelationshipItem CreateForeignKey(string name, EntityWrapper2 fromEntity, string fromName, Entity targetEntity)
		{
			// The target's key combines the source entity's schema with the target entity's Id,
			// and FindOrCreate resolves that key in the model's session.
			EntityKey key = new EntityKey(fromEntity.Bag.Schema, targetEntity.Id);
			DomainObject target = Underlying.Session.FindOrCreate(key);
			return CreateForeignKeyFrom(name, fromEntity, fromName, EntityWrapper2.FromBag(target));
		}

		public RelationshipItem CreateForeignKeyFrom(string name, EntityWrapper2 fromEntity, string fromName, EntityWrapper2 toEntity)
		{
			AttributeItem fromAttribute = fromEntity.AddForeignAssociateAttribute(fromName);
			// The foreign attribute is left without a CS name.
			fromAttribute.CsName = null;
			return CreateForeign(name, fromEntity, fromAttribute, toEntity);
		}

		public RelationshipItem CreateForeign(string name, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity)
		{
			DebugAssert.AssertTrue(fromAttribute != null && fromAttribute.IsForeignAssociate);
			fromAttribute.AggregateType = "none";
			fromAttribute.RoleType = "foreignfrom";
			RelationshipItem relation = CreateRelation(name, fromEntity, fromAttribute, toEntity, null);
			relation.RelationType = "foreign";
			return relation;
		}

		public RelationshipItem CreateRelation(string name, EntityWrapper2 fromEntity, AttributeItem fromAttribute, EntityWrapper2 toEntity, AttributeItem toAttribute)
		{
			// The relation is fetched from Relations by the id XmlModelLookup gives for its
			// lowercased name, then every name and endpoint field is overwritten; toAttribute may
			// be null for one-sided relations.
			RelationshipItem relation = Relations.GetById(XmlModelLookup.GetRelationId(AppHelpers.ToIdentifier(name).ToLower()));
			relation.DisplayName = name;
			relation.RelationName = AppHelpers.ToIdentifier(name).ToLower();
			relation.CsName = AppHelpers.ToIdentifier(name);
			relation.DbName = EmptyName + relation.RelationName;
			relation.FromEntity = fromEntity;
			relation.FromAttribute = fromAttribute;
			relation.ToEntity = toEntity;
			relation.ToAttribute = toAttribute;
			return relation;
		}
	}
}

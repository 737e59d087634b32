using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// The metadata cache: models, entities, attributes, views, forms, grids and rules, created
	/// and indexed by id as the element readers meet them in the models XML. A store that is not
	/// Current (a CacheClone, say) keeps what is read into it apart and falls back to Current for
	/// everything else, so an editor can read changed metadata without touching the shared one.
	/// </summary>
	public abstract class MetadataStore
	{
		private static MetadataStore current;
		private static EntityLookup entityIndex = new EntityLookup();
		private static AttributeLookup attributeIndex = new AttributeLookup();
		private static ModelLookup modelIndex = new ModelLookup();
		private static ModelViewLookup modelViewIndex = new ModelViewLookup();
		private static RulesetLookup rulesetIndex = new RulesetLookup();

		private Dictionary<string, object> items = new Dictionary<string, object>();
		private List<EntityModel> models = new List<EntityModel>();
		private List<ModelView> modelViews = new List<ModelView>();

		public abstract MetadataStore Clone();

		public virtual ReportSection CreateSection(Guid id, string kind)
		{
			return ReportSection.CreateSection(id, kind, this);
		}

		#region Statics

		public static MetadataStore Current
		{
			get { return current; }
			set { current = value; Reset2(); }
		}

		public static ITextLookup ModelIndex { get { return modelIndex; } }
		public static IRecordLookup ModelViewIndex { get { return modelViewIndex; } }
		public static EntityLookup EntityIndex { get { return entityIndex; } }
		public static AttributeLookup AttributeIndex { get { return attributeIndex; } }
		public static IGuidCollection RulesetIndex { get { return rulesetIndex; } }

		/// <summary>
		/// Drops what the static indexes derived from the current store, so they are built again.
		/// </summary>
		public static void Reset2()
		{
			rulesetIndex.Reset();
		}

		#endregion

		#region Reading

		/// <summary>
		/// Reads the children of the element the reader is on (the models file's root): each
		/// child names the kind of metadata it holds ("model", "entity", "modelview", ...) and
		/// carries its id, and a type where the kind has subclasses.
		/// </summary>
		public void ReindexModels(XmlReader reader)
		{
			if (!XmlHelper.AdvanceToChild(reader)) return;
			int depth = reader.Depth;
			while (!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}
				ReadElement(reader);
			}
		}

		/// <summary>
		/// Reads one metadata element into the object of its kind and id, and steps past it.
		/// </summary>
		private object ReadElement(XmlReader reader)
		{
			string kind = reader.LocalName;
			Guid id = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
			string type = reader.GetAttribute("type");
			object item = null;
			Action<XmlReader> read = null;
			if (id != Guid.Empty)
			{
				switch (kind)
				{
					case "model": EntityModel modelItem = GetOrCreateModel(id); item = modelItem; read = modelItem.ReadXml; break;
					case "entity": Entity entityItem = GetOrCreateEntity(id, type); item = entityItem; read = entityItem.ReadXml; break;
					case "attribute": AttributeDef attributeItem = GetOrCreateAttribute(id, type); item = attributeItem; read = attributeItem.ReadXml; break;
					case "relation": Relationship relationItem = GetOrCreateRelation(id, type); item = relationItem; read = relationItem.ReadXml; break;
					case "enum": AttributeMetadata enumItem = GetOrCreateEnum(id); item = enumItem; read = enumItem.ReadXml; break;
					case "modelview": ModelView modelviewItem = GetOrCreateModelView(id); item = modelviewItem; read = modelviewItem.ReadXml; break;
					case "datagroup": DataViewDefinition datagroupItem = GetOrCreateDataGroup(id); item = datagroupItem; read = datagroupItem.ReadXml; break;
					case "dataview": ViewDefinition dataviewItem = GetOrCreateDataView(id); item = dataviewItem; read = dataviewItem.ReadFromXml; break;
					case "datafilter": SavedSearch datafilterItem = GetOrCreateDataFilter(id); item = datafilterItem; read = datafilterItem.ReadXml; break;
					case "form": FormItem formItem = GetOrCreateForm(id); item = formItem; read = formItem.ReadXml; break;
					case "tab": Section tabItem = GetOrCreateTab(id); item = tabItem; read = tabItem.ReadXml; break;
					case "section": ReportSection sectionItem = GetOrCreateSection(id, type); item = sectionItem; read = sectionItem.ReadXml; break;
					case "cell": FormCell cellItem = GetOrCreateCell(id, type); item = cellItem; read = cellItem.ReadXml; break;
					case "grid": Grid gridItem = GetOrCreateGrid(id); item = gridItem; read = gridItem.ReadXml; break;
					case "gridcolumn": GridColumn gridcolumnItem = GetOrCreateGridColumn(id, type); item = gridcolumnItem; read = gridcolumnItem.ReadXml; break;
					case "rule": Rule ruleItem = GetOrCreateRule(id); item = ruleItem; read = ruleItem.ReadXml; break;
					case "ruleset": RuleSetDef rulesetItem = GetOrCreateRuleset(id); item = rulesetItem; read = rulesetItem.ReadXml; break;
					case "constraint": Constraint constraintItem = GetOrCreateConstraint(id, type); item = constraintItem; read = constraintItem.ReadXml; break;
					case "constraintattribute": ConstraintEntry constraintattributeItem = GetOrCreateConstraintAttribute(id); item = constraintattributeItem; read = constraintattributeItem.ReadXml; break;
					case "condition": ConditionDefinition conditionItem = GetOrCreateCondition(id); item = conditionItem; read = conditionItem.ReadFromXml; break;
					case "parameter": ExpressionDefinition parameterItem = GetOrCreateParameter(id); item = parameterItem; read = parameterItem.ReadXml; break;
					case "user": MembershipUser2 userItem = GetOrCreateUser(id); item = userItem; read = userItem.ReadXml; break;
				}
			}
			if (item == null)
			{
				reader.Skip();
				return null;
			}
			if (XmlHelper.AdvanceToChild(reader)) read(reader);
			reader.Read();
			return item;
		}

		public ViewDefinition ReadDataView(XmlReader reader)
		{
			return (ViewDefinition)ReadElement(reader);
		}

		public FormItem ReadForm(XmlReader reader)
		{
			return (FormItem)ReadElement(reader);
		}

		public Grid ReadGrid(XmlReader reader)
		{
			return (Grid)ReadElement(reader);
		}

		#endregion

		#region Storage

		/// <summary>
		/// The object of a kind and id read into this store, else into Current; null when neither
		/// has it.
		/// </summary>
		private T Find<T>(string kind, Guid id) where T : class
		{
			object item;
			if (items.TryGetValue(kind + id, out item)) return (T)item;
			MetadataStore shared = current;
			return shared != null && shared != this ? shared.Find<T>(kind, id) : null;
		}

		/// <summary>
		/// The object of a kind and id in this store, made by create the first time.
		/// </summary>
		private T Make<T>(string kind, Guid id, Func<T> create) where T : class
		{
			object item;
			if (!items.TryGetValue(kind + id, out item))
			{
				item = create();
				items[kind + id] = item;
				if (item is EntityModel) models.Add((EntityModel)item);
				if (item is ModelView) modelViews.Add((ModelView)item);
			}
			return (T)item;
		}

		/// <summary>
		/// Every object of a type in this store and in Current, this store's first.
		/// </summary>
		private IEnumerable<T> All<T>(List<T> own, Func<MetadataStore, List<T>> shared)
		{
			foreach (T item in own) yield return item;
			if (current != null && current != this)
				foreach (T item in shared(current)) yield return item;
		}

		private IEnumerable<object> AllItems()
		{
			foreach (object item in items.Values) yield return item;
			if (current != null && current != this)
				foreach (object item in current.items.Values) yield return item;
		}

		#endregion

		#region Models, entities, attributes, relations, enums

		public EntityModel FetchModel(Guid id) { return Find<EntityModel>("model", id); }
		public EntityModel GetOrCreateModel(Guid id) { return Make("model", id, () => new EntityModel(id, this)); }

		public EntityModel GetModelByName(string name)
		{
			foreach (EntityModel model in All(models, s => s.models))
				if (model.Name == name) return model;
			return null;
		}

		public NamedItemCollection FetchEntities(Guid modelId) { return Make("entities", modelId, () => new NamedItemCollection(modelId, this)); }
		public NamedEntityIndex FetchRelations(Guid modelId) { return Make("relations", modelId, () => new NamedEntityIndex(modelId, this)); }

		public Entity FetchEntity(Guid id) { return Find<Entity>("entity", id); }
		public Entity GetOrCreateEntity(Guid id, string kind) { return Make("entity", id, () => Entity.CreateEntity(id, kind, this)); }
		public Entity CreateEntity(Guid id, string kind) { return GetOrCreateEntity(id, kind); }

		public EntityAttributes GetOrCreateAttributes(Guid entityId) { return Make("attributes", entityId, () => new EntityAttributes(entityId, this)); }
		public ChildEntity GetOrCreateFromRelations(Guid entityId) { return Make("fromrelations", entityId, () => new ChildEntity(entityId, this)); }
		public ChildEntry2 GetOrCreateToRelations(Guid entityId) { return Make("torelations", entityId, () => new ChildEntry2(entityId, this)); }
		public EntityReferenceNode GetOrCreateIntersectRelations(Guid entityId) { return Make("intersectrelations", entityId, () => new EntityReferenceNode(entityId, this)); }

		public AttributeDef FetchAttribute(Guid id) { return Find<AttributeDef>("attribute", id); }
		public AttributeDef GetOrCreateAttribute(Guid id, string kind) { return Make("attribute", id, () => AttributeDef.Create(id, kind, this)); }
		public EntityNameIndex GetEnums(Guid attributeId) { return Make("enums", attributeId, () => new EntityNameIndex(attributeId, this)); }
		public EntityChildren GetFromRelations(Guid attributeId) { return Make("attributefromrelations", attributeId, () => new EntityChildren(attributeId, this)); }
		public FolderContainer GetToRelations(Guid attributeId) { return Make("attributetorelations", attributeId, () => new FolderContainer(attributeId, this)); }

		public Relationship FetchRelation(Guid id) { return Find<Relationship>("relation", id); }
		public Relationship GetOrCreateRelation(Guid id, string kind) { return Make("relation", id, () => Relationship.Create(id, kind, this)); }

		public AttributeMetadata FetchEnum(Guid id) { return Find<AttributeMetadata>("enum", id); }
		public AttributeMetadata GetOrCreateEnum(Guid id) { return Make("enum", id, () => new AttributeMetadata(id, this)); }

		#endregion

		#region Views, forms, grids

		public ModelView FetchModelView(Guid id) { return Find<ModelView>("modelview", id); }
		public ModelView GetOrCreateModelView(Guid id) { return Make("modelview", id, () => new ModelView(id, this)); }
		public ChildEntity2 GetDataGroups(Guid modelViewId) { return Make("datagroups", modelViewId, () => new ChildEntity2(modelViewId, this)); }
		public ChildCollection GetDataViews(Guid modelViewId) { return Make("dataviews", modelViewId, () => new ChildCollection(modelViewId, this)); }

		public DataViewDefinition FetchDataGroup(Guid id) { return Find<DataViewDefinition>("datagroup", id); }
		public DataViewDefinition GetOrCreateDataGroup(Guid id) { return Make("datagroup", id, () => new DataViewDefinition(id, this)); }
		public ParentedEntity GetOrCreateDataViewSet(Guid dataGroupId) { return Make("dataviewset", dataGroupId, () => new ParentedEntity(dataGroupId, this)); }

		/// <summary>
		/// Reads the data group again from the form store, where the editors save it, and the data
		/// views it lists with it.
		/// </summary>
		public DataViewDefinition RequireDataGroup(Guid id)
		{
			ReadFromFormStore("datagroup", id);
			DataViewDefinition group = FetchDataGroup(id);
			if (group == null) throw new FormattedException3("Unknown data group {0}", new object[] { id });
			foreach (Guid viewId in group.DataViews.IdSequence) RequireDataView(viewId);
			return group;
		}

		public ViewDefinition FetchDataView(Guid id) { return Find<ViewDefinition>("dataview", id); }
		public ViewDefinition GetOrCreateDataView(Guid id) { return Make("dataview", id, () => new ViewDefinition(id, this)); }
		public ChildNode GetOrCreateFilters(Guid dataViewId) { return Make("filters", dataViewId, () => new ChildNode(dataViewId, this)); }

		/// <summary>
		/// Reads the data view again from the form store, where the editors save it.
		/// </summary>
		public ViewDefinition RequireDataView(Guid id)
		{
			ReadFromFormStore("dataview", id);
			ViewDefinition view = FetchDataView(id);
			if (view == null) throw new FormattedException3("Unknown data view {0}", new object[] { id });
			return view;
		}

		/// <summary>
		/// Reads a record of the form store (data\user.dat) into this store, from its XML.
		/// </summary>
		private object ReadFromFormStore(string kind, Guid id)
		{
			EntityModel form = ModelIndex["form"];
			DomainObject record = new ModelWorkspace(form).GetTree(form.Entities[kind], id, 15);
			return ReadElement(XmlStringReader.ToXmlReader(new XmlStringReader(record.FullText)));
		}

		public SavedSearch FetchDataFilter(Guid id) { return Find<SavedSearch>("datafilter", id); }
		public SavedSearch GetOrCreateDataFilter(Guid id) { return Make("datafilter", id, () => new SavedSearch(id, this)); }

		public FormItem FetchForm(Guid id) { return Find<FormItem>("form", id); }
		public FormItem GetOrCreateForm(Guid id) { return Make("form", id, () => new FormItem(id, this)); }
		public CachedParentHandler FetchTabs(Guid formId) { return Make("tabs", formId, () => new CachedParentHandler(formId, this)); }

		public Section FetchTab(Guid id) { return Find<Section>("tab", id); }
		public Section GetOrCreateTab(Guid id) { return Make("tab", id, () => new Section(id, this)); }
		public ChildEntityBase GetItemList(Guid tabId) { return Make("itemlist", tabId, () => new ChildEntityBase(tabId, this)); }

		public ReportSection FetchSection(Guid id) { return Find<ReportSection>("section", id); }
		public ReportSection GetOrCreateSection(Guid id, string kind) { return Make("section", id, () => CreateSection(id, kind)); }

		public FormCell FetchCell(Guid id) { return Find<FormCell>("cell", id); }
		public FormCell GetOrCreateCell(Guid id, string cellType) { return Make("cell", id, () => FormCell.Create(id, cellType, this)); }

		public Grid FetchGrid(Guid id) { return Find<Grid>("grid", id); }
		public Grid GetOrCreateGrid(Guid id) { return Make("grid", id, () => new Grid(id, this)); }

		public GridColumn FetchGridColumn(Guid id) { return Find<GridColumn>("gridcolumn", id); }
		public GridColumn FindGridColumn(Guid id) { return FetchGridColumn(id); }
		public GridColumn GetOrCreateGridColumn(Guid id, string kind) { return Make("gridcolumn", id, () => GridColumn.Create(id, kind, this)); }

		#endregion

		#region Rules, constraints, conditions, parameters, users

		public Rule FetchRule(Guid id) { return Find<Rule>("rule", id); }
		public Rule GetOrCreateRule(Guid id) { return Make("rule", id, () => new Rule(id, this)); }
		public ChildEntity3 GetOrCreateConditions(Guid ruleId) { return Make("conditions", ruleId, () => new ChildEntity3(ruleId, this)); }
		public BusinessAction FetchAction(Guid id) { return Find<BusinessAction>("action", id); }
		public BusinessAction GetOrCreateAction(Guid id, string kind) { return Make("action", id, () => BusinessAction.Create(id, kind, this)); }
		public ChildObject GetOrCreateActions(Guid ruleId) { return Make("actions", ruleId, () => new ChildObject(ruleId, this)); }

		public RuleSetDef FetchRuleset(Guid id) { return Find<RuleSetDef>("ruleset", id); }
		public RuleSetDef GetOrCreateRuleset(Guid id) { return Make("ruleset", id, () => new RuleSetDef(id, this)); }
		public ChildEntity4 GetOrCreateRules(Guid ruleSetId) { return Make("rules", ruleSetId, () => new ChildEntity4(ruleSetId, this)); }

		public Constraint FetchConstraint(Guid id) { return Find<Constraint>("constraint", id); }
		public Constraint GetOrCreateConstraint(Guid id, string kind) { return Make("constraint", id, () => Constraint.Create(id, kind, this)); }
		public ChildItem2 GetRules(Guid constraintId) { return Make("constraintrules", constraintId, () => new ChildItem2(constraintId, this)); }

		public ConstraintEntry FetchConstraintAttribute(Guid id) { return Find<ConstraintEntry>("constraintattribute", id); }
		public ConstraintEntry GetOrCreateConstraintAttribute(Guid id) { return Make("constraintattribute", id, () => new ConstraintEntry(id, this)); }

		/// <summary>
		/// Ids of the constraints on an entity; null when there are none.
		/// </summary>
		public List<Guid> GetTargetConstraintIds(Entity entity)
		{
			List<Guid> ids = new List<Guid>();
			foreach (object item in AllItems())
				if (item is Constraint && ((Constraint)item).TargetEntityId == entity.Id && !ids.Contains(((Constraint)item).Id))
					ids.Add(((Constraint)item).Id);
			return ids.Count == 0 ? null : ids;
		}

		/// <summary>
		/// Ids of the constraints that name an attribute; null when there are none.
		/// </summary>
		public List<Guid> GetAttributeConstraintIds(AttributeDef attribute)
		{
			List<Guid> ids = new List<Guid>();
			foreach (object item in AllItems())
				if (item is ConstraintEntry && ((ConstraintEntry)item).AttributeId == attribute.Id && !ids.Contains(((ConstraintEntry)item).ConstraintId))
					ids.Add(((ConstraintEntry)item).ConstraintId);
			return ids.Count == 0 ? null : ids;
		}

		public ConditionDefinition FetchCondition(Guid id) { return Find<ConditionDefinition>("condition", id); }
		public ConditionDefinition GetOrCreateCondition(Guid id) { return Make("condition", id, () => new ConditionDefinition(id, this)); }

		public ExpressionDefinition FetchParameter(Guid id) { return Find<ExpressionDefinition>("parameter", id); }
		public ExpressionDefinition GetOrCreateParameter(Guid id) { return Make("parameter", id, () => new ExpressionDefinition(id, this)); }
		public ChildItemSet GetOrCreateParameters(Guid parameterId) { return Make("parameters", parameterId, () => new ChildItemSet(parameterId, this)); }
		public AttributeBag GetOrCreateAttributeBag(Guid ownerId) { return Make("attributebag", ownerId, () => new AttributeBag(ownerId, this)); }

		/// <summary>
		/// A new, empty parameter set for the owner, replacing any read before.
		/// </summary>
		public NamedAttributeMap CreateParameterSet(Guid ownerId)
		{
			NamedAttributeMap map = new NamedAttributeMap(ownerId, this);
			items["parameterset" + ownerId] = map;
			return map;
		}

		public MembershipUser2 FetchUser(Guid id) { return Find<MembershipUser2>("user", id); }
		public MembershipUser2 GetOrCreateUser(Guid id) { return Make("user", id, () => new MembershipUser2(id, this)); }

		#endregion

		#region Index facades over Current

		public class ModelLookup : ITextLookup
		{
			public EntityModel this[string name] { get { return current.GetModelByName(name); } }
		}

		/// <summary>
		/// The model view of a model: the one whose modelviewmodel is that model.
		/// </summary>
		public class ModelViewLookup : IRecordLookup
		{
			public ModelView this[EntityModel model]
			{
				get
				{
					foreach (ModelView view in current.All(current.modelViews, s => s.modelViews))
						if (view.ModelViewModelId == model.Id) return view;
					return null;
				}
			}
		}

		public class EntityLookup : IIndexedByName
		{
			/// <summary>
			/// Takes a qualified name, "model.entity".
			/// </summary>
			public Entity this[string key]
			{
				get
				{
					int dot = key.IndexOf('.');
					EntityModel model = current.GetModelByName(key.Substring(0, dot));
					return model == null ? null : model.Entities.FindByName(key.Substring(dot + 1));
				}
			}

			public Entity GetEntity(Guid id) { return current.FetchEntity(id); }
			public Entity Find(Guid id) { return current.FetchEntity(id); }
		}

		public class AttributeLookup
		{
			public AttributeDef this[Guid id] { get { return current.FetchAttribute(id); } }
		}

		/// <summary>
		/// Rulesets by id, and the rulesets of an entity, gathered once until Reset.
		/// </summary>
		public class RulesetLookup : IGuidCollection
		{
			private Hashtable byEntity = new Hashtable();

			public RuleSetDef this[Guid id] { get { return current.FetchRuleset(id); } }

			public ArrayList GetChildren(Entity entity)
			{
				ArrayList ruleSets = (ArrayList)byEntity[entity.Id];
				if (ruleSets == null)
				{
					ruleSets = new ArrayList();
					foreach (object item in current.AllItems())
						if (item is RuleSetDef && ((RuleSetDef)item).EntityId == entity.Id)
							ruleSets.Add(item);
					byEntity[entity.Id] = ruleSets;
				}
				return ruleSets;
			}

			public void Reset()
			{
				byEntity.Clear();
			}
		}

		#endregion
	}
}

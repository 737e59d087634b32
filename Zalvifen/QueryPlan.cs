/*
 * Holds a query over one entity: a root QueryNode with the selected columns, a list of conditions,
 * sort orderings keyed by attribute path, and optional paging by page size and a record to
 * continue after. Callers build it through the Add methods and LoadRecord, and WriteXml then turns
 * it into a queryplan element. ReadXml rebuilds an instance from that element and needs the
 * columnquery child first, because the conditions and orderings use its entity. QueryText returns
 * the same XML as a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace Zalvifen {
	public class QueryPlan {

		#region Constructors

		/// <summary>
		/// Every constructor ends in the one that takes a QueryNode and a Guid. With Guid.Empty as
		/// the id, WriteXml leaves the id attribute out.
		/// </summary>
		public QueryPlan(Entity entity, int magicWord) : this(new QueryNode(entity, magicWord)) {
		}

		public QueryPlan(Entity entity, Guid id, int magicWord) : this(new QueryNode(entity, magicWord), id) {
		}

		public QueryPlan(Entity entity, params string[] attributeNames) : this(new QueryNode(entity, attributeNames)) {
		}

		public QueryPlan(Entity entity, Guid id, params string[] attributeNames) : this(new QueryNode(entity, attributeNames), id) {
		}

		public QueryPlan(QueryNode cp) : this(cp, Guid.Empty) {
		}

		#endregion

		#region Constructors

		public QueryPlan(QueryNode cp, Guid id) {
			QueryId = id;
			ContextData = cp;
			ConditionList = new ConstraintList();
			Orderings = new ValueAdapter();
		}

		#endregion

		#region Class Properties

		public EntityModel Schema {
			get { return ContextData.Entity.Model; }
		}

		public Entity Definition {
			get { return ContextData.Entity; }
		}

		public string ContextName {
			get { return ContextData.Name; }
		}

		public Guid Id {
			get { return QueryId; }
			set { QueryId = value; }
		}

		public Guid ItemId { get { return Id; } }


		public bool IsDistinct {
			get { return DistinctFlag; }
			set { DistinctFlag = value; }
		}

		public IEnumerable<IFolderController> Conditions {
			get { return ConditionList; }
		}

		public IEnumerable OrderingItems {
			get { return Orderings.Values; }
		}

		public QueryNode Context {
			get { return ContextData; }
		}

		public int PageSize {
			get { return PageSizeValue; }
			set { PageSizeValue = value; }
		}

		/// <summary>
		/// A page size of zero or below turns paging off, which also drops pagingafter and every
		/// startvalue from the XML.
		/// </summary>
		public bool HasPaging {
			get { return PageSizeValue > 0; }
		}

		public Guid PagingAfter {
			get { return PagingAfterId; }
			set { PagingAfterId = value; }
		}

		/// <summary>
		/// Serializes again on every read, so the text always reflects the current state.
		/// </summary>
		public string QueryText {
			get {
				StringXmlWriter builder = new StringXmlWriter();
				WriteXml(builder);
				return builder.ToString();
			}
		}

		#endregion

		#region Class Methods

		/**
		 * Add a single expression condition to this query
		 */
		public void AddCondition(IFolderController condition) {
			ConditionList.Add(condition);
		}

		/**
		 * Add a single <code>--attribute--=<value></code> condition
		 */
		public void AddValueCondition(IRowCollection attribute, object value) {
			ConditionList.Add(new EqualityFilter(attribute, value));
		}

		/**
		 * Add a single NULL condition to this query
		 */
		public void AddNullCondition(IRowCollection attribute) {
			ConditionList.Add(new IsNullCondition(attribute));
		}

		/**
		 * Add a single NOT NULL condition to this query
		 */
		public void AddNotNullCondition(IRowCollection attribute) {
			ConditionList.Add(new NotNullAttributeCriterion(attribute));
		}

		/**
		 * Set the ordering attribute on this query
		 */
		public SortCriterion AddOrderBy(IRowCollection attribute, bool ascending) {
			// A plain attribute sorts on itself and is keyed by its Title. A branch or row
			// reference sorts on the referenced entity's NameAttribute, which is appended as an
			// extra step, and is keyed by the full path. For a branch the entity comes from
			// ActiveKey; for a row it comes from Entity3.
			if (attribute.Last is ClassifiedAttribute) {
				SortCriterion element = new SortCriterion(this, attribute, ascending);
				Orderings.SetProperty(attribute.Title, element);
				return element;
			} else if (attribute.Last is BranchSelector) {
				BranchSelector branch = (BranchSelector)attribute.Last;
				Entity entity = branch.ActiveKey;
				if (entity.NameAttribute != null) {
					AttributePath path = new AttributePath(attribute);
					path.AddStep(entity.NameAttribute);
					SortCriterion element = new SortCriterion(this, path, ascending);
					Orderings.SetProperty(path.Path, element);
					return element;
				}
			} else if (attribute.Last is RowSelector) {
				RowSelector rowSelector = (RowSelector)attribute.Last;
				Entity rowEntity = rowSelector.Entity3;
				if (rowEntity.NameAttribute != null) {
					AttributePath path = new AttributePath(attribute);
					path.AddStep(rowEntity.NameAttribute);
					SortCriterion element = new SortCriterion(this, path, ascending);
					Orderings.SetProperty(path.Path, element);
					return element;
				}
			}
			// Reached for any other kind of last step, and for a branch or row whose entity has no
			// NameAttribute.
			throw new FormattedException3("Cannot set orderby on a dynamic associate or collection column", attribute.Title);
		}

		/// <summary>
		/// Set the record after which paging starts
		/// </summary>
		public void LoadRecord(DomainObject record) {
			LoadRecordWithPageSize(record, PageSizeValue);
		}

		/// <summary>
		/// Set the page size and the record after which paging starts
		/// </summary>
		public void LoadRecordWithPageSize(DomainObject record, int pageSize) {
			// A null record clears PagingAfter but leaves every ordering's StartValue as it was.
			PageSizeValue = pageSize;
			PagingAfterId = record == null ? Guid.Empty : record.Uuid;
			if (record == null) return;
			// Each ordering stores the record's value at its own path; WriteXml emits these as
			// startvalue when paging is on.
			foreach (SortCriterion element in Orderings.Values) {
				element.StartValue = record.ReadPath(element.Attribute);
			}
		}

		/**
		 * Write this query as xml
		 */
		public void WriteXml(XmlWriter writer) {
			// The alias table is shared by the column nodes written under columnquery.
			Hashtable aliases = new Hashtable();
			writer.WriteStartElement(string.Empty, QueryPlan.QueryPlanElement, "http://schemas.example/2007/schema/");

			// The "B" format writes the Guid as hex digit groups inside braces.
			if (QueryId != Guid.Empty)
				writer.WriteAttributeString(IdAttribute, QueryId.ToString("B"));
			if (DistinctFlag)
				writer.WriteAttributeString(DistinctAttribute, "1");
			if (HasPaging) {
				writer.WriteAttributeString(PageSizeAttribute, PageSizeValue.ToString());

				if (PagingAfterId != Guid.Empty)
					writer.WriteAttributeString(PagingAfterAttribute, PagingAfterId.ToString("B"));
			}

			// The entity name is written as an attribute so that ReadXml can look it up in
			// MetadataStore.EntityIndex before reading the nodes.
			writer.WriteStartElement(ColumnQueryElement);
			writer.WriteAttributeString(EntityAttribute, Definition.QualifiedAttributeName);
			Context.WriteXml(writer, aliases);
			writer.WriteEndElement();

			if (ConditionList.Count > 0)
				ConditionList.WriteXml(writer, QueryPlan.ConditionsElement);

			// Orderings are written in the order ValueAdapter.Values yields them, one orderby
			// element each, with asc written as 1 or 0.
			foreach (SortCriterion element in Orderings.Values) {
				writer.WriteStartElement(QueryPlan.OrderByElement);
				writer.WriteAttributeString(QueryPlan.ColumnAttribute, element.Attribute.Title);
				writer.WriteAttributeString(QueryPlan.AscendingAttribute, element.IsAscending ? "1" : "0");
				if (HasPaging) writer.WriteAttributeString(QueryPlan.StartValueAttribute, DataTypeUtil.ToStringValue(element.StartValue));
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		/**
		 * Create a query object from its xml representation.
		 * The xml reader must be in the position of the query element
		 */
		public static QueryPlan ReadXml(XmlReader reader) {

			// An empty queryplan element carries no columns, so it is consumed and null is
			// returned.
			if (reader.IsEmptyElement) {
				reader.Read();
				return null;
			}

			Hashtable aliases = new Hashtable();

			// The root attributes are read before the reader moves on. Missing ones fall back to
			// no id, not distinct, page size 0 and Guid.Empty.
			Guid id = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute(QueryPlan.IdAttribute), Guid.Empty);
			bool distinct = DataTypeUtil.ToBooleanOrDefault(reader.GetAttribute(QueryPlan.DistinctAttribute), false);
			int pageSize = DataTypeUtil.ToInt32OrDefault(reader.GetAttribute(QueryPlan.PageSizeAttribute), 0);
			Guid pageGuid = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute(QueryPlan.PagingAfterAttribute), Guid.Empty);

			QueryPlan query = null;
			// The depth check confines the loop to children of this element. Unknown child
			// elements are not matched by the switch and are skipped by its default case.
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth) {
				if (reader.NodeType != XmlNodeType.Element) {
					reader.Skip();
					continue;
				}

				switch (reader.LocalName) {
					case QueryPlan.ColumnQueryElement:

						// Only the first columnquery builds the query, and any later one is
						// skipped whole. It must come before conditions and orderby, which both
						// use query and its Definition.
						if (query == null) {
							string entityName = reader.GetAttribute(QueryPlan.EntityAttribute);
							Entity entity = MetadataStore.EntityIndex[entityName];
							QueryNode cp = QueryNode.ReadXml(entity, reader, aliases);
							query = new QueryPlan(cp, id);
							query.IsDistinct = distinct;
							query.PageSize = pageSize;
							query.PagingAfter = pageGuid;
						} else {
							reader.Skip();
						}
						break;

					case QueryPlan.ConditionsElement:
						// The ConstraintList constructor reads the conditions element from the
						// reader itself.
						query.ConditionList = new ConstraintList(reader, query.Definition.Cache);
						continue;

					case QueryPlan.OrderByElement:

						string ordAttrName = reader.GetAttribute(QueryPlan.ColumnAttribute);
						// A missing asc attribute means ascending.
						bool ascOrd = DataTypeUtil.ToBooleanOrDefault(reader.GetAttribute(QueryPlan.AscendingAttribute), true);

						// The column name is resolved against the entity and then passed through
						// AddOrderBy, so the same sort-key rules and exceptions apply as when
						// building in code.
						IRowCollection ordAttr = new AttributePath(query.Definition, ordAttrName);
						SortCriterion order = query.AddOrderBy(ordAttr, ascOrd);
						if (query.HasPaging) {
							string ordStartValue = reader.GetAttribute(QueryPlan.StartValueAttribute);
							// An empty or missing startvalue gives null; otherwise the text is
							// converted to the data kind of the path's last step.
							order.StartValue = string.Empty != ordStartValue && null != ordStartValue ? DataTypeUtil.ConvertValue(ordAttr.Last.DataKind, ordStartValue) : null;
						}

						// Moves past the orderby start tag.
						reader.Read();
						break;

					default:
						reader.Skip();
						break;
				}
			}

			// Consumes the queryplan end tag, leaving the reader on the node after it.
			reader.Read();

			return query;
		}

		#endregion

		#region Class Fields

		public Guid QueryId = Guid.Empty;
		public bool DistinctFlag = false;
		public ConstraintList ConditionList = null;
		public ValueAdapter Orderings = null;
		public QueryNode ContextData = null;
		public int PageSizeValue = 0;
		public Guid PagingAfterId = Guid.Empty;
		/// <summary>
		/// Element and attribute names of the XML form, which WriteXml and ReadXml must agree on.
		/// </summary>
		public const string QueryPlanElement = "queryplan";
		public const string ColumnQueryElement = "columnquery";
		public const string EntityAttribute = "entity";
		public const string IdAttribute = "id";
		public const string DistinctAttribute = "distinct";
		public const string PageSizeAttribute = "pagesize";
		public const string PagingAfterAttribute = "pagingafter";
		public const string ConditionsElement = "conditions";
		public const string OrderByElement = "orderby";
		public const string ColumnAttribute = "attribute";
		public const string AscendingAttribute = "asc";
		public const string StartValueAttribute = "startvalue";
		#endregion
	}
}

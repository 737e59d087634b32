using System;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// Writes object graphs as XML
	/// </summary>
	public class XmlEntityWriter {
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlEntityWriter"/> class.
		/// </summary>
		public XmlEntityWriter()
			: this(new StringXmlWriter()) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlEntityWriter"/> class.
		/// </summary>
		/// <param name="xmlwriter">The xmlwriter.</param>
		public XmlEntityWriter(System.Xml.XmlWriter xmlwriter) {
			Writer = xmlwriter;
			WriteDeleted = false;
			IncludeHidden = true;
		}
		
		/// <summary>
		/// The XML writer
		/// </summary>
		public System.Xml.XmlWriter Writer;

		/// <summary>
		/// Indicates whether or not deleted objects are written
		/// </summary>
		public bool WriteDeleted = false;

		/// <summary>
		/// Indicates whether or not to emit null valued attributes
		/// </summary>
		public bool IncludeHidden = true;


		/// <summary>
		/// The visitation history
		/// </summary>
		public IntValueMap Visited = new IntValueMap();

		/// <summary>
		/// Flushes the buffers
		/// </summary>
		public void Flush() {
			Writer.Flush();
		}

		/// <summary>
		/// Emits the XML for an object
		/// </summary>
		/// <param name="bo">The bo.</param>
		/// <param name="node">The query node.</param>
		public void WriteEntity(DomainObject bo, QueryNode node) {
			// The element name is the object's schema logical name, in the fixed schema namespace.
			Writer.WriteStartElement("", bo.Schema.LogicalName, "http://schema.example/2007/schema/");

			WriteEntityContent(bo, node);

			Writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the header for an object
		/// </summary>
		/// <param name="target">The target.</param>
		public virtual void WriteId(DomainObject target) {
			Writer.WriteAttributeString("id", target.Uuid.ToString("B"));
		}

		/// <summary>
		/// Emits an XML representation of an object
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="node">The query node.</param>
		public void WriteEntityContent(DomainObject target, QueryNode node) {
			// The id is written before the visited check. An object met again under the same node
			// gets only its id, and this is what stops cycles.
			WriteId(target);

			// With a null node only the id is written.
			if (node == null || Visited[node, target] > 0)
				return;

			Visited[node, target] = 1;

			// The type attribute is written only when the schema defines a type attribute and it
			// holds a linked value. A null payload gives an empty attribute.
			if (AttributeDef.IsDifferentFrom(target.Schema.TypeAttribute, null)) {
				IRecordBinding ret = target.GetEntryFor(target.Schema.TypeAttribute);

				if (ret != null && ret.IsLinked) {
					if (ret.Payload == null)
						Writer.WriteAttributeString("type", string.Empty);
					else
						Writer.WriteAttributeString("type", DataTypeUtil.FormatValue(target.Schema.TypeAttribute.DataKind, ret.Payload));
				}
			}

			// Attributes have to be written before child elements, so the type attribute above
			// must come first.
			foreach (AttributeDef field in node.FilteredLinks) {
				if (field is ClassifiedAttribute) {
					ClassifiedAttribute primComponent = field as ClassifiedAttribute;
					IRecordBinding ret = target.GetEntryFor(primComponent);

					// A value that is not cached is written only when IncludeHidden is set. Values
					// that are not linked are always skipped.
					if (ret != null && ret.IsLinked && (ret.IsCached || IncludeHidden)) {
						if (ret.Payload == null)
							Writer.WriteElementString(primComponent.Name, "http://schema.example/2007/schema/", string.Empty);
						else
							Writer.WriteElementString(primComponent.Name, "http://schema.example/2007/schema/", DataTypeUtil.FormatValue(primComponent.DataKind, ret.Payload));
					}
				}

				else if (field is BranchSelector) {
					BranchSelector oneToOne = field as BranchSelector;

					IRecordBinding ret = target.GetEntryFor(oneToOne);

					if (ret != null && ret.IsLinked && (ret.IsCached || IncludeHidden)) {
						// When the referenced object is not in the session, an empty element
						// stands for the reference.
						DomainObject rl = target.Session[ret.Payload as EntityKey];
						if (rl == null) {
							Writer.WriteElementString(oneToOne.Name, "http://schema.example/2007/schema/", string.Empty);
						}
						else {
							Writer.WriteStartElement("", oneToOne.Name, "http://schema.example/2007/schema/");

							WriteEntityContent(rl, node.FindChild(oneToOne));

							Writer.WriteEndElement();
						}
					}
				}

				else if (field is EntityRelation) {
					EntityRelation primComponent = field as EntityRelation;
					IRecordBinding ret = target.GetEntryFor(primComponent);

					if (ret != null && ret.IsLinked && (ret.IsCached || IncludeHidden)) {
						DomainObject rl = target.Session[ret.Payload as EntityKey];
						if (rl == null) {
							Writer.WriteElementString(primComponent.Name, "http://schema.example/2007/schema/", string.Empty);
						}
						else {
							Writer.WriteStartElement("", primComponent.Name, "http://schema.example/2007/schema/");
							// The entity attribute comes from the schema of the object that is
							// found.
							Writer.WriteAttributeString("entity", rl.Schema.Id.ToString("B"));

							WriteEntityContent(rl, node.FindChild(primComponent));

							Writer.WriteEndElement();
						}
					}
				}
				else if (field is RowSelector) {
					RowSelector primComponent = field as RowSelector;
					IRecordBinding ret = target.GetEntryFor(primComponent);

					if (ret != null && ret.IsLinked && (ret.IsCached || IncludeHidden)) {
						DomainObject rl = target.Session[ret.Payload as EntityKey];
						if (rl == null) {
							Writer.WriteElementString(primComponent.Name, "http://schema.example/2007/schema/", string.Empty);
						}
						else {
							Writer.WriteStartElement("", primComponent.Name, "http://schema.example/2007/schema/");
							// Here the entity attribute comes from the attribute definition, not
							// from the object.
							Writer.WriteAttributeString("entity", primComponent.Entity3.Id.ToString("B"));

							WriteEntityContent(rl, node.FindChild(primComponent));

							Writer.WriteEndElement();
						}
					}
				}

				else if (field is AggregateAttributeDefinition) {
					AggregateAttributeDefinition mcc = field as AggregateAttributeDefinition;
					RemoteAssociateCollection levl = target.Collections.GetItemA(mcc);

					if (levl != null)
						WriteNestedCollection(levl, mcc.Name, node.FindChild(mcc));
				}

				else if (field is AssociationEnd) {
					AssociationEnd matrix = field as AssociationEnd;
					IntersectAttributeRelation ma = target.Collections.GetItemD(matrix);

					if (ma != null)
						WriteIntersection(ma, matrix.Name, node.FindChild(matrix));
				}
			}
		}

		/// <summary>
		/// Writes a list to the XML writer
		/// </summary>
		/// <param name="list">The object list.</param>
		/// <param name="name">The element name.</param>
		/// <param name="node">The query node.</param>
		public void WriteCollection(WorkingCollectionBase list, string name, QueryNode node) {
			Writer.WriteStartElement("", name, "http://schema.example/2007/schema/");

			foreach (DomainObject bo in list)
				if (!bo.IsDeleted || WriteDeleted) {
				Writer.WriteStartElement("", bo.Schema.LogicalName, "http://schema.example/2007/schema/");

				WriteEntityContent(bo, node);

				Writer.WriteEndElement();
			}

			Writer.WriteEndElement();
		}

		/// <summary>
		/// Writes every object of the workspace's own model that is not deleted or disposed, under
		/// one element named after the model, in the form XmlModelReader.ReadAllChildren reads back
		/// (it knows the entities of that model only; objects of other models that references
		/// name are written inside the objects that name them).
		/// </summary>
		/// <param name="workspace">The workspace.</param>
		public void WriteItems(ModelWorkspace workspace) {
			Writer.WriteStartElement("", workspace.Model.Name, "http://schema.example/2007/schema/");

			// Copied first, as in XmlObjectWriter.WriteWorkspace: writing may add objects to the
			// workspace while it is enumerated.
			System.Collections.Generic.List<DomainObject> items = new System.Collections.Generic.List<DomainObject>();
			foreach (DomainObject bo in workspace)
				items.Add(bo);

			foreach (DomainObject bo in items)
				if (!bo.IsDeleted && !bo.IsDisposed && bo.Schema.ModelId == workspace.Model.Id)
					WriteEntity(bo, new QueryNode(bo.Schema, AttributeFlags.FlagLinkOrCollection));

			Writer.WriteEndElement();

			Writer.Flush();
		}

		/// <summary>
		/// Writes the XML for a nested collection
		/// </summary>

		/// <param name="collection">The collection.</param>
		/// <param name="name">The element name.</param>
		/// <param name="node">The query node.</param>
		public virtual void WriteNestedCollection(RemoteAssociateCollection collection, string name, QueryNode node) {
			WriteCollection(collection, name, node);
		}

		/// <summary>
		/// Writes the XML for an intersection relation
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="name">The element name.</param>
		/// <param name="node">The query node.</param>
		public virtual void WriteIntersection(IntersectAttributeRelation relation, string name, QueryNode node) {
			Writer.WriteStartElement("", name, "http://schema.example/2007/schema/");

			foreach (DomainObject item in relation) {
				// Every member must have an intersection object. If there is none, reading Uuid
				// below throws.
				DomainObject intersection = relation.WorkingSet.FindRelation(relation.IntersectAttribute, DomainObject.GetId(relation.WorkingObject), DomainObject.GetId(item));

				DebugAssert.AssertTrue(intersection != null);

				Writer.WriteStartElement("", item.Schema.LogicalName, "http://schema.example/2007/schema/");
				Writer.WriteAttributeString("intersect", intersection.Uuid.ToString("B"));

				WriteEntityContent(item, node);

				Writer.WriteEndElement();
			}

			Writer.WriteEndElement();
		}

		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override string ToString() {
			// This gives XML text only when the writer's ToString returns it, as with the default
			// StringXmlWriter.
			return Writer.ToString();
		}
	}
}

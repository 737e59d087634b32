/*
 * Builds domain objects from XML by walking one shared XmlReader, leaving object creation and
 * value assignment to the abstract CreateItem and ApplyValue. ReadObject creates the item from the
 * element's id attribute and hands any content to ReadProperties. ReadProperties looks up each
 * child element in the item's schema and dispatches on the attribute kind, recursing into
 * ReadObject, ReadNestedItems or ReadIntersections. ReadObject, ReadCollection, ReadAllChildren,
 * ReadNestedItems and ReadIntersections expect the reader on a start element and leave it past
 * that element's end, so callers continue with the next sibling.
 */
using System;
using System.Xml;

namespace Zalvifen
{
    public abstract class XmlModelReader : ModelReaderBase
    {
        public XmlReader Reader;

        public abstract DomainObject CreateItem(ModelWorkspace workspace, Entity entity, Guid id);

        public abstract void ApplyValue(DomainObject target, AttributeDef attribute, object value);

        public XmlModelReader(XmlReader xmlreader)
        {
            Reader = xmlreader;
        }

        /// <summary>
        /// Creates a new view node parsing the xml from the reader
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public DomainObject ReadElement(ModelWorkspace workspace)
        {
            //	read type of object
            Entity objClient = workspace.Model.Entities[Reader.LocalName];

            // The element's local name selects the entity from the workspace model, so the reader
            // must already sit on that element.
            return ReadObject(workspace, objClient);
        }

        public override DomainObject ReadObject(ModelWorkspace workspace, Entity entity)
        {
            Guid id = DataTypeUtil.ToGuid(Reader.GetAttribute("id"));
            DomainObject item = CreateItem(workspace, entity, id);

            // A self-closing element has no end tag, so one Read moves past it and the item is
            // returned with no properties applied.
            if (Reader.IsEmptyElement)
            {
                // if it is empty element, advance
                Reader.Read();
                return item;
            }

            //	advance to first element
            Reader.Read();

            // Separate start and end tags with nothing between them land here, and the Read steps
            // past the end tag.
            if (Reader.NodeType == XmlNodeType.EndElement)
            {
                //	advance to first element
                Reader.Read();

                return item;
            }

            // ReadProperties stops on this element's end tag, and the next Read moves past it.
            ReadProperties(item);

            //	advance to first element
            Reader.Read();

            return item;
        }

        public override WorkingCollectionBase ReadCollection(ModelWorkspace workspace, Entity entity)
        {
            WorkingCollectionBase collection = workspace.CreateAccessor(entity);

            if (Reader.IsEmptyElement)
            {
                //	advance to first element
                Reader.Read();
                return collection;
            }

            // The depth is taken before stepping inside, so the loop ends when the reader
            // returns to the parent's end tag.
            int depth = Reader.Depth;

            //	advance to first element
            Reader.Read();

            // Each child element is read as an object of the same entity and only its key is
            // added; other nodes such as whitespace are skipped.
            while (!Reader.EOF && Reader.Depth > depth)
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    Reader.Skip();
                    continue;
                }

                EntityKey key = DomainObject.GetId(ReadObject(workspace, entity));
                collection.AddItem(key);
            }

            //	advance past end element
            Reader.Read();

            return collection;
        }

        public void ReadAllChildren(ModelWorkspace workspace)
        {
            if (Reader.IsEmptyElement)
            {
                //	advance to first element
                Reader.Read();
                return;
            }

            int depth = Reader.Depth;

            //	advance to first element
            Reader.Read();

            while (!Reader.EOF && Reader.Depth > depth)
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    Reader.Skip();
                    continue;
                }

                // Unlike ReadCollection, each child's own element name picks its entity, and the
                // objects read are neither collected nor returned.
                Entity ocActionType = workspace.Model.Entities[Reader.LocalName];
                ReadObject(workspace, ocActionType);
            }

            //	advance past end element
            Reader.Read();
        }

        public void ReadProperties(DomainObject target)
        {
            // Depth is taken on the first child, so the loop covers all siblings and ends on the
            // parent's end tag, leaving the reader there for ReadObject.
            int depth = Reader.Depth;
            while (!Reader.EOF && Reader.Depth >= depth)
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    Reader.Skip();
                    continue;
                }
                // Elements whose attribute matches none of the kinds below are skipped with their
                // subtree.
                AttributeDef attribute = target.Schema.Attributes[Reader.LocalName];

                if (attribute is ClassifiedAttribute)
                {
                    ClassifiedAttribute cellType = (ClassifiedAttribute)attribute;
                    // ReadElementString consumes the whole element, so no Skip is needed; the text
                    // is parsed by the attribute's DataKind.
                    string text = Reader.ReadElementString();
                    ApplyValue(target, cellType, DataTypeUtil.ParseValue(cellType.DataKind, text));
                    continue;
                }

                if (attribute is BranchSelector)
                {
                    BranchSelector peaType = (BranchSelector)attribute;
                    string id = Reader.GetAttribute("id");
                    // A missing or empty id means no related object, so null is applied and the
                    // element is skipped.
                    if (id == null || id == String.Empty)
                    {
                        ApplyValue(target, peaType, null);
                        Reader.Skip();
                        continue;
                    }
                    // The element itself is read as an object of the ActiveKey entity in the
                    // target's session, which also advances the reader past it.
                    DomainObject related = ReadObject(target.Session, peaType.ActiveKey);

                    ApplyValue(target, peaType, related);
                    continue;
                }

                if (attribute is EntityRelation)
                {
                    EntityRelation ddType = (EntityRelation)attribute;

                    string entityId = Reader.GetAttribute("entity");
                    string id = Reader.GetAttribute("id");
                    // Both ids are required, and the related object's entity is fetched from the
                    // schema cache by the entity id, so its type comes from the data.
                    if (entityId == null || entityId == String.Empty || id == null || id == String.Empty)
                    {
                        ApplyValue(target, ddType, null);
                        Reader.Skip();
                        continue;
                    }

                    Entity relatedEntity = target.Schema.Cache.FetchEntity(DataTypeUtil.ToGuid(entityId));
                    DomainObject related = ReadObject(target.Session, relatedEntity);

                    ApplyValue(target, ddType, related);
                    continue;
                }

                if (attribute is RowSelector)
                {
                    RowSelector fpType = (RowSelector)attribute;

                    string id = Reader.GetAttribute("id");
                    if (id == null || id == String.Empty)
                    {
                        ApplyValue(target, fpType, null);
                        Reader.Skip();
                        continue;
                    }

                    DomainObject related = ReadObject(target.Session, fpType.Entity3);

                    ApplyValue(target, fpType, related);
                    continue;
                }

                if (attribute is AggregateAttributeDefinition)
                {
                    AggregateAttributeDefinition rcType = (AggregateAttributeDefinition)attribute;
                    // The nested items are read into a new collection before that collection is
                    // applied as the value.
                    RemoteAssociateCollection rcArgs = new RemoteAssociateCollection(target, rcType);

                    ReadNestedItems(rcArgs);

                    ApplyValue(target, rcType, rcArgs);
                    continue;
                }

                if (attribute is AssociationEnd)
                {
                    AssociationEnd icType = (AssociationEnd)attribute;

                    IntersectAttributeRelation icArgs = new IntersectAttributeRelation(target, icType);
                    ReadIntersections(icArgs);

                    ApplyValue(target, icType, icArgs);
                    continue;
                }

                // not identified, skip
                Reader.Skip();
            }
        }

        public void ReadNestedItems(RemoteAssociateCollection items)
        {
            if (Reader.IsEmptyElement)
            {
                //	advance to first element
                Reader.Read();
                return;
            }

            int depth = Reader.Depth;

            //	advance to first element
            Reader.Read();

            while (!Reader.EOF && Reader.Depth > depth)
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    Reader.Skip();
                    continue;
                }

                // Each nested item is created in the collection's working set and has its
                // Associate attribute set to the parent before its key is added.
                DomainObject item = ReadObject(items.WorkingSet, items.ElementType);

                ApplyValue(item, items.Associate, items.Parent);
                items.AddItem(DomainObject.GetId(item));
            }

            //	advance past end element
            Reader.Read();
        }

        public void ReadIntersections(IntersectAttributeRelation relation)
        {

            if (Reader.IsEmptyElement)
            {
                //	advance to first element
                Reader.Read();
                return;
            }

            int depth = Reader.Depth;

            //	advance to first element
            Reader.Read();

            while (!Reader.EOF && Reader.Depth > depth)
            {
                if (Reader.NodeType != XmlNodeType.Element)
                {
                    Reader.Skip();
                    continue;
                }

                // The intersect attribute gives the id of the link object, which is created as an
                // item of the active end's Document entity.
                string intersectId = Reader.GetAttribute("intersect");
                Guid intersectGuid = DataTypeUtil.ToGuid(intersectId);

                DomainObject item = ReadObject(relation.WorkingSet, relation.ElementType);
                DomainObject intersection =
                    CreateItem(relation.WorkingSet, relation.IntersectAttribute.ActiveEnd.Document, intersectGuid);

                // Key order depends on which side owns the intersect attribute: the working
                // object's key precedes the item's when the active end's OwnerItem is this
                // attribute, and follows it otherwise.
                if (AttributeDef.IsSameAs(relation.IntersectAttribute.ActiveEnd.OwnerItem, relation.IntersectAttribute))
                    relation.WorkingSet.AddRelation
                        (DomainObject.GetId(intersection),
                        DomainObject.GetId(relation.WorkingObject),
                        DomainObject.GetId(item));
                else
                    relation.WorkingSet.AddRelation
                        (DomainObject.GetId(intersection),
                        DomainObject.GetId(item),
                        DomainObject.GetId(relation.WorkingObject));

                // The related item, not the link object, is added to the relation.
                relation.Add(item);
                continue;
            }

            //	advance past end element
            Reader.Read();
        }
    }
}

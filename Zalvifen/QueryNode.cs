/*
 * A tree of query plan nodes. Each node holds an entity and a LinkSet whose keys are the
 * attributes to query; for a followed relation the stored value is a child node for the target
 * entity. AddLink, AddPath and the Ensure methods build the tree, walking a path hop by hop and
 * creating children, and ReadXml rebuilds it from XML. OptionFlags widens the tree: HasChild also
 * accepts attributes that AttributeFlags includes for the flags, and FindChild creates children on
 * demand under bits 8 and 16. WriteXml and ReadXml share alias names, so a node reached twice is
 * written once and referenced by alias afterwards.
 */
using System.Xml;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
namespace Zalvifen
{
    public class QueryNode
        : ITreeNode, INavigable
    {
        //node tag names...
        public const string AliasAttribute = "alias";
        public const string ReferenceAttribute = "ref";
        public const string MagicAttribute = "magic";
        public const string ColumnElement = "column";
        public const string AttributeElement = "attribute";

        /// <summary>
        /// Shared by all nodes, and incremented with Interlocked so that names stay unique when
        /// nodes are created on several threads.
        /// </summary>
        public static long NodeCounter = 0;
        /// <summary>
        /// out put name
        /// </summary>
        public static string NextName
        {
            // Each read takes the next counter value in lowercase hex: the first call yields "x1",
            // the tenth "xa" and the sixteenth "x10".
            get { return "x" + Interlocked.Increment(ref NodeCounter).ToString("x"); }
        }

        /// <summary>
        /// The entity whose attributes this node's names and paths are resolved against.
        /// </summary>
        public Entity Model = null;

        public Entity Entity
        {
            get { return Model; }
        }
        /// <summary>
        /// Both interface views report the node's entity.
        /// </summary>
        Entity ITreeNode.ParentNode { get { return Entity; } }
        Entity INavigable.Location { get { return Entity; } }

        #region output variable reference assistent functions

        /// <summary>
        /// Output variable name which is generated from a running counter
        /// </summary>
        public string NodeName = NextName;

        /// <summary>
        /// Fixed when the node is constructed. WriteXml writes it as the alias, but ReadXml uses
        /// the alias only as a lookup key, so a node read back gets a fresh name.
        /// </summary>
        public string Name
        {
            get { return NodeName; }
        }

        #endregion

        #region more queryentry extensions: magic etc...

        /// <summary>
        /// The only bits tested here are 1024 in FilteredLinks and 8 and 16 in FindChild; the whole
        /// value goes to AttributeFlags.IsIncluded.
        /// </summary>
        public int OptionFlags = 0;
        /// <summary>
        /// Get or set the magic word.
        /// </summary>
        public int Options
        {
            // Options and OptionFlags are the same value; assigning through either replaces every
            // bit.
            get { return OptionFlags; }
            set { OptionFlags = value; }
        }


        /// <summary>
        /// The keys are the attributes added to this node; SetLinkNode stores a child node as the
        /// value, and AddLink stores null.
        /// </summary>
        public ValueAdapter LinkSet = new ValueAdapter();
        public IEnumerable LinkList
        {
            get { return LinkSet.Keys; }
        }
        #endregion

        #region query entry constructors: QueryEntry(entity[,magicword]); QueryEntry(entity[,props...])
        /// <summary>
        /// Chains to the other constructor with no names and then stores the flags, so that
        /// constructor's AddAttributes runs while the flags are still 0.
        /// </summary>
        public QueryNode(Entity entity, int magicWord)
            : this(entity, new string[0])
        {
            OptionFlags = magicWord;
        }

        public QueryNode(Entity entity, params string[] attributeNames)
        {
            // Model has to be set before AddAttributes, because every name is resolved through
            // Model.Attributes.
            Model = entity;
            LinkSet = new ValueAdapter();
            AddAttributes(attributeNames);
        }
        #endregion


        /// <summary>
        /// Get the final collection to query in database. 
        /// Without options, the links added so far are returned.
        /// </summary>
        public IEnumerable FilteredLinks
        {
            get
            {
                // With flags 0 only the added links are returned. Without bit 1024 a
                // FilteredAttributeEnumerator over this node is returned. With bit 1024, every
                // entity attribute that HasChild accepts is passed to AddLink, so reading this
                // property permanently adds those attributes to LinkSet.
                if (OptionFlags == 0) return LinkSet.Keys;

                if ((OptionFlags & 1024) == 0)
                    return new FilteredAttributeEnumerator(this);

                foreach (AttributeDef p in Model.Attributes)
                    if (HasChild(p)) AddLink(p);
                return LinkSet.Keys;
            }
        }

        /// <summary>
        /// Checks whether the prop has been added or is included by the magic word.
        /// </summary>
        public virtual bool HasChild(AttributeDef prop)
        {
            // True for an attribute already in LinkSet; otherwise the answer comes from
            // AttributeFlags.IsIncluded for the current flags, which is consulted even when the
            // flags are 0.
            if (LinkSet.HasValue(prop)) return true;
            return AttributeFlags.IsIncluded(prop, OptionFlags);
        }

        /// <summary>
        /// Bits only accumulate here; only assigning Options clears any of them.
        /// </summary>
        public void AddOptions(int mask)
        {
            OptionFlags |= mask;
        }

        /// <summary>
        /// Add direct link(single link) property by its name
        /// </summary>
        public void AddLinkByName(string propName) { AddLink(Model.Attributes[propName]); }

        /// <summary>
        /// Add specified property to internal collection if not added.
        /// </summary>
        public void AddLink(AttributeDef attribute)
        {
            // A LazyEntityCollection is not stored itself; its Source path is added instead, which
            // can create intermediate child nodes. Any other attribute is stored once, and an
            // attribute already present keeps its existing value, so a child node is never
            // overwritten by null.
            if (attribute is LazyEntityCollection)
            {
                LazyEntityCollection lazy = attribute as LazyEntityCollection;
                AddPath(lazy.Source);
                return;
            }

            if (!LinkSet.HasValue(attribute))
            {
                LinkSet.SetProperty(attribute, null);
            }
        }

        /// <summary>
        /// Add the end property of the path to the node the path leads to.
        /// </summary>
        public void AddPath(IRowCollection path)
        {
            // An empty path is rebuilt as a FlatAttributeList and handled again. This same step
            // opens FindPath and EnsurePath.
            if (path.IsEmpty)
            {
                FlatAttributeList hops = new FlatAttributeList(path);
                AddPath(hops);
                return;
            }

            // Every hop except the last is ensured as a child, and the last hop is added on the
            // node reached. For a path a.b.c, children are ensured for a and b, and c is linked on
            // the b node.
            QueryNode plan = EnsurePath(path);
            plan.AddLink(path.Last);
        }

        /// <summary>
        /// Add specified property names
        /// </summary>
        public void AddAttributes(params string[] names)
        {
            foreach (string propName in names) AddLink(Model.Attributes[propName]);
        }

        #region big codes for constructing query plan tree
        /// <summary>
        /// Follow the path through the existing child nodes to the node of its last hop.
        /// </summary>
        public QueryNode FindPath(IRowCollection path)
        {
            if (path.IsEmpty)
            {
                FlatAttributeList hops = new FlatAttributeList(path);
                return FindPath(hops);
            }

            // Follows every hop except the last through FindChild, so a hop succeeds only for an
            // existing child or one the flags let FindChild create, and any miss returns null. A
            // one-hop path returns this node.
            QueryNode plan = this;
            for (int i = 0; i < path.Size - 1; i++)
            {
                plan = plan.FindChild(path[i]);
                if (plan == null) return null;
            }
            return plan;
        }

        /// <summary>
        /// Get the query plan chain of specified path(from this QueryPlan).
        /// If there's not mathced QueryPlan exist, then create new one and append it 
        /// to current branch.
        /// </summary>
        public QueryNode EnsurePath(IRowCollection path)
        {
            if (path.IsEmpty)
            {
                FlatAttributeList hops = new FlatAttributeList(path);
                return EnsurePath(hops);
            }

            // Walks the same hops as FindPath, but through EnsureChild, so a missing hop is
            // created instead of ending the walk with null.
            QueryNode plan = this;
            for (int i = 0; i < path.Size - 1; i++)
            {
                plan = plan.EnsureChild(path[i]);
            }
            return plan;
        }

        /// <summary>
        /// Get the QueryPlan by specified attribute name.
        /// </summary>
        public QueryNode EnsureNamedChild(string name)
        {
            return EnsureChild(Entity.Attributes[name]);
        }

        /// <summary>
        /// Get the QueryPlan by attribute name and specified join type.
        /// </summary>
        public QueryNode EnsureNamedChildWithOptions(string name, int jointype)
        {
            // The join type is ORed into the child's flags, as EnsureChildWithOptions does.
            QueryNode plan = EnsureChildWithOptions(Entity.Attributes[name], jointype);

            return plan;
        }

        /// <summary>
        /// Get sub plan by specified property and add the join type to the dest plan.
        /// </summary>
        public QueryNode EnsureChildWithOptions(IRowCollection path, int options)
        {
            QueryNode plan = EnsureChild(path);
            // ORing keeps bits already set: an existing child with flags 8 that is passed 16 ends
            // with flags 24.
            plan.Options |= options;
            return plan;
        }

        /// <summary>
        /// Get or create the next QueryPlan for the end attribute of the path.
        /// </summary>
        public QueryNode EnsureChild(IRowCollection path)
        {
            // The node to attach to is the one FindPath reaches for this path. If its LinkSet
            // already gives a child for the last attribute, that child is returned unchanged.
            QueryNode plan = FindPath(path);
            AttributeDef end = path.Last;

            // The child is looked up in the link set of the node that FindPath returned.
            QueryNode dest = (QueryNode)plan.LinkSet.ConvertTo(end);
            if (dest == null)
            {
                // A new child starts with no flags and no links. Each attribute kind names its
                // target entity differently (ActiveKey, Entity3 or Entity2), and any other kind
                // throws SessionException.
                if (end is BranchSelector)
                {
                    BranchSelector asso = end as BranchSelector;
                    dest = new QueryNode(asso.ActiveKey);
                    plan.SetLinkNode(asso, dest);
                }
                else if (end is RowSelector)
                {
                    RowSelector m2o = end as RowSelector;
                    dest = new QueryNode(m2o.Entity3);
                    plan.SetLinkNode(m2o, dest);
                }
                else if (end is EntityAttributeBase)
                {
                    EntityAttributeBase col = end as EntityAttributeBase;
                    dest = new QueryNode(col.Entity2);
                    plan.SetLinkNode(col, dest);
                }
                else
                {
                    throw new SessionException(
                        "{0} is not a valid attribute for QueryPlan AddLink method",
                        new object[] { end });
                }
            }
            return dest;
        }

        /// <summary>
        /// In debug builds prop must be an AggregatingRecord or an EntityAttributeBase. The child
        /// replaces whatever was stored for prop before.
        /// </summary>
        public void SetLinkNode(AttributeDef prop, QueryNode sub)
        {
            DebugAssert.AssertTrue(prop is AggregatingRecord || prop is EntityAttributeBase);
            LinkSet.SetProperty(prop, sub);
        }

        //just used to client customerize the behavior, Async or queue...
        INavigable INavigable.NavigateTo(AttributeDef attribute) { return FindChild(attribute); }

        /// <summary>
        /// Get the next query plan of the query plan chain.
        /// An existing one is returned, else it is created when the options allow it.
        /// </summary>
        /// <param name="attribute">property which returns next query plan</param>
        /// <returns></returns>
        public QueryNode FindChild(AttributeDef attribute)
        {
            // Returns null at once for an attribute that HasChild rejects, and returns an existing
            // child as it is.
            if (!HasChild(attribute)) return null;

            //  Get plan from collection
            QueryNode plan = (QueryNode)LinkSet.ConvertTo(attribute);
            if (plan != null)
                return plan;

            // create new query entry for RefEntityClass
            switch (attribute.TypeName)
            {
                case "associate":
                    {
                        var asso = attribute as BranchSelector;
                        // An associate attribute gets a new child when bit 16 is set, or when bit
                        // 8 is set and the association aggregates.
                        if ((OptionFlags & 16) != 0 ||
                            ((OptionFlags & 8) != 0 && asso.IsAggregating))
                        {
                            plan = new QueryNode(asso.ActiveKey, OptionFlags);
                            SetLinkNode(asso, plan);
                        }
                    }
                    break;
                case "collection":
                    {
                        var col = attribute as AggregateAttributeDefinition;
                        // Under bit 8, only aggregating collections get a child node.
                        if ((OptionFlags & 8) != 0 && col.IsAggregating)
                        {
                            // A new child inherits this node's flags, so the same rule applies
                            // further down the tree. For example, flags 8 on an aggregating
                            // collection create a child with flags 8, while flags 16 alone create
                            // no child for a collection.
                            plan = new QueryNode(col.Entity2, OptionFlags);
                            SetLinkNode(col, plan);
                        }
                    }
                    break;
            }

            return plan;
        }

        #endregion

        #region write xml for multi-hop and multi-times query condition
        /// <summary>
        /// Only save next plan of query chain.
        /// If no one uses linql through multi-plans(constructed by AddLink) chain, we can simplify the 
        /// whole xml output to this.
        /// </summary>
        public void WriteXml(XmlWriter writer, Hashtable written)
        {
            // Writes onto the element the caller has already opened, so the caller must open and
            // close it. The flags are written only when they are non-zero.
            writer.WriteAttributeString(AliasAttribute, Name);
            if (OptionFlags != 0)
                writer.WriteAttributeString(MagicAttribute, Options.ToString());
            // The node is recorded before its links are written, so a node reached again,
            // including a cycle back to an ancestor, is written as a reference instead of being
            // expanded.
            written[this] = Name;

            foreach (AttributeDef prop in this.LinkList)
            {
                // Children come from FindChild, so under bits 8 or 16 writing can itself add child
                // nodes.
                var nextPlan = FindChild(prop);
                // With no child, the column element carries only the attribute name.
                if (nextPlan == null)
                {
                    writer.WriteStartElement(ColumnElement);
                    writer.WriteAttributeString(AttributeElement, prop.Name);
                    writer.WriteEndElement();
                }
                else if (written[nextPlan] == null)
                {
                    writer.WriteStartElement(ColumnElement);
                    writer.WriteAttributeString(AttributeElement, prop.Name);
                    nextPlan.WriteXml(writer, written);
                    writer.WriteEndElement();
                }
                else
                {
                    // On a later visit, only the child's alias is written, as the ref attribute.
                    writer.WriteStartElement(ColumnElement);
                    writer.WriteAttributeString(AttributeElement, prop.Name);
                    writer.WriteAttributeString(ReferenceAttribute, nextPlan.Name);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// The reader must be positioned on this node's element. The call returns with the reader
        /// past that element, so the caller's loop continues at the next sibling.
        /// </summary>
        public static QueryNode ReadXml(Entity entity,
            XmlReader reader, Hashtable aliases)
        {
            // A ref returns the node already registered under that alias and skips the element; an
            // alias that has not been read yet gives null.
            string refAlias = reader.GetAttribute(ReferenceAttribute);
            if (refAlias != null)
            {
                reader.Skip();
                return (QueryNode)aliases[refAlias];
            }

            QueryNode plan = new QueryNode(entity);
            string alias = reader.GetAttribute(AliasAttribute);
            // The alias is registered before the children are read, so refs nested inside this
            // element resolve to this node. The alias attribute must be present, because Hashtable
            // rejects a null key.
            aliases[alias] = plan;

            string magic = reader.GetAttribute(MagicAttribute);
            // Without a magic attribute the node keeps flags 0.
            if (magic != null) plan.Options = DataTypeUtil.ToInt32(magic);

            // An empty element has no children; Read moves past it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return plan;
            }

            // The children are the nodes deeper than this element, so the loop stops at its end
            // tag.
            int depth = reader.Depth;
            reader.Read();
            while (!reader.EOF && reader.Depth > depth)
            {
                // Text, comments and whitespace between columns are skipped.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }

                switch (reader.LocalName)
                {
                    case ColumnElement:
                        {
                            string attr = reader.GetAttribute(AttributeElement);
                            AttributeDef px = entity.Attributes[attr];
                            // A name that resolves to no attribute of the entity is skipped
                            // instead of failing.
                            if (AttributeDef.IsSameAs(px, null))
                            {
                                reader.Skip();
                                break;
                            }

                            // The type checks run in this order, so an attribute that matches an
                            // earlier type takes that branch. Classified attributes and
                            // EntityRelation always become plain links.
                            if (px is ClassifiedAttribute)
                            {
                                plan.AddLink(px);
                                reader.Skip();
                            }
                            else if (px is BranchSelector)
                            {
                                var asso = px as BranchSelector;
                                // An empty column element with neither ref nor alias, such as
                                // <column attribute="x"/>, carries no child, so it becomes a plain
                                // link.
                                if (!reader.IsEmptyElement
                                    || reader.GetAttribute(ReferenceAttribute) != null
                                    || reader.GetAttribute(AliasAttribute) != null)
                                {
                                    // The recursive call starts on the column element itself and
                                    // reads alias, ref and magic from it, matching the way
                                    // WriteXml nests a child inside its column element.
                                    QueryNode subPlan = ReadXml(asso.ActiveKey, reader, aliases);
                                    plan.SetLinkNode(px, subPlan);
                                }
                                else
                                {
                                    plan.AddLink(asso);
                                    reader.Skip();
                                }
                            }
                            else if (px is EntityRelation)
                            {
                                var agg = px as EntityRelation;
                                plan.AddLink(agg);
                                reader.Skip();
                            }
                            else if (px is RowSelector)
                            {
                                var m2o = px as RowSelector;
                                if (!reader.IsEmptyElement
                                    || reader.GetAttribute(ReferenceAttribute) != null
                                    || reader.GetAttribute(AliasAttribute) != null)
                                {
                                    QueryNode subPlan = ReadXml(m2o.Entity3, reader, aliases);
                                    plan.SetLinkNode(px, subPlan);
                                }
                                else
                                {
                                    plan.AddLink(m2o);
                                    reader.Skip();
                                }

                            }
                            else if (px is AggregateAttributeDefinition)
                            {
                                var col = px as AggregateAttributeDefinition;
                                if (!reader.IsEmptyElement
                                    || reader.GetAttribute(ReferenceAttribute) != null
                                    || reader.GetAttribute(AliasAttribute) != null)
                                {
                                    QueryNode subPlan = ReadXml(col.Entity2, reader, aliases);
                                    plan.SetLinkNode(px, subPlan);
                                }
                                else
                                {
                                    plan.AddLink(col);
                                    reader.Skip();
                                }
                            }
                            else if (px is AssociationEnd)
                            {
                                var inter = px as AssociationEnd;
                                if (!reader.IsEmptyElement
                                    || reader.GetAttribute(ReferenceAttribute) != null
                                    || reader.GetAttribute(AliasAttribute) != null)
                                {
                                    QueryNode subPlan = ReadXml(inter.Entity2, reader, aliases);
                                    plan.SetLinkNode(px, subPlan);
                                }
                                else
                                {
                                    plan.AddLink(inter);
                                    reader.Skip();
                                }
                            }
                            else
                            {
                                // Any other attribute kind stops reading with an exception.
                                throw new FormattedException3("unknown attribute type.", new object[0]);
                            }
                        } break;

                    // Elements other than column are skipped together with their content.
                    default: reader.Skip(); break;
                }
            }
            // Consumes this node's end tag.
            reader.Read();
            return plan;
        }
        #endregion
    }
}

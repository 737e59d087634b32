/*
 * Holds the metadata of one relation between entities, read from XML. The related model, entities
 * and attributes are kept as Guid ids and resolved through the shared MetadataStore on each
 * property access. ReadXml fills the plain string fields directly. For each reference element with
 * content, it loads the nested definition into the same store with a GetOrCreate method, so the
 * properties can later find it with the matching Fetch method. Create picks the subclass for a
 * relation type string, and equality and hashing rest on the Guid alone.
 */
using System;
using System.Xml;

namespace Zalvifen
{
    public class Relationship
    {
        /// <summary>
        /// Internal, so relations are built inside this assembly, through Create or subclasses; the
        /// cache is kept to resolve every reference id later.
        /// </summary>
        [Marker]
        internal Relationship(System.Guid id, MetadataStore cache)
        {
            IdValue = id;
            CacheValue = cache;
        }

        public System.Guid Id { get { return IdValue; } }

        public MetadataStore Cache { get { return CacheValue; } }

        /// <summary>
        /// Walks the elements while the reader stays at or below the starting depth. Recognised
        /// scalar elements are parsed by type name, and empty ones stay null. Non-element nodes and
        /// unknown elements are skipped along with their content.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                string TmpStr;
                EntityModel tmprln;
                Entity tmpent;
                AttributeDef TmpAttr;
                switch (reader.LocalName)
                {
                    case "relationname":
                        // ReadElementString consumes the element and moves the reader on, so these
                        // cases need no extra Read.
                        TmpStr = reader.ReadElementString();
                        RelationNameValue = string.IsNullOrEmpty(TmpStr) ? null : (string)DataTypeUtil.ParseValue("string", TmpStr);
                        break;
                    case "relationtype":
                        TmpStr = reader.ReadElementString();
                        RelationTypeValue = string.IsNullOrEmpty(TmpStr) ? null : (string)DataTypeUtil.ParseValue("enum", TmpStr);
                        break;
                    case "displayname":
                        TmpStr = reader.ReadElementString();
                        DisplayNameValue = string.IsNullOrEmpty(TmpStr) ? null : (string)DataTypeUtil.ParseValue("string", TmpStr);
                        break;
                    case "csname":
                        TmpStr = reader.ReadElementString();
                        CsNameValue = string.IsNullOrEmpty(TmpStr) ? null : (string)DataTypeUtil.ParseValue("string", TmpStr);
                        break;
                    case "dbname":
                        TmpStr = reader.ReadElementString();
                        DbNameValue = string.IsNullOrEmpty(TmpStr) ? null : (string)DataTypeUtil.ParseValue("string", TmpStr);
                        break;
                    case "model":
                        // The model reference needs only an id. The entity and attribute
                        // references below also need a type attribute, which is handed to the
                        // store's GetOrCreate call.
                        ModelId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            // A nested model is read only when the element has content and a
                            // non-empty id; the id is stored either way.
                            if (ModelId != Guid.Empty)
                            {
                                tmprln = CacheValue.GetOrCreateModel(ModelId);
                                tmprln.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    // Each reference below follows one pattern: the id is stored even when no
                    // nested definition is read, and resolution waits until a property asks the
                    // store.
                    case "fromentity":
                        FromEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (FromEntityId != Guid.Empty && TmpStr != null)
                            {
                                tmpent = CacheValue.GetOrCreateEntity(FromEntityId, TmpStr);
                                tmpent.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    case "fromattribute":
                        FromAttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (FromAttributeId != Guid.Empty && TmpStr != null)
                            {
                                TmpAttr = CacheValue.GetOrCreateAttribute(FromAttributeId, TmpStr);
                                TmpAttr.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    case "toentity":
                        ToEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (ToEntityId != Guid.Empty && TmpStr != null)
                            {
                                tmpent = CacheValue.GetOrCreateEntity(ToEntityId, TmpStr);
                                tmpent.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    case "toattribute":
                        ToAttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (ToAttributeId != Guid.Empty && TmpStr != null)
                            {
                                TmpAttr = CacheValue.GetOrCreateAttribute(ToAttributeId, TmpStr);
                                TmpAttr.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    // The intersect entity is loaded into the store like the from and to entities.
                    case "intersectentity":
                        IntersectEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (IntersectEntityId != Guid.Empty && TmpStr != null)
                            {
                                tmpent = CacheValue.GetOrCreateEntity(IntersectEntityId, TmpStr);
                                tmpent.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    // indexby and orderby name attributes and load them with GetOrCreateAttribute,
                    // like the from and to attributes.
                    case "indexby":
                        IndexById = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (IndexById != Guid.Empty && TmpStr != null)
                            {
                                TmpAttr = CacheValue.GetOrCreateAttribute(IndexById, TmpStr);
                                TmpAttr.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    case "orderby":
                        OrderById = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        TmpStr = reader.GetAttribute("type");
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (OrderById != Guid.Empty && TmpStr != null)
                            {
                                TmpAttr = CacheValue.GetOrCreateAttribute(OrderById, TmpStr);
                                TmpAttr.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    // Unknown elements are skipped whole, with their subtree.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        public string RelationName { get { return RelationNameValue; } }

        public string DisplayName { get { return DisplayNameValue; } }

        public string CsName { get { return CsNameValue; } }

        /// <summary>
        /// Prefixes the model's name to the stored database name. This reads Model, so it needs a
        /// non-empty ModelId; otherwise Model is null and the access throws NullReferenceException.
        /// </summary>
        public string FullDbName { get { return Model.Name + DbNameValue; } }

        public string RelationType { get { return RelationTypeValue; } }

        /// <summary>
        /// Each reference property returns null for an empty id and otherwise asks the store on
        /// every call, so this object caches nothing.
        /// </summary>
        public EntityModel Model { get { return ModelId != Guid.Empty ? CacheValue.FetchModel(ModelId) : null; } }

        public Entity FromEntity { get { return FromEntityId != Guid.Empty ? CacheValue.FetchEntity(FromEntityId) : null; } }

        public AttributeDef FromAttribute { get { return FromAttributeId != Guid.Empty ? CacheValue.FetchAttribute(FromAttributeId) : null; } }

        public Entity ToEntity { get { return ToEntityId != Guid.Empty ? CacheValue.FetchEntity(ToEntityId) : null; } }

        public AttributeDef ToAttribute { get { return ToAttributeId != Guid.Empty ? CacheValue.FetchAttribute(ToAttributeId) : null; } }

        /// <summary>
        /// Equal when both are the same reference, including both null, or when both are non-null
        /// with the same Id; null against non-null is unequal.
        /// </summary>
        public static bool operator ==(Relationship left, Relationship right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (!ReferenceEquals(left, null) && !ReferenceEquals(right, null)) return left.Id == right.Id;
            else return false;
        }

        public static bool operator !=(Relationship left, Relationship right)
        {
            if (ReferenceEquals(left, right)) return false;
            if (!ReferenceEquals(left, null) && !ReferenceEquals(right, null)) return left.Id != right.Id;
            else return true;
        }

        /// <summary>
        /// Returns the display name, which is null when no displayname element was read.
        /// </summary>
        public override string ToString()
        {
            return DisplayNameValue;
        }

        /// <summary>
        /// Matches any Relationship subclass with the same Id, whatever its concrete type.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Relationship && ((Relationship)obj).Id == Id;
        }

        /// <summary>
        /// Hashes only the Id, matching Equals and the operators.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Exact, case-sensitive match on the relation type; any other string, null included,
        /// throws FormattedException3 with the type in the message.
        /// </summary>
        public static Relationship Create(System.Guid id, string relationType, MetadataStore cache)
        {
            switch (relationType)
            {
                case "associate": return new CachedRecord(id, cache);
                case "doublelink": return new ModelEntity(id, cache);
                case "collection": return new RelationAttribute(id, cache);
                case "intersect": return new RelatedItemLoader(id, cache);
                case "foreign": return new CachedEntity(id, cache);
                default: throw new FormattedException3("Unknown relation type {0}", relationType);
            }
        }

        /// <summary>
        /// Ids of referenced definitions, Guid.Empty until ReadXml sees the matching element.
        /// </summary>
        public System.Guid ModelId = Guid.Empty;
        public System.Guid FromEntityId = Guid.Empty;
        public System.Guid FromAttributeId = Guid.Empty;
        public System.Guid ToEntityId = Guid.Empty;
        public System.Guid ToAttributeId = Guid.Empty;
        public System.Guid IntersectEntityId = Guid.Empty;
        public System.Guid IndexById = Guid.Empty;
        public System.Guid OrderById = Guid.Empty;
        /// <summary>
        /// Raw strings from ReadXml, null when the element was missing or empty.
        /// </summary>
        public string RelationNameValue = null;
        public string RelationTypeValue = null;
        public string DisplayNameValue = null;
        public string CsNameValue = null;
        public string DbNameValue = null;
        public System.Guid IdValue = Guid.Empty;
        public MetadataStore CacheValue = null;
    }
}

/*
 * Holds one node of an expression tree read from metadata XML: its kind, data type, literal value,
 * the site it applies to, its child operands and its parent. All of these nodes are registered by
 * Guid in a shared MetadataStore. ReadXml fills the fields from child elements and hands the
 * reader on to definitions obtained from the same store for nested operand and parent elements, so
 * the tree is built as the XML is read. Expression turns the node into an IValueProvider on first
 * use by dispatching on its kind. Identity and equality rest only on the Guid.
 */
using System;
using System.Xml;

namespace Zalvifen
{
    public class ExpressionDefinition
    {
        /// <summary>
        /// Public fields hold the parsed values; the read-only properties below expose the same
        /// values under other names.
        /// </summary>
        public string ParameterName = null;
        public int ParameterCode = 0;
        public int Order = 0;
        public string DataType = null;
        public string MemoValue = null;
        public Guid ObjectId = System.Guid.Empty;
        public string UseType = null;
        public string Alias = null;
        public Guid SiteEntityId = System.Guid.Empty;
        public Guid SiteId = System.Guid.Empty;
        public string ParameterType = null;
        public ChildItemSet Parameters = null;
        public Guid ParentId = System.Guid.Empty;
        public Guid Key = System.Guid.Empty;
        public MetadataStore CacheStore = null;
        /// <summary>
        /// Holds the built value provider; the Expression property fills it on first access.
        /// </summary>
        public IValueProvider Compiled = null;
        [Marker]
        internal ExpressionDefinition(Guid id, MetadataStore cache)
        {
            Key = id;
            CacheStore = cache;
        }
        public Guid Id { get { return Key; } }
        public MetadataStore Cache { get { return CacheStore; } }
        public void ReadXml(XmlReader reader)
        {
            // The starting depth bounds the loop: it reads sibling elements until the reader
            // leaves this level or the input ends.
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                // Text, whitespace and end tags are skipped so that only element nodes reach the
                // switch.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                switch (reader.LocalName)
                {
                    case "parametername":
                        // The value variable declared here is reused by the later cases, because
                        // the whole switch shares one scope. An empty element leaves the field at
                        // its default; otherwise the text is converted with the named data type.
                        string value = reader.ReadElementString();
                        ParameterName = string.IsNullOrEmpty(value) ? null : (string)Zalvifen.DataTypeUtil.ParseValue("string", value);
                        break;
                    case "parametercode":
                        value = reader.ReadElementString();
                        ParameterCode = string.IsNullOrEmpty(value) ? 0 : (int)Zalvifen.DataTypeUtil.ParseValue("integer", value);
                        break;
                    case "order":
                        value = reader.ReadElementString();
                        Order = string.IsNullOrEmpty(value) ? 0 : (int)Zalvifen.DataTypeUtil.ParseValue("integer", value);
                        break;
                    case "datatype":
                        value = reader.ReadElementString();
                        DataType = string.IsNullOrEmpty(value) ? null : (string)Zalvifen.DataTypeUtil.ParseValue("string", value);
                        break;
                    case "value":
                        value = reader.ReadElementString();
                        MemoValue = string.IsNullOrEmpty(value) ? null : (string)Zalvifen.DataTypeUtil.ParseValue("memo", value);
                        break;
                    case "objectid":
                        value = reader.ReadElementString();
                        ObjectId = string.IsNullOrEmpty(value) ? System.Guid.Empty : (System.Guid)Zalvifen.DataTypeUtil.ParseValue("guid", value);
                        break;
                    case "usetype":
                        value = reader.ReadElementString();
                        UseType = string.IsNullOrEmpty(value) ? null : (string)Zalvifen.DataTypeUtil.ParseValue("enum", value);
                        break;
                    case "alias":
                        value = reader.ReadElementString();
                        Alias = string.IsNullOrEmpty(value) ? null : (string)Zalvifen.DataTypeUtil.ParseValue("string", value);
                        break;
                    case "site":
                        // The site element carries its data in the "entity" and "id" attributes,
                        // each with Guid.Empty as the default. Skip then passes over the element
                        // and any content it has.
                        SiteEntityId = Zalvifen.DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("entity"), System.Guid.Empty);
                        SiteId = Zalvifen.DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        reader.Skip();
                        break;
                    case "parametertype":
                        value = reader.ReadElementString();
                        ParameterType = string.IsNullOrEmpty(value) ? null : (string)Zalvifen.DataTypeUtil.ParseValue("enum", value);
                        break;
                    case "parameters":
                        // The operand set is fetched or created in the store under this
                        // definition's Id, so reading the same Id twice fills the same set.
                        Parameters = CacheStore.GetOrCreateParameters(this.Id);
                        // Children are read only when the element has any; the following Read
                        // advances the reader once more before the loop continues.
                        if (XmlHelper.AdvanceToChild(reader)) Parameters.ReadXml(reader);
                        reader.Read();
                        break;
                    case "parent":
                        ParentId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
                        // Nested content is read into the store's definition for the parent Id.
                        // When the id is empty, that nested content is not read here.
                        if (XmlHelper.AdvanceToChild(reader) && ParentId != System.Guid.Empty)
                        {
                            var parent = CacheStore.GetOrCreateParameter(ParentId);
                            parent.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    default:
                        // Unknown elements are skipped whole, so extra elements in the XML are
                        // ignored.
                        reader.Skip();
                        break;
                }
            }
        }
        // operator overloads
        public static bool operator ==(ExpressionDefinition left, ExpressionDefinition right)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(left, right))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            // Return true if the fields match:
            return left.Id == right.Id;
        }

        public static bool operator !=(ExpressionDefinition left, ExpressionDefinition right)
        {
            // Defined through == so that the two operators always agree.
            return !(left == right);
        }

        public override string ToString()
        {
            // The "B" format writes the Guid in braces, with hyphens between its groups.
            return Id.ToString("B");
        }

        public override bool Equals(object obj)
        {
            // Matches operator == in depending on Id alone; GetHashCode below uses the same Id, so
            // hashed collections agree with equality.
            return obj is ExpressionDefinition && ((ExpressionDefinition)obj).Id == this.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        // navigational properties
        public string ParamName
        {
            get
            {
                return ParameterName;
            }
        }
        public int ParamCode
        {
            get
            {
                return ParameterCode;
            }
        }
        public string AliasName
        {
            get
            {
                return Alias;
            }
        }
        public int SortOrder
        {
            get
            {
                return Order;
            }
        }
        public string TypeName
        {
            get
            {
                return DataType;
            }
        }
        public string ValueText
        {
            get
            {
                return MemoValue;
            }
        }
        public Guid ObjectGuid
        {
            get
            {
                return ObjectId;
            }
        }
        public string UseTypeName
        {
            get
            {
                return UseType;
            }
        }
        public string Kind
        {
            get
            {
                return ParameterType;
            }
        }
        public ExpressionDefinition Parent
        {
            get
            {
                // The parent is looked up in the store on each access rather than held; an empty
                // ParentId marks a root node and yields null.
                return ParentId == System.Guid.Empty ? null : Cache.FetchParameter(ParentId);
            }
        }
        public Guid SiteEntity
        {
            get
            {
                return SiteEntityId;
            }
        }
        // the site to which the expression applies
        public Guid SiteKey
        {
            get
            {
                return SiteId;
            }
        }
        public ChildItemSet Operands
        {
            get
            {
                return Parameters;
            }
        }
        public IValueProvider Expression
        {
            get
            {
                // Built once and kept in Compiled. If CreateExpression throws, Compiled stays null
                // and the next access tries again.
                return Compiled == null ? (Compiled = CreateExpression()) : Compiled;
            }
        }
        // construct the operational delegate from the attribute expression
        public IValueProvider CreateExpression()
        {
            // Dispatches on the kind parsed from "parametertype"; a null or unknown kind falls to
            // default and throws ParameterTypeException carrying that kind.
            switch (Kind)
            {
                case "staticvalue":
                    // A literal built from the declared data type and the value text.
                    return new TypedValue(TypeName, ValueText);
                case "selfvalue":
                    return new LookupResolver();
                case "staticobject":
                    return new EntityLookupExpression(this);
                case "propertyvalue":
                    return new AttributePathExpression(this);
                case "ischanged":
                    return new BooleanExpression(this);
                case "iscreated":
                    return new BooleanAttribute(this);
                case "isupdated":
                    return new BooleanAttributeExpression(this);
                case "isdeleted":
                    return new BooleanField(this);
                case "eq":               // primitive relational operator
                    // The relational and logical kinds receive this definition itself, through
                    // which they reach its operands and other fields.
                    return new ChainedCriterion(this);
                case "ne":               // primitive relational operator
                    return new CompositeCondition(this);
                case "gt":               // primitive relational operator
                    return new ConditionGroup2(this);
                case "ge":               // primitive relational operator
                    return new SortOrderRule(this);
                case "lt":               // primitive relational operator
                    return new AscendingCheck(this);
                case "le":               // primitive relational operator
                    return new OrderCondition(this);
                case "null":
                    return new DataTypeExpression(this);
                case "isnull":
                    // Wraps the built expression of the first operand, so Operands must be set and
                    // non-empty. The operand's own Expression is built, and cached, first.
                    return new NotExpression(this.Operands[0].Expression);
                case "and":               // logical operator
                    return new ConjunctionExpression(this);
                case "or":               // logical operator
                    return new AndExpression(this);
                case "not":               // logical operator
                    // Follows the same pattern as "isnull" and likewise needs at least one
                    // operand.
                    return new NotExpression2(this.Operands[0].Expression);
                case "date":
                    return new DateTimeDataType();
                case "contain":
                    return new ContainsCondition(this);
                default:
                    throw new ParameterTypeException(Kind);
            }
        }
    }
}

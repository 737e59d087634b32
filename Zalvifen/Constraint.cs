/*
 * Describes one validation constraint whose fields are filled from XML by ReadXml. Matches and
 * CheckRelations evaluate it against domain objects. Expression turns the stored expression text
 * into a criterion through CriterionFactory, and Target and Rules resolve through the shared
 * MetadataStore. CheckRelations gathers the attribute paths the expression uses and, for each
 * place where a given attribute occurs, calls CheckPath. CheckPath walks that path backwards from
 * the object to the point where the expression is evaluated. Two constraints count as equal when
 * their Id values are equal.
 */
#region Using References
using System;
using System.Collections.Generic;
#endregion

namespace Zalvifen
{
    #region Constraint
    public class Constraint
    {
        #region Defination
        public string constraintName = null;
        public string ConstraintKind = null;
        public string Description = null;
        public string ExpressionText = null;
        public Guid TargetEntityId = Guid.Empty;
        /// <summary>
        /// Set only when ReadXml meets an "attributes" element, from cache.GetRules(Id).
        /// </summary>
        public ChildItem2 Rules = null;
        public Guid ConstraintId = Guid.Empty;
        public MetadataStore cache = null;
        #endregion


        #region Constructor
        /// <summary>
        /// Sets only the id and cache; the name, kind, description, expression and target stay null
        /// or empty until ReadXml fills them.
        /// </summary>
        [Marker]
        internal Constraint(Guid id, MetadataStore cache)
        {
            ConstraintId = id;
            this.cache = cache;
        }

        /// <summary>
        /// Builds an instance tied to the given cache; its descriptive fields are filled by a later
        /// ReadXml call.
        /// </summary>
        public static Constraint Create(Guid id, string kind, MetadataStore cache)
        {
            return new Constraint(id, cache);
        }

        #endregion

        #region Public Properties

        public Guid Id
        {
            get { return ConstraintId; }
        }

        public MetadataStore Cache
        {
            get { return cache; }
        }

        public string Name
        {
            get { return constraintName; }
        }

        public string DescriptionText
        {
            get { return Description; }
        }

        public string ConstraintType
        {
            get { return ConstraintKind; }
        }

        /// <summary>
        /// Resolved through Cache on every access, so it needs a non-null cache; if no target
        /// element was read, the lookup uses Guid.Empty.
        /// </summary>
        public Entity Target
        {
            get { return Cache.FetchEntity(TargetEntityId); }
        }

        public IFolderController Expression
        {
            get
            {
                // A new criterion is parsed from ExpressionText on every get, and null text gives
                // null; the methods below read it once into a local.
                return ExpressionText == null ? null : CriterionFactory.CreateCriterion(XmlStringReader.ToXmlReader(new XmlStringReader(ExpressionText)), Cache);
            }
        }

        #endregion

        #region Constraint Validator
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The loop reads sibling elements at this depth, descending into none itself, and
            // stops at EOF or when the reader climbs above the starting depth.
            int depth = reader.Depth;
            string text;

            while (!reader.EOF && reader.Depth >= depth)
            {
                // Text, whitespace and end-tag nodes are stepped over so that only elements reach
                // the switch.
                if (reader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }

                switch (reader.LocalName)
                {
                    case "constraintname":
                        // ReadElementString consumes the whole element, leaving the reader on the
                        // next node, so no extra Skip is needed.
                        text = reader.ReadElementString();
                        // Empty text gives null instead of being parsed.
                        constraintName = string.IsNullOrEmpty(text) ? null : (String)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "constrainttype":
                        text = reader.ReadElementString();
                        ConstraintKind = string.IsNullOrEmpty(text) ? null : (String)DataTypeUtil.ParseValue("enum", text);
                        break;
                    case "description":
                        text = reader.ReadElementString();
                        Description = string.IsNullOrEmpty(text) ? null : (String)DataTypeUtil.ParseValue("memo", text);
                        break;
                    case "constraintexpr":
                        text = reader.ReadElementString();
                        ExpressionText = string.IsNullOrEmpty(text) ? null : (String)DataTypeUtil.ParseValue("memo", text);
                        break;
                    case "targetentity":
                        // The id comes from the "id" attribute, with Guid.Empty passed as the
                        // fallback; the element's content is then skipped.
                        TargetEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        reader.Skip();
                        break;
                    case "attributes":
                        // Rules is looked up by this constraint's Id before its children are read,
                        // so the Id must already be set.
                        Rules = cache.GetRules(Id);
                        if (XmlHelper.AdvanceToChild(reader)) Rules.ReadXml(reader);
                        // Moves the reader past the current node so the loop resumes at the next
                        // node.
                        reader.Read();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        /// <summary>
        /// A constraint with no expression matches every target.
        /// </summary>
        public virtual bool Matches(DomainObject target)
        {
            IFolderController expression = Expression;
            if (expression == null) return true;
            return expression.IsAllowed(target);
        }

        public virtual bool CheckRelations(DomainObject target, AttributeDef attribute)
        {
            IFolderController expression = Expression;
            if (expression == null) return true;

            // LoadItems fills the list with every attribute path the expression uses.
            List<IRowCollection> paths = new List<IRowCollection>();
            expression.LoadItems(paths);
            foreach (IRowCollection path in paths)
            {
                for (int i = 0; i < path.Size; i++)
                {
                    if (AttributeDef.IsSameAs(path[i], attribute))
                    {
                        // Checking starts from the position where the attribute occurs. For
                        // example, a match at i = 2 calls CheckPath(target, path, 2); any failing
                        // path makes the whole check fail.
                        if (!CheckPath(target, path, i)) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each step moves one position toward the start of the path and follows path[index - 1] to
        /// the next object. At index 0 the expression is evaluated on the object reached. For
        /// example, index 2 follows path[1], then path[0], and then evaluates.
        /// </summary>
        public bool CheckPath(DomainObject target, IRowCollection path, int index)
        {
            if (index == 0)
            {
                IFolderController expression = Expression;
                return expression.IsAllowed(target);
            }

            index--;
            BranchSelector selector = path[index] as BranchSelector;
            // If the path element is not a BranchSelector, the "as" cast gives null and the check
            // fails.
            if (AttributeDef.IsSameAs(selector, null)) return false;

            // A null active value or an aggregate attribute is treated as a collection: every item
            // must pass, and an empty collection passes.
            if (AttributeDef.IsSameAs(selector.ActiveValue, null) || selector.ActiveValue is AggregateAttributeDefinition)
            {
                WorkingCollectionBase items = target.Collections.GetCollection(selector);
                foreach (DomainObject item in items)
                {
                    if (!CheckPath(item, path, index)) return false;
                }
                return true;
            }

            if (selector.ActiveValue is AggregatingRecord)
            {
                AggregatingRecord record = selector.ActiveValue as AggregatingRecord;
                DomainObject related = target.Fields.GetObject(record);
                // For a single related record, a missing related object counts as passing.
                if (related != null) return CheckPath(related, path, index);
                return true;
            }

            return false;
        }
        #endregion

        #region Comparison

        /// <summary>
        /// Two nulls are the same, a single null is not, and otherwise the Ids decide.
        /// </summary>
        public static bool IsSameConstraint(Constraint av, Constraint bv)
        {
            if (Object.ReferenceEquals(av, bv)) return true;
            if (Object.ReferenceEquals(av, null) || Object.ReferenceEquals(bv, null)) return false;
            return av.Id == bv.Id;
        }
        public static bool IsDifferentConstraint(Constraint av, Constraint bv)
        {
            if (Object.ReferenceEquals(av, bv)) return false;
            if (Object.ReferenceEquals(av, null) || Object.ReferenceEquals(bv, null)) return true;
            return av.Id != bv.Id;
        }
        #endregion

        #region Override Method
        public override string ToString()
        {
            return constraintName;
        }
        /// <summary>
        /// Equals and GetHashCode both use only Id, so instances stay consistent as keys in hashed
        /// collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Constraint) && ((Constraint)obj).Id == Id;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion
    }
    #endregion
}

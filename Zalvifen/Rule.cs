/*
 * Holds a business rule: its id, its metadata store, its name, description and order, a ruleset
 * id, and its condition and action sets. ReadXml fills these from child elements and registers the
 * ruleset, conditions and actions in the store through its GetOrCreate calls. RuleSet is fetched
 * from the store by id on each read. ApplyIfMatches tests every condition and runs the actions
 * only when all of them pass. Equality, hashing and the == and != operators all compare Id.
 */
using System;

using System.Xml;


namespace Zalvifen
{
    /// <summary>
    /// A business rule: a set of conditions and the actions run when they are met.
    /// </summary>
    public class Rule
    {


        [Marker]
        internal Rule(Guid id, MetadataStore cache)
        {
            RuleId = id;
            CacheSource = cache;
        }//end constructor


        #region fields

        public string RuleName = null;


        public string RuleDescription = null;


        /// <summary>
        /// Stays 0 when no "order" element is read or its text is empty.
        /// </summary>
        public int RuleOrder = 0;

        public Guid RuleSetId = Guid.Empty;


        public ChildEntity3 ConditionSet = null;

        public ChildObject ActionSet = null;



        #endregion

        #region Readonly fields


        public Guid RuleId = Guid.Empty;

        public MetadataStore CacheSource = null;

        #endregion

        #region properties


        public Guid Id
        {
            get
            {
                return RuleId;
            }
        }//end property

        public MetadataStore Cache
        {
            get
            {
                return CacheSource;
            }
        }//end property


        #endregion


        #region Methods

        public void ReadXml(XmlReader reader)
        {
            var npos = reader.Depth;

            // Reads sibling elements until the reader climbs above the starting depth.
            while (!reader.EOF && reader.Depth >= npos)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }

                string text;

                RuleSetDef ruleSet;

                switch (reader.LocalName)
                {
                    case "rulename":
                        text = reader.ReadElementString();
                        // Empty text leaves the name null; otherwise the text is parsed as the
                        // "string" type.
                        RuleName = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "description":
                        text = reader.ReadElementString();
                        RuleDescription = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("memo", text);
                        break;
                    case "order":
                        text = reader.ReadElementString();
                        // The unboxing cast needs ParseValue to return a boxed int for "integer",
                        // or it throws.
                        RuleOrder = string.IsNullOrEmpty(text) ? 0 : (int)DataTypeUtil.ParseValue("integer", text);
                        break;
                    case "ruleset":
                        // A missing id attribute is passed with Guid.Empty as the default value.
                        RuleSetId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            // Child content of a ruleset with an empty id is not read into the
                            // store; the Read below only moves the reader on.
                            if (RuleSetId != Guid.Empty)
                            {
                                ruleSet = CacheSource.GetOrCreateRuleset(RuleSetId);
                                ruleSet.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    case "conditions":
                        // The condition set is keyed by this rule's own Id, not by any id in the
                        // XML.
                        ConditionSet = CacheSource.GetOrCreateConditions(Id);
                        if (XmlHelper.AdvanceToChild(reader))
                            ConditionSet.ReadXml(reader);
                        reader.Read();
                        break;
                    case "actions":
                        // The action set is also keyed by this rule's Id.
                        ActionSet = CacheSource.GetOrCreateActions(Id);
                        if (XmlHelper.AdvanceToChild(reader))
                            ActionSet.ReadItems(reader);
                        reader.Read();
                        break;
                    default:
                        // Unknown elements are skipped whole, including their children.
                        reader.Skip();
                        break;
                }//end switch
            }//loop

        }//end method


        #endregion

        #region Operators

        public static bool operator ==(Rule left, Rule right)
        {
            // Two null references compare equal; one null and one non-null do not.
            if (object.ReferenceEquals(left, right)) return true;
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return false;
            return (left.Id == right.Id);
        }

        public static bool operator !=(Rule left, Rule right)
        {
            if (object.ReferenceEquals(left, right)) return false;
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return true;
            return (left.Id != right.Id);
        }

        #endregion

        #region overrides

        public override string ToString()
        {
            // Returns null when no name was read.
            return RuleName;
        }

        public override bool Equals(object obj)
        {
            return (obj is Rule) && ((Rule)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region C#-only properties

        public string Name
        {
            get
            {
                return RuleName;
            }

        }//end property

        public string Description
        {
            get
            {
                return RuleDescription;
            }
        }//end property

        public int Order
        {
            get
            {
                return RuleOrder;
            }
        }//end property

        public RuleSetDef RuleSet
        {
            get
            {
                // Looked up in the store on every read rather than kept on the rule.
                return CacheSource.FetchRuleset(RuleSetId);
            }
        }//end property


        public ChildEntity3 Conditions
        {
            get
            {
                return ConditionSet;
            }
        }//end property

        public ChildObject Actions
        {
            get
            {
                return ActionSet;
            }
        }//end property


        #endregion

        #region Methods

        /// <summary>
        /// Applies the rule to the item if the rule conditions are met
        /// </summary>
        /// <returns>
        /// Returns true if the item passes the rule (all conditions are met)
        /// or false if it fails to pass the rule (some condition is unmet)
        /// </returns>
        public bool ApplyIfMatches(DomainObject item)
        {
            //if all conditions are met:

            foreach (ConditionDefinition condition in Conditions)
            {
                // ConditionSet must have been set by ReadXml, since a foreach over null throws.
                // Evaluation stops at the first failing condition, so later conditions are not
                // checked and no action runs.
                if (!condition.IsSatisfiedBy(item)) return false;
            }

            //execute the actions
            foreach (BusinessAction action in Actions)
            {
                // Actions run in the order the action set enumerates them. ActionSet must not be
                // null either.
                action.Execute(item);
            }

            // Also returned when there are no conditions, in which case every action runs.
            return true;

        }//end method


        #endregion

    }//end class

}//end namespace

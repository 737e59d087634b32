using System;
using System.Xml;

namespace Zalvifen
{
	// XML deserialization destination for -item- elements used to describe rules
	// A rule set is a collection of logical rules that apply to actions on a particular entity
	public class RuleSetDef
	{
		#region Internal Declarations
		/// <summary>
		/// Filled only by ReadXml; empty elements leave these null.
		/// </summary>
		public string Name = null;
		public string Description = null;
		public string RuleType = null;
		public string EventType = null;
		public Guid EntityId = System.Guid.Empty;
        // mappings
		public ChildEntity4 Rules = null;
        // resolutions
		public Guid Key = System.Guid.Empty;
        public MetadataStore CacheStore = null;
		#endregion

		#region Construction/Finalization
		// constuct a ruleset
		[Marker]
		internal RuleSetDef(Guid id, MetadataStore cache)
		{
			this.Key = id;
			CacheStore = cache;
		}
		#endregion

		#region Public Properties
		// internal properties
		public Guid Id { get { return Key; } }
		public MetadataStore Cache { get { return CacheStore; } }

        // 4 public values
		public String RuleSetName { get { return Name; } }
		public String DescriptionText { get { return Description; } }			// comment
		public String RuleTypeName { get { return RuleType; } }
		public String EventTypeName { get { return EventType; } }

		public Entity Entity { get { return Cache.FetchEntity(EntityId); } }

		#endregion

		#region Public Methods
		// deserialize from <configure><rulesets>

		public void ReadXml(XmlReader reader)
		{
			// deserialize from <configure><rulesets>
			int depth = reader.Depth;

			// Same depth-bounded loop as the other readers: stops at the end of this element's
			// subtree.
			while (!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}

				switch (reader.LocalName)
				{
					case "rulesetname":
                        {
                            string value = reader.ReadElementString();
                            Name = string.IsNullOrEmpty(value) ? null : (string)DataTypeUtil.ParseValue("string", value);
                            break;
                        }
                    case "description":
                        {
                            string value = reader.ReadElementString();
                            Description = string.IsNullOrEmpty(value) ? null : (string)DataTypeUtil.ParseValue("memo", value);
                            break;
                        }
					case "ruletype":
                        {
                            string value = reader.ReadElementString();
                            RuleType = string.IsNullOrEmpty(value) ? null : (string)DataTypeUtil.ParseValue("enum", value);
                            break;
                        }
					case "eventtype":
                        {
                            string value = reader.ReadElementString();
                            EventType = string.IsNullOrEmpty(value) ? null : (string)DataTypeUtil.ParseValue("enum", value);
                            break;
                        }
					case "entity":
						// The entity is referenced by its id attribute and resolved later through
						// Entity.
						EntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
						reader.Skip();
						break;
					case "rules":
						// The rules collection is cached under this set's Id and shared.
						Rules = CacheStore.GetOrCreateRules(Id);
						if (XmlHelper.AdvanceToChild(reader)) Rules.ReadXml(reader);
						// Consumes the end of the rules element whether or not it had children.
						reader.Read();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
		#endregion

		#region Operator Overloads
		// operator overloads
		public static bool operator==(RuleSetDef left, RuleSetDef right)
		{
			// If both are null, or both are same instance, return true.
			if (Object.ReferenceEquals(left, right))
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

		public static bool operator!=(RuleSetDef left, RuleSetDef right)
		{
			return !(left == right);
		}

		public override string ToString()
		{
			// May return null when the set had no name.
			return Name;
		}
		#endregion

		#region Overriden Methods
		// override object.Equals
		public override bool Equals(object obj)
		{
			return obj is RuleSetDef && ((RuleSetDef)obj).Id == this.Id;
		}	
	
		// override object.GetHashCode
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
        #endregion

        // determine if any rule of the set applies to the object
        public bool Matches(DomainObject target)
        {
            // True on the first rule that matches; an empty set gives false, and Rules left null
            // throws.
            foreach (Rule rule in this.RuleList)
            {
                if (rule.ApplyIfMatches(target)) return true;
            }
            return false;
        }
        public ChildEntity4 RuleList
        {
            get { return Rules; }
        }
    }
}

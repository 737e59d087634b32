/*
 * Defines the abstract base for actions that a rule runs against a domain object, and Create picks
 * the concrete subclass from an action-type string. An instance starts with its id and owning
 * MetadataStore, then ReadXml fills in name, type, description, order, entity id, parameters and
 * rule from XML. The rule is not held directly: the Rule property looks it up in the store by
 * RuleId on each read. Equality and hashing depend only on the action id.
 */
using System;
using System.Collections;
using System.Xml;


namespace Zalvifen
{
	public abstract class BusinessAction{
		#region Static Methods ...

		public abstract void Execute(DomainObject target);

		#endregion
 
		#region Fields ...

		#region Private Fields ...
		public String ActionName = null;
		public String ActionType = null;
		public String Memo = null;
 
		public int Order = 0;

		public Guid EntityId = Guid.Empty;

		public NamedAttributeMap ParameterSet = null;

		public Guid RuleId = Guid.Empty;
		public Guid ActionId = Guid.Empty;
		public MetadataStore OwnerCache = null;
		
		/// <summary>
		/// Filled on the first read of VisibleParameters and returned as is afterwards; nothing
		/// here clears it.
		/// </summary>
		public ArrayList FilteredCache = null;	
		#endregion
	
		#endregion
 
		#region Constructors & Destructor ...
		/// <summary>
		/// Internal, so outside the assembly instances come only through Create.
		/// </summary>
		[Marker] 
		internal BusinessAction(Guid id, MetadataStore cache){
			this.ActionId = id;
			this.OwnerCache = cache;
		}

		#endregion
  

		#region Properties ...
		public  Guid Id{
			get{return ActionId;}
		}

		
		public MetadataStore Cache{
			get{return this.OwnerCache;}
		}

		public void ReadXml(XmlReader reader){
			int c;
			string d;
			Rule e;
			// The loop runs while the reader stays at or below this starting depth, so sibling
			// elements at the same level are read as fields too.
			c = reader.Depth;
			while(!reader.EOF && reader.Depth >= c){
				// Text, whitespace and end tags are skipped; only elements are matched by their
				// local name.
				if(reader.NodeType != XmlNodeType.Element){
					reader.Skip();
				} else {
					switch(reader.LocalName){
						case "actionname":{
							d = reader.ReadElementString();
							// Empty or missing text maps to null here (and to 0 for order) rather
							// than being parsed.
							this.ActionName = string.IsNullOrEmpty(d) ? null : (string)DataTypeUtil.ParseValue("string", d);
							break;
						}
						case "actiontype":{
							d = reader.ReadElementString();
							this.ActionType = string.IsNullOrEmpty(d) ? null : (string)DataTypeUtil.ParseValue("enum", d);
							break;
						}
						case "description":{
							d = reader.ReadElementString();
							this.Memo = string.IsNullOrEmpty(d) ? null : (string)DataTypeUtil.ParseValue("memo", d);
							break;
						}
						case "order":{
							d = reader.ReadElementString();
							this.Order = string.IsNullOrEmpty(d) ? 0 : (int)DataTypeUtil.ParseValue("integer", d);
							break;
						}
						case "entity":{
							// The entity id comes from the id attribute, with Guid.Empty passed to
							// ToGuidOrDefault as the default.
							this.EntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
							reader.Skip();
							break;
						}
						case "parameters":{
							// The set is created before checking for children, so even an empty
							// parameters element leaves ParameterSet non-null.
							this.ParameterSet = OwnerCache.CreateParameterSet(this.Id);
							if(XmlHelper.AdvanceToChild(reader))
								this.ParameterSet.ReadXml(reader);
							
							reader.Read();
							break;
						}
						case "rule":{
							this.RuleId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
							if(XmlHelper.AdvanceToChild(reader)){
								// The rule body is read only when the element has children and the
								// id is not Guid.Empty; otherwise only RuleId is kept.
								if(this.RuleId != Guid.Empty){
									e = this.OwnerCache.GetOrCreateRule(this.RuleId);
									e.ReadXml(reader);
								}
							}
							reader.Read();
							break;
						}
						default:{
							reader.Skip();
							break;
						}
					}
				}
			}
		}
		#endregion
		
 
		#region Member overloads ...
  
		#region Equality ...
		/// <summary>
		/// Two nulls are equal and one null is unequal; otherwise the ids decide, so two separate
		/// instances with the same id compare equal.
		/// </summary>
		public static bool operator ==(BusinessAction left, BusinessAction right){
			if(ReferenceEquals(left, right)) return true;
			if(ReferenceEquals(left, null) || ReferenceEquals(right, null)) return false;
			return left.Id == right.Id;
		}
		public static bool operator !=(BusinessAction left, BusinessAction right){
			if(ReferenceEquals(left, right)) return false;
			if(ReferenceEquals(left, null) || ReferenceEquals(right, null)) return true;
			return left.Id != right.Id;
		}

		public override string ToString() {
			return this.ActionName;
		}
		public override bool Equals(object obj) {
			return obj is BusinessAction && ((BusinessAction)obj).Id == this.Id ;
		}
		public override int GetHashCode(){
			return this.Id.GetHashCode();
		}


		
		#endregion
       
		#endregion



		public string Name{
			get { return ActionName; }
		}

		public string Description {
			get { return Memo; }
		}

		public int OrderNumber {
			get { return Order; }
		}

		public string Type {
			get { return ActionType; }
		}

		public NamedAttributeMap Parameters {
			get { return ParameterSet; }
		}

		public Rule Rule {
			get { return this.OwnerCache.FetchRule(this.RuleId); }
		}

		/// <summary>
		/// Keeps only top-level parameters, those whose Parent is null; for a set holding A and its
		/// child A.x, the list holds just A.
		/// </summary>
		public ArrayList VisibleParameters {
			get {
				if (this.FilteredCache == null) {
					ArrayList c = new ArrayList();
					foreach (ExpressionDefinition d in this.Parameters) {
						if (d.Parent == null) c.Add(d);
					}
					FilteredCache = c;
				}
				return FilteredCache;
			}
		}

		#region Static Methods ...
		#region Class factory ...
		/// <summary>
		/// Maps "create", "update", "delete", "stop" and "call" to their subclasses; any other
		/// string, null included, reaches the default and throws UnknownActionTypeException.
		/// </summary>
		public static BusinessAction Create(Guid id, string actionType, MetadataStore cache){
			switch(actionType) {
			case "create":
				return new EntityCreator(id, cache);
			case "update":
				return new RecordUpdater(id, cache);
			case "delete":
				return new EntityRemover(id, cache);
			case "stop":
				return new ItemEntry(id, cache);
			case "call":
				return new CachedRecord2(id, cache);
			default : 
				throw new UnknownActionTypeException(actionType);
			}
		}

		#endregion
		#endregion
	}
}

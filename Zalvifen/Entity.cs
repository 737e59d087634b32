/*
 * Holds the metadata of one entity definition and fills it from XML. ReadXml walks the child
 * elements at the reader's starting depth. Scalar elements become strings. The model, attribute
 * and relation elements store an id or a collection and pass their nested content to objects taken
 * from the shared MetadataStore. Model, NameAttribute and TypeAttribute resolve those ids through
 * the same store on every access. Equality and hashing use only the entity's Guid, and three
 * explicit interface indexers give typed views of the attribute collection.
 */
using System;
using System.Xml;

namespace Zalvifen {
	/// <summary>
	/// The meta-data of WBO type. Represent the data definition of a system or a particular functional module. 
	/// </summary>
	public class Entity : IIndexedLookup, INamedItemLookup, IPathLookup {

		#region Fields
		public string Name = null;
		public string EntityType = null;
		public string DisplayName = null;
		public string CSharpName = null;
		public string DbName = null; 
		public Guid ModelId = Guid.Empty;
		public EntityAttributes AttributeCollection = null;
		public Guid NameAttributeId = Guid.Empty;
		public Guid TypeAttributeId = Guid.Empty;
		public Guid FromAttributeId = Guid.Empty;
		public Guid ToAttributeId = Guid.Empty;
		public ChildEntity FromRelations = null;
		public ChildEntry2 ToRelations = null;
		public EntityReferenceNode IntersectRelations = null;
		public Guid EntityGuid = Guid.Empty;
		/// <summary>
		/// The shared store, set by the constructor, is used both while reading XML and when ids
		/// are resolved later.
		/// </summary>
		public MetadataStore cache = null;
		#endregion 

		#region Properties

		public string IdAttributeName { get { return "id";}}
		public string StatusCodeAttributeName { get { return "statuscode";}}
		/// <summary>
		/// Joins the model name and the logical name with a dot, so model "crm" and name "account"
		/// give "crm.account". This goes through Model, so ModelId must resolve in the store.
		/// </summary>
		public string QualifiedAttributeName { get { return Model.Name + "." + LogicalName;}}
		public bool IsEntity { get { return EntityKind == "entity";}}
		public bool IsIntersect { get { return EntityKind == "intersect";}}
		
		public string LogicalName { get { return Name;}}
		public string DisplayText { get { return DisplayName;}}
		public string ClassName { get { return CSharpName;}}
        /// <summary>
        /// No separator is added here, so model "crm" and DbName "Account" give "crmAccount".
        /// </summary>
        public string DbQualifiedName { get { return Model.Name + DbName; } }
		public string EntityKind { get { return EntityType;}}
		/// <summary>
		/// The model is fetched from the store on every access; ModelId stays Guid.Empty if no
		/// model element was read.
		/// </summary>
		public EntityModel Model { get { return cache.FetchModel(ModelId); } }
		public EntityModel Database { get { return Model; } }
		public AttributeDef NameAttribute { get { return cache.FetchAttribute(NameAttributeId);} }
		public AttributeDef TypeAttribute { get { return cache.FetchAttribute(TypeAttributeId); } }
		public EntityAttributes Attributes { get { return AttributeCollection; } }
		
		/// <summary>
		/// This view is reached through AsNamedEntities. It throws NamedAssociation whenever the
		/// lookup result is not a ClassifiedAttribute, and that includes a null result.
		/// </summary>
		ClassifiedAttribute IPathLookup.this[string name] {
			get { 
				AttributeDef attribute = this.Attributes[name];
				if(!(attribute is ClassifiedAttribute))
					throw new NamedAssociation(name);
				return attribute as ClassifiedAttribute;
			}
		}

		public IPathLookup AsNamedEntities{ get { return this;}}

		/// <summary>
		/// Same pattern for the view reached through AsLookup, which requires an AggregatingRecord.
		/// </summary>
		AggregatingRecord  INamedItemLookup.this[string name]
		{
			get { 
				AttributeDef attribute = Attributes[name];
				if( !(attribute is AggregatingRecord)) 
					throw new NamedAssociation(name);
				return attribute as AggregatingRecord;
			}
		}

		public INamedItemLookup AsLookup { get{return this;}}

		/// <summary>
		/// The view reached through AsEntity requires an EntityAttributeBase and throws
		/// CollectionException for anything else.
		/// </summary>
		EntityAttributeBase IIndexedLookup.this[string name]
		{
			get {
				AttributeDef attribute = Attributes[name];
				if(!(attribute is EntityAttributeBase))
					throw new CollectionException(name);
				return attribute as EntityAttributeBase;
			}
		}

		public IIndexedLookup AsEntity{ get{return this;}}


		/// <summary>
		/// Picks the class from the type text: "entity" gives Entity and "intersect" gives
		/// LinkedEntity. Null, any other text or a different letter case throws.
		/// </summary>
		public static Entity CreateEntity(Guid id, string entityType, MetadataStore cache) {
			switch(entityType) {
				case "entity":
					return new Entity(id, cache);
				case "intersect":
					return new LinkedEntity(id, cache);
				default:
					throw new FormattedException3("Unknown entity type {0}", new object[] { entityType });
			}
		}

		public Guid Id { get{ return EntityGuid;}}
		public MetadataStore Cache { get { return cache;}}
		#endregion

		#region Public methods

		[Marker]
		internal Entity(Guid id, MetadataStore cache) {
			EntityGuid = id;
			this.cache = cache;
		}

		public void ReadXml(System.Xml.XmlReader reader) 
		{
			// The starting depth bounds the loop. It ends at the end of input or once the reader
			// reaches a node shallower than where it began.
			int depth = reader.Depth; 
			
            while(!reader.EOF && reader.Depth >= depth)
			{
				// Text, whitespace and end tags are stepped over, so only elements reach the
				// switch.
				if(reader.NodeType != System.Xml.XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}
				
				string value;
				EntityModel model;
				string typeName;
				AttributeDef attribute;
                
				switch(reader.LocalName)
				{
					case "entityname":
						value = reader.ReadElementString();
						// An empty element leaves the field null. Otherwise the text is parsed as
						// the named data type and cast back to string.
						Name = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("string", value);
						break;
					
					case "entitytype":
                        value = reader.ReadElementString();
                        // The value is parsed as "enum" yet stored as a string. IsEntity and
                        // IsIntersect compare it with "entity" and "intersect".
                        EntityType = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("enum", value);
						break;
					
                            case "displayname":
                        value = reader.ReadElementString();
                        DisplayName = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("string", value);
						break;
					
					case "csname":
                        value = reader.ReadElementString();
                        CSharpName = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("string", value);
						break;
					
					case "dbname":
                        value = reader.ReadElementString();
                        DbName = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("string", value);
						break;
					
					case "model":
						// Guid.Empty is the default for the id attribute, and an empty id stops
						// the nested model from being read.
						ModelId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						// The nested element is read only when it has content; either way, the
						// Read that follows moves past the element.
						if(XmlHelper.AdvanceToChild(reader) && ModelId != Guid.Empty)
						{
							model = cache.GetOrCreateModel(ModelId);
							model.ReadXml(reader);
						}
						reader.Read();
						break;
					
					case "attributes":
						// The collection is taken from the store, keyed by this entity's Id. It is
						// assigned even when the element has no content.
						AttributeCollection = cache.GetOrCreateAttributes(this.Id);
						if(XmlHelper.AdvanceToChild(reader))
							AttributeCollection.ReadXml(reader);
						reader.Read();
						break;
					
					case "nameattribute":
						NameAttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						typeName = reader.GetAttribute("type");
						// The nested attribute is read only when the element has content, the id
						// is not empty and a type attribute names the class for the store to
						// create. The id is kept even when reading is skipped.
						if(XmlHelper.AdvanceToChild(reader) && NameAttributeId != Guid.Empty && typeName != null)
						{
							attribute = cache.GetOrCreateAttribute(NameAttributeId, typeName);
							attribute.ReadXml(reader);
						}
						reader.Read();
						break;

					case "typeattribute":
						// Same rule as nameattribute; fromattribute and toattribute below follow
						// it too.
						TypeAttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						typeName = reader.GetAttribute("type");
						if(XmlHelper.AdvanceToChild(reader) && TypeAttributeId != Guid.Empty && typeName != null)
						{
							attribute = cache.GetOrCreateAttribute(TypeAttributeId, typeName);
							attribute.ReadXml(reader);
						}
						reader.Read();
						break;
					
					case "fromattribute":
						FromAttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						typeName = reader.GetAttribute("type");
						if(XmlHelper.AdvanceToChild(reader) && FromAttributeId != Guid.Empty && typeName != null)
						{
							attribute = cache.GetOrCreateAttribute(FromAttributeId, typeName);
							attribute.ReadXml(reader);
						}
						reader.Read();
						break;
						
					case "toattribute":
						ToAttributeId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						typeName = reader.GetAttribute("type");
						if(XmlHelper.AdvanceToChild(reader) && ToAttributeId != Guid.Empty && typeName != null)
						{
							attribute = cache.GetOrCreateAttribute(ToAttributeId, typeName);
							attribute.ReadXml(reader);
						}
						reader.Read();
						break;
					
					case "fromrelations":
						// Like attributes, the relation collection is assigned from the store even
						// when the element is empty; the same holds for torelations and
						// intersectrelations.
						FromRelations = cache.GetOrCreateFromRelations(this.Id);
						if(XmlHelper.AdvanceToChild(reader))
							FromRelations.ReadXml(reader);
						reader.Read();
						break;
					
					case "torelations":
						ToRelations = cache.GetOrCreateToRelations(this.Id);
						if(XmlHelper.AdvanceToChild(reader))
							ToRelations.ReadXml(reader);
						reader.Read();
						break;
					
					case "intersectrelations":
						IntersectRelations = cache.GetOrCreateIntersectRelations(this.Id);
						if(XmlHelper.AdvanceToChild(reader))
							IntersectRelations.ReadXml(reader);
						reader.Read();
						break;
					
					default:
						// Skips unknown elements together with all their descendants.
						reader.Skip();
						break;
				}
			}
		}

		#region Operator overload
		public static bool operator ==(Entity left, Entity right)
		{
			// Identity is checked first, so two nulls are equal and one null side gives false.
			// Otherwise distinct objects with the same Id are equal.
			if(Object.ReferenceEquals(left, right))
				return true;
			if(Object.ReferenceEquals(left, null)
				|| Object.ReferenceEquals(right, null))
				return false;
			return left.Id == right.Id;
		}

		public static bool operator !=(Entity left, Entity right)
		{
			// Exact negation of ==, with the same null handling.
			if(Object.ReferenceEquals(left, right))
				return false;
			if(Object.ReferenceEquals(left, null)
				|| Object.ReferenceEquals(right, null))
				return true;
			return left.Id != right.Id;
		}
		#endregion

		public override string ToString()
		{
			// This may be null when no displayname element was read or the element was empty.
			return DisplayName;
		}

        public override bool Equals(object obj)
        {
            // Matches ==: any Entity, including a LinkedEntity, with the same Id counts as equal.
            return obj is Entity && ((Entity)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            // The hash follows Id, so EntityGuid must stay unchanged while the entity sits in a
            // hashed collection.
            return Id.GetHashCode();
        }
		#endregion
    }
}

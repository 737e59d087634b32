/*
 * Holds one attribute's metadata. A factory picks a subclass from the type string, and ReadXml
 * fills the public fields from the attribute's XML elements and loads nested entity, enum and
 * relation data through the owning MetadataStore. The definition also acts as a one-item
 * IRowCollection and an enumerable of itself, so code that expects a set of attributes can take a
 * single one. Identity in Equals, GetHashCode and the two static comparers rests on AttributeId
 * alone.
 */
using Zalvifen;

using System;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
	public class AttributeDef : System.Collections.Generic.IEnumerable<AttributeDef>, System.Collections.IEnumerable, IRowCollection
	{

		/// <summary>
		/// Bit values for AttributeMask. Visible tests bit 2, which equals HiddenFlag, and its
		/// setter writes EnabledFlag or both flags.
		/// </summary>
		public const int EnabledFlag = 1;
		public const int HiddenFlag = 2;
		public string AttributeName = null;
		public string AttributeType = null;
		public string DisplayName = null;
		public string CsName = null;
		public string DbName = null;
		public string DataType = null;
		public string EncryptType = null;
		public string AggregateType = null;
		public string RoleType = null;
		public string SubType = null;
		public string AttributeExpr = null;
		public string FormatExpr = null;
		/// <summary>
		/// Bit mask read from the attributemask element; in this class only Visible consults it.
		/// </summary>
		public int AttributeMask = 0;
		public int MaxLength = 0;
		public bool IsUnique = false;
		public bool IsNullable = false;
		public bool IsHidden = false;
		public System.Guid EntityId = System.Guid.Empty;
		public EntityNameIndex Enums = null;
		public EntityChildren FromRelations = null;
		public FolderContainer ToRelations = null;
		public System.Guid AttributeId = System.Guid.Empty;
		public MetadataStore Cache = null;


		public string Name
		{
			get { return AttributeName; }
		}

		public bool Visible
		{
			// The attribute is visible while bit 2 is clear. For example, mask 1 gives 1 & 2 = 0,
			// so it is visible, while mask 3 gives 2, so it is hidden.
			get { return (((AttributeMask) & (2)) == (0)); }
			// Writing replaces the whole mask and overwrites any other bits: true stores 1 and
			// false stores 3.
			set { AttributeMask = (value ? (1) : (3)); }
		}
		/// <summary>
		/// Read-only exactly when not visible, so this follows bit 2 of the mask and not the
		/// IsHidden field.
		/// </summary>
		public bool IsReadOnly { get { return !Visible; } }

		public string TypeName
		{
			get { return AttributeType; }
		}

		public string Caption
		{
			get { return DisplayName; }
		}

		public string CodeName
		{
			get { return CsName; }
		}

		public string ColumnName
		{
			get { return DbName; }
		}

		public virtual string DataKind
		{
			get { return DataType; }
		}

		public virtual string SubTypeName
		{
			get { return SubType; }
		}

		public virtual int Length
		{
			get { return MaxLength; }
		}

		public bool Unique
		{
			get { return IsUnique; }
		}

		public bool Nullable
		{
			get { return IsNullable; }
			set { IsNullable = value; }
		}

		public bool Hidden
		{
			get { return IsHidden; }
		}

		public Entity Entity
		{
			// Looks up the owning entity in the cache on each read, so Cache must be set.
			get { return Cache.FetchEntity(EntityId); }
		}

		public EntityNameIndex EnumSet
		{
			get { return Enums; }
		}

		/// <summary>
		/// Maps the stored type string to a subclass, for example "collection" to
		/// AggregateAttributeDefinition. Any unlisted string, including null, falls through and
		/// throws FormattedException3.
		/// </summary>
		public static AttributeDef Create(System.Guid id, string attributeType, MetadataStore cache)
		{
			switch (attributeType)
			{
			case "simple":
				return new ClassifiedAttribute(id, cache);
			case "associate":
				return new BranchSelector(id, cache);
			case "dynamicassociate":
				return new EntityRelation(id, cache);
			case "foreignassociate":
				return new RowSelector(id, cache);
			case "collection":
				return new AggregateAttributeDefinition(id, cache);
			case "intersectcollection":
				return new AssociationEnd(id, cache);
			case "virtual":
				return new LazyEntityCollection(id, cache);
			}
			throw new FormattedException3("Unknown attribute type {0}", attributeType);
		}

		/// <summary>
		/// Enumerates this definition alone through SingleAttributeEnumerator.
		/// </summary>
		System.Collections.Generic.IEnumerator<AttributeDef> System.Collections.Generic.IEnumerable<AttributeDef>.GetEnumerator()
		{
			return new SingleAttributeEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new SingleAttributeEnumerator(this);
		}

		/// <summary>
		/// As a row collection it always holds one member and is never empty, and every index,
		/// First and Last return this same instance.
		/// </summary>
		int IRowCollection.Size
		{
			get { return 1; }
		}

		bool IRowCollection.IsEmpty
		{
			get { return false; }
		}
		string IRowCollection.Title { get { return Name; } }
		/// <summary>
		/// Key exposes the data type, and Title exposes the attribute name.
		/// </summary>
		string IRowCollection.Key { get { return DataKind; } }

		AttributeDef IRowCollection.this[int index]
		{
			get { return this; }
		}

		AttributeDef IRowCollection.First
		{
			get { return this; }
		}

		AttributeDef IRowCollection.Last
		{
			get { return this; }
		}

		public System.Guid Id
		{
			get { return AttributeId; }
		}

		public MetadataStore OwnerCache
		{
			get { return Cache; }
		}

		/// <summary>
		/// The attribute is nullable by default; ReadXml sets it to false if an isnullable element
		/// is present but empty.
		/// </summary>
		internal AttributeDef(System.Guid id, MetadataStore cache)
		{
			AttributeId = id;
			Cache = cache;
			IsNullable = true;
		}

		/// <summary>
		/// Reads from the current node through the following siblings and stops at EOF or at the
		/// first node shallower than the starting depth. Each element is matched by its local name.
		/// Empty text gives null, 0 or false, and other text is converted by
		/// DataTypeUtil.ParseValue with the listed kind and then cast.
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			int depth = reader.Depth;
			while (!reader.EOF && reader.Depth >= depth)
			{
				if ((reader.NodeType) == (System.Xml.XmlNodeType.Element))
				{
					switch (reader.LocalName)
					{
					case "attributename":
						// ReadElementString consumes the whole element, which is why the loop
						// continues without a further Skip.
						string nameText = reader.ReadElementString();
						AttributeName = ((string.IsNullOrEmpty(nameText)) ? (null) : ((string)(DataTypeUtil.ParseValue("string", nameText))));
						break;
					case "attributetype":
						string typeText = reader.ReadElementString();
						AttributeType = ((string.IsNullOrEmpty(typeText)) ? (null) : ((string)(DataTypeUtil.ParseValue("enum", typeText))));
						break;
					case "displayname":
						string displayText = reader.ReadElementString();
						DisplayName = ((string.IsNullOrEmpty(displayText)) ? (null) : ((string)(DataTypeUtil.ParseValue("string", displayText))));
						break;
					case "csname":
						string csText = reader.ReadElementString();
						CsName = ((string.IsNullOrEmpty(csText)) ? (null) : ((string)(DataTypeUtil.ParseValue("string", csText))));
						break;
					case "dbname":
						string dbText = reader.ReadElementString();
						DbName = ((string.IsNullOrEmpty(dbText)) ? (null) : ((string)(DataTypeUtil.ParseValue("string", dbText))));
						break;
					case "datatype":
						string dataTypeText = reader.ReadElementString();
						DataType = ((string.IsNullOrEmpty(dataTypeText)) ? (null) : ((string)(DataTypeUtil.ParseValue("enum", dataTypeText))));
						break;
					case "encrypttype":
						string encryptText = reader.ReadElementString();
						EncryptType = ((string.IsNullOrEmpty(encryptText)) ? (null) : ((string)(DataTypeUtil.ParseValue("enum", encryptText))));
						break;
					case "aggregatetype":
						string aggregateText = reader.ReadElementString();
						AggregateType = ((string.IsNullOrEmpty(aggregateText)) ? (null) : ((string)(DataTypeUtil.ParseValue("enum", aggregateText))));
						break;
					case "roletype":
						string roleText = reader.ReadElementString();
						RoleType = ((string.IsNullOrEmpty(roleText)) ? (null) : ((string)(DataTypeUtil.ParseValue("enum", roleText))));
						break;
					case "subtype":
						string subTypeText = reader.ReadElementString();
						SubType = ((string.IsNullOrEmpty(subTypeText)) ? (null) : ((string)(DataTypeUtil.ParseValue("string", subTypeText))));
						break;
					case "attributeexpr":
						string exprText = reader.ReadElementString();
						AttributeExpr = ((string.IsNullOrEmpty(exprText)) ? (null) : ((string)(DataTypeUtil.ParseValue("memo", exprText))));
						break;
					case "formatexpr":
						string formatText = reader.ReadElementString();
						FormatExpr = ((string.IsNullOrEmpty(formatText)) ? (null) : ((string)(DataTypeUtil.ParseValue("memo", formatText))));
						break;
					case "attributemask":
						string maskText = reader.ReadElementString();
						AttributeMask = ((string.IsNullOrEmpty(maskText)) ? (0) : ((int)(DataTypeUtil.ParseValue("integer", maskText))));
						break;
					case "length":
						string lengthText = reader.ReadElementString();
						MaxLength = ((string.IsNullOrEmpty(lengthText)) ? (0) : ((int)(DataTypeUtil.ParseValue("integer", lengthText))));
						break;
					case "isunique":
						string uniqueText = reader.ReadElementString();
						IsUnique = ((string.IsNullOrEmpty(uniqueText)) ? (false) : ((bool)(DataTypeUtil.ParseValue("boolean", uniqueText))));
						break;
					case "isnullable":
						string nullableText = reader.ReadElementString();
						IsNullable = ((string.IsNullOrEmpty(nullableText)) ? (false) : ((bool)(DataTypeUtil.ParseValue("boolean", nullableText))));
						break;
					case "ishidden":
						string hiddenText = reader.ReadElementString();
						IsHidden = ((string.IsNullOrEmpty(hiddenText)) ? (false) : ((bool)(DataTypeUtil.ParseValue("boolean", hiddenText))));
						break;
					case "entity":
						// Guid.Empty is passed as the fallback id.
						EntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), System.Guid.Empty);
						string entityType = reader.GetAttribute("type");
						int entityDepth = reader.Depth;
						if (XmlHelper.AdvanceToChild(reader))
						{
							// Entity data is loaded only when both the id and the type are known;
							// otherwise the child nodes are skipped down to the element's own
							// depth.
							if (((EntityId) != (System.Guid.Empty)) && ((entityType) != (null)))
							{
								Entity entity = Cache.GetOrCreateEntity(EntityId, entityType);
								entity.ReadXml(reader);
							}
							else
							{
								while (!reader.EOF && reader.Depth > entityDepth)
									reader.Skip();
							}
						}
						reader.Read();
						break;
					case "enums":
						// The enum, from-relation and to-relation collections come from the cache
						// keyed by this attribute's Id, and each then reads its children if any
						// exist.
						Enums = Cache.GetEnums(Id);
						if (XmlHelper.AdvanceToChild(reader))
							Enums.ReadXml(reader);
						reader.Read();
						break;
					case "fromrelations":
						FromRelations = Cache.GetFromRelations(Id);
						if (XmlHelper.AdvanceToChild(reader))
							FromRelations.ReadXml(reader);
						reader.Read();
						break;
					case "torelations":
						ToRelations = Cache.GetToRelations(Id);
						if (XmlHelper.AdvanceToChild(reader))
							ToRelations.ReadXml(reader);
						reader.Read();
						break;
					default:
						// Unknown elements are skipped whole, children included.
						reader.Skip();
						break;
					}
					continue;
				}
				// Text, whitespace, end tags and other non-element nodes are passed over.
				reader.Skip();
			}
		}
		[System.Runtime.CompilerServices.SpecialName()]
		public static bool IsSameAs(AttributeDef left, AttributeDef right)
		{
			if ((object)left == (object)right)
				return true;
			if ((object)left == (object)null || (object)right == (object)null)
				return false;
			return ((left.Id) == (right.Id));
		}

		[System.Runtime.CompilerServices.SpecialName()]
		public static bool IsDifferentFrom(AttributeDef left, AttributeDef right)
		{
			if ((object)left == (object)right)
				return false;
			if ((object)left == (object)null || (object)right == (object)null)
				return true;
			return ((left.Id) != (right.Id));
		}

		public override string ToString()
		{
			// Returns the display name, which may be null.
			return DisplayName;
		}

		public override bool Equals(object obj)
		{
			// Any AttributeDef with the same Id is equal, whatever its subclass; null and other
			// types are not.
			return ((((obj) is AttributeDef)) && ((((AttributeDef)(obj)).Id) == (Id)));
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

	}

}

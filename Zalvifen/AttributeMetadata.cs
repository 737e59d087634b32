/*
 * Holds one attribute entry read from XML: its enum name, display name, CsName and the id of a
 * referenced attribute definition, with MetadataStore as the shared lookup. ReadXml fills the
 * fields from child elements and hands any nested attribute element to the store, and Entity later
 * resolves the stored AttributeId through the same store. Equality, both through AreEqual and
 * AreNotEqual and through Equals and GetHashCode, compares only Id.
 */
using System;
using System.Xml;

namespace Zalvifen
{
	public class AttributeMetadata
	{
		public string EnumNameValue = null;
		public string DisplayNameValue  = null;
		public string CsName = null;
		public Guid AttributeId  = Guid.Empty;
		public Guid EntityId  = Guid.Empty;
		public MetadataStore CacheStore = null;
		/// <summary>
		/// Id is kept as EntityId, while AttributeId stays Guid.Empty until ReadXml meets an
		/// attribute element, so Entity returns null for a freshly built instance.
		/// </summary>
		[Marker]
		internal AttributeMetadata(Guid id, MetadataStore cache)
		{
			EntityId = id;
			CacheStore = cache;
		}

		public string EnumName
		{
			get
			{
				return EnumNameValue;
			}
		}
		public string DisplayName
		{
			get
			{
				return DisplayNameValue;
			}
		}
		public AttributeDef Entity
		{
			get
			{
				// Resolved on every read, not cached, so it reflects whatever the store holds at
				// that moment.
				return (AttributeId != Guid.Empty) ? CacheStore.FetchAttribute(AttributeId) : null;
			}
		}
		public Guid Id
		{
			get
			{
				return EntityId;
			}
		}
		public MetadataStore Cache
		{
			get
			{
				return CacheStore;
			}
		}

		public void ReadXml(XmlReader reader)
		{
			int depth = reader.Depth;
			// Runs while the reader stays at or below the starting depth, so sibling elements are
			// read too and the loop ends when the parent's end tag or end of file is reached.
			while ((!reader.EOF) && (reader.Depth >= depth))
			{
				if(reader.NodeType != XmlNodeType.Element)
				{
					// Text, whitespace and end nodes are skipped so that only elements reach the
					// switch.
					reader.Skip(); continue;
				}
				string name = reader.LocalName;
				string text;
				switch(name)
				{
					case "enumname":
						text = reader.ReadElementString();
						// An empty or missing element leaves the field null rather than an empty
						// string.
						EnumNameValue = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
						break;
					case "displayname":
						text = reader.ReadElementString();
						DisplayNameValue = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
						break;
					case "csname":
						text = reader.ReadElementString();
						CsName = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
						break;
					case "attribute": 
						// A missing or unparsable id yields Guid.Empty, which later makes Entity
						// return null.
						AttributeId  = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						{							
							string type = reader.GetAttribute("type");
							if (XmlHelper.AdvanceToChild(reader))
							{
								// The nested definition is created and read only when both id and
								// type are present, otherwise its content is passed over.
								if (AttributeId != Guid.Empty && type != null)
								{									
									CacheStore.GetOrCreateAttribute(AttributeId, type).ReadXml(reader);
								}
							}
							reader.Read();
						}
						break;
					default : reader.Skip();break;
				}
			}
		}

		/* static methods */
		public static bool AreEqual(AttributeMetadata left, AttributeMetadata right)
		{
			if (System.Object.ReferenceEquals(left, right))
			{
				return true;
			}        
			if (System.Object.ReferenceEquals(left, null) || System.Object.ReferenceEquals(right, null))
			{
				return false;
			}
			// Two distinct instances with the same Id count as equal, matching Equals.
			return left.Id == right.Id ;
		}

		public static bool AreNotEqual(AttributeMetadata left, AttributeMetadata right)
		{
			if (System.Object.ReferenceEquals(left, right))
			{
				return false;
			}        
			if (System.Object.ReferenceEquals(left, null) || System.Object.ReferenceEquals(right, null))
			{
				return true;
			}
			return left.Id != right.Id ;
		}

		/* object methods */
		public override string ToString()
		{
			// Returns null when no displayname element was read.
			return DisplayNameValue;
		}

		public override bool Equals(object obj)
		{
			if (obj is AttributeMetadata && ((AttributeMetadata)obj).Id == Id)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}

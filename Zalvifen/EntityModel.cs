/*
 * Holds one model's metadata: its names, its entity and relation collections, its id and the
 * MetadataStore that supplies those collections. ReadXml fills the fields from child elements,
 * asking the store for the entity and relation collections by this model's id and letting each
 * read its own children. Identity is the id alone: Equals, GetHashCode and both static helpers
 * compare Id. Two instances loaded separately for the same model are therefore equal.
 */
using System;
using System.Xml;
using Zalvifen;

namespace Zalvifen {
	public class EntityModel {
		public string ModelName=null;
		public string DisplayNameText=null;
		public string CsNameText=null;
		public string DbNameText=null;
		public NamedItemCollection EntityItems=null;
		public NamedEntityIndex RelationItems=null;
		public Guid ModelId=Guid.Empty;
		public MetadataStore Cache=null;
	
		/// <summary>
		/// Only code in this assembly can create a model; the names and collections stay null until
		/// ReadXml fills them.
		/// </summary>
		[Marker]
		internal EntityModel(Guid id, MetadataStore cache) {
			ModelId=id;
			Cache=cache;
		}
			
		public string Name {
			get { return ModelName; }
		}

		public string DisplayName {
			get { return DisplayNameText; }
		}
		
		public string CsName {
			get { return CsNameText; }
		}
				
		public string DbName {
			get { return DbNameText; }
		}
		
		public NamedItemCollection Entities {
			get { return EntityItems; }
		}
		public NamedItemCollection EntityTypes { get { return Entities; } }
		public NamedItemCollection Types { get { return Entities; } }
		
		public NamedEntityIndex Relations {
			get { return RelationItems; }
		}
		
		public Guid Id {
			get { return ModelId; }
		}

		public MetadataStore Store {
			get { return Cache; }
		}
		
		public void ReadXml(XmlReader reader) {
			// The loop stops at end of input or once the reader rises above its starting depth.
			// Nodes that are not elements, such as whitespace and end tags, are skipped.
			int startDepth=reader.Depth;
			while (!(reader.EOF || reader.Depth<startDepth)) {
				if (reader.NodeType!=XmlNodeType.Element) {
					reader.Skip();
					continue;
				}

				switch(reader.LocalName) {
				case "modelname":
					string apply=reader.ReadElementString();
					// Empty or missing text gives null rather than an empty string; other text
					// goes through the string parser.
					ModelName=string.IsNullOrEmpty(apply) ? null : (string)DataTypeUtil.ParseValue("string", apply);
					break;
				case "displayname":
					apply=reader.ReadElementString();
					DisplayNameText=string.IsNullOrEmpty(apply) ? null : (string)DataTypeUtil.ParseValue("string", apply);
					break;
				case "csname":
					apply=reader.ReadElementString();
					CsNameText=string.IsNullOrEmpty(apply) ? null : (string)DataTypeUtil.ParseValue("string", apply);
					break;
				case "dbname":
					apply=reader.ReadElementString();
					DbNameText=string.IsNullOrEmpty(apply) ? null : (string)DataTypeUtil.ParseValue("string", apply);
					break;
				case "entities":
					// The collection is fetched even for an empty element; its children are read
					// only if there are any, and the final Read steps the reader on.
					EntityItems=Cache.FetchEntities(this.Id);
					if (XmlHelper.AdvanceToChild(reader)) EntityItems.ReadXml(reader);
					reader.Read();
					break;
				case "relations":
					RelationItems=Cache.FetchRelations(this.Id);
					if (XmlHelper.AdvanceToChild(reader)) RelationItems.ReadXml(reader);
					reader.Read();
					break;
				default:
					reader.Skip();
					break;
				}
			}
		}
		
		/// <summary>
		/// Same instance, or both null, gives true; exactly one null gives false; otherwise the ids
		/// decide.
		/// </summary>
		public static bool IsEqualTo(EntityModel left, EntityModel right) {
			if (object.ReferenceEquals(left, right)) return true;
			if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return false;
		
			return left.Id==right.Id;
		}

		public static bool IsNotEqualTo(EntityModel left, EntityModel right) {
			if (object.ReferenceEquals(left, right)) return false;
			if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return true;
		
			return left.Id!=right.Id;
		}

		public override string ToString() {
			// Returns null when no display name has been read.
			return DisplayNameText;
		}
		
		public override bool Equals(object obj) {
			return obj is EntityModel && ((EntityModel)obj).Id==Id;
		}
		
		public override int GetHashCode() {
			return Id.GetHashCode();
		}
	}
}

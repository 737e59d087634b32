/*
 * Represents a query term that reads one attribute path from a record and can store itself as an
 * XML element. The XML constructor reads the same "entity" and "attribute" attributes that
 * WriteXml writes, rebuilding the path from the entity id and the attribute title. Equality
 * compares the wrapped paths, and hashing uses the path's hash code.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen
{
	public class EntityAttributeField : ITerm, IXmlWritable
	{
		public EntityAttributeField(IRowCollection compositeAttribute)
		{
			this.CompositeAttribute = compositeAttribute;
		}

		/// <summary>
		/// The entity attribute must hold a Guid string. At the end, Read moves the reader on by
		/// one node, so the caller continues after this element.
		/// </summary>
		public EntityAttributeField(XmlReader xmlreader, MetadataStore cache)
		{
			Entity entity = cache.FetchEntity(new Guid(xmlreader.GetAttribute("entity")));
			string attribute = xmlreader.GetAttribute("attribute");
			this.CompositeAttribute = new AttributePath(entity, attribute, new string[0]);
			xmlreader.Read();
		}

		public string TypeName
		{
			get
			{
				return "property";
			}
		}

		public string Caption
		{
			get
			{
				return this.CompositeAttribute.Last.DataKind;
			}
		}

		public IRowCollection Attribute
		{
			get
			{
				return this.CompositeAttribute;
			}
		}

		/// <summary>
		/// Returns null when no path is set; otherwise record must be non-null.
		/// </summary>
		public object GetValue(DomainObject record)
		{
			return (this.CompositeAttribute != null) ? record.ReadPath(this.CompositeAttribute) : null;
		}

		public void Remove(QueryPlan plan)
		{
			plan.Context.AddPath(this.CompositeAttribute);
		}

		public void CollectAttributes(List<IRowCollection> attributes)
		{
			attributes.Add(this.Attribute);
		}

		public bool IsVisible
		{
			get
			{
				return true;
			}
		}
		bool ITerm.hasValue { get { return IsVisible; } }
		string ITerm.exprArgType { get { return Caption; } }

		/// <summary>
		/// EnsurePath on the plan context supplies the name the formatter uses for the path, and
		/// the path's last element is passed alongside it.
		/// </summary>
		public string Format(IStringFormatter formatter, QueryPlan plan)
		{
			return formatter.FormatWith(plan.Context.EnsurePath(this.CompositeAttribute).Name, this.CompositeAttribute.Last);
		}

		public void WriteXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString("type", this.TypeName);
			writer.WriteAttributeString("entity", this.CompositeAttribute.First.Entity.Id.ToString());
			writer.WriteAttributeString("attribute", this.CompositeAttribute.Title);
			writer.WriteEndElement();
		}

		public override bool Equals(object obj)
		{
			EntityAttributeField other = obj as EntityAttributeField;
			return other != null && other.Attribute.Equals(this.Attribute);
		}

		public override int GetHashCode()
		{
			return this.CompositeAttribute.GetHashCode();
		}

		public const string EntityKey = "entity";

		public const string AttributeKey = "attribute";

		public IRowCollection CompositeAttribute = null;
	}
}

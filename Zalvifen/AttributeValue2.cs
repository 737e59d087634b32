/*
 * A constant term in a query expression: it pairs a data type name with a value converted for that
 * type, and can be built from a raw value, from an attribute definition or from an XML element,
 * then written back as XML or formatted. Lookup values are held as an EntityKey and stored as two
 * XML attributes, the entity id and the record id. Every other type is parsed from and formatted
 * into a single value attribute through DataTypeUtil. Equality compares the type name and then the
 * values for that type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zalvifen {
	public class AttributeValue2 : ITerm, IXmlWritable {
		public const string DataTypeAttribute="datatype";
		public const string EntityAttribute="entity";
		public const string IdAttribute="id";
		public const string ValueAttribute="value";
		
		public AttributeValue2(object value) : this(DataTypeUtil.GetDataType(value), value) {
		}
				
		public string DataType=null;
		public object DataValue=null;
		public AttributeValue2(string dataType, object value) {
			DataType=dataType;
			DataValue=DataTypeUtil.ConvertValue(dataType, value);
		}
		
		public AttributeValue2(AttributeDef attribute, object value) {
			DataType=attribute.DataKind;
			DataValue=DataTypeUtil.ConvertReference(attribute, value);
		}
		
		/// <summary>
		/// Expects the reader on the element itself, reads only its attributes, then calls Read
		/// once to step past it. A lookup element missing either id leaves DataValue null.
		/// </summary>
		public AttributeValue2(System.Xml.XmlReader xmlreader, MetadataStore cache) {
			DataType=xmlreader.GetAttribute(DataTypeAttribute);
			if (DataType=="lookup") {
				string entityguid=xmlreader.GetAttribute(EntityAttribute);
				string recordguid=xmlreader.GetAttribute(IdAttribute);
				if (entityguid!=null && recordguid!=null) {
					Entity entity=cache.FetchEntity(new Guid(entityguid));
					DataValue=new EntityKey(entity, new Guid(recordguid));
				}
			} else {
				DataValue=DataTypeUtil.ParseValue(DataType, xmlreader.GetAttribute(ValueAttribute));
			}
			xmlreader.Read();
		}

		public string ValueAttributeName {
			get { return ValueAttribute; }
		}

		public string TypeName {
			get { return DataType; }
		}
		
		public object Value {
			get { return DataValue; }
		}
				
		public object GetValue(DomainObject obj) {
			// The object argument is ignored; the stored value is converted again for its type on
			// each call.
			return DataTypeUtil.ConvertValue(DataType, DataValue);
		}
		
		public void WriteXml(System.Xml.XmlWriter writer, string elementName) {
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString("type", ValueAttributeName);
			writer.WriteAttributeString(DataTypeAttribute, TypeName);
			if (DataType=="lookup") {
				EntityKey refflag=DataValue as EntityKey;
				// A lookup with no key writes only the type attributes, which the reading
				// constructor turns back into a null value.
				if (EntityKey.AreNotEqual(refflag, null)) {
					writer.WriteAttributeString(EntityAttribute, refflag.Entity.Id.ToString());
					writer.WriteAttributeString(IdAttribute, refflag.Id.ToString());
				}
			} else {
				writer.WriteAttributeString(ValueAttribute, DataTypeUtil.FormatValue(DataType, DataValue));
			}
			writer.WriteEndElement();
		}
		
		public void Remove(QueryPlan plan) {
		}
	
		public void CollectAttributes(System.Collections.Generic.List<IRowCollection> list) {
		}
		
		public bool IsValid {
			get {
				return true;
			}
		}
		bool ITerm.hasValue { get { return IsValid; } }
		string ITerm.exprArgType { get { return DataType; } }
		
		public string Format(IStringFormatter formatter, QueryPlan plan) {
			return formatter.FormatValue(DataType, DataValue);
		}
			
		public override bool Equals(object obj) {
			AttributeValue2 refval=obj as AttributeValue2;
			return refval!=null && refval.TypeName==TypeName && DataTypeUtil.AreValuesEqual(TypeName, refval.Value, Value);	
		}
		
		public override int GetHashCode() {
			// Hashes the value when there is one, otherwise the type name.
			return DataValue!=null ? DataValue.GetHashCode() : DataType.GetHashCode();
		}
	}
}

/*
 * XML model reader that builds domain objects from an XML string or reader. Each item's "state"
 * attribute, read as an int and cast to ColumnKind, chooses whether the workspace adds the
 * element, refreshes it or finds or creates it.
 */
namespace Zalvifen
{
	using System;
	using System.Xml;

	public class XmlObjectLoader : XmlModelReader
	{

		public XmlObjectLoader(string xml) : this(XmlStringReader.ToXmlReader(new XmlStringReader(xml))) {}
		public XmlObjectLoader(XmlReader xmlreader) : base(xmlreader) { }

		public override DomainObject CreateItem(ModelWorkspace workingSet, Entity entity, Guid interfaceOid)
		{
			EntityKey persistenceOid = new EntityKey(entity, interfaceOid);

			switch ( (ColumnKind)DataTypeUtil.ToInt32(Reader.GetAttribute("state")) )
			{
				case ColumnKind.Type:
					return workingSet.AddElement(persistenceOid, false);
				case ColumnKind.Created:
					return workingSet.Refresh(persistenceOid);
				default:
					return workingSet.FindOrCreate(persistenceOid);
			}
		}

		/// <summary>
		/// Classified and aggregating attributes take the value directly; collection attributes
		/// expect a RemoteAssociateCollection passed to SetItemA; any other attribute kind is
		/// ignored.
		/// </summary>
		public override void ApplyValue(DomainObject wobject, AttributeDef modelobject, object extrainfo)
		{
			if (modelobject is ClassifiedAttribute)
				wobject.SetValueOf(modelobject, extrainfo);
			else if (modelobject is AggregatingRecord)
				wobject.SetValueOf(modelobject, extrainfo);
			else if (modelobject is AggregateAttributeDefinition)
				wobject.Collections.SetItemA(modelobject as AggregateAttributeDefinition, (RemoteAssociateCollection)extrainfo);
		}
	}
}

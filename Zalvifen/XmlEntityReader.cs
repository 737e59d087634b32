using System;
using System.Xml;

namespace Zalvifen
{
	public class XmlEntityReader: XmlModelReader
	{
        public XmlEntityReader(string xml)
            : this(XmlStringReader.ToXmlReader(new XmlStringReader(xml))) { }

		public XmlEntityReader(XmlReader xmlreader):base(xmlreader){}
		
		//构建业务对象(第一步)
		public override DomainObject CreateItem(ModelWorkspace workspace, Entity entity, Guid id)
		{
			return workspace.FindOrCreate(new EntityKey(entity,id));
		}
		
		//设置业务对象属性值(第二步)
		public override void ApplyValue(DomainObject target,AttributeDef attribute, object value)
		{	
			if(attribute is ClassifiedAttribute)
			{				 
				target.SetReferenceOf((ClassifiedAttribute)attribute, value);
			}
			else if(attribute is AggregatingRecord)
			{
				AggregatingRecord link=attribute as AggregatingRecord;
				DomainObject related=(DomainObject)value; 
				target.SetReferenceOf((AggregatingRecord)link,related);
				if(related!=null)
				{
					// Double links also set the reverse reference on the related object, so both
					// ends point at each other.
					if(link.DisplayName2=="doublelinkfrom"||link.DisplayName2=="doublelinkto")
					{
						AggregatingRecord reverse=(AggregatingRecord)link.CreateAggregateRecord(related.Schema);
						// The reverse link is set only when the related schema has a matching
						// record.
						if(AttributeDef.IsDifferentFrom(reverse,null))	related.SetReferenceOf(reverse, target);
					}
				}                    
			}
			else if(attribute is AggregateAttributeDefinition)
			{
				target.Collections.SetItemA(((AggregateAttributeDefinition)attribute), (RemoteAssociateCollection)(value));
			}
			else if(attribute is AssociationEnd)
			{
				target.Collections.SetItemD((AssociationEnd)attribute, (IntersectAttributeRelation)value);
			}
		}		
	}
}

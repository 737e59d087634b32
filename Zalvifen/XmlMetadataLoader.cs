/*
 * Specializes XmlModelReader with how records are created and attribute values stored during
 * loading; it can start from an XML string or an existing XmlReader.
 */
using System;

namespace Zalvifen
{
    public class XmlMetadataLoader : XmlModelReader
    {
        public XmlMetadataLoader(string xml) : this(XmlStringReader.ToXmlReader(new XmlStringReader(xml)))
        {
        }

        public XmlMetadataLoader(System.Xml.XmlReader xmlreader) : base(xmlreader)
        {
        }

        /// <summary>
        /// Records of an entity from another model than the workspace's go through FindOrCreate;
        /// those of the workspace's own model are added with AddElement.
        /// </summary>
        public override DomainObject CreateItem(ModelWorkspace workspace, Entity entity, System.Guid id)
        {
            EntityKey tmpho = new EntityKey(entity, id);
            if (EntityModel.IsNotEqualTo(entity.Model, workspace.Model))
                return workspace.FindOrCreate(tmpho);
            else
                return workspace.AddElement(tmpho, false);
        }

        /// <summary>
        /// Two attribute kinds are stored with SetValueOf, aggregates go into record.Collections as
        /// a RemoteAssociateCollection, and any other kind leaves the record unchanged.
        /// </summary>
        public override void ApplyValue(DomainObject record, AttributeDef attribute, object value)
        {
            if (attribute is ClassifiedAttribute)
            {
                record.SetValueOf(attribute, value);
            }
            else if (attribute is AggregatingRecord)
            {
                record.SetValueOf(attribute, value);
            }
            else if (attribute is AggregateAttributeDefinition)
            {
                record.Collections.SetItemA(attribute as AggregateAttributeDefinition, (RemoteAssociateCollection)value);
            }
        }
    }
}

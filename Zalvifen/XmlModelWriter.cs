/*
 * Entity XML writer whose default form writes into a StringXmlWriter. FileBackedStore.Save reads
 * the finished text with ToString.
 */
using System.Xml;

namespace Zalvifen
{
    public class XmlModelWriter : XmlEntityWriter
    {
        public XmlModelWriter()
            : this(new StringXmlWriter())
        {
        }

        public XmlModelWriter(XmlWriter xmlWriter)
            : base(xmlWriter)
        {
        }

        public override void WriteNestedCollection(RemoteAssociateCollection collection, string elementName, QueryNode node)
        {
            WorkingCollectionBase c = collection;
            RelationAttribute d = (RelationAttribute)collection.Associate.CreateAggregate(collection.Parent.Schema);
            // When the relation has a secondary value, the collection is replaced by a view over
            // the working set, grouped by that value, before writing. Otherwise it is written as
            // given.
            if (d != null && AttributeDef.IsDifferentFrom(d.SecondaryValue, null))
            {
                EntityCollection2 e = new EntityCollection2(RemoteAssociateCollection.ToKey(collection));
                c = (WorkingCollectionBase)collection.WorkingSet.CreateView(e);
                c.AddGroupBy(d.SecondaryValue);
            }

            this.WriteCollection(c, elementName, node);
        }
    }
}

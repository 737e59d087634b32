namespace Zalvifen
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// Ordered list of unique action ids. The actions live in the MetadataStore and are resolved
    /// when the list is enumerated.
    /// </summary>
    public class GuidList2 : IEnumerable, IValueConverter
    {
        public ArrayList ids = new ArrayList();
        public MetadataStore cache = null;

        public GuidList2(MetadataStore cache)
        {
            this.cache = cache;
        }

        public void AddId(Guid id)
        {
            if (!ids.Contains(id))
                ids.Add(id);
        }

        /// <summary>
        /// Reads sibling elements at the starting depth and below. Each element gives an id and an
        /// action type; the action body is read only when the element has a child.
        /// </summary>
        public void ReadItems(XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                string actionType = reader.GetAttribute("type");
                if (XmlHelper.AdvanceToChild(reader))
                {
                    BusinessAction action = cache.GetOrCreateAction(id, actionType);
                    action.ReadXml(reader);
                }
                AddId(id);
                reader.Read();
            }
        }

        object IValueConverter.Transform(object id)
        {
            return cache.FetchAction((Guid)id);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(ids.GetEnumerator(), this);
        }
    }
}

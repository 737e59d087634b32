/*
 * Holds one data view definition read from XML, keeping its label, order and the ids of its model
 * view and child view set. The nested model view and data view set are stored in the shared
 * MetadataStore, not in this object, and are looked up there by id. Identity is the view's Guid:
 * equality, hashing and the static comparison helpers all use it.
 */
using System;
using System.Xml;

namespace Zalvifen
{
    public class DataViewDefinition
    {
        public string Label2 = null;
        public int Order = 0;
        public Guid ModelViewId = Guid.Empty;
        public ParentedEntity DataViewSet = null;
        public Guid ViewId = Guid.Empty;
        public MetadataStore CacheStore = null;

        /// <summary>
        /// The cache given here is the store that ReadXml later writes nested model views and view
        /// sets into.
        /// </summary>
        [Marker]
        internal DataViewDefinition(Guid id, MetadataStore cache)
        {
            ViewId = id;
            CacheStore = cache;
        }

        public Guid Id
        {
            get { return ViewId; }
        }

        public MetadataStore Cache
        {
            get { return CacheStore; }
        }

        /// <summary>
        /// Reads sibling elements until the reader leaves the depth it started at, so it stops at
        /// the end of the enclosing element without consuming the parent's closing tag.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                // Text, whitespace and end tags are stepped over so the switch only sees elements.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                switch (reader.LocalName)
                {
                    case "label":
                        string label = reader.ReadElementString();
                        // An empty or missing label leaves Label2 null rather than an empty
                        // string.
                        Label2 = string.IsNullOrEmpty(label) ? null : (string)DataTypeUtil.ParseValue("string", label);
                        break;
                    case "order":
                        string order = reader.ReadElementString();
                        // For example <order>3</order> gives Order 3, while <order/> gives 0.
                        Order = string.IsNullOrEmpty(order) ? 0 : (int)DataTypeUtil.ParseValue("integer", order);
                        break;
                    case "modelview":
                        // A missing or malformed id attribute gives Guid.Empty, and the nested
                        // content is then not loaded.
                        ModelViewId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        // The model view is filled only when the element has children and a real
                        // id; either way, the Read afterwards moves past the element.
                        if (XmlHelper.AdvanceToChild(reader) && ModelViewId != Guid.Empty)
                        {
                            ModelView view = CacheStore.GetOrCreateModelView(ModelViewId);
                            view.ReadXml(reader);
                        }
                        reader.Read();
                        break;
                    case "dataviews":
                        // The view set is created in the cache under this view's own id, even if
                        // the element turns out to have no children.
                        DataViewSet = CacheStore.GetOrCreateDataViewSet(Id);
                        if (XmlHelper.AdvanceToChild(reader)) DataViewSet.ReadXml(reader);
                        reader.Read();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        /// <summary>
        /// Both null counts as the same; exactly one null counts as different; otherwise the Guids
        /// are compared.
        /// </summary>
        public static bool IsSameAs(DataViewDefinition left, DataViewDefinition right)
        {
            if (object.ReferenceEquals(left, right)) return true;
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return false;
            return left.Id == right.Id;
        }

        /// <summary>
        /// Exact negation of IsSameAs, with the same rules for null.
        /// </summary>
        public static bool IsNotSameAs(DataViewDefinition left, DataViewDefinition right)
        {
            if (object.ReferenceEquals(left, right)) return false;
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return true;
            return left.Id != right.Id;
        }

        /// <summary>
        /// May return null when no label was read.
        /// </summary>
        public override string ToString()
        {
            return Label2;
        }

        public override bool Equals(object obj)
        {
            return obj is DataViewDefinition && ((DataViewDefinition)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public string Label
        {
            get { return Label2; }
        }

        public int Order2
        {
            get { return Order; }
        }

        public ParentedEntity DataViews
        {
            get { return DataViewSet; }
        }

        /// <summary>
        /// Looked up in the cache on each read, so it reflects whatever model view the cache holds
        /// for that id now.
        /// </summary>
        public ModelView ModelView
        {
            get { return CacheStore.FetchModelView(ModelViewId); }
        }
    }
}

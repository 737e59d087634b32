/*
 * Decides which attributes of an entity count as text for filtering. Hidden attributes and
 * predefined classified attributes are rejected, and any other attribute is rejected unless it is
 * string or memo. A string or memo attribute is accepted only if the wrapped query node also
 * reports it as a child.
 */
namespace Zalvifen
{
    internal class StringAttributeFilter : ITreeNode
    {
        public QueryNode filter;

        public StringAttributeFilter(Entity entity)
        {
            filter = new QueryNode(entity, 1025);
        }

        public Entity Entity
        {
            get { return filter.Entity; }
        }
        Entity ITreeNode.ParentNode { get { return Entity; } }

        public bool HasChild(AttributeDef attribute)
        {
            if (attribute.Hidden)
                return false;

            if (attribute is ClassifiedAttribute)
            {
                ClassifiedAttribute classified = (ClassifiedAttribute)attribute;
                if (classified.IsPredefined)
                    return false;
            }

            switch (attribute.DataKind)
            {
                case "string":
                case "memo":
                    return filter.HasChild(attribute);
            }
            return false;
        }
    }
}

/*
 * Pairs an attribute definition with its column order in a plain mutable holder.
 */
namespace Zalvifen
{
    public class OrderedAttribute
    {
        public int Order;
        public AttributeDef Attribute;

        public OrderedAttribute(int colOrder, AttributeDef attr)
        {
            Order = colOrder;
            Attribute = attr;
        }
    }
}

/*
 * Builds an operand term from an XML element. It reads the element's "type" attribute and
 * constructs the matching term class, which then reads the rest of the element from the reader
 * with the store at hand.
 */
using System.Xml;

namespace Zalvifen
{
    public class OperandFactory
    {
        // internal state
        public const string ValueKind = "value";
        public const string PropertyKind = "property";
        public const string SelfKind = "self";
        public const string TodayKind = "today";
        public const string TypeAttribute = "type";

        // factory
        public static ITerm Create
            (XmlReader reader, MetadataStore store)
        {
            // A missing attribute yields null, which matches no case and falls through to the
            // exception.
            string type = reader.GetAttribute(TypeAttribute);
            switch (type)
            {
                case ValueKind:
                    return new AttributeValue2(reader, store);
                case PropertyKind:
                    return new EntityAttributeField(reader, store);
                case SelfKind:
                    return new SelfLookup(reader, store);
                case TodayKind:
                    return new RelativeDate(reader, store);
                default:
                    throw new ExpressionTypeException(type);
            }
        }
    }
}

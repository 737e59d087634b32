/*
 * Bit flags that choose which kinds of entity attribute a caller wants; IsIncluded and IsMandatory
 * test an attribute's TypeName against a flag set.
 */
namespace Zalvifen
{
    public class AttributeFlags
    {
        public const int FlagSimple = 0x1;
        public const int FlagAssociate = 0x2;
        public const int FlagCollection = 0x4;
        public const int FlagChecked = 0x8;
        public const int FlagAllowNull = 0x10;
        public const int FlagSkipOwner = 0x100;
        public const int FlagSkipForeign = 0x200;
        public const int FlagVirtual = 0x400;

        public const int FlagNone = 0;
        /// <summary>
        /// Combinations of the single bits: 3 is Simple|Associate, 7 adds Collection, 0xf covers
        /// the low four bits through Checked, 0xb is Simple|Associate|Checked and 0x13 is
        /// Simple|Associate|AllowNull.
        /// </summary>
        public const int FlagLink = 3;
        public const int FlagLinkOrCollection = 7;
        public const int FlagMask = 0xf;
        public const int FlagMixed = 0xb;
        public const int FlagCombined = 0x13;

        public AttributeFlags()
        {
        }

        public static bool IsIncluded(AttributeDef attribute, int flags)
        {
            // The skip bits return true at once for the entity's name or type attribute, before
            // the type test below.
            if ((flags & FlagSkipOwner) != 0 && AttributeDef.IsSameAs(attribute, attribute.Entity.NameAttribute))
                return true;

            if ((flags & FlagSkipForeign) != 0 && AttributeDef.IsSameAs(attribute, attribute.Entity.TypeAttribute))
                return true;

            // Example: with FlagLink (3), a dynamicassociate attribute is included (3 & 2) but a
            // collection is not (3 & 4 is 0). virtual needs 0x400, which none of the combinations
            // hold, and unknown type names give false.
            switch (attribute.TypeName)
            {
                case "simple":
                    return (flags & FlagSimple) != 0;

                case "associate":
                    return (flags & FlagAssociate) != 0;

                case "dynamicassociate":
                    return (flags & FlagAssociate) != 0;

                case "foreignassociate":
                    return (flags & FlagAssociate) != 0;

                case "collection":
                    return (flags & FlagCollection) != 0;

                case "intersectcollection":
                    return (flags & FlagCollection) != 0;

                case "virtual":
                    return (flags & FlagVirtual) != 0;
            }

            return false;
        }

        public static bool IsMandatory(AttributeDef attribute, int flags)
        {
            switch (attribute.TypeName)
            {
                case "associate":
                    {
                        // When FlagChecked is set, an associate attribute must be a
                        // BranchSelector; otherwise the as-cast leaves null and reading
                        // IsAggregating throws.
                        BranchSelector selector = attribute as BranchSelector;

                        if ((flags & FlagAllowNull) != 0)
                            return true;

                        if ((flags & FlagChecked) != 0 && selector.IsAggregating)
                            return true;
                    }
                    break;

                case "collection":
                    {
                        AggregateAttributeDefinition aggregate = attribute as AggregateAttributeDefinition;

                        if ((flags & FlagChecked) != 0 && aggregate.IsAggregating)
                            return true;
                    }
                    break;
            }

            return false;
        }
    }
}

/*
 * Holds string constants that name link kinds, each tagged with a Description attribute giving a
 * readable label, while the constant values themselves are lowercase words without spaces.
 */
namespace Zalvifen {
    /// <summary>
    /// Link kind names. DisplayText holds the label shown to users.
    /// </summary>
    public class LinkTypes2 {
        /// <summary>
        /// The Description text and the constant value are independent, so editing one leaves the
        /// other unchanged.
        /// </summary>
        [Description("Associate From")]
        public const string AssociateFrom = "associatefrom";
        [Description("DoubleLink From")]
        public const string DoubleLinkFrom = "doublelinkfrom";
        [Description("DoubleLink To")]
        public const string DoubleLinkTo = "doublelinkto";
        [Description("Collection From")]
        public const string CollectionFrom = "collectionfrom";
        [Description("Collection To")]
        public const string CollectionTo = "collectionto";
        [Description("Intersect From")]
        public const string IntersectFrom = "intersectfrom";
        [Description("Intersect To")]
        public const string IntersectTo = "intersectto";
        /// <summary>
        /// Foreign has only a From form.
        /// </summary>
        [Description("Foreign From")]
        public const string ForeignFrom = "foreignfrom";
        [Description("None")]
        public const string None = "none";
    }
}

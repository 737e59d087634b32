namespace Zalvifen {
    /// <summary>
    /// Link kind names. DisplayText holds the label shown to users.
    /// </summary>
    public class LinkTypes2 {
        [DisplayText("Associate From")]
        public const string AssociateFrom = "associatefrom";
        [DisplayText("DoubleLink From")]
        public const string DoubleLinkFrom = "doublelinkfrom";
        [DisplayText("DoubleLink To")]
        public const string DoubleLinkTo = "doublelinkto";
        [DisplayText("Collection From")]
        public const string CollectionFrom = "collectionfrom";
        [DisplayText("Collection To")]
        public const string CollectionTo = "collectionto";
        [DisplayText("Intersect From")]
        public const string IntersectFrom = "intersectfrom";
        [DisplayText("Intersect To")]
        public const string IntersectTo = "intersectto";
        [DisplayText("Foreign From")]
        public const string ForeignFrom = "foreignfrom";
        [DisplayText("None")]
        public const string None = "none";
    }
}

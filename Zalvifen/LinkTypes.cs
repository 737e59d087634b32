/*
 * Holds the link kind names as string constants; instances carry no state.
 */
namespace Zalvifen
{
    public class LinkTypes
    {
		//parameters-----
		public const string Associate = "associate";
		public const string DoubleLink = "doublelink";
		public const string Collection = "collection";
		public const string Intersect = "intersect";
		public const string Foreign = "foreign";
		//constructor----
		public LinkTypes() {}
	} 
}

namespace Zalvifen
{
	/// <summary>
	/// Summary description for SectionKinds.
	/// </summary>
	public class SectionKinds
	{
		public SectionKinds()
		{
		}
		/// <summary>
		/// These strings name section kinds and are compared as they stand, so renaming one changes
		/// what matches it.
		/// </summary>
		public const string LineSection = "linesection";
		public const string ListSection = "listsection";
		public const string HtmlSection = "htmlsection";
		public const string TextSection = "textsection";
		public const string NullSection = "nullsection";
	}
}

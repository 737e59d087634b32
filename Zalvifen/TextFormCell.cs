namespace Zalvifen
{
	/// <summary>
	/// The "text" form cell: one attribute shown in a text box, as a link when the attribute's
	/// subtype is "url". UrlField supplies its editors.
	/// </summary>
	public abstract class TextFormCell : CachedObjectBase
	{
		internal TextFormCell(System.Guid id, MetadataStore cache) : base(id, cache) {}

		public AttributeDef Attribute
		{
			get { return ThisConcept.Last; }
		}

		public int LineCount
		{
			get { return RowSpan; }
		}

		public bool IsLink
		{
			get { return Attribute.SubTypeName == "url"; }
		}
	}
}

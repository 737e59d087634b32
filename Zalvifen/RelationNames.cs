namespace Zalvifen
{
	// Xml Schema element names and types used by the Zalvifen mechanism
	public class RelationNames
    {
		#region Public Declarations
		/// <summary>
		/// Element name used for entity references in the XML.
		/// </summary>
		public const string Entity = "entity";
		#endregion

        #region Implementation Declarations
		// constants for main and secondary entities
        public const string Intersect = "intersect";
        #endregion
	}
}

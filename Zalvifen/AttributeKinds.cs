namespace Zalvifen
{
    using System;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Web.UI;

	/// <summary>
	/// Specifies the type of the attribute
	/// </summary>
	public class AttributeKinds
	{
		
		/// <summary>
		/// Describes a simple type attribute (string, int, number etc...)
		/// </summary>
		[Description("Simple Attribute")]
		public const string SimpleKind = "simple";
		/// <summary>
		/// Describes an associate attribute (OID)
		/// </summary>
		[Description("Associate Attribute")]
		public const string AssociateKind = "associate";

		/// <summary>
		/// Describes an dynamic associate attribute (OID)
		/// </summary>
		[Description("Dynamic Associate")]
		public const string DynamicAssociateKind = "dynamicassociate";

		/// <summary>
		/// Describes a foreign associate attribute (OID)
		/// </summary>
		[Description("Foreign Associate")]
		public const string ForeignAssociateKind = "foreignassociate";
		/// <summary>
		/// Describes a collection attribute  (set of OID)
		/// </summary>
		[Description("Collection Attribute")]
		public const string CollectionKind = "collection";
		/// <summary>
		/// Describes a collection attribute  (set of OID)
		/// </summary>
		[Description("Intersect Collection")]
		public const string IntersectCollectionKind = "intersectcollection";
		

		/// <summary>
		/// Attribute kind whose value is not held as a simple value, an object id or a set of
		/// object ids.
		/// </summary>
		[Description("Virtual Attribute")]
		public const string VirtualKind = "virtual";
	
	}
}

/*
 * Classifies an attribute by its EncryptType, "system" or "user"; user attributes report DataKind
 * "image", while TypeName2 still returns the underlying kind.
 */
using System;

namespace Zalvifen {
	public class ClassifiedAttribute : AttributeDef {
		public ClassifiedAttribute(Guid id, MetadataStore cache) : base(id, cache) {}
		public bool IsPredefined { get { return this.IsSystem || this.IsUser;} }
		public bool IsSystem { get { return base.EncryptType == "system";} }
		public bool IsUser { get { return base.EncryptType == "user";} }
		public override string DataKind {
			get {
				return this.IsUser ? "image" : base.DataKind;
			}
		}
		/// <summary>
		/// True only for base kind "integer" with subtype "identity".
		/// </summary>
		public bool IsIdentityInteger { 
			get {return base.DataKind == "integer" && base.SubTypeName == "identity";}
		}
		public string TypeName2 { get { return base.DataKind; } }
	}
}

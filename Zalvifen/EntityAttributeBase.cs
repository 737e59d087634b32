namespace Zalvifen {
	using System;
	using System.Security.Cryptography;

	/// <summary>
	/// Abstract attribute definition whose DisplayName3 returns the base RoleType and whose
	/// subclasses must supply their Entity through Entity2.
	/// </summary>
	public abstract class EntityAttributeBase : AttributeDef {

        public EntityAttributeBase(System.Guid id,MetadataStore cache)
            : base( id, cache) {
		}        
        public string DisplayName3 {
            get {
                return base.RoleType;
            }
        }
        public abstract Entity Entity2 { get;}
	}
}

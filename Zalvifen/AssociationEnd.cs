/*
 * Ties an attribute to the relation it belongs to, taking the first FromRelations entry or, if
 * there is none, the first ToRelations entry. It then compares itself with that relation's
 * OwnerItem to pick the far entity and the far end. LeftTarget and RightTarget order the pair so
 * that the owner's entity comes first.
 */
namespace Zalvifen
{
	using System;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using Zalvifen;

	public class AssociationEnd: EntityAttributeBase
	{


        public  AssociationEnd(Guid id, MetadataStore cache)
	    
			:base(id, cache)

        {
			
		}

		public RelatedItemLoader ForwardEnd
		{
			get
			{
				return (RelatedItemLoader) (FromRelations.Count>0 ? FromRelations[0] : null);
			}
		}

		public RelatedItemLoader ReverseEnd
		{
			get
			{
				return (RelatedItemLoader) (ToRelations.Count>0 ? ToRelations[0] : null);
			}
		}

		public RelatedItemLoader ActiveEnd
		{
			get
			{
				// Needs at least one relation; with none, ActiveEnd is null and every member below
				// that dereferences it throws.
				return ((ForwardEnd != null) ? ForwardEnd : ReverseEnd);
			}
		}
	
		public override Entity Entity2
		{
			get
			{
				// When this end is the owner, the far entity is ToEntity; otherwise this end is
				// the target, so the far entity is FromEntity.
				return  (IsSameAs(ActiveEnd.OwnerItem, this) ? ActiveEnd.ToEntity : ActiveEnd.FromEntity);
			}
		}

		public AssociationEnd ActiveSource
		{
			get
			{
				return (IsSameAs(ActiveEnd.OwnerItem, this) ? ActiveEnd.TargetItem : ActiveEnd.OwnerItem);
			}
		}
		public LinkedEntity EndOptions
		{
			get
			{
				return ActiveEnd.Document;
			}
		}

		public Entity LeftTarget
		{
			get
			{
			return (IsSameAs(this, ActiveEnd.OwnerItem) ? this.Entity : this.Entity2);
			}
		}

		public Entity RightTarget
		{
			get
			{
				return (IsSameAs(this, ActiveEnd.OwnerItem) ? this.Entity2 : this.Entity);
			}

		}

	}
}

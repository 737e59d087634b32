/*
 * Extends IdCollection with a parent id. Parent looks that id up in the shared cache on every
 * read, and ProcessChange records a relationship's id through AddId.
 */
using System;

namespace Zalvifen
{
	/// <summary>
	/// Summary description for ChildEntity.
	/// </summary>
	public class ChildEntity : IdCollection
	{
		public System.Guid ParentId = System.Guid.Empty;
		public ChildEntity( Guid parent, MetadataStore cache ) : base( cache )
		{
			ParentId = parent;
		}

		public Entity Parent
		{
			get
			{
				return cache.FetchEntity( ParentId );
			}
		}

		public virtual void ProcessChange(Relationship relationship)
		{
			AddId( relationship.Id );
		}
	}
}

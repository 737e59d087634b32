/*
 * Collects action ids under one parent rule: each action reported to OnItemChanged adds its id,
 * and Parent looks the rule up in the cache by ParentId.
 */
using System;
using System.Data;

namespace Zalvifen
{
	public class ChildObject: GuidList2{
		public Guid ParentId = Guid.Empty;

		public ChildObject (Guid parent, MetadataStore cache) : base(cache){
			this.ParentId = parent;
		}

		public virtual void OnItemChanged(BusinessAction action){
			this.AddId(action.Id);
		}

		public Rule Parent{
			get{ return this.cache.FetchRule(ParentId);}
		}
	}
}

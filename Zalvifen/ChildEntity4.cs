using System;
using System.Data;
using Zalvifen;

namespace Zalvifen
{
	/// <summary>
	/// A meta object definition that has not been bound to the db scheme
	/// </summary>
	public class ChildEntity4 : EntityIdList2
	{
		/// <summary>
		/// The parent attribute definition
		/// </summary>
		public System.Guid ParentId = System.Guid.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildEntity4"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="cache">The cache.</param>
		public ChildEntity4(System.Guid parent, MetadataStore cache)
			: base(cache) {
			ParentId = parent;
		}


		/// <summary>
		/// Resolves the the specified rule.
		/// </summary>
		/// <param name="rule">The rule.</param>
		public virtual void Apply(Rule rule) {
			// Only the rule's id is added to the list.
			AddId(rule.Id);
		}

		/// <summary>
		/// The attribute metadata that this inherited from
		/// </summary>
		/// <value>The parent attribute definition.</value>
		public RuleSetDef Parent {
			get {
				// The parent is looked up in the cache each time it is read, not stored.
				return cache.FetchRuleset(ParentId);
			}
		}


	}
}

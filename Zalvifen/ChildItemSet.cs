/*
 * A collection of expression definition ids under one parent, whose items and parent are resolved
 * through the shared MetadataStore.
 */
using System;
using Zalvifen; 

namespace Zalvifen {
	public class ChildItemSet : EntityIdCollection {
		public System.Guid ParentId=System.Guid.Empty;

		public ChildItemSet(System.Guid parent, MetadataStore cache) : base(cache) {
			ParentId=parent;
		}

		/// <summary>
		/// Stores only the definition's id, not the object.
		/// </summary>
		public virtual void ApplyChange(ExpressionDefinition definition) {
			Add(definition.Id);
		}

		public ExpressionDefinition Parent {
			get {
				return Cache.FetchParameter(ParentId);
			}
		}

		public ExpressionDefinition this[int rowPos] {
			get {
				return GetAt(rowPos);
			}
		}
	}
}

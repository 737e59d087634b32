/*
 * Decides which attributes of an entity count as columns: hidden attributes, and classified ones
 * that are predefined or of image or memo kind, are rejected. Everything else is left to a
 * QueryNode built for the entity's columns, lookups and virtual attributes.
 */
using Zalvifen;

namespace Zalvifen {
	internal class ColumnPlanFilter : ITreeNode {
		public QueryNode Plan=null;
		
		public ColumnPlanFilter(Entity entity) {
			// Query node option flags are cast to int and OR'd with the virtual attribute flag.
			Plan=new QueryNode(entity, (int)(QueryNodeOptions.Columns|QueryNodeOptions.Lookups)|AttributeFlags.FlagVirtual);
		}

		public Entity Entity {
			get {
				return Plan.Entity;
			}
		}
		Entity ITreeNode.ParentNode { get { return Entity; } }
		
		public bool HasChild(AttributeDef attribute) {
			if (attribute.Hidden) return false;
			
			if (attribute is ClassifiedAttribute) {
				ClassifiedAttribute attrval=(ClassifiedAttribute)attribute;
				if (attrval.IsPredefined) return false;
				switch (attrval.DataKind) {
					case "image":
					case "memo": return false;
				}
			}

			//	Otherwise, rely on the attached column plan to determine whether the 
			//	column name is allowed
			return Plan.HasChild(attribute);
		}
	}
}

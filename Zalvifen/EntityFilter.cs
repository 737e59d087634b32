namespace Zalvifen
{
	/// <summary>
	/// Offers the attributes of an entity that a condition can test: visible values, lookups and
	/// collections (such as "folders"), but no predefined or image values.
	/// </summary>
	internal class EntityFilter : ITreeNode
	{
		public QueryNode Plan = null;

		public EntityFilter(Entity entity)
		{
			Plan = new QueryNode(entity, AttributeFlags.FlagLinkOrCollection | AttributeFlags.FlagVirtual);
		}

		public Entity ParentNode
		{
			get { return Plan.Entity; }
		}

		public bool HasChild(AttributeDef attribute)
		{
			if (attribute.Hidden) return false;

			if (attribute is ClassifiedAttribute)
			{
				ClassifiedAttribute classified = (ClassifiedAttribute)attribute;
				if (classified.IsPredefined) return false;
				if (classified.DataKind == "image") return false;
			}

			return Plan.HasChild(attribute);
		}
	}
}

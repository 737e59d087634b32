/*
 * Finds, for a given entity, the relationship of this record that links to it. It searches the
 * outgoing links by their target first, then the incoming links by their source. The derived
 * attribute names join the column name with a fixed suffix.
 */
namespace Zalvifen
{
    using System;

    public class EntityRelation : AggregatingRecord
    {
        public EntityRelation(Guid id, MetadataStore cache) :
            base(id, cache)
        {
        }

        public const string IdSuffix = "id";
        public const string EntitySuffix = "entity";

        /// <summary>
        /// For a column name of "owner" this yields "ownerid", and EntityAttributeName yields
        /// "ownerentity".
        /// </summary>
        public string IdAttributeName
        {
            get
            {
                return ColumnName + IdSuffix;
            }
        }

        public string EntityAttributeName
        {
            get
            {
                return ColumnName + EntitySuffix;
            }
        }

        public EntityChildren PrimaryLinks
        {
            get
            {
                return FromRelations;
            }
        }

        public FolderContainer SecondaryLinks
        {
            get
            {
                return ToRelations;
            }
        }

        /// <summary>
        /// Primary links are checked before secondary ones, so if the entity appears on both sides
        /// the primary match wins. Null means no link touches the entity.
        /// </summary>
        public override Relationship CreateAggregate(Entity entity)
        {
            foreach (Relationship wRelation in PrimaryLinks)
            {
                if (wRelation.ToEntity == entity)
                    return wRelation;
            }

            foreach (Relationship wRelation in SecondaryLinks)
            {
                if (wRelation.FromEntity == entity)
                    return wRelation;
            }

            return null;
        }

        /// <summary>
        /// Follows the same search as CreateAggregate but returns the attribute on the entity's end
        /// of the matched link: ToAttribute for a primary link, FromAttribute for a secondary one.
        /// </summary>
        public override AttributeDef CreateAggregateRecord(Entity entity)
        {
            foreach (Relationship wRelation in PrimaryLinks)
            {
                if (wRelation.ToEntity == entity)
                    return wRelation.ToAttribute;
            }

            foreach (Relationship wRelation in SecondaryLinks)
            {
                if (wRelation.FromEntity == entity)
                    return wRelation.FromAttribute;
           }

            return null;
        }
    }
}

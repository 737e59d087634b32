/*
 * Collection of relationship ids that belongs to one parent entity. The parent entity is fetched
 * from the metadata cache on each access, and each handled relationship adds its id.
 */
namespace Zalvifen {
  using System;

  public class EntityReferenceNode : IdCollection {
    public Guid parentId = Guid.Empty;

    public EntityReferenceNode(Guid parent, MetadataStore cache): base (cache) {
      parentId = parent; 
    }

    public Entity Entity {
      get { return cache.FetchEntity(parentId); }
    }

    public virtual void HandleChange(Relationship relationship) {
      AddId(relationship.Id);
    }
  }
}

/*
 * Static helpers convert between this wrapper, its domain object and its key. A null input yields
 * null, except ToAttribute2, which hands null on to DomainObject.GetId.
 */
namespace Zalvifen
{
	public class EntityWrapper : EntityWrapper2
	{
		public EntityWrapper(ModelWorkspace ws)
			: base(ws)
		{
		}

		public EntityWrapper(DomainObject wbo)
			: base(wbo)
		{
		}

		public static EntityKey ToAttribute2(EntityWrapper wrapper)
		{
			return DomainObject.GetId(wrapper?.wrappedObject);
		}

		public static DomainObject ToEntity(EntityWrapper wrapper)
		{
			return wrapper?.wrappedObject;
		}

		public static EntityWrapper FromEntity(DomainObject item)
		{
			return (item != null) ? new EntityWrapper(item) : null;
		}
	}
}

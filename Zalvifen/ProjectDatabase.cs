/*
 * A local data source that picks a handler by model name: "pim" and "dogfood" get their own
 * handler types, and any other model goes to the base resolver.
 */
namespace Zalvifen {
	public class ProjectDatabase : LocalDataSource, IPathResolver {
		public ProjectDatabase(IDatabaseDialect databaseType, string localPath) : base(databaseType, localPath) {
		}
				
		IExtendedHandler IPathResolver.ResolvePath(EntityModel model) {
			if (model.Name=="pim") {
				return new OwnedItemService(model);
			}
			if (model.Name=="dogfood") {
				return new ModelCommand(model);
			}
			return base.ResolvePath(model);
		}
	}
}

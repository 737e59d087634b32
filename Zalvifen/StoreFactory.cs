/*
 * Chooses the data handler for a model by its name. "pim" and "dogfood" get a new handler on every
 * call. "form", "model" and "process" each get one FileBackedStore, created on first request and
 * then reused, backed by its own file under the data folder of Location. Other names fall back to
 * the base source.
 */
namespace Zalvifen
{
    public class StoreFactory : LocalDataSource, IPathResolver
    {
        public IExtendedHandler ModelStore;
        public IExtendedHandler FormStore;
        public IExtendedHandler ProcessStore;

        public StoreFactory(IDatabaseDialect databaseType, string localPath)
            : base(databaseType, localPath)
        {
            this.ModelStore = null;
            this.FormStore = null;
        }

        public override IExtendedHandler ResolvePath(EntityModel model)
        {
            if (model.Name == "pim")
            {
                return new OwnedItemService(model);
            }
            else if (model.Name == "dogfood")
            {
                return new ModelCommand(model);
            }
            else if (model.Name == "form")
            {
                // The store is built from the model registered as "form" in MetadataStore, not
                // from the argument; the same holds for the two branches below.
                if (this.FormStore == null) this.FormStore = new FileBackedStore(MetadataStore.ModelIndex["form"], System.IO.Path.Combine(this.Location, "data\\user.dat"));
                return this.FormStore;
            }
            else if (model.Name == "model")
            {
                if (this.ModelStore == null) this.ModelStore = new FileBackedStore(MetadataStore.ModelIndex["model"], System.IO.Path.Combine(this.Location, "data\\system.dat"));
                return this.ModelStore;
            }
            else if (model.Name == "process")
            {
                if (this.ProcessStore == null) this.ProcessStore = new FileBackedStore(MetadataStore.ModelIndex["process"], System.IO.Path.Combine(this.Location, "data\\process.dat"));
                return this.ProcessStore;
            }
            else
            {
                return base.ResolvePath(model);
            }
        }
     }
}

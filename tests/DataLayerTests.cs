using System;
using System.IO;
using Xunit;
using Zalvifen;

// The metadata and the provider are process-wide (MetadataStore.Current, GlobalState), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataLayerTests : IDisposable
{
    /// <summary>The built program's folder, with the data\system.dat that the build made.</summary>
    public static readonly string PimFolder =
        Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../pim/bin/Debug/net48"));

    readonly string home = Path.Combine(Path.GetTempPath(), "pimdata-" + Guid.NewGuid().ToString("N"));
    readonly EntityModel pim;

    /// <summary>
    /// Joins the parts as obProgram.SetupPim does, on a folder of the test's own, and makes the
    /// account "ann" (in data\user.dat), not yet logged on.
    /// </summary>
    public static EntityModel StartPim(string home, string password = "secret")
    {
        Directory.CreateDirectory(Path.Combine(home, "data"));
        SettingsLoader store = new SettingsLoader();
        store.LoadFromFolder(PimFolder);
        MetadataStore.Current = store;
        AppConstants.ActiveEntityKey = "pim";
        IDatabaseDialect db = DatabaseProvider.CurrentProvider();
        GlobalState.Provider = new StoreFactory(db, home);
        EntityModel pim = MetadataStore.ModelIndex["pim"];
        if (!db.TableExists(pim.DbName))
            new SqlScriptExecutor().ExecuteScript(pim);
        GlobalState.CurrentState = new AccountService();
        ((AccountService)GlobalState.CurrentState).OpenFolder("ann", password, "ann@example.org");
        return pim;
    }

    /// <summary>The items are the logged-on user's: "ann" logs on.</summary>
    public DataLayerTests()
    {
        pim = StartPim(home);
        Assert.True(GlobalState.CurrentState.TryRename("ann", "secret"));
    }

    public void Dispose()
    {
        Directory.Delete(home, true);
    }

    int Count(string entity) => GlobalState.Provider.ResolvePath(pim).ExecuteScalar(new QueryPlan(pim.Entities[entity]));

    [Fact]
    public void ShippedModelsResolveTheViewsAndFormsTheCodeNames()
    {
        Assert.Equal(AppConstants.FolderTypeId, pim.Entities["folder"].Id);
        ModelView view = MetadataStore.ModelViewIndex[pim];
        foreach (string kind in new[] { "bookmark", "contact", "note", "task", "htmlpage" })
        {
            ViewDefinition data = view.DataViews[pim.Entities[kind]];
            Assert.NotNull(data.MainGrid);
            Assert.True(data.MainForm.Tabs.Count > 0, kind);
        }
        Assert.NotNull(MetadataStore.ModelIndex["form"].Entities["user"]);
    }

    [Fact]
    public void FolderAndBookmarkAreSavedReadChangedAndDeleted()
    {
        Assert.True(File.Exists(Path.Combine(home, "data", "pim.mdb")));
        ModelWorkspace ws = new ModelWorkspace(pim);
        DomainObject folder = ws.CreateNew(pim.Entities["folder"]);
        folder["foldername"] = "Work";
        DomainObject bookmark = ws.CreateNew(pim.Entities["bookmark"]);
        bookmark["title"] = "Example";
        bookmark["url"] = "http://example.org/";
        EntityKey key = DomainObject.GetId(bookmark);
        FolderOps.CreateFolderItem(ws, folder, bookmark);

        ModelWorkspace read = new ModelWorkspace(pim);
        DomainObject stored = read.Query(key, "url");
        Assert.Equal("http://example.org/", stored["url"]);
        Assert.Equal("Example", stored["title"]);
        Assert.Equal(1, Count("folderitem"));
        stored["url"] = "http://example.net/";
        read.Close();
        Assert.Equal("http://example.net/", new ModelWorkspace(pim).Query(key, "url")["url"]);

        ModelWorkspace delete = new ModelWorkspace(pim);
        delete.FindOrCreate(key);
        delete.Refresh(key);
        delete.Close();
        Assert.Equal(0, Count("bookmark"));
        Assert.Equal(1, Count("folder"));
    }

    [Fact]
    public void DialectCreatesTheDatabaseFileAndDropsIt()
    {
        IDatabaseDialect db = DatabaseProvider.CurrentProvider();
        string file = Path.Combine(home, "data", "other.mdb");
        db.CreateTable("other");
        Assert.True(File.Exists(file));
        db.DropTable("other");
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void QueryIsPagedWithTopN()
    {
        ModelWorkspace ws = new ModelWorkspace(pim);
        foreach (string name in new[] { "a", "b", "c" })
            ws.CreateNew(pim.Entities["folder"])["foldername"] = name;
        ws.Close();

        QueryPlan plan = new QueryPlan(pim.Entities["folder"], "foldername");
        plan.PageSize = 2;
        Assert.Equal(2, new ModelWorkspace(pim).Compile(plan).Count);
    }

    [Fact]
    public void FileBackedRecordIsSavedAndReadAfterReload()
    {
        EntityModel form = MetadataStore.ModelIndex["form"];
        Assert.True(File.Exists(Path.Combine(home, "data", "user.dat")));

        GlobalState.Provider = new StoreFactory(DatabaseProvider.CurrentProvider(), home);
        WorkingCollectionBase users = new ModelWorkspace(form).Compile(new QueryPlan(form.Entities["user"], "username"));
        Assert.Equal(1, users.Count);
        Assert.Equal("ann", users[0]["username"]);
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalvifen;

/// <summary>
/// The views in the form store (data\user.dat, as the build ships it): what the data tree and the
/// filters change there comes back at the next start.
/// </summary>
public class ViewStoreTests : IDisposable
{
    static readonly Guid Bookmark = new Guid("4d8cf7ea-42cd-5b20-979a-f6cbdbe9cb45");
    static readonly Guid Contact = new Guid("c5fcdffd-295d-5a24-8171-103586e15146");
    static readonly Guid Note = new Guid("7a928295-dfcd-5b88-b4a5-8be6e8a17347");

    readonly string home = Path.Combine(Path.GetTempPath(), "pimviews-" + Guid.NewGuid().ToString("N"));

    public ViewStoreTests()
    {
        Directory.CreateDirectory(Path.Combine(home, "data"));
        foreach (string file in new[] { "system.dat", "user.dat" })
            File.Copy(Path.Combine(DataLayerTests.PimFolder, "data", file), Path.Combine(home, "data", file));
        Start();
    }

    public void Dispose()
    {
        Directory.Delete(home, true);
    }

    /// <summary>A start of the program in the test's folder, as obProgram.SetupPim joins the parts.</summary>
    MetadataStore Start()
    {
        SettingsLoader store = new SettingsLoader();
        store.LoadFromFolder(home);
        MetadataStore.Current = store;
        AppConstants.ActiveEntityKey = "pim";
        GlobalState.Provider = new StoreFactory(DatabaseProvider.CurrentProvider(), home);
        return store;
    }

    static DataTreeView Tree()
    {
        DataTreeView tree = new DataTreeView();
        tree.LoadTree(tree, EventArgs.Empty);
        return tree;
    }

    static bool Shows(DataTreeView tree, Guid view) =>
        tree.NodeTree.Nodes.Cast<TreeNode>().Any(n => ((ViewDefinition)n.Tag).Id == view);

    [Fact]
    public void HiddenViewStaysHiddenAfterARestartAndUnhiddenComesBack()
    {
        DataTreeView tree = Tree();
        tree.HideItem(tree, MetadataStore.Current.FetchDataView(Note));
        Assert.False(Shows(tree, Note));
        Assert.True(Start().FetchDataView(Note).IsHidden);

        tree = Tree();
        Assert.False(Shows(tree, Note));
        tree.UnhideItem(tree, MetadataStore.Current.FetchDataView(Note));
        Assert.True(Shows(tree, Note));
        Assert.False(Start().FetchDataView(Note).IsHidden);
        Assert.True(Shows(Tree(), Note));
    }

    /// <summary>The bookmark view's filter editor, with the filter "Mine" saved under its name.</summary>
    static FilterView SaveFilterMine()
    {
        FilterView filters = new FilterView();
        filters.FilterSet = MetadataStore.Current.FetchDataView(Bookmark);
        // The name dialog is answered as a user does: a name, then OK.
        Timer answer = new Timer { Interval = 50 };
        answer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                if (form is FilterNameDialog)
                {
                    ((FilterNameDialog)form).FilterNameBox.Text = "Mine";
                    form.DialogResult = DialogResult.OK;
                }
        };
        answer.Start();
        filters.AddFilter();
        answer.Stop();
        return filters;
    }

    [Fact]
    public void FilterSavedUnderANameIsTheViewsAfterARestart()
    {
        Assert.Equal("Mine", SaveFilterMine().SelectedFilter.Name);
        Assert.Contains(Start().FetchDataView(Bookmark).Filters.Cast<SavedSearch>(), f => f.Name == "Mine");
    }

    [Fact]
    public void DeletedFilterLeavesTheViewAtOnce()
    {
        SaveFilterMine().DeleteFilter();
        Assert.Empty(MetadataStore.Current.FetchDataView(Bookmark).Filters.Cast<SavedSearch>());
    }

    [Fact]
    public void ViewRenamedInTheTreeKeepsItsNameAfterARestart()
    {
        DataTreeView tree = Tree();
        TreeNode contact = tree.NodeTree.Nodes.Cast<TreeNode>().First(n => ((ViewDefinition)n.Tag).Id == Contact);
        tree.HandleLabelEdit(tree.NodeTree, new NodeLabelEditEventArgs(contact, "People"));
        Assert.Equal("People", Start().FetchDataView(Contact).Title);
    }
}

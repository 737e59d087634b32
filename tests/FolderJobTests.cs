using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalvifen;

/// <summary>Folder jobs in the folder tree, the folder picker and the data tree, on a shown form.</summary>
public class FolderJobTests : IDisposable
{
    readonly string home = Path.Combine(Path.GetTempPath(), "pimfolders-" + Guid.NewGuid().ToString("N"));
    readonly Form form = new Form();
    readonly FolderTreeControl tree = new FolderTreeControl();
    readonly EntityKey alpha, beta, gamma;

    /// <summary>Joins the parts as DataLayerTests does; Alpha and Gamma are shown, Beta is deleted.</summary>
    public FolderJobTests()
    {
        DataLayerTests.StartPim(home);
        Assert.True(GlobalState.CurrentState.TryRename("ann", "secret"));
        alpha = NewFolder("Alpha");
        beta = NewFolder("Beta");
        gamma = NewFolder("Gamma");
        FolderOps.PurgeFolder(beta);
        tree.Dock = DockStyle.Fill;
        form.Controls.Add(tree);
        form.Show();
    }

    public void Dispose()
    {
        form.Dispose();
        Directory.Delete(home, true);
    }

    static EntityKey NewFolder(string name)
    {
        ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
        DomainObject folder = ws.CreateNew(AppConstants.FolderItem);
        FolderOps.InitializeFolder(folder);
        folder["foldername"] = name;
        ws.Close();
        return DomainObject.GetId(folder);
    }

    FolderTreeNode Node(EntityKey folder) => (FolderTreeNode)tree.FindNode(tree.Tree.Nodes, folder);

    static DragEventArgs Drag(IDataObject data, TreeView view, TreeNode at, DragDropEffects allowed)
    {
        Point p = view.PointToScreen(new Point(at.Bounds.X + 2, at.Bounds.Y + 2));
        return new DragEventArgs(data, 0, p.X, p.Y, allowed, DragDropEffects.None);
    }

    /// <summary>Runs the job that a drop hands to the scheduler, as the scheduler's worker does in the program.</summary>
    static void RunScheduledJob(Action drop)
    {
        BackgroundTaskScheduler monitor = TraceHub.Monitor;
        TraceHub.Monitor = new BackgroundTaskScheduler();
        try
        {
            drop();
            TraceHub.Monitor.DequeueDueTask().Visit(TraceHub.Monitor);
        }
        finally
        {
            TraceHub.Monitor = monitor;
        }
    }

    [Fact]
    public void DeletedFolderStaysOutOfTheTreeAfterRefresh()
    {
        tree.RefreshTree();
        Assert.Equal(2, tree.Tree.Nodes.Count);
        Assert.Null(Node(beta));
    }

    [Fact]
    public void RestoredFolderIsAddedToTheTreeAtOnce()
    {
        FolderOps.RestoreFolder(beta);
        tree.UpdateFolder(null, beta);
        Assert.Equal("Beta", Node(beta).Text);
    }

    [Fact]
    public void FolderPickedInTheFinderIsReportedAfterTheDialogCloses()
    {
        FolderFinderForm finder = new FolderFinderForm();
        ClosingArgs args = new ClosingArgs();
        finder.Shown += delegate
        {
            finder.FolderTree.Tree.SelectedNode = finder.FolderTree.FindNode(finder.FolderTree.Tree.Nodes, gamma);
            finder.OnOkClick(null, null);
        };
        finder.SelectFolder(args, null);
        Assert.False(args.Cancel);
        Assert.Equal(gamma.Id, args.Result.RecordValue.Id);
    }

    [Fact]
    public void FolderDraggedOntoAnotherBecomesItsChild()
    {
        tree.Tree.SelectedNode = Node(gamma);
        DragEventArgs e = Drag(new DataObject(Node(gamma)), tree.Tree, Node(alpha), DragDropEffects.All);
        tree.OnTreeDragEnter(tree.Tree, e);
        // Mono's tree (the tests run under Mono) throws on the drag's next mouse move without it.
        Assert.Same(Node(gamma), tree.Tree.SelectedNode);
        tree.OnTreeDragDrop(tree.Tree, e);
        Assert.Same(Node(alpha), Node(gamma).Parent);
        Assert.Equal(alpha.Id, ((EntityKey)new ModelWorkspace(AppConstants.ActiveEntity).Query(gamma)["parentfolder"]).Id);
    }

    [Fact]
    public void SubfoldersMadeWithTheMenuShowOnceAfterTheirParentIsExpandedAgain()
    {
        tree.CreateFolder(null);
        FolderTreeNode top = (FolderTreeNode)tree.Tree.Nodes[2];
        top.Expand();
        tree.CreateFolder(top);
        tree.CreateFolder((FolderTreeNode)top.Nodes[0]);
        top.Collapse();
        top.Expand();
        Assert.Single(top.Nodes[0].Nodes);
    }

    /// <summary>Holds Ctrl down or lets it go as Mono's X11 keyboard state sees it.</summary>
    static void HoldCtrl(bool down)
    {
        object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
        keys[(int)Keys.ControlKey] = down ? (byte)0x80 : (byte)0;
    }

    [Fact]
    public void ItemRowDraggedWithCtrlOntoAnotherFolderIsInBoth()
    {
        ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
        DomainObject bookmark = ws.CreateNew(AppConstants.ActiveEntity.Entities["bookmark"]);
        Document2 row = new Document2(alpha, form);
        row.AddItem(DomainObject.GetId(FolderOps.CreateFolderItem(ws, ws.FindOrCreate(alpha), bookmark)), DomainObject.GetId(bookmark), false);
        HoldCtrl(true);
        try
        {
            tree.OnTreeDragDrop(tree.Tree, Drag(new DataObject(row), tree.Tree, Node(gamma), DragDropEffects.All));
        }
        finally
        {
            HoldCtrl(false);
        }
        ModelWorkspace read = new ModelWorkspace(AppConstants.ActiveEntity);
        Assert.Single(read.FindOrCreate(alpha).Collections["items"]);
        Assert.Single(read.FindOrCreate(gamma).Collections["items"]);
    }

    [Fact]
    public void FolderCopiedWithCtrlLeavesItsDeletedSubfoldersOut()
    {
        FolderOps.SetParentFolder(alpha, beta);
        RunScheduledJob(() => tree.MoveNode(Node(gamma), Node(alpha), true));
        object copy = Assert.Single(new ModelWorkspace(AppConstants.ActiveEntity).FindOrCreate(gamma).Collections["childfolders"]);
        Assert.Empty(((DomainObject)copy).Collections["childfolders"]);
    }

    [Fact]
    public void FolderLoaderLoadsTheItemsOfEachTopFolder()
    {
        ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
        foreach (EntityKey folder in new[] { alpha, gamma })
            FolderOps.CreateFolderItem(ws, ws.FindOrCreate(folder), ws.CreateNew(AppConstants.ActiveEntity.Entities["bookmark"]));
        // A grid not limited to one folder of its own, so each folder's filter decides.
        FolderItemGrid grid = new FolderItemGrid(alpha);
        grid.ClearConstraints();
        FolderNodeLoader loader = new FolderNodeLoader(grid, alpha, 100);
        int rows = 0;
        loader.LoadCompleted += (sender, page) => rows += page.Count;
        loader.LoadFolderItems(null);
        Assert.Equal(2, rows);
    }

    [Fact]
    public void DirectoryDroppedOnAFolderShowsEachFolderOnce()
    {
        Directory.CreateDirectory(Path.Combine(home, "Dropped", "Inner"));
        using (MainForm main = new MainForm("pim"))
        {
            main.Show();
            main.SetNavigationVisible(false);
            FolderTreeControl folders = main.FolderListView;
            TreeNode target = folders.FindNode(folders.Tree.Nodes, alpha);
            DragEventArgs e = Drag(new DataObject(DataFormats.FileDrop, new[] { Path.Combine(home, "Dropped") }), folders.Tree, target, DragDropEffects.Copy);
            // The job tells the main window of each new folder, as in the program.
            TraceHub.Sink = main;
            RunScheduledJob(() => folders.OnTreeDragDrop(folders.Tree, e));
            TraceHub.Sink = null;
            target.Expand();
            target.Nodes[0].Expand();
            Assert.Single(target.Nodes[0].Nodes);
        }
    }

    [Fact]
    public void FilesFromAnotherProgramAreTakenOnTheFileNode()
    {
        DataTreeView data = new DataTreeView();
        data.Dock = DockStyle.Fill;
        form.Controls.Add(data);
        data.LoadTree(null, null);
        TreeNode file = null;
        foreach (TreeNode node in data.NodeTree.Nodes)
            if (((ViewDefinition)node.Tag).DataViewEntity.LogicalName == "file") file = node;
        DragEventArgs e = Drag(new DataObject(DataFormats.FileDrop, new string[] { "a.txt" }), data.NodeTree, file, DragDropEffects.Copy);
        data.HandleDragOver(data.NodeTree, e);
        Assert.Equal(DragDropEffects.Copy, e.Effect);
    }
}

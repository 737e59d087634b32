using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalvifen;

/// <summary>The data views' grids: icons, the toolbar's Delete, in-place edits, printing.</summary>
public class ItemGridTests : IDisposable
{
    readonly string home = Path.Combine(Path.GetTempPath(), "pimgrid-" + Guid.NewGuid().ToString("N"));
    readonly EntityModel pim;

    /// <summary>Joins the parts as DataLayerTests does, with one saved bookmark.</summary>
    public ItemGridTests()
    {
        pim = DataLayerTests.StartPim(home);
        Assert.True(GlobalState.CurrentState.TryRename("ann", "secret"));
        ModelWorkspace ws = new ModelWorkspace(pim);
        DomainObject bookmark = ws.CreateNew(pim.Entities["bookmark"]);
        bookmark["title"] = "Example";
        bookmark["url"] = "http://example.org/";
        ws.Close();
    }

    public void Dispose()
    {
        Directory.Delete(home, true);
    }

    ViewDefinition View(string name)
    {
        foreach (ViewDefinition view in MetadataStore.ModelViewIndex[pim].DataViews)
            if (ShellUtilities.GetDisplayName(view) == name) return view;
        return null;
    }

    /// <summary>
    /// A data view hosted in the main window as a click in the data tree hosts it, with the rows
    /// of its loader's run (which the scheduler runs in the program).
    /// </summary>
    DataViewControl Show(MainForm form, string name)
    {
        form.Show();
        form.SetNavigationVisible(false);
        DataViewControl view = new DataViewControl(View(name));
        form.HostView(view);
        form.CurrentView = view;
        ((AsyncLoadGrid)view.GridView).Loader.Load();
        return view;
    }

    [Fact]
    public void LastVisitedListsItsRowWithAnIcon()
    {
        using (MainForm form = new MainForm("pim"))
        {
            EntityGridView grid = Show(form, "Last Visited").GridView;
            Assert.Equal("Example", grid.Rows[0].Cells[1].Value);
            Assert.IsAssignableFrom<Image>(grid.Rows[0].Cells[0].Value);
        }
    }

    [Fact]
    public void DeleteEnablesWhenAGridRowIsSelected()
    {
        using (MainForm form = new MainForm("pim"))
        {
            EntityGridView grid = Show(form, "Bookmark").GridView;
            grid.ClearSelection();
            // As a click in the data tree leaves it.
            form.DeleteButton.Enabled = false;
            grid.Focus();
            grid.Rows[0].Selected = true;
            Assert.True(form.DeleteButton.Enabled);
        }
    }

    [Fact]
    public void OnlyTheGridThatSavesItsEditsOffersThem()
    {
        using (MainForm form = new MainForm("pim"))
        {
            EntityGridView data = Show(form, "Bookmark").GridView;
            data.CurrentCell = data.Rows[0].Cells[0];
            Assert.False(data.BeginEdit(false));

            EntityGridView recent = Show(form, "Last Visited").GridView;
            recent.CurrentCell = recent.Rows[0].Cells[1];
            Assert.True(recent.BeginEdit(false));
            recent.EditingControl.Text = "Renamed";
            recent.EndEdit();
            Assert.Equal("Renamed", new ModelWorkspace(pim).Compile(new QueryPlan(pim.Entities["item"], "name"))[0]["name"]);
            // A date cell edits too (under Mono, as text).
            recent.CurrentCell = recent.Rows[0].Cells[2];
            Assert.True(recent.BeginEdit(false));
        }
    }

    [Fact]
    public void ApplyWithAnUnfilledConditionRowListsTheRows()
    {
        using (MainForm form = new MainForm("pim"))
        {
            DataViewControl view = Show(form, "Bookmark");
            view.SidePanel.Expanded = true;
            // Add Conditions > Check Conditions, left unfilled, then Apply Filter.
            view.FilterBox.SelectControl(view.FilterBox.MenuItems[0].CreateFilter());
            view.FilterBox.OnAddClick(null, EventArgs.Empty);
            ((AsyncLoadGrid)view.GridView).Loader.Load();
            Assert.Equal("Example", view.GridView.Rows[0].Cells[0].Value);
        }
    }

    [Fact]
    public void TitleIsGroupedByItsValuesAndOfferedToConditions()
    {
        using (MainForm form = new MainForm("pim"))
        {
            DataViewControl view = Show(form, "Bookmark");
            view.GridView.OnGroupByMenuClick(new ToolStripMenuItem { Tag = view.GridView.Columns[0].Tag }, EventArgs.Empty);
            Assert.Equal("Example (1)", view.PreviewPanel.attributeList.Items[0].ToString());
            BinaryConstraintControl row = (BinaryConstraintControl)view.FilterBox.MenuItems[0].CreateFilter();
            Assert.Contains(row.AttributeComboBox.Items.Cast<AttributeDef>(), a => a.Name == "title");
        }
    }

    [Fact]
    public void PrintFileHoldsTheGridsRows()
    {
        using (MainForm form = new MainForm("pim"))
        {
            EntityGridView grid = Show(form, "Bookmark").GridView;
            string path = grid.WritePrintFile();
            string html = File.ReadAllText(path);
            File.Delete(path);
            Assert.Contains("<td>Example</td><td>http://example.org/</td>", html);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalvifen;

/// <summary>The item forms as the data views open them: New, Save, reopen; and an item's relations.</summary>
public class ItemFormTests : IDisposable
{
    readonly string home = Path.Combine(Path.GetTempPath(), "pimform-" + Guid.NewGuid().ToString("N"));
    readonly EntityModel pim;
    readonly string oldDir = Environment.CurrentDirectory;

    /// <summary>Joins the parts as obProgram.SetupPim does, on a folder of the test's own, with a user logged on.</summary>
    public ItemFormTests()
    {
        pim = DataLayerTests.StartPim(home);
        Assert.True(GlobalState.CurrentState.TryRename("ann", "secret"));
    }

    public void Dispose()
    {
        // Disposed, not closed: closing asks whether to save, and a later Application.Exit would.
        foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
            form.Dispose();
        Environment.CurrentDirectory = oldDir;
        Directory.Delete(home, true);
    }

    static List<TextBox> TextBoxes(Control parent, List<TextBox> found = null)
    {
        found = found ?? new List<TextBox>();
        foreach (Control child in parent.Controls)
        {
            if (child is TextBox) found.Add((TextBox)child);
            TextBoxes(child, found);
        }
        return found;
    }

    [Fact]
    public void ItemFormTakesTypingOnNewAndSavedRecordsButNotOnComputedFields()
    {
        PimObjectForm form = new PimObjectForm(pim.Entities["note"]);
        form.Show();
        List<TextBox> boxes = TextBoxes(form);
        Assert.True(boxes[0].Enabled && boxes[1].Enabled, "Name and Body take typing");
        boxes[0].Text = "Shopping";
        boxes[1].Text = "milk";
        form.Editor.RefreshView(true, true);
        EntityKey key = DomainObject.GetId(form.Editor.Current);

        Assert.Equal("milk", new ModelWorkspace(pim).Query(key, "body")["body"]);
        PimObjectForm again = new PimObjectForm(key);
        again.Show();
        List<TextBox> reopened = TextBoxes(again);
        Assert.Equal("Shopping", reopened[0].Text);
        Assert.True(reopened[0].Enabled && reopened[1].Enabled, "a saved note's fields take typing too");
        PimObjectForm file = new PimObjectForm(pim.Entities["file"]);
        file.Show();
        Assert.False(TextBoxes(file)[0].Enabled, "a file's Size is the program's to fill");
    }

    [Fact]
    public void SavedFormHasNoChangesToAskAboutUntilItIsEditedAgain()
    {
        PimObjectForm form = new PimObjectForm(pim.Entities["bookmark"]);
        form.Show();
        TextBox title = TextBoxes(form)[0];
        title.Text = "Example";
        form.SaveButton.PerformClick();
        Assert.False(form.Editor.HasChanges, "closing after Save asks nothing");
        title.Text = "Changed";
        Assert.True(form.Editor.HasChanges, "an edit after Save is asked about");
    }

    [Fact]
    public void WebPageIsSavedReopenedAndItsCapturedFilesUnpackIntoTheUsersTempFolder()
    {
        // Typed in: saved with no index page; Save binds the saved page again.
        PimObjectForm form = new PimObjectForm(pim.Entities["htmlpage"]);
        form.Show();
        List<TextBox> boxes = TextBoxes(form);
        boxes[0].Text = "Example";
        boxes[1].Text = "http://example.org/";
        form.Editor.RefreshView(true, true);
        new PimObjectForm(DomainObject.GetId(form.Editor.Current)).Show();

        // Captured: the index page is written to a new folder under the temp folder ("temp" is unset here).
        ModelWorkspace ws = new ModelWorkspace(pim);
        DomainObject page = ws.CreateNew(pim.Entities["htmlpage"]);
        page["title"] = "Captured";
        DomainObject index = ws.CreateNew(pim.Entities["htmlmime"]);
        string name = "index-" + Guid.NewGuid().ToString("N") + ".html";
        index["filename"] = name;
        index["content"] = new byte[] { 60, 112, 62 };
        index["page"] = page;
        page["indexpage"] = index;
        ws.Close();
        new PimObjectForm(DomainObject.GetId(page)).Show();
        string unpacked = Array.Find(Directory.GetDirectories(Path.GetTempPath()), d => File.Exists(Path.Combine(d, name)));
        Assert.NotNull(unpacked);
        Directory.Delete(unpacked, true);
    }

    [Fact]
    public void ShowRelationsMakesThePrivateFolderOfItsItemOutsideTheFolderView()
    {
        ModelWorkspace ws = new ModelWorkspace(pim);
        DomainObject bookmark = ws.CreateNew(pim.Entities["bookmark"]);
        bookmark["title"] = "Example";
        ws.Close();
        PimObjectForm form = new PimObjectForm(DomainObject.GetId(bookmark));
        form.Show();
        form.SetRelationsVisible(true);

        DomainObject item = new ModelWorkspace(pim)[DomainObject.GetId(bookmark)].Fields["itembase"];
        Assert.Equal(item.Uuid, item.Fields["privatefolder"].Fields["parentitem"].Uuid);
        Assert.Equal(0, new FolderBrowser().GetChildFolders(null).Count);
    }

    [Fact]
    public void FieldControlsReturnWhatTheyShow()
    {
        // A new date picker shows its null text, as its value is null.
        using (NullableDateTimePicker2 picker = new NullableDateTimePicker2())
        {
            Assert.Null(picker.NullableValue);
            Assert.Equal("' '", picker.CustomFormat);
        }
        using (UrlControl url = new UrlControl())
        {
            url.UrlValue = new TypedTextValue("url", "http://example.org/");
            Assert.Equal("url", url.UrlValue.DataType);
        }
    }

    [Fact]
    public void TaskDatePickedInTheDropDownLeavesTheEmptyStateAndIsSaved()
    {
        PimObjectForm form = new PimObjectForm(pim.Entities["task"]);
        form.Show();
        DateTimeEditor start = null;
        Action<Control> find = null;
        find = parent => { foreach (Control child in parent.Controls) { if (child is DateTimeEditor && ((DateTimeEditor)child).DateTimeCell.AttributePath.Title == "starttime") start = (DateTimeEditor)child; find(child); } };
        find(form);
        Assert.Null(start.DatePicker.NullableValue);

        // A day or Today clicked in Mono's drop-down calendar: it reports DateSelected (and raises no CloseUp).
        MonthCalendar calendar = (MonthCalendar)typeof(DateTimePicker).GetField("month_calendar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(start.DatePicker);
        typeof(MonthCalendar).GetMethod("OnDateSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calendar, new object[] { new DateRangeEventArgs(DateTime.Today, DateTime.Today) });
        form.Editor.RefreshView(true, true);
        Assert.NotNull(new ModelWorkspace(pim).Query(DomainObject.GetId(form.Editor.Current), "starttime")["starttime"]);

        // Delete empties the picker again, and the empty date is saved.
        typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(start.DatePicker, new object[] { new KeyEventArgs(Keys.Delete) });
        form.Editor.RefreshView(true, true);
        Assert.Null(new ModelWorkspace(pim).Query(DomainObject.GetId(form.Editor.Current), "starttime")["starttime"]);
    }

    [Fact]
    public void FileBrowsedInTheFormIsSavedWithItsNameAndSize()
    {
        string path = Path.Combine(home, "hello.txt");
        File.WriteAllText(path, "hello");
        PimObjectForm form = new PimObjectForm(pim.Entities["file"]);
        form.Show();
        FileSelectorControl2 picker = Find<FileSelectorControl2>(form);
        // The Open dialog is answered as a user does: the file's name, then Open; an error box is closed.
        picker.FileDialog.FileName = path;
        Timer answer = new Timer { Interval = 50 };
        answer.Tick += (s, e) =>
        {
            foreach (Form open in Application.OpenForms)
                if (open.Modal) { if (open.Text == "Open") open.AcceptButton.PerformClick(); else open.Close(); break; }
        };
        answer.Start();
        picker.BrowseButtonClick(null, null);
        form.Editor.RefreshView(true, true);
        answer.Stop();
        form.Dispose();

        DomainObject file = new ModelWorkspace(pim).Query(DomainObject.GetId(form.Editor.Current), "filename", "size");
        Assert.Equal("hello.txt", file["filename"]);
        Assert.Equal(5L, Convert.ToInt64(file["size"]));
    }

    static T Find<T>(Control parent) where T : Control
    {
        foreach (Control child in parent.Controls)
        {
            T found = child as T ?? Find<T>(child);
            if (found != null) return found;
        }
        return null;
    }
}

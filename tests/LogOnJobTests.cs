using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalvifen;

/// <summary>After log-on: the current view, Tools ▸ Change Password, switches, visible placeholders.</summary>
public class LogOnJobTests : IDisposable
{
    readonly string home = Path.Combine(Path.GetTempPath(), "pimlogon-" + Guid.NewGuid().ToString("N"));
    readonly MainForm form;

    /// <summary>Joins the parts as obProgram.SetupPim does, with the account "ann", and shows the log-on.</summary>
    public LogOnJobTests()
    {
        DataLayerTests.StartPim(home, "old");
        form = new MainForm("pim");
        form.Show();
        Application.DoEvents();
    }

    public void Dispose()
    {
        TraceHub.Stop();
        // Stop ends in Application.Exit; with no message loop running, Mono keeps its quit message
        // for the next modal dialog of another test unless it is taken here.
        Application.DoEvents();
        form.Dispose();
        Directory.Delete(home, true);
    }

    void LogOn()
    {
        form.PasswordControl.PasswordBox.Text = "old";
        form.PasswordControl.OkButton.PerformClick();
        Application.DoEvents();
    }

    [Fact]
    public void TypedLogOnOpensTheFirstDataViewSoTheToolbarHasAView()
    {
        Assert.Null(form.CurrentView);
        LogOn();
        Assert.IsType<DataViewControl>(form.CurrentView);
        Assert.True(form.DataList.ContainsFocus);
    }

    [Fact]
    public void NewOpensAFormAfterTheWindowManagerActivatesTheWindow()
    {
        LogOn();
        // WM_ACTIVATE, as a window manager sends it: Mono focuses the navigation splitter.
        typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { Message.Create(form.Handle, 0x0006, (IntPtr)1, IntPtr.Zero) });
        form.NewButton.ShowDropDown();
        form.NewButton.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Bookmark").PerformClick();
        PimObjectForm opened = Application.OpenForms.OfType<PimObjectForm>().FirstOrDefault();
        Assert.NotNull(opened);
        opened.Dispose();
    }

    [Fact]
    public void DataViewPaneKeepsItsSavedHeightWhenTheStatusBarShowsTheCount()
    {
        LogOn();
        // The loaded view's count makes the status bar taller and the navigation panel shorter.
        form.ShowStatusMessage(form.CurrentView, Grade.Low, "0 items");
        Assert.Equal(PimSettingsStore.NavBarSplitterPos, form.NavPanel.SplitterDistance);
    }

    /// <summary>A click on the toggle in a navigation pane's header.</summary>
    static void ClickToggle(CollapsiblePanel pane)
    {
        Rectangle toggle = pane.Collapser.HitArea;
        MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, toggle.X + toggle.Width / 2, toggle.Y + toggle.Height / 2, 0);
        typeof(CollapsiblePanel).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pane, new object[] { click });
    }

    [Fact]
    public void PaneCollapsedAtCloseOpensWithOneClickAfterARestart()
    {
        LogOn();
        ClickToggle(form.NavPanel.BottomView);
        form.SaveLayoutState();
        try
        {
            using (MainForm restarted = new MainForm("pim"))
            {
                restarted.Show();
                ClickToggle(restarted.NavPanel.BottomView);
                Assert.Equal(PimSettingsStore.NavBarSplitterPos, restarted.NavPanel.SplitterDistance);
            }
        }
        finally
        {
            // The settings outlive the test; the next window starts with both panes open again.
            ClickToggle(form.NavPanel.BottomView);
            form.SaveLayoutState();
        }
    }

    [Fact]
    public void ActivePaneCaptionIsDrawnInTheActiveColorsUnlessAlwaysInactive()
    {
        using (PaneCaption caption = new PaneCaption())
        {
            caption.Active = true;
            caption.AlwaysUseInactive = false;
            Assert.Same(caption.ActiveTextBrush, caption.CurrentBrush);
            caption.AlwaysUseInactive = true;
            Assert.Same(caption.InactiveTextBrush, caption.CurrentBrush);
        }
    }

    [Fact]
    public void PaneCaptionSettingsAreKeptByTheDesignerAndItsDrawingObjectsFreedWithItsForm()
    {
        Form owner = new Form();
        PaneCaption caption = new PaneCaption();
        owner.Controls.Add(caption);
        caption.AntiAlias = true;
        caption.AlwaysUseInactive = true;
        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(caption);
        Assert.True(properties["AntiAlias"].ShouldSerializeValue(caption));
        Assert.True(properties["AlwaysUseInactive"].ShouldSerializeValue(caption));
        owner.Dispose();
        Assert.ThrowsAny<Exception>(() => caption.CaptionStringFormat.FormatFlags);
        Assert.ThrowsAny<Exception>(() => caption.ActiveTextBrush.Clone());
    }

    [Fact]
    public void ToolsChangePasswordChangesItForTheNextStart()
    {
        LogOn();
        Assert.Contains(form.ChangePasswordItem, form.ToolsButton.DropDownItems.Cast<ToolStripItem>());
        form.ChangePasswordItem.PerformClick();
        Assert.Equal(ItemState.Selected, form.PasswordControl.Mode);
        form.PasswordControl.OldPasswordBox.Text = "old";
        form.PasswordControl.PasswordBox.Text = "new";
        form.PasswordControl.RetypeBox.Text = "new";
        form.PasswordControl.OkButton.PerformClick();

        AccountService next = new AccountService(new StoreFactory(DatabaseProvider.CurrentProvider(), home));
        Assert.False(next.TryRename("ann", "old"));
        Assert.True(next.TryRename("ann", "new"));
    }

    [Fact]
    public void DatabaseSwitchPicksTheItemsDatabaseAndAnEmptyOneKeepsTheSetting()
    {
        string app = Path.Combine(home, "app");
        Directory.CreateDirectory(Path.Combine(app, "data"));
        foreach (string file in Directory.GetFiles(DataLayerTests.PimFolder))
            File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
        File.Copy(Path.Combine(DataLayerTests.PimFolder, "data", "system.dat"), Path.Combine(app, "data", "system.dat"));
        foreach (string args in new[] { "/database:other", "/database:" })
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "pim.exe /server:t" + Guid.NewGuid().ToString("N") + " " + args);
            start.WorkingDirectory = app;
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["HOME"] = app;
            using (Process pim = Process.Start(start))
            {
                string made = Path.Combine(app, "data", args == "/database:" ? "pim.mdb" : "other.mdb");
                for (int waited = 0; waited < 60000 && !File.Exists(made); waited += 250)
                    Thread.Sleep(250);
                pim.Kill();
                pim.WaitForExit(10000);
                Assert.True(File.Exists(made), made);
            }
        }
    }

    [Fact]
    public void PlaceholderImagesOfImageOnlyButtonsCanBeSeen()
    {
        using (FolderFinderForm picker = new FolderFinderForm())
            Assert.Equal(255, ((Bitmap)picker.OkButton.Image).GetPixel(0, 0).A);
    }
}

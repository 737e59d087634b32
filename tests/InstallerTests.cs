using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Xunit;

public class InstallerTests : IDisposable
{
    // Mono reads HOME once, so the README's test command points it at a scratch folder; the
    // Startup folder is the current one under Mono, so each test runs in a folder of its own.
    readonly string startup = Path.Combine(Path.GetTempPath(), "pimtest-" + Guid.NewGuid().ToString("N"));
    readonly string oldDir = Environment.CurrentDirectory;

    public InstallerTests()
    {
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        Directory.CreateDirectory(startup);
        Environment.CurrentDirectory = startup;
    }

    public void Dispose()
    {
        File.Delete(Shortcut("Desktop"));
        Environment.CurrentDirectory = oldDir;
        Directory.Delete(startup, true);
    }

    static ConditionalInstaller.ConditionalInstaller Installer(params string[] pairs)
    {
        var installer = new ConditionalInstaller.ConditionalInstaller { Context = new InstallContext() };
        for (int i = 0; i < pairs.Length; i += 2) installer.Context.Parameters[pairs[i]] = pairs[i + 1];
        return installer;
    }

    string Shortcut(string folder) =>
        Path.Combine(Environment.GetFolderPath(folder == "Desktop" ? Environment.SpecialFolder.DesktopDirectory : Environment.SpecialFolder.Startup), "Zalvifen Pim.lnk");

    [Fact]
    public void InstallMakesShortcutsAndPickupFoldersAndUninstallRemovesThem()
    {
        var installer = Installer("ALLUSERS", "", "DESKTOP_SHORTCUT", "1", "QUICKLAUNCH_SHORTCUT", "",
            "LAUNCHPIMATSTARTUP", "1", "LAUNCHPIM_AFTERINSTALL", "");
        var state = new Hashtable();
        installer.Install(state);
        installer.Commit(state);

        Assert.Contains("WindowStyle=1", File.ReadAllLines(Shortcut("Desktop")));
        Assert.Contains("WindowStyle=7", File.ReadAllLines(Shortcut("Startup")));
        Assert.Contains("TargetPath=pim.exe", File.ReadAllLines(Shortcut("Startup")));
        string pickup = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zalvifen", "PimX", "pickup");
        foreach (string sub in new[] { "account", "savepage", "uploadmime", "bookmark" })
            Assert.True(Directory.Exists(Path.Combine(pickup, sub)), sub);

        Installer().Uninstall(new Hashtable());
        Assert.False(File.Exists(Shortcut("Desktop")));
        Assert.False(File.Exists(Shortcut("Startup")));
    }

    [Fact]
    public void InstallWithMissingSwitchAbortsAndRollbackRemovesShortcuts()
    {
        File.WriteAllText(Shortcut("Desktop"), "left by an earlier step");
        var installer = Installer("ALLUSERS", "", "DESKTOP_SHORTCUT", "1", "LAUNCHPIMATSTARTUP", "1");
        var ex = Assert.Throws<Exception>(() => installer.Install(new Hashtable()));
        Assert.Contains("QUICKLAUNCH_SHORTCUT parameter has not been provided", ex.Message);
        installer.Rollback(new Hashtable());
        Assert.False(File.Exists(Shortcut("Desktop")));
    }
}

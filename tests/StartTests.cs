using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using Zalvifen;

/// <summary>The start: the log-on panel's accounts, and the single instance between two launches.</summary>
public class StartTests
{
    static readonly string PimFolder =
        Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../pim/bin/Debug/net48"));

    static string NewFolder(string prefix)
    {
        string folder = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "data"));
        return folder;
    }

    [Fact]
    public void AccountIsCreatedInUserDatAndLogsOnAtTheNextStart()
    {
        string home = NewFolder("pimstart-");
        try
        {
            SettingsLoader models = new SettingsLoader();
            models.LoadFromFolder(PimFolder);
            MetadataStore.Current = models;

            // First start: no user yet; the log-on panel creates the account.
            AccountService first = new AccountService(new StoreFactory(DatabaseProvider.CurrentProvider(), home));
            Assert.Equal(0, first.UserCount);
            Assert.NotNull(first.OpenFolder("dora", "s3cret", string.Empty));
            Assert.Null(first.OpenFolder("dora", "other", string.Empty));
            Assert.True(File.Exists(Path.Combine(home, "data\\user.dat")));

            // Next start: the account is read back from data\user.dat; a wrong password is refused.
            AccountService next = new AccountService(new StoreFactory(DatabaseProvider.CurrentProvider(), home));
            Assert.Equal(1, next.UserCount);
            Assert.False(next.TryRename("dora", "wrong"));
            Assert.Null(next.CurrentUser);
            Assert.True(next.TryRename("dora", "s3cret"));
            Assert.Equal("dora", next.CurrentUser.UserName);

            // The users are listed a page at a time.
            Assert.NotNull(next.OpenFolder("eve", "pw", string.Empty));
            int total;
            Assert.Single(next.QueryUsers(1, 5, out total));
            Assert.Equal(2, total);
        }
        finally
        {
            Directory.Delete(home, true);
        }
    }

    /// <summary>
    /// pim.exe from a copy of the built program (its own data folder and HOME), started as the
    /// README says, on this test's display.
    /// </summary>
    static Process Launch(string app, string args)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "pim.exe " + args);
        start.WorkingDirectory = app;
        start.UseShellExecute = false;
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        start.EnvironmentVariables["HOME"] = app;
        return Process.Start(start);
    }

    [Fact]
    public void SecondLaunchSignalsTheFirstAndExitsAndAnotherDomainGetsItsOwnWindow()
    {
        string app = NewFolder("pimapp-");
        foreach (string file in Directory.GetFiles(PimFolder))
            if (!file.EndsWith(".log"))
                File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
        File.Copy(Path.Combine(PimFolder, "data", "system.dat"), Path.Combine(app, "data", "system.dat"));
        // A host of this test's own, so the instance names meet no other running copy.
        string host = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Process first = Launch(app, "/server:" + host + " crm");
        Process other = null;
        try
        {
            Assert.True(WaitForWindow("CRM:" + host), "the first launch shows its window, titled DOMAIN:host");

            Process second = Launch(app, "/server:" + host + " crm");
            Assert.True(second.WaitForExit(30000), "a second launch with the same switches signals the first and exits");
            Assert.Equal(0, second.ExitCode);
            Assert.False(first.HasExited);
            Assert.Single(WindowTitles().FindAll(t => t == "CRM:" + host));

            // Another domain on the same host is another instance name: it starts its own window.
            other = Launch(app, "/server:" + host + " crm2");
            Assert.True(WaitForWindow("CRM2:" + host), "a launch for another domain is a first instance");
        }
        finally
        {
            foreach (Process p in new[] { first, other })
                if (p != null && !p.HasExited)
                {
                    p.Kill();
                    p.WaitForExit(10000);
                }
            Directory.Delete(app, true);
        }
    }

    static bool WaitForWindow(string title)
    {
        for (int waited = 0; waited < 90000; waited += 250)
        {
            if (WindowTitles().Contains(title)) return true;
            Thread.Sleep(250);
        }
        return false;
    }

    [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);
    [DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
    [DllImport("libX11")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
    [DllImport("libX11")] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
    [DllImport("libX11")] static extern int XFree(IntPtr data);

    /// <summary>The titles of the top-level windows (the root window's children: there is no window manager).</summary>
    static List<string> WindowTitles()
    {
        List<string> titles = new List<string>();
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        Assert.NotEqual(IntPtr.Zero, display);
        IntPtr root, parent, children, name;
        int count;
        XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
        for (int i = 0; i < count; i++)
            if (XFetchName(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), out name) != 0 && name != IntPtr.Zero)
            {
                titles.Add(Marshal.PtrToStringAnsi(name));
                XFree(name);
            }
        if (children != IntPtr.Zero) XFree(children);
        XCloseDisplay(display);
        return titles;
    }
}

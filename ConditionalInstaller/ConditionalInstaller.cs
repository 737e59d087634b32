/*
 * Creates Windows shortcuts to an executable beside this assembly and prepares a per-user folder
 * tree, following options passed in as setup parameters. Shortcuts are removed again on rollback
 * or uninstall. Install checks four required parameters and treats each non-empty value as "yes".
 * It writes the chosen .lnk files through the Windows Script Host COM shell, then builds the
 * folders. Commit can start the executable, and Uninstall ends running processes of that name
 * before deleting shortcuts. Creation and deletion both read the same cached path and name
 * properties, so they agree on where each shortcut lives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;

using IWshRuntimeLibrary;

namespace ConditionalInstaller
{
    /// <summary>
    /// RunInstaller(true) lets the installer framework find and run this class as a custom action.
    /// </summary>
    [RunInstaller(true)]
    public class ConditionalInstaller : Installer
    {
        #region Constants...
        /// <summary>
        /// Values for the WSH shortcut WindowStyle: normal for the desktop and Quick Launch
        /// entries, minimized for the startup entry.
        /// </summary>
        const int SHORTCUT_WINSTYLE_NORMAL = 1;
        const int SHORTCUT_WINSTYLE_MIN = 7;
        const int SHORTCUT_WINSTYLE_MAX = 3;
        #endregion

        #region Member Variables...
        /// <summary>
        /// Cache for the shortcut target, filled on the first read of ShortcutTarget.
        /// </summary>
        String _location = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Used as the .lnk file name and as the shortcut comment; uninstall looks for shortcuts by
        /// this same name, so changing it leaves earlier shortcuts behind.
        /// </summary>
        String _name = "Zalvifen Pim";
        String _description = "PIM From Zalvifen Software";
        #endregion

        #region Constructor...
        public ConditionalInstaller()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties...
        private String QuickLaunchFolder
        {
            get
            {
                // SpecialFolder has no Quick Launch value, so the path is built from the roaming
                // ApplicationData folder plus a fixed subpath.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                        + @"\Microsoft\Internet Explorer\Quick Launch";
            }
        }
        private String StartupFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            }
        }
        private String ShortcutTarget
        {
            get
            {
                // Keeps the directory of this assembly, trailing backslash included, and swaps in
                // the executable name: "C:\App\Setup.dll" has its last backslash at index 6,
                // Substring(0, 7) gives "C:\App\", and the result is "C:\App\pim.exe".
                if (_location == null)
                {
                    _location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    int i = _location.LastIndexOf('\\');
                    _location = _location.Substring(0, i + 1) + "pim.exe";
                }
                return _location;
            }
        }
        private String ShortcutName
        {
            get
            {
                // Falls back to the assembly title, then to the assembly's simple name if the
                // title is missing or blank; indexing [0] throws when no attribute exists, and the
                // empty catch absorbs that.
                if (_name == null)
                {
                    Assembly project = System.Reflection.Assembly.GetExecutingAssembly();
                    try
                    {
                        Object s = project.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];
                        _name = ((AssemblyTitleAttribute)s).Title;
                    }
                    catch { }
                    if (_name == null || _name.Trim() == String.Empty)
                    {
                        _name = project.GetName().Name;
                    }
                }
                return _name;
            }
        }
        private String ShortcutDescription
        {
            get
            {
                // Same lookup as ShortcutName but with the description attribute; a blank result
                // becomes "Launch " followed by the shortcut name.
                if (_description == null)
                {
                    Assembly project = System.Reflection.Assembly.GetExecutingAssembly();
                    try
                    {
                        Object s = project.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0];
                        _description = ((AssemblyDescriptionAttribute)s).Description;
                    }
                    catch { }
                    if (_description == null || _description.Trim() == String.Empty)
                    {
                        _description = "Launch " + ShortcutName;
                    }
                }
                return _description;
            }
        }
        #endregion

        #region Installer Overrides...
        public override void Install(IDictionary savedState)
        {
            // The base installer runs first; parameter checks and shortcut work come after it.
            base.Install(savedState);

            // All four keys must be present even when an option is off; a missing key aborts the
            // install, which makes the framework call Rollback.
            if (!Context.Parameters.ContainsKey("ALLUSERS"))
            {
                throw new Exception(String.Format
                    ("The {0} parameter has not been provided for the {1} class."
                    , "ALLUSERS", GetType()));
            }
            if (!Context.Parameters.ContainsKey("DESKTOP_SHORTCUT"))
            {
                throw new Exception(String.Format
                    ("The {0} parameter has not been provided for the {1} class."
                    , "DESKTOP_SHORTCUT", GetType()));
            }
            if (!Context.Parameters.ContainsKey("QUICKLAUNCH_SHORTCUT"))
            {
                throw new Exception(String.Format
                    ("The {0} parameter has not been provided for the {1} class."
                    , "QUICKLAUNCH_SHORTCUT", GetType()));
            }
            if (!Context.Parameters.ContainsKey("LAUNCHPIMATSTARTUP"))
            {
                throw new Exception(String.Format
                    ("The {0} parameter has not been provided for the {1} class."
                    , "LAUNCHPIMATSTARTUP", GetType()));
            }

            // Only presence of text matters: ALLUSERS="" gives false, while "1" or "0" both give
            // true.
            bool bAllUsers = Context.Parameters["ALLUSERS"] != String.Empty;
            bool bDesktop = Context.Parameters["DESKTOP_SHORTCUT"] != String.Empty;
            bool bQuickLaunch = Context.Parameters["QUICKLAUNCH_SHORTCUT"] != String.Empty;
            bool bStartup = Context.Parameters["LAUNCHPIMATSTARTUP"] != String.Empty;

            if (bDesktop)
            {
                String strDesktopFolder = null;
                // The all-users desktop comes from the WSH SpecialFolders collection; any COM
                // failure leaves the path null, so the shortcut goes to the current user's desktop
                // instead.
                if (bAllUsers)
                {
                    try
                    {
                        Object so = "AllUsersDesktop";
                        WshShell shell = new WshShell();
                        strDesktopFolder = shell.SpecialFolders.Item(ref so).ToString();
                    }
                    catch { }
                }
                if (strDesktopFolder == null)
                {
                    strDesktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                CreateShortcut(strDesktopFolder, ShortcutName, ShortcutTarget
                            , ShortcutDescription, SHORTCUT_WINSTYLE_NORMAL);
            }
            if (bQuickLaunch)
            {
                CreateShortcut(QuickLaunchFolder, ShortcutName, ShortcutTarget
                            , ShortcutDescription, SHORTCUT_WINSTYLE_NORMAL);
            }
            // The startup entry opens minimized, unlike the other two shortcuts.
            if (bStartup)
            {
                CreateShortcut(StartupFolder, ShortcutName, ShortcutTarget
                            , ShortcutDescription, SHORTCUT_WINSTYLE_MIN);
            }

            // Folders are built after the shortcuts; a failure is rethrown as a new generic
            // exception without the original, and the resulting Rollback removes the shortcuts
            // just made.
            try
            {
                CreatePickupFolders();
            }
            catch
            {
                throw new Exception(string.Format("Zalvifen Pickup folder can not be created."));
            }
        }
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            // Every running process whose name matches the target executable is killed before the
            // shortcuts are deleted.
            Process[] processes = Process.GetProcessesByName("pim");
            foreach (Process p in processes)
            {
                p.Kill();
            }

            DeleteShortcuts();
        }
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            // Deletes shortcuts in all four locations whatever Install created; DeleteShortcut
            // skips files that are absent.
            DeleteShortcuts();
        }
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            // Commit checks its own parameter separately; a missing key throws here even though
            // Install succeeded.
            if (!Context.Parameters.ContainsKey("LAUNCHPIM_AFTERINSTALL"))
            {
                throw new Exception(String.Format
                    ("The {0} parameter has not been provided for the {1} class."
                    , "LAUNCHPIM_AFTERINSTALL", GetType()));
            }
            bool bLaunchPIMAfterInstall = Context.Parameters["LAUNCHPIM_AFTERINSTALL"] != String.Empty;
            if (bLaunchPIMAfterInstall)
            {
                // Starts the same path the shortcuts point to.
                Process.Start(ShortcutTarget);
            }
        }
        #endregion

        /// <summary>
        /// Creates the per-user Zalvifen\PimX\pickup tree under the roaming application data folder
        /// and marks new folders encrypted, so files created in them are encrypted by EFS for this
        /// user.
        /// </summary>
        private void CreatePickupFolders()
        {
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string pickupDir = Path.Combine(appDataDir, @"Zalvifen");
            // The top Zalvifen folder is not encrypted; only PimX and the folders below it are.
            if (!Directory.Exists(pickupDir))
                Directory.CreateDirectory(pickupDir);
            // Each level is created and encrypted only when absent; a folder that already exists
            // keeps its current encryption state.
            string pimXdir = Path.Combine(pickupDir, @"PimX");            
            DirectoryInfo pimXInfo;
            if (!Directory.Exists(pimXdir))
            {
                pimXInfo = Directory.CreateDirectory(pimXdir);
                EncryptFolder(pimXInfo);
            }

            // The pickup folder must exist before the four subfolders that are combined from its
            // path.
            string pimXpickupdir = Path.Combine(pimXdir, @"pickup");
            if (!Directory.Exists(pimXpickupdir))
            {
                pimXInfo = Directory.CreateDirectory(pimXpickupdir);//创建pickup
                EncryptFolder(pimXInfo);
            }
            string accountdir = Path.Combine(pimXpickupdir, @"account");
            if (!Directory.Exists(accountdir))
            {
                pimXInfo = Directory.CreateDirectory(accountdir);//创建account
                EncryptFolder(pimXInfo);
            }
            string savepagedir = Path.Combine(pimXpickupdir, @"savepage");
            if (!Directory.Exists(savepagedir))
            {
                pimXInfo = Directory.CreateDirectory(savepagedir);//创建savepage
                EncryptFolder(pimXInfo);
            }
            string uploadmimedir = Path.Combine(pimXpickupdir, @"uploadmime");
            if (!Directory.Exists(uploadmimedir))
            {
                pimXInfo = Directory.CreateDirectory(uploadmimedir);//创建uploadmime
                EncryptFolder(pimXInfo);
            }
            string bookmarkdir = Path.Combine(pimXpickupdir, @"bookmark");
            if (!Directory.Exists(bookmarkdir))
            {
                pimXInfo = Directory.CreateDirectory(bookmarkdir);//创建 bookmark
                EncryptFolder(pimXInfo);
            }
        }

        /// <summary>
        /// Marks a new folder encrypted; where the system has no file encryption the folder stays
        /// as it was created.
        /// </summary>
        private static void EncryptFolder(DirectoryInfo folder)
        {
            try
            {
                // File.Encrypt on a directory sets its encrypted attribute, so files created in it
                // later are encrypted; exceptions other than the two caught ones, such as access
                // denied, reach the catch in Install.
                File.Encrypt(folder.FullName);
            }
            catch (NotSupportedException)
            {
            }
            catch (IOException)
            {
            }
        }

        #region Shortcut Methods...
        private void CreateShortcut(String folder, String name, String target
                                , String description, int winStyle)
        {
            // Example: folder "D:\Desk" and name "App" give "D:\Desk\App.lnk"; an existing file
            // with that name is overwritten when Save runs.
            String Shortcut = Path.Combine(folder, name + ".lnk");
            try
            {
                WshShell wsh = new WshShell();
                IWshShortcut sc = (IWshShortcut)wsh.CreateShortcut(Shortcut);
                sc.TargetPath = target;
                sc.Description = description;
                sc.WindowStyle = winStyle;
                sc.Save();
            }
            catch
            {
                // Any COM or IO error is replaced by a message naming the folder; the original
                // exception is not kept, and the failure aborts Install.
                throw new Exception(String.Format("Shortcut can't be created in folder{0}.", folder));
            }
        }

        private void DeleteShortcuts()
        {
            //Desktop
            try
            {
                // The all-users lookup and its deletion share one try, so any failure there is
                // ignored; the later deletions are not guarded, and one failure stops the rest.
                Object so = "AllUsersDesktop";
                WshShell wsh = new WshShell();
                String allUsersDesktopDir = wsh.SpecialFolders.Item(ref so).ToString();
                DeleteShortcut(allUsersDesktopDir, ShortcutName);
            }
            catch { }
            DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), ShortcutName);
            //Quick Launch
            DeleteShortcut(QuickLaunchFolder, ShortcutName);
            //Startup
            DeleteShortcut(StartupFolder, ShortcutName);
        }

        private void DeleteShortcut(String folder, String name)
        {
            String file = Path.Combine(folder, name + ".lnk");
            FileInfo fi = new FileInfo(file);
            // A missing file is not an error, so calling this repeatedly or for a location that
            // was never used does nothing.
            if (fi.Exists)
            {
                try
                {
                    fi.Delete();
                }
                catch
                {
                    throw new Exception(String.Format("Shortcut can't be deleted from folder{0}.", 
                            folder));
                }
            }
        }
        #endregion

        #region Dispose...
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}

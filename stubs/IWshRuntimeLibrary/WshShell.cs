// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary, a COM library that
// is not on this machine). Only the members ConditionalInstaller calls: SpecialFolders.Item,
// CreateShortcut and the shortcut's TargetPath, Description, WindowStyle and Save. Save writes
// a plain text file (not a Windows .lnk) at the path given.
using System;
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }

    public class IWshCollection
    {
        static readonly Dictionary<string, Environment.SpecialFolder> folders =
            new Dictionary<string, Environment.SpecialFolder>(StringComparer.OrdinalIgnoreCase)
        {
            { "AllUsersDesktop", Environment.SpecialFolder.CommonDesktopDirectory },
        };

        /// <summary>Answers the folder of this machine for a WSH special folder name, or "" as WSH does.</summary>
        public object Item(ref object index)
        {
            Environment.SpecialFolder folder;
            return folders.TryGetValue(Convert.ToString(index), out folder)
                ? Environment.GetFolderPath(folder) : String.Empty;
        }
    }

    public class WshShell
    {
        public IWshCollection SpecialFolders { get { return new IWshCollection(); } }

        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        readonly string path;
        public WshShortcut(string path) { this.path = path; WindowStyle = 1; }
        public string TargetPath { get; set; }
        public string Description { get; set; }
        public int WindowStyle { get; set; }

        public void Save()
        {
            File.WriteAllLines(path, new[] {
                "TargetPath=" + TargetPath,
                "Description=" + Description,
                "WindowStyle=" + WindowStyle });
        }
    }
}

/*
 * Exposes the active UserPrincipal, a folder count and PimSettings, plus rename and move calls
 * that return a bool, and OpenFolder, which takes path, name and filter strings.
 */
using System;

namespace Zalvifen {
    public interface IShellContext {
        UserPrincipal ActiveFolder {
            get;
        }
        Int32 FolderCount {
            get;
        }
        Zalvifen.Pim.PimSettings Options {
            get;
        }
        bool TryRename(String oldName, String newName);
        bool TryMove(String name, String source, String target);
        DomainObject OpenFolder(String path, String name, String filter);
    }
}

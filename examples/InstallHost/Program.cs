// Does the setup host's part for ConditionalInstaller, which Mono's installutil cannot do:
// /KEY=VALUE switches go into Context.Parameters; then Install and Commit (Rollback if Install
// throws), or Uninstall for /u.
using System;
using System.Collections;
using System.Configuration.Install;

static class Program
{
    static int Main(string[] args)
    {
        var installer = new ConditionalInstaller.ConditionalInstaller { Context = new InstallContext() };
        bool uninstall = false;
        foreach (string arg in args)
        {
            string[] pair = arg.TrimStart('/', '-').Split(new[] { '=' }, 2);
            if (pair.Length == 1 && pair[0].ToLowerInvariant() == "u") uninstall = true;
            else installer.Context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : String.Empty;
        }
        IDictionary state = new Hashtable();
        try
        {
            if (uninstall) { installer.Uninstall(state); return 0; }
            try { installer.Install(state); }
            catch { installer.Rollback(state); throw; }
            installer.Commit(state);
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }
}

/*
 * Program entry point. It opens the log next to the executable, logs unhandled exceptions and
 * allows one running instance per instance key, then builds the main form and runs its message
 * loop. The instance key and the window title resolve the host and domain in the same way, so both
 * methods must change together or the title will disagree with the key.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Configuration;
using System.Reflection;
using Zalvifen;

[Obfuscation(Exclude = true)]
public static class obProgram {
    /// <summary>
    /// Static, so the guard stays referenced while Application.Run keeps the first instance going.
    /// </summary>
    private static SingleInstanceGuard instanceEvent;
    [STAThread]
    public static void obMain(string[] args) {
      CommandLineArgs argList = new CommandLineArgs(args);
      string home = AppHelpers.EntryAssemblyDirectory;
      Log.Open(home);
      AttachUnhandledExceptionEventHandler();
      try {
        // Determines if an instance of PIM is already running
        string eventName = ComposeInstanceEventName(argList);
        instanceEvent = new SingleInstanceGuard(eventName);
        // A later launch with the same key only signals the running instance and returns before
        // any setup.
        if (instanceEvent.IsSecondInstance()) {
          instanceEvent.Signal();
          return;
        }
        MainForm form = SetupPim(argList);
        form.Title = ComposePimTitle(argList);
        // The form is registered as the callback before Run starts the message loop.
        instanceEvent.SetCallback(form);
        Application.Run(form);
      }
      catch (Exception ex) {
        // A failure in setup or run ends the program after showing only the message text.
        MessageBox.Show(ex.Message);
      }
    }
    private static string ComposeInstanceEventName(CommandLineArgs argList) {
      string eventName = "pim_version";
      // A null switch counts as absent; a switch with an empty value still takes the net branch.
      // Examples: no switch gives pim_version_desktop, and /server:db1 with first argument crm
      // gives pim_version_net_db1_crm.
      if (argList.GetSwitch("server") == null) {
        eventName += "_desktop";
      }
      else {
        // Get the server name, which will also be the host name
        eventName += "_net";
        string hostName = argList.GetSwitch("server");
        // An empty host falls back to the server appSetting, then to localhost; with no arguments
        // the domain stays pim.
        if (string.IsNullOrEmpty(hostName))
          hostName = ConfigurationManager.AppSettings["server"];
        if (string.IsNullOrEmpty(hostName))
          hostName = "localhost";
        string domain = "pim";
        if (argList.ArgumentCount > 0)
          domain = argList[0];
        string evt = string.Format("_{0}_{1}", hostName, domain);
        eventName += evt;
      }
      return eventName;
    }
    [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
    public static void AttachUnhandledExceptionEventHandler() {
      // event handler for unhandled exceptions.  Catch the exception and
      // log it.
      AppDomain currentDomain = AppDomain.CurrentDomain;
      // The handler only logs; subscribing does not stop the runtime from ending the process.
      currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyUnhandledExceptionEventHandler);
    }
    static void MyUnhandledExceptionEventHandler(
                                   object sender, UnhandledExceptionEventArgs args) {
      Exception e = (Exception)args.ExceptionObject;
      Log.LogExceptionChain(e);
    }
    private static string ComposePimTitle(CommandLineArgs argList) {
      // Generate a title for the Pim form
      string formText = "PIM";
      if (argList.GetSwitch("server") != null) {
        // Get the server name, which will also be the host name
        string hostName = argList.GetSwitch("server");
        if (string.IsNullOrEmpty(hostName))
          hostName = ConfigurationManager.AppSettings["server"];
        if (string.IsNullOrEmpty(hostName))
          hostName = "localhost";
        string domain = "pim";
        if (argList.ArgumentCount > 0)
          domain = argList[0];
        // Example: first argument crm and host db1 give the title CRM:db1; without the server
        // switch the title stays PIM.
        formText = string.Format("{0}:{1}", domain.ToUpper(), hostName);
      }
      return formText;
    }
    private static MainForm SetupPim(CommandLineArgs argList) {
      // Instantiate, initialize and register core infrastructure components
      string name = "pim";
      Log.FormatMessage("1", new object[0]);
      // Command-line switches lay over the appSettings, e.g. /database:other for data\other.mdb.
      GlobalState.Registry.ImportValues(argList);
      IDatabaseDialect db = DatabaseProvider.CurrentProvider();
      string home = AppHelpers.EntryAssemblyDirectory;
      Log.FormatMessage("2", new object[0]);
      GlobalState.SessionId2 = AppConstants.RootFolderId;
      GlobalState.Provider = new StoreFactory(db, home);
      GlobalState.CurrentState = new AccountService();
      SettingsLoader appCache = new SettingsLoader();
      appCache.LoadFromFolder(home);
      MetadataStore.Current = appCache;
      // The database of the items is made from the pim model the first time.
      EntityModel model = MetadataStore.ModelIndex[name];
      // The schema script runs only when the model's table is absent, so later starts skip it.
      if (!db.TableExists(model.DbName))
        new SqlScriptExecutor().ExecuteScript(model);
      // Both calls precede creating MainForm; SetCompatibleTextRenderingDefault throws once any
      // window exists.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      MainForm form = new MainForm(name);
      return form;
    }
}

/*
 * Copies appSettings into an editable collection that MergeSettings and ImportValues extend.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Zalvifen {
public class AppSettingsStore {
    public NameValueCollection Values = new NameValueCollection(ConfigurationManager.AppSettings);

    public AppSettingsStore()  {	}
	    
    public String this[string key] {
        get {
            return Values[key];
        }
        set {
            Values[key] = value;
        }
    }

    public void MergeSettings(NameValueCollection settings) {
        // Add appends, so a duplicate key holds both values.
        Values.Add(settings);  
    }

    public void ImportValues(CommandLineArgs args) {
        foreach (string key in args.Switches.Keys) {
            string value = args.Switches[key];
            // An empty switch is skipped when the key already has a value; otherwise the switch
            // value replaces it.
            if (!(string.IsNullOrEmpty(value) && Values[key] != null)) Values[key] = value;
        }
    }
}
}

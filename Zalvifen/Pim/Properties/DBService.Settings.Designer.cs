namespace Zalvifen.Pim.Properties {
	using System.Configuration;
	using System.Diagnostics;
	using System.Reflection;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Systr = System.Text.RegularExpressions;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	
	using Zalvifen;

    [Obfuscation(Exclude = true)]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		
		public Settings()
		{

		}
		
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
		
		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string password
		{
			get
			{
				return ((string)(this["password"]));
			}
			set
			{
				this["password"] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public string salt
		{
			get
			{
				return ((string)(this["salt"]));
			}
			set
			{
				this["salt"] = value;
			}
		}
		
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public string user
		{
			get
			{
				return ((string)(this["user"]));
			}
			set
			{
				this["user"] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public string pimSettings
		{
			get
			{
				return ((string)(this["pimSettings"]));
			}
			set
			{
				this["pimSettings"] = value;
			}
		}
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e)
		{
		}
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
		{
		}
	}
}

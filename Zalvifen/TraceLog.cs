using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Zalvifen
{
	/// <summary>
	/// Contains the run-time trace settings.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The setting of the trace level determines which trace messages are
	/// written. When a trace request is encountered in code, the trace level
	/// of the setting is compared to the trace level of the message. If the 
	/// message's trace level is less than or equal to the setting's 
	/// level, the message is written.
	/// </para>
	/// <para>
	/// Enable tracing with a configuration setting such as,
	/// </para>
	/// <code lang="XML">
	///   <![CDATA[
	///   <appSettings>
	///     <add key="trace" value="localpath/file.log;2;w"/>
	///   </appSettings>
	///   ]]>
	/// </code>
	/// <para>
	/// To generate a log file the path must point to a writable local folder.
	/// A third value of "a" appends to an existing file.
	/// </para>
	/// </remarks>
	[Serializable]
	public class TraceLog
	{
		/// <summary>
		/// Initializes an new instance of the <see cref="TraceLog"/> class.
		/// </summary>
		/// <param name="localPath">The physical path of the root web application.</param>
		public TraceLog(string localPath)
			: this(localPath, (string)GlobalState.Registry["trace"])
		{
		}

		public string LogFilePath = null;

		public bool Append = false;

		public System.Diagnostics.TraceLevel LevelSetting = System.Diagnostics.TraceLevel.Off;

		public string ListenerName = null;

		public StreamWriter Writer = null;


		public TraceLog(string localPath, string traceSettings)
		{
			try
			{
				// Null or blank settings leave tracing off with no log file.
				if (traceSettings == null) return;
				traceSettings = traceSettings.Trim();
				if (traceSettings.Length == 0) return;

				// Format is "path;level;mode", e.g. "logs/t.log;4;a" gives the path joined under
				// localPath, level 4 and append mode; missing fields keep their defaults.
				string[] split = traceSettings.Split(';');

				if (split.Length > 0 && split[0].Trim().Length > 0)
					LogFilePath = Path.Combine(localPath, split[0].Trim());
				// An unparsable level falls back to 0, which is Off.
				if (split.Length > 1)
					LevelSetting = (TraceLevel)DataTypeUtil.ToInt32OrDefault(split[1], 0);
				// Only an exact "a" appends; any other text overwrites the file.
				if (split.Length > 2)
					Append = split[2] == "a";
			}
			catch
			{
				// Any parse failure turns tracing off entirely rather than keeping a partial
				// setting.
				LogFilePath = null;
				LevelSetting = TraceLevel.Off;
			}
		}

		public string LogPath
		{
			get { return LogFilePath; }
			set { LogFilePath = value; }
		}

		/// <summary>
		/// Gets set the current state of the trace level switch.
		/// </summary>
		public System.Diagnostics.TraceLevel Level
		{
			get { return LevelSetting; }
			set { LevelSetting = value; }
		}

		/// <summary>
		/// Creates and initializes a trace listener for the web application. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// The listener is only initialized if a log file path has been configured.
		/// </para>
		/// </remarks>
		public virtual void Open()
		{
			// Without a path nothing is opened and the write methods still go to the existing
			// Trace listeners.
			if (LogFilePath != null)
			{
				try
				{
					Writer = new StreamWriter(LogFilePath, Append);
					ListenerName = Log.AddTraceWriter(Writer);
				}
				catch (System.IO.IOException)
				{
				}
				catch
				{
					ListenerName = null;
				}
			}
		}

		/// <summary>
		/// Releases all trace resources allocated by the current web aplication.
		/// </summary>
		public virtual void Close()
		{
			if (ListenerName != null)
			{
				try
				{
					Log.RemoveTraceListener(ListenerName);
				}
				catch (System.IO.IOException)
				{
				}
				catch
				{
					ListenerName = null;
				}
			}
			// The writer is always released, even if closing it throws.
			if (Writer != null)
			{
				try
				{
					try
					{
						Writer.Close();
					}
					catch 
					{ 
					}
				}
				finally
				{
					// Cleared so a second Close does not close it again.
					Writer = null;
				}
			}
		}

		public void WriteVerbose(string format, params object[] args)
		{
			// The TraceLevel order Off < Error < Warning < Info < Verbose makes higher settings
			// include lower messages.
			if (LevelSetting >= TraceLevel.Verbose)
			{
				string s = AppHelpers.FormatIfArgs(format, args);
				Trace.WriteLine(s);
			}
		}

		public void WriteWarning(string format, params object[] args)
		{
			if (LevelSetting >= TraceLevel.Warning)
			{
				string s = AppHelpers.FormatIfArgs(format, args);
				Trace.WriteLine(s);
			}
		}

		public void WriteError(string format, params object[] args)
		{
			if (LevelSetting >= TraceLevel.Error)
			{
				string s = AppHelpers.FormatIfArgs(format, args);
				Trace.WriteLine(s);
			}
		}
	}
}

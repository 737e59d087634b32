/*
 * A static logging helper with one shared TraceLog as the current target, plus helpers for
 * System.Diagnostics.Trace listeners and plain text files. Attach closes and drops the previous
 * log before opening the new one. The level methods write to the current log and do nothing while
 * none is attached. Trace listeners get unique generated names, so a caller can later remove
 * exactly the one it added. TRACE is defined here so that the Trace calls in this file are
 * compiled in.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Zalvifen
{
    // logging helper
    public class Log
    {
        /// <summary>
        /// Shared by all callers; replace it only through Attach or Detach, so that the old log
        /// gets closed.
        /// </summary>
        public static TraceLog Current;

        /// <summary>
        /// Incremented through Interlocked.Increment in NextListenerName, so concurrent callers get
        /// distinct values.
        /// </summary>
        public static int uniqueCounter = 0;
        public static void Open(string fileName)
        {
            Attach(new TraceLog(fileName));
        }

        public static void Attach(TraceLog log)
        {
            Detach(); // remove the existing logger so we don't leak it
            Current = log;
            if (Current != null) Current.Open();
        }

        public static void Detach()
        {
            if (Current != null) Current.Close();
            Current = null;
        }

        // generate a unique name for the trace listener
        public static string NextListenerName
        {
            // The name is "t" plus the incremented counter in hex: the first name is "t1" and the
            // tenth is "ta".
            get { return "t" + System.Threading.Interlocked.Increment(ref uniqueCounter).ToString("x"); }
        }

        // set up a TextWriter to receive a copy of the log
        public static string AddTraceWriter(TextWriter writer)
        {
            TextWriterTraceListener listener = new TextWriterTraceListener(writer, NextListenerName);
            Trace.Listeners.Add(listener);
            // The returned name is the handle to pass to RemoveTraceListener.
            return listener.Name;
        }

        // shut down the text writer
        public static void RemoveTraceListener(string listenerName)
        {
            Trace.Listeners.Remove(listenerName);
        }

        public static void TraceLine(string format, params object[] args)
        {
            string message = AppHelpers.FormatIfArgs(format, args);
            // The message goes to every listener in Trace.Listeners, not to Current.
            Trace.WriteLine(message);
        }

        // discard the log
        public static void FormatMessage(string format, params object[] args)
        {
            string message = AppHelpers.FormatIfArgs(format, args);
        }

        //--------------------------------output string for debug-----------------

        [Conditional("DEBUG")]
        public static void DebugDump(params object[] items)
        {
            string prefix = "ODS";
            string separator = "||";

            double seconds = HighResolutionTimer.CurrentSeconds;
            // Frame 1 is the method that called DebugDump. The Conditional attribute removes calls
            // to DebugDump from builds where DEBUG is not defined.
            StackFrame frame = new StackFrame(1, true);

            StringBuilder builder = new StringBuilder();
            string caller = string.Format("{0}.{1}", frame.GetMethod().DeclaringType.FullName, frame.GetMethod().Name);

            builder.AppendFormat("{0}{1}{2,2:f}{1}{3}", prefix, separator, seconds, caller);
            foreach (var item in items)
            {
                builder.Append(separator);
                builder.Append(item);
            }
        }

        //----------Exception base log---------------------------------
        public static void LogExceptionChain(Exception exception)
        {
            if (exception.InnerException != null)
            {
                LogExceptionChain(exception.InnerException);
            }
        }

        // general-purpose logging functions
        public static void Info(string format, params object[] args)
        {
            // The null check turns logging into a no-op before Attach and after Detach.
            if (Current != null) Current.WriteVerbose(format, args);
        }
        // log at -warning- level
        public static void Warn(string format, params object[] args)
        {
            if (Current != null) Current.WriteWarning(format, args);
        }
        // log at -error- level
        public static void Error(string format, params object[] args)
        {
            if (Current != null) Current.WriteError(format, args);
        }
        // log to a file
        public static void WriteFile(string path, string format, params object[] args)
        {
            try
            {
                // The file is overwritten. Any failure to open or write is caught and ignored, so
                // the caller is never told.
                StreamWriter writer = new StreamWriter(path);
                string text = AppHelpers.FormatIfArgs(format, args);
                writer.Write(text);
                writer.Close();
            }
            catch
            {
            }
        }

        public static void AppendFile(string path, string format, params object[] args)
        {
            try
            {
                // Opens the file in append mode and adds a line break after the text; errors are
                // swallowed as in WriteFile.
                StreamWriter writer = new StreamWriter(path, true);
                string text = AppHelpers.FormatIfArgs(format, args);
                writer.WriteLine(text);
                writer.Close();
            }
            catch
            {
            }
        }
    }
}

namespace DalneRio {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Reflection;
	using System.Configuration;

	/// <summary>
	/// Class Log.
	/// The idea is providing logging options on different levels and have all data formatted somewhat uniformly.
	/// </summary>
	public static class Log {

		/// <summary>
		/// Specifies logging levels.
		/// </summary>
		public enum Level {
			/// <summary>
			/// Nothing to be logged at all.
			/// </summary>
			Off = 0,
			/// <summary>
			/// Error level. Writes errors only.
			/// </summary>
			Error = 1,
			/// <summary>
			/// Warnings - typically the development debug level.
			/// </summary>
			Warning = 2,
			/// <summary>
			/// All standard information. Typically for production use.
			/// </summary>
			Info = 3,
			/// <summary>
			/// Verbose information that can be used to find out hard to track any problems like DB access speed and such.
			/// </summary>
			Verbose = 4
		}

		/// <summary>
		/// Delegate for a method that handles the ErrorOccurred-Event. This is only supposed for custom event handling.
		/// </summary>
		/// <param name="logEntry">The error that occurred.</param>
		public delegate void ErrorOccurredHandler (string logEntry);

		/// <summary>
		/// The stackFrame index for a maximum of one recursion before calling WriteLogLine. 
		/// The WriteLine's caller method is the calling method the logging msg should state as source method.
		/// </summary>
		private const int stackFrameDepth = 2;

		/// <summary>
		/// error Event-Queue for event handling.
		/// </summary>
		private static ErrorOccurredHandler error;

		/// <summary>
		/// Event for occuring errors. Can be used by GUI Applications for Error dialogs for instance.
		/// </summary>
		public static event ErrorOccurredHandler ErrorOccurred {
			// Lock-free subscribe: combine into a new delegate and swap it in only if no other
			// thread changed the handler list since it was read, otherwise retry with the fresh
			// value.
			add {
				ErrorOccurredHandler initialEvent;
				ErrorOccurredHandler previousValue;
				do {
					initialEvent = error;
					ErrorOccurredHandler changedEvent = (ErrorOccurredHandler) Delegate.Combine (initialEvent, value);
					previousValue = System.Threading.Interlocked.CompareExchange (ref error, changedEvent, initialEvent);
				} while (previousValue != initialEvent);
			}
			// Same compare-and-swap retry as add, so concurrent subscribe and unsubscribe calls
			// never lose each other's change.
			remove {
				ErrorOccurredHandler initialEvent;
				ErrorOccurredHandler previousValue;
				do {
					initialEvent = error;
					ErrorOccurredHandler changedEvent = (ErrorOccurredHandler) Delegate.Remove (initialEvent, value);
					previousValue = System.Threading.Interlocked.CompareExchange (ref error, changedEvent, initialEvent);
				} while (previousValue != initialEvent);
			}
		}
		/// <summary>
		/// going via a local var for performance reasons
		/// </summary>
		private static string callerInfo = null;

		/// <summary>
		/// Holds the TraceSwitch for the application.
		/// </summary>
		private static TraceSwitch traceSwitch;

		/// <summary>
		/// Set by config file FireEventOnErrorEntry value.
		/// </summary>
		private static bool fireEventOnErrorEntry = false;

		/// <summary>
		/// Initializes the <see cref="Log"/> class.
		/// Extract config. setup for the static data.
		/// </summary>
		static Log () {
			// initialize Traceswitch in general
			traceSwitch = new TraceSwitch ("GalretiaTraceSwitch", "General Application");

			// get app.config log config data and apply it to TraceSwitch
			ReadAppConfigSection ();

			// remove the default trace listener
			Trace.Listeners.Remove ("Default");
			// Add the default listener (supports GUI-Controller => Early Debug)
			Trace.Listeners.Add (new TextWriterTraceListener (Console.Out));

			// Add the actual trace listener that writes a physical log file:
			try {
				// Append is passed on as OpenOrCreate plus a seek to the end, so earlier log
				// content survives a restart. If the file can't be opened, the IOException is
				// swallowed and logging goes to the console only.
				FileStreamWithBackup outputFileStream = new FileStreamWithBackup (LogFileSettings.FileFullPath, LogFileSettings.MaxFileSize, System.IO.FileMode.Append);
				Trace.Listeners.Add (new TextWriterTraceListener (outputFileStream));
			} catch (System.IO.IOException) {
				// catch the file not accessible exception.
			}

			// auto flush behavior
			Trace.AutoFlush = true;

			// start with a line marking the Application Startup
			WriteCustomLogEntry (GetTimeStampText () + " --------------------- Starting Application --------------------- ");
		}

		/// <summary>
		/// Flush and Close all Trace Log Buffers.
		/// </summary>
		public static void Flush () {
			// This closes every listener, including the log file stream, not just a flush.
			Trace.Close ();
		}


		/// <summary>
		/// Writes the line if condition is true. returns the same condition as passed to it.
		/// </summary>
		/// <param name="condition">if set to <c>true</c> [condition].</param>
		/// <param name="logLevel">The log level.</param>
		/// <param name="logMessage">The log message.</param>
		/// <returns>returns the same condition as passed to it</returns>
		public static bool WriteLineIf (bool condition, Log.Level logLevel, string logMessage) {

			// The level is checked before GetCallerInfo so the costly stack walk is skipped for
			// filtered messages; the condition is returned unchanged either way.
			if (!IsLogLevelEnabled (logLevel)) {
				return condition;
			}
			if (condition) {
				// GetCallerInfo must be called directly from this public method: frame 0 is
				// GetCallerInfo, frame 1 is this method, frame 2 is the caller named in the log
				// line.
				GetCallerInfo ();
				WriteStandardLogEntry (logLevel, logMessage);
			}

			// return input condition as result
			return condition;
		}

		/// <summary>
		/// Writes the line.
		/// </summary>
		/// <param name="logLevel">The log level.</param>
		/// <param name="logMessage">The log message.</param>
		public static void WriteLine (Log.Level logLevel, string logMessage) {
			if (!IsLogLevelEnabled (logLevel)) {
				return;
			}
			// Same frame depth rule as WriteLineIf: calling GetCallerInfo from a helper would name
			// the wrong method.
			GetCallerInfo ();
			WriteStandardLogEntry (logLevel, logMessage);
		}

		/// <summary>
		/// Logs the exception.
		/// </summary>
		/// <param name="e">The e.</param>
		public static void LogException (System.Exception e) {
			// Exceptions are logged at Error level, so they are dropped when the switch is Off.
			if (!IsLogLevelEnabled (Level.Error)) {
				return;
			}

			GetCallerInfo ();

			// The inner exception is logged with its full ToString, including its own stack trace,
			// and e.StackTrace is null for an exception that was never thrown.
			string logMessage = "An Exception occurred with message: " + e.Message + "( --- Type: " + e.GetType ().ToString () 
				+ " --- InnerException: " + ((e.InnerException == null)? "(null)" : e.InnerException.ToString()) + " --- ) --- " + FormatStackTrace (e.StackTrace);
			WriteStandardLogEntry (Log.Level.Error, logMessage);
		}

		/// <summary>
		/// Writes the standard log entry.
		/// </summary>
		/// <param name="logLevel">The log level.</param>
		/// <param name="logMessage">The log message.</param>
		internal static void WriteStandardLogEntry (Log.Level logLevel, string logMessage) {

			// local var for performance reasons (avoiding string concat)
			string callerInfoAndBlanks = (string.IsNullOrEmpty(callerInfo)) ? "" : " - ";

			// Compile the complete logEntry => From the individual pieces
			string logEntry = GetTimeStampText () + " " + logLevel.ToString () + ": " + callerInfo + callerInfoAndBlanks + logMessage;
			// Compile the complete logLine => From the individual pieces. Add indentation.
			string logLine = InsertIndent (currentIndent) + logEntry;

			// Hand over the logLine to the Trace class (is equivalent to Debug, both targets switchable via AppConfig)
			Trace.WriteLine (logLine);

			// Fire event for errors (the most important log stuff). UI Apps and EventLog writer can attach to this event.
			if (fireEventOnErrorEntry && logLevel == Level.Error) {
				// Handlers get the entry without indentation and run synchronously on the logging
				// thread, so an exception from a handler reaches the code that logged the error.
				FireErrorOccurred (logEntry);
			}

			// Set callerInfo to null (for the next log entry) when finished
			callerInfo = null;
		}

		/// <summary>
		/// Writes the custom log entry. This is simply a text line that is supposed to highlight a special log line like "Application Starting".
		/// </summary>
		/// <param name="logMessage">The log message.</param>
		internal static void WriteCustomLogEntry (string logMessage) {
			// simply hand over the logMessage to the Trace class
			Trace.WriteLine (logMessage);
		}

		/// <summary>
		/// Gets the time stamp text.
		/// </summary>
		/// <returns>formatted time stamp</returns>
		internal static string GetTimeStampText () {
			// Uses local time and a 24-hour clock with milliseconds, in the pattern yyyy/MM/dd,
			// HH:mm:ss.fff.
			return DateTime.Now.ToString ("yyyy/MM/dd, HH:mm:ss.fff");
		}

		/// <summary>
		/// Inserts the indent.
		/// </summary>
		/// <param name="spaces">The spaces.</param>
		/// <returns>indent (string of blanks) according to current indent value</returns>
		private static string InsertIndent (int spaces) {
			return new String (' ', spaces);
		}

		/// <summary>
		/// Gets the caller info. Pre-Pend the calling type.calling method.
		/// </summary>
		internal static void GetCallerInfo () {
			// A value already set wins. LogRegion relies on this to record its creator before the
			// extra WriteEnterScope frame is on the stack, and WriteStandardLogEntry clears it
			// after each entry.
			if (callerInfo == null) {
				// Depth 2 means the caller of the public logging method or of the LogRegion
				// constructor or Dispose.
				StackFrame callStack = new StackTrace ().GetFrame (stackFrameDepth);
				MethodBase callingMethod = callStack.GetMethod ();
				callerInfo = callingMethod.ReflectedType.FullName + "." + callingMethod.Name + "()";
			}
		}

		/// <summary>
		/// Format stack trace. 
		/// Typically used by the LogException method or explicitel after catch().
		/// </summary>
		/// <param name="trace">The trace.</param>
		/// <returns>The formatted stack trace</returns>
		public static string FormatStackTrace (string trace) {
			// The output starts on a new line and indents the trace by three spaces: "\r\n
			// Stacktrace:\r\n   " followed by the trace.
			string output = string.Format ("\r\n   Stacktrace:\r\n   {0}", trace);
			return output;
		}

		/// <summary>
		/// Fires the error occurred event.
		/// </summary>
		/// <param name="logEntry">The log entry.</param>
		private static void FireErrorOccurred (string logEntry) {
			// write the event to the subscribing Errorlisteners
			if (error != null) {
				error (logEntry);
			}
		}

		/// <summary>
		/// Get or set the Trace Level.
		/// Errors are entered via LogExceptions, but are still subject to the Loglevel.
		/// </summary>
		/// <value>The trace level.</value>
		public static Log.Level TraceLevel {
			get {
				// This cast works because Level values 0 to 4 match System.Diagnostics.TraceLevel
				// Off through Verbose one to one.
				return (Log.Level) traceSwitch.Level;
			}
			set {
				// write the runtime switch changes to the file log too.
				WriteCustomLogEntry (string.Format (" -- TraceSwitch was runtime changed from {0} to {1} -- ", traceSwitch.Level, value));

				// now change the traceswitch (supporting runtime switching if necessary)
				traceSwitch.Level = (TraceLevel) value;
			}
		}

		/// <summary>
		/// Reads the app.config file for the predefined log configuration data by using the appropriate .Net classes.
		/// </summary>
		private static void ReadAppConfigSection () {
			// get value for "Fire Event on Error"-behavior. This is used by error visualization (MessageBoxes) and by system event log writing etc. (Default false).
			string tempSetting = ConfigurationManager.AppSettings ["FireEventOnErrorEntry"];
			// A missing key keeps the default of false; any value other than "yes" in any letter
			// case turns the event off.
			if (tempSetting != null)
				fireEventOnErrorEntry = (tempSetting.Equals ("yes", StringComparison.OrdinalIgnoreCase)) ? true : false;

		}

		/// <summary>
		/// Determines whether the passed loglevel is to be logged at all.
		/// </summary>
		/// <param name="logLevel">The log level.</param>
		/// <returns>true or false for loggable level or not</returns>
		public static bool IsLogLevelEnabled (Log.Level logLevel) {
			// Levels are cumulative. For example, a switch set to Info (3) enables Error (1),
			// Warning (2) and Info (3), but not Verbose (4).
			return ((int) traceSwitch.Level >= (int) logLevel);
		}

		/// <summary>
		/// Indent level, used in all logging outputs. stores a number of blanks.
		/// </summary>
		private static int currentIndent;

		/// <summary>
		/// Accessor for the writer for indent in Debug output. If we Log things from different threads, this has to be moved to the stored data per thread.
		/// </summary>
		/// <value>The current indent.</value>
		internal static int CurrentIndent {
			// This is one shared value for all threads, so regions opened on different threads
			// change each other's indentation.
			get { return currentIndent; }
			set { currentIndent = value; }
		}
	}
}

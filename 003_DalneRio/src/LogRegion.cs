namespace DalneRio {
	using System;

	/// <summary>
	/// Class LogRegion.
	/// </summary>
	public class LogRegion : IDisposable {
		/// <summary>
		/// Standard step size. Possibility to have configurable indents planned.
		/// </summary>
		private const int indentStepSize = 2;

		/// <summary>
		/// String for single scope debug enter info.
		/// </summary>
		private const string scopeStringStart = "(..entering method)";
		/// <summary>
		/// String for single scope debug exit info.
		/// </summary>
		private const string scopeStringEnd = "(exiting method..)";

		/// <summary>
		/// Begin a logging region for verbose messages. Standard constructor. 
		/// </summary>
		public LogRegion () {
			// When Verbose is off, nothing is written and the indentation is left unchanged.
			if (!Log.IsLogLevelEnabled (Log.Level.Verbose)) {
				return;
			}

			// GetCallerInfo expects the data for distinguishing whether its the constructor or dispose.
			Log.GetCallerInfo ();

			WriteEnterScope (null);
		}

		/// <summary>
		/// Begin a logging region for verbose messages. Constructor using string info.
		/// </summary>
		/// <param name="info">The info.</param>
		public LogRegion (string info) {
			if (!Log.IsLogLevelEnabled (Log.Level.Verbose)) {
				return;
			}

			// GetCallerInfo expects the data for distinguishing whether its the constructor or dispose.
			Log.GetCallerInfo ();
			WriteEnterScope (info);
		}
		/// <summary>
		/// Writes the enter scope, that is: what's gonna be logged (level and what).
		/// </summary>
		/// <param name="info">Any special information that fits to that scope to be used for tracing.</param>
		private static void WriteEnterScope (string info) {
			// calculate and set the new indent
			Log.CurrentIndent += indentStepSize;

			// write the message
			string infoAndBlanks = (string.IsNullOrEmpty (info)) ? "" : " - ";
			Log.WriteStandardLogEntry (Log.Level.Verbose, scopeStringStart + infoAndBlanks + info);
		}

		/// <summary>
		/// Writes the exit scope, incl. level and general scope info.
		/// </summary>
		private static void WriteExitScope () {
			// write the message
			Log.WriteStandardLogEntry (Log.Level.Verbose, scopeStringEnd);
			// calculate and set the new indent
			Log.CurrentIndent -= indentStepSize;
			// This throws if more regions are exited than entered.
			if (Log.CurrentIndent < 0) {
				throw new IndexOutOfRangeException ("DalneRio.LogRegion.Dispose: CurrentIndent < 0");
			}
		}

		/// <summary>
		/// IDisposable Interface method - implementation only to use it with the using()-statement
		/// </summary>
		public void Dispose () {
			if (!Log.IsLogLevelEnabled (Log.Level.Verbose)) {
				return;
			}

			// Get the caller info and write the scope exit info
			Log.GetCallerInfo ();
			WriteExitScope ();
			GC.SuppressFinalize (this);
		}
	}
}

namespace DalneRio {
	using System;
	using System.IO;

	/// <summary>
	/// LogFileSettings Pseudo-Class
	/// </summary>
	public static class LogFileSettings {

		private static string _fileFullPath = null;
		/// <summary>
		/// The path of the log file to write on.
		/// </summary>
		public static string FileFullPath {
			get {
				// Null or empty falls back to the default file under the roaming application data
				// folder.
				if (_fileFullPath == null || _fileFullPath.Length <= 0) {
					// get the platform's standard application data directory
					_fileFullPath = System.Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData);
					// attach a standard dir "galretia"
					_fileFullPath = System.IO.Path.Combine (_fileFullPath, "galretia");
					_fileFullPath = System.IO.Path.Combine (_fileFullPath, "GalretiaApplication.log");
				}

				// try to create the full path if not existing.
				string folder = Path.GetDirectoryName (_fileFullPath);
				if (!System.IO.Directory.Exists (folder)) {
					try {
						System.IO.Directory.CreateDirectory (folder);
					} catch {
						// If the folder can't be created, the path is replaced by a fresh temp
						// file, and that path is kept for all later reads.
						_fileFullPath = Path.GetTempFileName ();
					}
				}

				return _fileFullPath;
			}
			set {
				_fileFullPath = value;
			}
		}
		/// <summary>
		/// The limit is in bytes, so 10240 is 10 KB per file; with the one backup, at most about 20
		/// KB is kept.
		/// </summary>
		private static long _maxFileSize = 10240;
		/// <summary>
		/// The maximum size of a log file. When max is reached, the file gets truncated and backed up.
		/// </summary>
		public static long MaxFileSize {
			get { return _maxFileSize; }
			set { _maxFileSize = value; }
		}
	}
}

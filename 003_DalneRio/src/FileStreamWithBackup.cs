namespace DalneRio {
	using System;
	using System.IO;

	/// <summary>
	/// Class FileStreamWithBackup. The purpose of this class is restricting the maximum allowed size for a log file. Plus, when the size is exceeded, the last log stuff is backed up.
	/// </summary>
	internal class FileStreamWithBackup : FileStream {
		// store the local variables:
		private string _file = null;
		private string _fileBackup = null;
		private long _maxFileLength = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileStreamWithBackup"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="mode">The mode.</param>
		/// <param name="maxFileLength">Length of the max file.</param>
		public FileStreamWithBackup (string path, long maxFileLength, System.IO.FileMode mode) :
			base (path, BaseFileMode (mode), FileAccess.Write, FileShare.Read) {
			// set local variables
			Init (path, maxFileLength, mode);
		}

		/// <summary>
		/// Gets the max length of the file.to be written.
		/// </summary>
		/// <value>The max length of the file.</value>
		public long MaxFileLength {
			get {
				return _maxFileLength;
			}
		}

		/// <summary>
		/// Indicate if the Read function is supported.
		/// </summary>
		/// <value>Always false</value>
		public override bool CanRead {
			get {
				return false;
			}
		}

		/// <summary>
		/// Shared init method used by all constructors (currently one).
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="maxFileLength">Length of the max file.</param>
		/// <param name="mode">The mode.</param>
		private void Init (string path, long maxFileLength, FileMode mode) {
			if (maxFileLength <= 0) {
				throw new ArgumentOutOfRangeException ("maxFileLength");
			}

			// pre-set the variables directly
			_file = System.IO.Path.GetFullPath (path);
			// For example, "app.log" is backed up as "app.log.bak".
			_fileBackup = _file + ".bak";
			_maxFileLength = maxFileLength;

			// initialize the other stuff dependent of the open mode.
			switch (mode) {
			case FileMode.CreateNew:
			case FileMode.Create:
			case FileMode.Truncate:
				// The create modes start fresh, so the old backup is removed as well.
				DeleteFiles ();
				break;
			case FileMode.Open:
			case FileMode.OpenOrCreate:
			// Append also lands here, because BaseFileMode opened it as OpenOrCreate, so the seek
			// to the end supplies the append behaviour.
			default:
				// Move to the end
				base.Seek (0, SeekOrigin.End);
				break;
			}
		}

		/// <summary>
		/// Deletes all (expected) child log files. The log file itself is already open, emptied by
		/// the create modes.
		/// </summary>
		private void DeleteFiles () {
			if (System.IO.File.Exists (_fileBackup)) {
				System.IO.File.Delete (_fileBackup);
			}
		}

		/// <summary>
		/// Writes the specified array.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="count">The count.</param>
		public override void Write (byte[] array, int offset, int count) {
			if (array == null) {
				throw new ArgumentNullException ("array");
			}
			// A single write larger than the limit can't fit even in an empty file, so it is
			// rejected.
			if (count > MaxFileLength) {
				throw new ArgumentOutOfRangeException ("count");
			}

			int size = Math.Min (count, array.GetLength (0));

			// Backup if limit exceeded
			if (Position + size > MaxFileLength) {
				BackupAndResetStream ();
			}

			// write data
			base.Write (array, offset, count);
		}
		/// <summary>
		/// Flushes the file and copies the file to the backup, after that, truncates the file.
		/// </summary>
		private void BackupAndResetStream () {
			// Flush current stream
			base.Flush ();

			// Copy the log file to the backup, overwriting an existing backup
			System.IO.File.Copy (_file, _fileBackup, true);

			// Set position and length to zero to begin a new file
			base.SetLength (0);
		}

		/// <summary>
		/// by using base mode or the the new append mode (which isn't supported for this class)
		/// </summary>
		/// <param name="mode">The mode.</param>
		/// <returns>normal mode or OpenOrCreate</returns>
		private static System.IO.FileMode BaseFileMode (System.IO.FileMode mode) {
			// Append is translated to OpenOrCreate, and Init then seeks to the end to give the
			// append behaviour.
			if (mode == System.IO.FileMode.Append) {
				return System.IO.FileMode.OpenOrCreate;
			}

			return mode;
		}
	}
}

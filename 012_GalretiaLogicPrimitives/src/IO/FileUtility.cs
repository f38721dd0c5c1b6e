using System.IO;

namespace Galretia.Logic.Primitives.IO
{
	public static class FileUtility
	{
		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		/// <summary>
		/// Deletes a read-only file too; other failures throw.
		/// </summary>
		public static void DeleteFile(string path)
		{
			File.SetAttributes(path, FileAttributes.Normal);
			File.Delete(path);
		}

		/// <summary>
		/// Creates the folder and its parents if missing; an empty path is the current folder.
		/// </summary>
		public static void CreateFolder(string path)
		{
			if (!string.IsNullOrEmpty(path))
				Directory.CreateDirectory(path);
		}
	}
}

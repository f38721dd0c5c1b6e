using System;

namespace Galretia.Logic.Features.FilePattern
{
    /// <summary>
    /// Thrown when a file-name pattern breaks a counter tag rule; Error tells which one.
    /// </summary>
    public class FileTagFormatException : Exception
    {
        public FileTagFormatException(FileTagFormatError error)
            : base("Invalid file name pattern: " + error)
        {
            Error = error;
        }

        public FileTagFormatError Error { get; private set; }
    }
}

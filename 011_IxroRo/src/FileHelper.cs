/*
 * Creates a directory if it does not exist yet, logging instead of throwing when creation fails.
 */
using System;
using System.Windows.Forms;
using System.IO;
using IxroRo;


namespace IxroRo
{
    public static class FileHelper
    {

        public static void CreateFolder(string folder)
        {
            // A null or empty path does nothing, and an existing folder is left alone.
            if (folder != null && folder.Length > 0)
                if (!Directory.Exists(folder))
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception)
                    {
                        DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, "Unable to create: " + folder);
                    }
        }
    }
}

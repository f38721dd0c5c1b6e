using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using IxroRo.Properties;

namespace IxroRo
{
    /// <summary>
    /// This class implements the factory pattern, for building an <see cref="AlphaKeyPad"/>.
    /// </summary>
    public class AlphaBuilder
    {

        #region AlphaBuilder Public Static Properties
        #region Public Static Properties
        /// <summary>
        /// Gets or sets the keyboard folder.
        /// </summary>
        /// <value>The keyboard folder.</value>
        public static string LayoutPath
        {
            get { return layoutPath; }
            set
            {
                layoutPath = value;
                // Changing the folder drops the cached layout list, so the next read rescans the
                // new folder.
                FileHelper.CreateFolder(layoutPath);
                keyboardLayouts = null;
            }
        }

        /// <summary>
        /// Gets the keyboard layouts.
        /// </summary>
        /// <value>The keyboard layouts.</value>
        public static List<string> KeyboardLayouts
        {
            get
            {
                if (keyboardLayouts == null)
                {
                    keyboardLayouts = new List<string>();

                    // A missing folder gives an empty list, and that empty list is cached too.
                    if (Directory.Exists(LayoutPath))
                    {
                        DirectoryInfo di = new DirectoryInfo(LayoutPath);
                        foreach (FileInfo fi in di.GetFiles("*.xml", SearchOption.TopDirectoryOnly))
                        {
                            // Only names with exactly two separators count, e.g.
                            // "KeyboardLayout_de-DE.xml" yields "de-DE"; a name with one more
                            // underscore or dot is skipped.
                            string[] fileNameParts = fi.Name.Split("_.".ToCharArray());
                            if (fileNameParts.Length == 3)
                            {
                                keyboardLayouts.Add(fileNameParts[1]);
                            }

                        }
                    }
                    keyboardLayouts.Sort();
                }
                return keyboardLayouts;
            }
        }

        /// <summary>
        /// Gets the installed keyboard layouts.
        /// </summary>
        /// <value>The installed keyboard layouts.</value>
        public static List<string> InstalledKeyboardLayouts
        {
            get
            {
                // Filled once and never refreshed, so input languages added while the program runs
                // are not seen.
                if (installedKeyboardLayouts == null)
                {
                    installedKeyboardLayouts = new List<string>();

                    foreach (InputLanguage input in InputLanguage.InstalledInputLanguages)
                    {
                        installedKeyboardLayouts.Add(input.Culture.Name);
                    }
                }
                return installedKeyboardLayouts;
            }
        }

        /// <summary>
        /// Determines whether [is keyboard layout installed] [the specified culture name].
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        /// <returns>
        /// 	<c>true</c> if [is keyboard layout installed] [the specified culture name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsKeyboardLayoutInstalled(string cultureName)
        {
            foreach (string keyboardlayout in InstalledKeyboardLayouts)
            {
                if (keyboardlayout.Equals(cultureName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For the current UI culture gets the path and filename of the current keyboard layout.
        /// </summary>
        /// <value>The file name.</value>
        public static string KeyboardLayoutFileName
        {
            get
            {
                // Uses the UI culture of the calling thread, so the name matches the pattern
                // KeyboardLayouts parses.
                return Path.Combine(layoutPath, "KeyboardLayout_" + Thread.CurrentThread.CurrentUICulture.Name + ".xml");
            }
        }

        /// <summary>
        /// Gets the <see cref="ImeMode"/> from the current culture.
        /// </summary>
        /// <value>The keyboard ime mode.</value>
        public static ImeMode KeyboardImeMode
        {
            get
            {
                // Only Chinese, Japanese and Korean get a specific IME mode; every other language,
                // listed or not, returns NoControl.
                switch (Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName)
                {
                    case "CHS":             // Chinese Simplified
                    case "CHT":             // Chinese Traditional
                    case "JPN":             // Japanese
                        return ImeMode.Off;
                    case "KOR":             // Korean
                        return ImeMode.Alpha;
                    case "DEU":             // Deutsche
                    case "ESN":             // Español
                    case "FRA":             // Français
                    case "ITA":             // Italiano
                    case "PTG":             // Português
                    case "NLD":             // Dutch
                    case "POL":             // Polish
                    case "RUS":             // Russian
                        return ImeMode.NoControl;
                    default:
                        return ImeMode.NoControl;
                }
            }
        }
        #endregion //Public Static Properties
        #endregion //AlphaBuilder Public Static Properties
        /// <summary>
        /// Reads an alphabethic keyboard layout
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The AlphaKeyPad Layout</returns>
        public static List<AlphaButtonLogic> ReadKeyboard(string fileName)
        {
            try
            {
                // A missing file and a failed read or parse both return null, so callers cannot
                // tell them apart.
                if (File.Exists(fileName))
                {
                    StreamReader reader = new StreamReader(fileName);
                    string xml = reader.ReadToEnd();
                    reader.Close();
                    return (List<AlphaButtonLogic>)GalretiaHelperXML.DeserializeObject(xml, typeof(List<AlphaButtonLogic>));
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
                return null;
            }

        }

        /// <summary>
        /// Writes an alphabethic keyboard layout
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="buttonLogicList">The button logic list.</param>
        public static void WriteKeyboard(string fileName, List<AlphaButtonLogic> buttonLogicList)
        {
            try
            {
                string xml = GalretiaHelperXML.SerializeObject(buttonLogicList, typeof(List<AlphaButtonLogic>));
                // Overwrites any existing file; errors are logged and not passed on to the caller.
                StreamWriter writer = new StreamWriter(fileName);
                writer.Write(xml);
                writer.Close();
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }

        }
        #region Private static fields
        /// <summary>
        /// Path to alpha keyboardlayout files.
        /// </summary>
        private static string layoutPath = string.Empty;
        /// <summary>
        /// Defines the keyboard layouts present in folder specified by the LayoutPath property.
        /// </summary>
        private static List<string> keyboardLayouts;
        /// <summary>
        /// Defines the installed keyboard layouts installed in Windows.
        /// </summary>
        private static List<string> installedKeyboardLayouts;
        #endregion
    }
}

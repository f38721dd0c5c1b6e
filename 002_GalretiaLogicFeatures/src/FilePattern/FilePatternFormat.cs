/*
 * Expands user-entered file path patterns into concrete paths. Named tags such as <DATE> or <USER>
 * are replaced first with the current date, time and environment values. The one remaining numeric
 * tag, for example <0042>, is then treated as an auto counter and replaced by the next free
 * number, found from the existing files in the target folder. IsFormatValid runs the same tag
 * parse without enumerating files and reports counter-tag errors as false. In batch mode the
 * counter is looked up once and kept in the process-wide static BatchCount until ResetBatchCount
 * sets it back to -1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DalneRio;
using Galretia.Logic.Features;

namespace Galretia.Logic.Features.FilePattern
{
    public class FilePatternFormat
    {
        /// <summary>
        /// Pairs a tag's literal bracketed text with its localized help text.
        /// </summary>
        private struct FileTagTexts
        {
            public string text;
            public string help;

            public FileTagTexts(string text, string help) { this.text = text ; this.help = help ;}
        }

        /// <summary>
        /// Parsed counter tag: Tag is the full bracketed text, Digits its width and Number its
        /// value; Tag stays null when the path has no '&lt;'.
        /// </summary>
        private struct FileAutoFormatInfo
        {
            public string Tag { get; set; }
            public int Digits { get; set; }
            public Int64 Number { get; set; }
        }

        /// <summary>
        /// Named tags are expanded first so their brackets are gone before the counter check, which
        /// allows at most one '&lt;'; only FileTagFormatException maps to false, and other
        /// exceptions propagate.
        /// </summary>
        public static bool IsFormatValid(string path)
        {
            path = TagInfoFormat(path);

            try
            {
                GetAutoCountTag(path);
                return true;
            }
            catch(FileTagFormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Order matters: named tags must be replaced before FormatAutoCount, which throws
        /// FileTagFormatException for more than one '&lt;' or a bad counter.
        /// </summary>
        public static string FormatString(string fullPath)
        {
            fullPath = TagInfoFormat(fullPath);
            fullPath = FormatAutoCount(fullPath);

            return fullPath;
        }
        #region Tag Info
        /// <summary>
        /// Maps each tag type to its text and help; several pairs differ only by case, such as
        /// &lt;MM&gt; (month) and &lt;mm&gt; (minute).
        /// </summary>
        static private Dictionary<FileTagType, FileTagTexts> idToText = new Dictionary<FileTagType, FileTagTexts>
        {
            {FileTagType.Date, new FileTagTexts(@"<DATE>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldDate)},
            {FileTagType.DayAbbreviated, new FileTagTexts(@"<ddd>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldDayAbbreviated)},
            {FileTagType.DayFull, new FileTagTexts(@"<dddd>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldDayFull)},
            {FileTagType.DayNumeric, new FileTagTexts(@"<dd>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldDayNumeric)},       
     
            {FileTagType.Hour12, new FileTagTexts(@"<hh>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldHour12)},     
            {FileTagType.Hour24, new FileTagTexts(@"<HH>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldHour24)},     
                          
            {FileTagType.Minute, new FileTagTexts(@"<mm>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldMinute)},

            {FileTagType.MonthAbbreviated, new FileTagTexts(@"<MMM>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldMonthAbbreviated)},
            {FileTagType.MonthFull, new FileTagTexts(@"<MMMM>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldMonthFull)},
            {FileTagType.MonthNumeric, new FileTagTexts(@"<MM>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldMonth)},

            {FileTagType.Second, new FileTagTexts(@"<ss>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldSecond)},

            {FileTagType.Time, new FileTagTexts(@"<TIME>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldTime)},

            {FileTagType.Year, new FileTagTexts(@"<yyyy>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldYear)},
            {FileTagType.YearWithoutCentury, new FileTagTexts(@"<yy>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldYearNoCentury)},
            
            {FileTagType.User, new FileTagTexts(@"<USER>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldUser)},
            {FileTagType.Domain, new FileTagTexts(@"<DOMAIN>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldDomain)},
            {FileTagType.Machine, new FileTagTexts(@"<MACHINE>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldMachine)},
            {FileTagType.MyPictures, new FileTagTexts(@"<MYPICTURES>", Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldMyPictures)},
        };

        /// <summary>
        /// An unknown tag type is logged and gives an empty string rather than throwing.
        /// </summary>
        public static string GetTagInfoHelpString(FileTagType tag)
        {
            if (idToText.ContainsKey(tag))
            {
                return idToText[tag].help;
            }
            else
            {
                Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid tag {0}.", tag));
                return "";
            }
        }
        public static string GetTagInfo(FileTagType tag)
        {
            if (idToText.ContainsKey(tag))
            {
                return idToText[tag].text;
            }
            else
            {
                Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid tag {0}.", tag));
                return "";
            }
        }

        static private string TagInfoFormat(string path)
        {
            if (path == "")
            {
                return "";
            }
            var now = DateTime.Now;
            // The cloned culture makes '/' and ':' in the format strings below render as '-' and
            // '.', so date and time values contain no path or drive separators.
            DateTimeFormatInfo culture = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
            culture.TimeSeparator = ".";
            culture.DateSeparator = "-";

            // Date, Time and the environment tags use Visual Basic Replace with text comparison,
            // so they match in any letter case. The other date and time parts use case-sensitive
            // String.Replace, because <MM>/<mm> and <HH>/<hh> differ only by case.
            path = Microsoft.VisualBasic.Strings.Replace(path, GetTagInfo(FileTagType.Date), now.ToString("yyyy/MM/dd", culture), 1, -1, Microsoft.VisualBasic.CompareMethod.Text);

            path = path.Replace(GetTagInfo(FileTagType.DayAbbreviated), now.ToString("ddd", culture));
            path = path.Replace(GetTagInfo(FileTagType.DayFull), now.ToString("dddd", culture));
            path = path.Replace(GetTagInfo(FileTagType.DayNumeric), now.ToString("dd", culture));

            // Twelve-hour value followed by the culture's AM/PM designator, e.g. 03PM where the
            // designator is PM.
            path = path.Replace(GetTagInfo(FileTagType.Hour12), now.ToString("hhtt", culture));
            path = path.Replace(GetTagInfo(FileTagType.Hour24), now.ToString("HH", culture));

            path = path.Replace(GetTagInfo(FileTagType.Minute), now.ToString("mm", culture));

            path = path.Replace(GetTagInfo(FileTagType.MonthAbbreviated), now.ToString("MMM", culture));
            path = path.Replace(GetTagInfo(FileTagType.MonthFull), now.ToString("MMMM", culture));
            path = path.Replace(GetTagInfo(FileTagType.MonthNumeric), now.ToString("MM", culture));

            path = path.Replace(GetTagInfo(FileTagType.Second), now.ToString("ss", culture));

            path = Microsoft.VisualBasic.Strings.Replace(path, GetTagInfo(FileTagType.Time), now.ToString("HH:mm:ss", culture), 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
            
            path = path.Replace(GetTagInfo(FileTagType.Year), now.ToString("yyyy", culture));
            path = path.Replace(GetTagInfo(FileTagType.YearWithoutCentury), now.ToString("yy", culture));

            path = Microsoft.VisualBasic.Strings.Replace(path, GetTagInfo(FileTagType.User), System.Environment.UserName, 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
            path = Microsoft.VisualBasic.Strings.Replace(path, GetTagInfo(FileTagType.Domain), System.Environment.UserDomainName, 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
            path = Microsoft.VisualBasic.Strings.Replace(path, GetTagInfo(FileTagType.Machine), System.Environment.MachineName, 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
            // MyPictures becomes an absolute folder path, whose separators then count in the
            // counter-in-folder check.
            path = Microsoft.VisualBasic.Strings.Replace(path, GetTagInfo(FileTagType.MyPictures), System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), 1, -1, Microsoft.VisualBasic.CompareMethod.Text);

            return path;
        }


        #region Batch Handling

        /// <summary>
        /// Static and shared by all callers; when true, FormatAutoCount reuses BatchCount instead
        /// of rescanning the folder for each file.
        /// </summary>
        public static bool Batch { get; set; }
        public static Int64 BatchCount { get; set; }

        /// <summary>
        /// -1 marks the batch counter as unset, so the next batched FormatAutoCount looks it up
        /// again.
        /// </summary>
        public static void ResetBatchCount()
        {
            BatchCount = -1;
        }

        #endregion


        #region Automatic count field

        /// <summary>
        /// Builds a counter tag with the number zero-padded to the given width, e.g. digits 4 and
        /// number 7 give &lt;0007&gt;; zero digits is logged and yields an empty string.
        /// </summary>
        public static string GetTagAutoCount(uint digits, uint number)
        {
            if (0 == digits)
            {
                Log.WriteLine(Log.Level.Error, "uiDigits == 0");
                return "";
            }
            string tag = "<" + number.ToString("D" + digits) + ">";
            return tag;
        }

        public static string GetTagAutoCountHelpString(uint digits, uint number)
        {
            // Fills the localized counter help text with the digit count and the padded number.
            string helpText = string.Format(Galretia.Logic.Features.Properties.Resource.FilePatternFormat_FieldCounter, digits.ToString(), number.ToString("D" + digits));
            return helpText;
        }
        #endregion

        private static FileAutoFormatInfo GetAutoCountTag(string path)
        {
            FileAutoFormatInfo autoFormatInfo = new FileAutoFormatInfo();
            // No '<' means no counter, and the default struct is returned with Tag null.
            if (path.IndexOf('<') < 0)
            {
                return autoFormatInfo;
            }
            // check if counter doesn't contain '/' or '\'
            // only one counter
            if (path.IndexOf('<') != path.LastIndexOf('<'))
            {
                // Example: a<01>b<02> has two '<' and is rejected, as is a leftover named tag next
                // to a counter.
                throw new FileTagFormatException(FileTagFormatError.MULTIPLE_AUTO_COUNT);
            }
            // counter in folder path
            else if (path.IndexOf('<') < path.LastIndexOfAny(@"/\".ToCharArray()))
            {
                // Example: scans<01>\img.tif is rejected because the counter sits before the last
                // '/' or '\'.
                throw new FileTagFormatException(FileTagFormatError.AUTO_COUNT_IN_FOLDER);
            }

            int startCounter = path.IndexOf('<');
            // The search starts at the '<', so a '>' earlier in the path is ignored.
            int endCounter = path.IndexOf('>', startCounter);
            if (endCounter < 0)
            {
                throw new FileTagFormatException(FileTagFormatError.UNKNOWN_TAG);
            }
            
            autoFormatInfo.Tag = path.Substring(startCounter, endCounter - startCounter + 1);
            // Counter text without brackets; <> leaves it empty.
            string counter = autoFormatInfo.Tag.Substring(1, autoFormatInfo.Tag.Length - 2);

            if (counter.Length <= 0)
            {
                throw new FileTagFormatException(FileTagFormatError.EMPTY_TAG);
            }

            // Digits come from the tag width, e.g. <0042> gives 4 digits and number 42; text that
            // is not an integer, such as <abc>, becomes UNKNOWN_TAG.
            autoFormatInfo.Digits = counter.Length;

            try
            {
                autoFormatInfo.Number = Convert.ToInt64(counter);
            }
            catch (Exception)
            {
                throw new FileTagFormatException(FileTagFormatError.UNKNOWN_TAG);
            }
            return autoFormatInfo;
        }

        private static string FormatAutoCount(string path)
        {
            FileAutoFormatInfo autoFormatInfo = GetAutoCountTag(path);
            if(null == autoFormatInfo.Tag)
            {
                return path;
            }

            Int64 current;
            if (Batch)
            {
                // Init Batch counter only once for a special batch.
                if (BatchCount <= 0)
                {
                    // Looked up only while BatchCount is 0 or less, so later files in the same
                    // batch reuse the stored value.
                    BatchCount = DetermineCurrentCount(path, autoFormatInfo.Tag);
                }
                current = BatchCount;
            }
            else
            {
                // Get the filename with the highest counting suffix in the folder entered.
                current = DetermineCurrentCount(path, autoFormatInfo.Tag);
            }

            // Int64.MaxValue is rejected before the increment, which would overflow. The next
            // number is the larger of one past the highest found and the tag's own value. With
            // <0005> and files up to 12 the result is 0013, and with no matching files (-1) it is
            // 0005.
            if (current == Int64.MaxValue)
            {
                // Limit reached.
                throw new FileTagFormatException(FileTagFormatError.AUTO_COUNT_LIMIT_REACHED);
            }
            // Use next counter.
            current = Math.Max(current + 1, autoFormatInfo.Number);
            
            // Add counter at its position
            return Microsoft.VisualBasic.Strings.Replace(path, autoFormatInfo.Tag, current.ToString("D" + autoFormatInfo.Digits), 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
            
            
        }


        /// <summary>
        /// Returns the highest counter already used by matching files, -1 if none match, or 0 if
        /// the folder does not exist. tagPos and tagOffset locate the counter by its distance from
        /// the start and end of the path. This works because EnumerateFiles returns names prefixed
        /// with the same folder text plus one separator.
        /// </summary>
        private static Int64 DetermineCurrentCount(string path, string tag)
        {
            int tagPos = path.IndexOf('<');
            // Right side of tag
            int tagOffset = (path.Length - path.IndexOf('>') - 1);
            int folderPos = path.LastIndexOfAny(@"/\".ToCharArray());
            // Prefixing the current-folder marker and recursing recomputes tagPos and the folder,
            // so positions line up with the enumerated paths.
            if (folderPos < 0)
            {
                // A bare file name is written to the current folder, so it is counted there.
                return DetermineCurrentCount("." + System.IO.Path.DirectorySeparatorChar + path, tag);
            }
            string folder = path.Substring(0, folderPos);

                if (!System.IO.Directory.Exists(folder))
                {
                    return 0; // Zero will be increased.
                }
                // Detect current max number
                Int64 max = -1;
                string pattern = path.Substring(folderPos + 1);
                // The tag becomes ?* so at least one character must stand where the counter was;
                // e.g. img<0042>.tif matches img?*.tif.
                pattern = Microsoft.VisualBasic.Strings.Replace(pattern, tag, "?*", 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
                foreach (string candidate in System.IO.Directory.EnumerateFiles(folder, pattern))
                {
                    // Names too short to hold a counter slice are skipped. Slices that are not
                    // numbers, such as 12_copy from img12_copy.tif, are ignored by TryParse.
                    if (candidate.Length - tagPos - tagOffset > 0)
                    {
                        string suffix = candidate.Substring(tagPos, candidate.Length - tagPos - tagOffset);
                        Int64 number;
                        if (Int64.TryParse(suffix, out number))
                        {
                            max = Math.Max(max, number);
                        }
                    }
                }
                return max;
        }

        #endregion
    }   
}

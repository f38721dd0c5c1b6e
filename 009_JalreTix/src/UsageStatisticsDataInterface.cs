/*
 * Declares the scan and file actions tracked for usage statistics, a coarser four-way grouping of
 * them, and the internal IDataAdapter contract for storing usage records.
 */
namespace JalreTix
{
    public enum UsageAction
    {
        Scan2File = 0,
        Scan2Print = 1,
        Scan2Twain = 2,
        Scan2Preview = 3,
        Edit2File = 4,
        Edit2Print = 5,
        Edit2Twain = 6,
        File2File = 7,
        File2Print = 8,
        FileLoaded = 9,
        MultipageFileLoaded = 10,
        Other = 11
    }

    public enum UsageActionSimple
    {
        ImportingScan = 0,
        ExportingScan = 1,
        ImportingFile = 2,
        ExportingFile = 3
    }

    #region IDataAdapter Interface
    interface IDataAdapter
    {
        bool SetOutputPath(string outputPath);
        bool ReadData();
        bool WriteData();

        /// <summary>
        /// One overload per record type; the compiler picks the overload from the argument's
        /// compile-time type.
        /// </summary>
        bool SetUsageData(UsageDataSystem data);
        bool SetUsageData(UsageDataAction data);
        bool SetUsageData(UsageDataActionCancelled data);
        bool SetUsageData(UsageDataError data);
        bool SetUsageData(UsageOneTouchPressed data);

        int GetDataAge();
    }
    #endregion
}

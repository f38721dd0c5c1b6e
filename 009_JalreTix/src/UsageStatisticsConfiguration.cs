/*
 * Keeps the usage-statistics participation choice and an identifying Guid in one lazily created
 * instance that is reached only through static members. It persists them as XML in
 * CUSConfiguration.xml under a settable folder, so SetOutputPath should be called first. ReadData
 * then loads the file, or, when the file is missing or unreadable, creates fresh data with a new
 * Guid and saves it at once. WriteData serializes the current data through Helpers and overwrites
 * the file; both file methods hold the same lock.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Galretia.Logic.Primitives.IO;

namespace JalreTix
{
    public enum CusParticipation { NotSet = 0, LogAndSubmit = 1, LogOnly = 2, NoLogging = 3 }

    public class UsageStatisticsConfiguration
    {
        private static object singletonLock = new object();

        private static UsageStatisticsConfiguration configurationSingleton = null;
        /// <summary>
        /// Created on first access; every static property and method works on this one instance.
        /// </summary>
        private static UsageStatisticsConfiguration ConfigurationSingleton
        {
            get
            {
                if (configurationSingleton == null)
                {
                    configurationSingleton = new UsageStatisticsConfiguration();
                }
                return configurationSingleton;
            }
        }

        public static CusParticipation Participation
        {
            // Stored as an int in the XML data and cast back, so 0 reads as NotSet.
            get { return (CusParticipation)ConfigurationSingleton.ConfigurationData.Participation; }
            set { ConfigurationSingleton.ConfigurationData.Participation = (int)value; }
        }

        public static Guid CusGuid
        {
            get { return ConfigurationSingleton.ConfigurationData.CusGuid; }
            set { ConfigurationSingleton.ConfigurationData.CusGuid = value; }
        }

        public static bool SetOutputPath(string path)
        {
            ConfigurationSingleton.OutputPath = path;
            return true;
        }

        public static bool ReadData()
        {
            lock (singletonLock)
            {
                try
                {
                    string outputFile = ConfigurationSingleton.GetOutputFileName();
                    if (File.Exists(outputFile))
                    {
                        StreamReader inputFile = new StreamReader(outputFile);
                        string input = inputFile.ReadToEnd();
                        inputFile.Close();

                        // DeserializeObject returns null on failure, which leads to the recreate
                        // step below.
                        ConfigurationSingleton.ConfigurationData = (UsageStatisticsConfigurationData)Helpers.DeserializeObject(input, typeof(UsageStatisticsConfigurationData));
                    }
                    else
                    {
                        ConfigurationSingleton.ConfigurationData = null;
                    }
                }
                catch (Exception ex)
                {
                    Helpers.LogError(ex);
                    ConfigurationSingleton.ConfigurationData = null;
                }


                // Reached after a missing file, a read error or a failed deserialization; the new
                // record keeps Participation at NotSet but gets a fresh Guid that is saved right
                // away.
                if (ConfigurationSingleton.ConfigurationData == null)
                {
                    ConfigurationSingleton.ConfigurationData = new UsageStatisticsConfigurationData();
                    CusGuid = Guid.NewGuid();
                    // WriteData takes singletonLock again on the same thread; C# locks are
                    // reentrant, so this does not block.
                    WriteData();
                }

                return true;
            }

        }

        public static bool WriteData()
        {
            lock (singletonLock)
            {
                try
                {
                    string xml = Helpers.SerializeObject(ConfigurationSingleton.ConfigurationData, typeof(UsageStatisticsConfigurationData));

                    // Overwrites any existing file; an exception here is logged and reported as
                    // false.
                    StreamWriter outputFile = new StreamWriter(ConfigurationSingleton.GetOutputFileName());
                    outputFile.Write(xml);
                    outputFile.Close();
                }
                catch (Exception ex)
                {
                    Helpers.LogError(ex);
                    return false;
                }

                return true;
            }
        }

        private string GetOutputFileName()
        {
            FileUtility.CreateFolder(OutputPath);
            // If SetOutputPath was never called, OutputPath is empty and Path.Combine yields just
            // the file name, which resolves against the current directory.
            return Path.Combine(OutputPath, "CUSConfiguration.xml");
        }

        private string OutputPath = "";
        /// <summary>
        /// Starts as a default record, so the static properties return NotSet and Guid.Empty before
        /// ReadData runs.
        /// </summary>
        private UsageStatisticsConfigurationData ConfigurationData = new UsageStatisticsConfigurationData();


        /// <summary>
        /// Names the XML root element ConfigurationData; the two public fields carry the persisted
        /// values.
        /// </summary>
        [XmlRoot(ElementName = "ConfigurationData", IsNullable = false)]
        public class UsageStatisticsConfigurationData
        {
            public int Participation = 0;
            public System.Guid CusGuid = Guid.Empty;
        }
    }
}

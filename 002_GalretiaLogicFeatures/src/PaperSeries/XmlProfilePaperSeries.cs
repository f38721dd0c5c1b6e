/*
 * Reads and writes one paper-series input/output format as a section of an XML profile. The format
 * is either a size format (paper series, size method, width, length, units) or a scale format
 * (scale, auto-scale), and the Type entry records which. Save writes every entry for both kinds,
 * filling the unused ones with defaults. Load parses them all back and builds the matching format
 * object into the format field. Both directions call the base implementation first and stop with
 * false if it fails.
 */
using System;
using AMS.Profile;
using DalneRio;
using System.Globalization;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.InputOutputFormat;


namespace Galretia.Logic.Features.PaperSeries
{
    public class XmlProfilePaperSeries : XmlProfileBase
    {
        /// <summary>
        /// Member names are stored as text in the Type entry and parsed back with Enum.Parse, so
        /// renaming a member breaks existing profiles.
        /// </summary>
        private enum eFormatType
        {
            SIZE,
            SCALE
        };

        private const int defaultVersion = 1;
        /// <summary>
        /// Section name also used by IsProfile to recognise these files; the entry keys below must
        /// match between Load and Save.
        /// </summary>
        private const string section = "PAPER SERIES PROFILE";
        private const string entryType = "Type";
        private const string entryName = "Name";
        private const string entryPaperSeries = "Paper Serie";
        private const string entrySizeMethod = "Size Method";
        private const string entryWidth = "Width";
        private const string entryLength = "Length";
        private const string entryUnits = "Units";
        private const string entryScale = "Scale";
        private const string entryAutoScale = "AutoScale";
        internal InputOutputFormatBase format;

        /// <summary>
        /// Used for saving an existing format, with defaultVersion passed to the base.
        /// </summary>
        public XmlProfilePaperSeries(InputOutputFormatBase format) : base(defaultVersion, section)
        {
            this.format = format;
        }
        
        /// <summary>
        /// Loads the file at once through the base class.
        /// </summary>
        public XmlProfilePaperSeries(string file) : base(file, section)
        {
            base.Load(file);
        }

        internal static bool IsProfile(string file)
        {
            return IsProfile(file, section);
        }

        protected override bool Load(IReadOnlyProfile profile)
        {
            if (false == base.Load(profile))
            {
                return false;
            }

            //read profile
            string typeRead = profile.GetValue(section, entryType, "");
            // Enum.Parse throws ArgumentException when the entry is missing, because the empty
            // default is no member name; the same holds for the paper series, size method and
            // units entries below.
            eFormatType type = (eFormatType)Enum.Parse(typeof(eFormatType), typeRead);
            string name = profile.GetValue(section, entryName, "");
            string paperseriesRead = profile.GetValue(section, entryPaperSeries, "");
            Galretia.Logic.Primitives.PaperSeriesType paperSeries = (Galretia.Logic.Primitives.PaperSeriesType)Enum.Parse(typeof(Galretia.Logic.Primitives.PaperSeriesType), paperseriesRead);
            string sizemethodRead = profile.GetValue(section, entrySizeMethod, "");
            Galretia.Logic.Primitives.SizeMethodType sizeMethod = (Galretia.Logic.Primitives.SizeMethodType)Enum.Parse(typeof(Galretia.Logic.Primitives.SizeMethodType), sizemethodRead);
            // Numeric entries default to 0 and AutoScale to false when absent.
            double width = profile.GetValue(section, entryWidth, 0.0);
            double length = profile.GetValue(section, entryLength, 0.0);
            string unitsRead = profile.GetValue(section, entryUnits, "");
            unitType units = (unitType)Enum.Parse(typeof(unitType), unitsRead);
            double scale = profile.GetValue(section, entryScale, 0.0);
            bool autoScale = profile.GetValue(section, entryAutoScale, false);

            //create new format
            switch (type)
            {
                // Only the entries belonging to the chosen type are used; the others were written
                // as defaults by Save.
                case eFormatType.SCALE:
                    format = new InputOutputFormatScale(name, scale, autoScale);
                    break;
                case eFormatType.SIZE:
                    format = new InputOutputFormatSize(name, paperSeries, sizeMethod, width, length, units);
                    break;
                default:
                    Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid type {0}.", type));
                    break;
            }

            return true;
        }

        protected override bool Save(IProfile profile)
        {
            if (false == base.Save(profile))
            {
                return false;
            }
            string name = format.Name;
            eFormatType type;
            // The runtime type of the format picks the Type entry; any other format class is
            // logged and the save returns false.
            if (format is InputOutputFormatSize)
            {
                type = eFormatType.SIZE;
            }
            else if (format is InputOutputFormatScale)
            {
                type = eFormatType.SCALE;
            }
            else
            {
                Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid type {0}.", format.GetType()));
                return false;
            }

            //prepare profile storing
            Galretia.Logic.Primitives.PaperSeriesType paperSeries = Galretia.Logic.Primitives.PaperSeriesType.ANSI;
            // Defaults for entries the chosen type does not use, so every entry is written and
            // Load can parse each enum.
            Galretia.Logic.Primitives.SizeMethodType sizeMethod = Galretia.Logic.Primitives.SizeMethodType.KeepOriginalSize;
            double width = 0;
            double length = 0;
            unitType units = GalretiaUnits.CurrentUnits;
            double scale = 0;
            bool autoScale = false;

            switch (type)
            {
                case eFormatType.SIZE:
                    InputOutputFormatSize fmtSize = (InputOutputFormatSize)(object)format;
                    paperSeries = fmtSize.PaperSerie;
                    sizeMethod = fmtSize.SizeMethod;
                    width = fmtSize.Width;
                    length = fmtSize.Length;
                    // Units are always the current application units, not a value taken from the
                    // format.
                    units = GalretiaUnits.CurrentUnits;
                    break;
                case eFormatType.SCALE:
                    InputOutputFormatScale fmtScale = (InputOutputFormatScale)(object)format;
                    scale = fmtScale.Scale;
                    autoScale = fmtScale.AutoScale;
                    break;
            }

            //write insert to profile

            profile.SetValue(section, entryName, name);
            // All nine entries are written for both types.
            profile.SetValue(section, entryType, type);
            profile.SetValue(section, entryPaperSeries, paperSeries);
            profile.SetValue(section, entrySizeMethod, sizeMethod);
            profile.SetValue(section, entryWidth, width);
            profile.SetValue(section, entryLength, length);
            profile.SetValue(section, entryUnits, units);
            profile.SetValue(section, entryScale, scale);
            profile.SetValue(section, entryAutoScale, autoScale);


            return true;
        }

    }


}

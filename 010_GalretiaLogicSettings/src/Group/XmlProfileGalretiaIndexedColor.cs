/*
 * Reads and writes an IndexedColorMap as two text entries in the INDEXED COLORS PROFILE section of
 * a profile. One entry maps input colors to indices and the other maps indices to output colors.
 * Each entry is a list of pairs separated by semicolons, with colors written as six-digit hex and
 * indices in decimal. Load and Save let the base class do its part first and stop with false if it
 * fails. Save also runs CompressIndices on the map before building the strings.
 */
using System;
using AMS.Profile;
using Galretia.Logic.Primitives;
using DalneRio;
using Galretia.Logic.Features;

namespace Galretia.Logic.Settings.Group
{
    /// <summary>
    /// class to read/persist galretiaIndexed color maps and other indexed color profiles
    /// </summary>
    public class XmlProfileGalretiaIndexedColor : XmlProfileBase
    {
        private const int defaultVersion = 1;
        private IndexedColorMap indexedColorMap = new IndexedColorMap();
        public IndexedColorMap IndexedColorMap
        {
            get { return indexedColorMap; }
            set { indexedColorMap = value; }
        }

        private const string section = "INDEXED COLORS PROFILE";
        private const string entryInput2Index = @"Input2Index";
        private const string entryIndex2Output = @"Index2Output";

        /// <summary>
        /// read the indexed color map from a profile
        /// </summary>
        /// <param name="profile">existing profile</param>
        /// <returns></returns>
        protected override bool Load(IReadOnlyProfile profile)
        {
            if (!base.Load(profile))
                return false;

            // A missing entry yields an empty string. The parser rejects that at once and leaves
            // the dictionary empty, and Load goes on regardless of the parser's result.
            string ssInput2Index = profile.GetValue(section, entryInput2Index, "");
            SetInput2IndexFromString(ssInput2Index);
            string ssIndex2Output = profile.GetValue(section, entryIndex2Output, "");
            SetIndex2OutputFromString(ssIndex2Output);
            return true;
        }

        /// <summary>
        /// Writes hex color then decimal index, with pairs joined by "; ". For example, 0xFF8000→3
        /// and 0x0000FF→7 give "FF8000 3; 0000FF 7". Pairs follow the dictionary's enumeration
        /// order, and an empty map gives an empty string.
        /// </summary>
        private string GetInput2IndexString()
        {
            var input2index = IndexedColorMap.DictInput2Index;
            string ss = "";
            foreach (int key in input2index.Keys)
            {
                if (ss.Length > 0)
                    ss += "; ";
                ss += string.Format("{0:X6} {1}", key, input2index[key]);
            }
            return ss;
        }

        /// <summary>
        /// Same layout with the halves swapped: the decimal index comes first, then the output
        /// color as hex, as in "3 FF8000".
        /// </summary>
        private string GetIndex2OutputString()
        {
            var index2output = IndexedColorMap.DictIndex2Output;
            string ss = "";
            foreach (int key in index2output.Keys)
            {
                if (ss.Length > 0)
                    ss += "; ";
                ss += string.Format("{0} {1:X6}", key, index2output[key]);
            }
            return ss;
        }

        /// <summary>
        /// Clears the dictionary, then parses each pair back. A pair that does not split into
        /// exactly two space-separated parts, such as an empty string or a doubled space, stops
        /// parsing with false, and only the pairs read before it are kept. int.Parse throws on
        /// malformed numbers, and Add throws on a repeated input color.
        /// </summary>
        private bool SetInput2IndexFromString(string sInput2Index)
        {
            IndexedColorMap.DictInput2Index.Clear();
            string[] keyValuePairs = sInput2Index.Trim().Split(';');
            foreach (string  s in keyValuePairs)
            {
                string[] keyValue = s.Trim().Split(' ');
                if (keyValue.Length != 2)
                    return false;
                int key = int.Parse(keyValue[0], System.Globalization.NumberStyles.HexNumber);
                int value = int.Parse(keyValue[1], System.Globalization.NumberStyles.Integer);
                IndexedColorMap.DictInput2Index.Add(key, value);
            }
            return true;
        }

        /// <summary>
        /// Mirrors SetInput2IndexFromString with decimal keys and hex values. The same early stop
        /// applies, and a repeated index throws on Add.
        /// </summary>
        private bool SetIndex2OutputFromString(string sIndex2Output)
        {
            IndexedColorMap.DictIndex2Output.Clear();
            string[] keyValuePairs = sIndex2Output.Trim().Split(';');
            foreach (string s in keyValuePairs)
            {
                string[] keyValue = s.Trim().Split(' ');
                if (keyValue.Length != 2)
                    return false;
                int key = int.Parse(keyValue[0], System.Globalization.NumberStyles.Integer);
                int value = int.Parse(keyValue[1], System.Globalization.NumberStyles.HexNumber);
                IndexedColorMap.DictIndex2Output.Add(key, value);
            }
            return true;
        }

        public XmlProfileGalretiaIndexedColor() : base(defaultVersion, section)
        {
        }
        /// <summary>
        /// Hands the file and section to the base class, then loads the file during construction.
        /// </summary>
        public XmlProfileGalretiaIndexedColor(string file) : base(file, section)
        {
            base.Load(file);
        }

        internal static bool IsProfile(string file)
        {
            return IsProfile(file, section);
        }

        /// <summary>
        /// save the indexed color map to a profile
        /// </summary>
        /// <param name="profile">the profile to save to</param>
        /// <returns>success</returns>
        protected override bool Save(IProfile profile)
        {
            if (!base.Save(profile))
                return false;
            // Runs before both strings are built, so the saved entries reflect the map as it
            // stands after this call.
            IndexedColorMap.CompressIndices();
            string ssInput2Index = GetInput2IndexString();
            profile.SetValue(section, entryInput2Index, ssInput2Index);
            string ssIndex2Output = GetIndex2OutputString();
            profile.SetValue(section, entryIndex2Output, ssIndex2Output);
            return true;
        }
        /// <summary>
        /// Saves a map without an existing profile object: a fresh instance with the default
        /// version takes the map and writes it to sFile.
        /// </summary>
        internal static bool Save(string sFile, IndexedColorMap map)
        {
            var file = new XmlProfileGalretiaIndexedColor();
            file.IndexedColorMap = map;
            return file.Save(sFile);
        }

    } // class XmlProfileGalretiaIndexedColor
} // namespace Galretia.Logic.Settings.Group

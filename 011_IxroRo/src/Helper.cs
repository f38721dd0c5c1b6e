using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DalneRio;

namespace IxroRo
{
    public static class Helper
    {
        private static Dictionary<char, string> circumflexDict;

        public static void LogError(Exception e)
        {
            Log.WriteLine(Log.Level.Error, e.Message + "\r\n   Stacktrace:\r\n" + e.StackTrace);
    }
    
        /// <summary>
        /// Zero or negative code points give an empty string; values above the char range make
        /// Convert.ToChar throw.
        /// </summary>
        public static string UnicodeToString(int unicode)
        {
            if (unicode <= 0)
            {
                return string.Empty;
            }
            else
            {
                return Convert.ToChar(unicode).ToString();
            }
        }

        public static bool IsEven(int number)
        {
            int Remainder;

            Math.DivRem(number, 2, out Remainder);

            return Remainder == 0;
        }

        /// <summary>
        /// Builds the table on first use; it is not thread-safe if two threads call this first at
        /// the same moment.
        /// </summary>
        public static string GetCircumflexString(char nextKey)
        {
            if (circumflexDict == null)
            {
                circumflexDict = new Dictionary<char, string>();
                circumflexDict.Add('a', "â");
                circumflexDict.Add('A', "Â");
                circumflexDict.Add('e', "ê");
                circumflexDict.Add('E', "Ê");
                circumflexDict.Add('i', "î");
                circumflexDict.Add('I', "Î");
                circumflexDict.Add('o', "ô");
                circumflexDict.Add('O', "Ô");
                circumflexDict.Add('u', "û");
                circumflexDict.Add('U', "Û");
                circumflexDict.Add('^', "^^");//Entspricht ^^
                // A space after the dead key yields the plain circumflex, and a second circumflex
                // yields two.
                circumflexDict.Add(' ', "^");//Entspricht einem Space
            }

            if (circumflexDict.ContainsKey(nextKey))
            {
                return circumflexDict[nextKey];
            }
            else
            {
                // Keys without a circumflex form keep the dead key in front, for example 'x' gives
                // "^x".
                return string.Concat("^", nextKey);
            }
        }
        public static void SetCurrentInputLanguage(System.Globalization.CultureInfo cultureInfo)
        {
            // A null culture falls back to the calling thread's UI culture.
            if (cultureInfo == null)
            {
                cultureInfo = Thread.CurrentThread.CurrentUICulture;
            }
            try
            {
                InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(cultureInfo);
            }
            catch (Exception)
            {
                // Any failure, such as no installed layout for the culture, switches to the system
                // default layout.
                InputLanguage.CurrentInputLanguage = InputLanguage.DefaultInputLanguage;
            }
        }
        public static int GetNegatedvalue(int val)
        {
            return -val;
        }
        /// <summary>
        /// Works on the text so the sign flips without parsing: "12" gives "-12", "-12" gives "12",
        /// and "0" stays "0" rather than becoming "-0". Throws on null.
        /// </summary>
        public static string GetNegatedvalue(string val)
        {
            if (val.Equals("0"))
            {
                return val;
            }
            if (val.StartsWith("-"))
            {
                return val.Substring(1);
            }
            return "-" + val;
        }
    }
}

/*
 * Character filters for numeric text entry. Each accepts any char.IsDigit digit and control
 * characters such as Backspace, plus the current culture's sign strings. The float filter also
 * accepts the culture's decimal separator, and the unsigned filter accepts only the positive sign.
 */
using System;
using System.Threading;

namespace IxroRo
{
    public static class InputCharHelper
    {
        public static bool IsUnsignedIntegerChar(char ch)
        {
            if (char.IsDigit(ch) || Char.IsControl(ch))
                return true;

            // A culture sign or separator longer than one character never matches a single char.
            if (Convert.ToString(ch) == Thread.CurrentThread.CurrentCulture.NumberFormat.PositiveSign)
                return true;

            return false;
        }

        public static bool IsIntegerChar(char ch)
        {
            if (char.IsDigit(ch) || Char.IsControl(ch))
                return true;

            if (Convert.ToString(ch) == Thread.CurrentThread.CurrentCulture.NumberFormat.NegativeSign)
                return true;

            if (Convert.ToString(ch) == Thread.CurrentThread.CurrentCulture.NumberFormat.PositiveSign)
                return true;

            return false;
        }

        public static bool IsFloatChar(char ch)
        {
            if(IsIntegerChar(ch))
                    return true;

            if (Convert.ToString(ch) == Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                return true;

            return false;
        }
    }
}
